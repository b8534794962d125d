using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts reach each other through static singletons, so one scene runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// A first start of the program: no saved prefs, no log, a fixed seed.
    /// </summary>
    public static Scene NewScene(int seed = 1)
    {
        File.Delete("PlayerPrefs.txt");
        File.Delete("Player.log");
        Random.InitState(seed);
        return new Scene();
    }

    [Fact]
    public void StartSpawnsFruitShowsTheCountdownAndLaunchesTheBall()
    {
        Scene scene = NewScene();
        Vector3 begin = Ball.instinct.transform.position;
        scene.Do("start");
        Enemy[] fruit = EnemyManage.instinct.GetComponentsInChildren<Enemy>();
        Assert.InRange(fruit.Length, 12, 20);
        Assert.Equal(fruit.Length, fruit.Select(f => f.location_index).Distinct().Count());
        Assert.Equal("20", EnemyManage.instinct.text_time.text);
        Assert.Single(EnemyManage.instinct.fruits.transform.Cast<Transform>());
        float y = Ball.instinct.transform.position.y;
        scene.Do("wait 0.1");
        Assert.True(y > begin.y && Ball.instinct.transform.position.y > y);
    }
}
