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
        Vector3 from = Ball.instinct.transform.position;
        scene.Do("wait 0.1");
        Vector3 to = Ball.instinct.transform.position;
        Assert.True(from.y > begin.y && to.y > from.y);
        // 400 units a second in the first game, as in a replay.
        Assert.Equal(40, Distance(from, to), 2);
        scene.Do("over");
        scene.Do("start");
        from = Ball.instinct.transform.position;
        scene.Do("wait 0.1");
        Assert.Equal(40, Distance(from, Ball.instinct.transform.position), 2);
    }

    public static float Distance(Vector3 a, Vector3 b) => Mathf.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

    [Fact]
    public void CountdownLabelsStepASecondApartAndRestartAt20()
    {
        Scene scene = NewScene();
        scene.Do("start");
        // Keeps the ball off the bottom wall, so the game goes on.
        Ball.instinct.enabled = false;
        string expected = "19 18 17 16 15 14 13 12 11 10 9 8 7 6 5 4 3 2 1 20";
        string countdown = "", special = "";
        for (int i = 0; i < 20; i++)
        {
            scene.Do("wait 1");
            countdown += EnemyManage.instinct.text_time.text + " ";
            special += scene.special_time_text.text + " ";
        }
        Assert.Equal(expected, countdown.Trim());
        Assert.Equal(expected, special.Trim());
    }

    [Fact]
    public void PaddleFollowsTheMouseAndTheDragWithinTheWalls()
    {
        Scene scene = NewScene();
        Transform paddle = PlayerMove.instinct.transform;
        scene.Do("press 540 230");
        scene.Do("move 520 230");
        Assert.Equal(490, paddle.position.x, 2);
        // Steps of 5 units up to the right wall's inner edge at 1040; a step past the limit is dropped.
        for (int x = 522; x < 720; x += 2)
        {
            scene.Do($"move {x} 230");
        }
        scene.Do("release");
        Assert.InRange(paddle.position.x + 100, 1035, 1040);
        scene.Do("move 100 230");
        Assert.InRange(paddle.position.x + 100, 1035, 1040);

        scene.Do($"drag {paddle.position.x} 230 -500 900");
        Assert.Equal(140, paddle.position.x);
        Assert.Equal(230, paddle.position.y);
        scene.Do("drag 140 230 400 500");
        Assert.Equal(400, paddle.position.x);
        Assert.Equal(230, paddle.position.y);
    }
}
