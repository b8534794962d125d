/*
 * Checks each fruit effect through a whole scene, with the shared GameTests helpers and expected
 * speeds in canvas units per second. Each test builds a field, sets the effect of chosen fruits,
 * hits them in order and measures the ball's next step.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTests;

/// <summary>
/// The effects a fruit gives the ball when hit, and those the ball carries to its next hit.
/// </summary>
public class EffectTests
{
    /// <summary>
    /// If Distance gives 8 for one step, the speed is 8 / 0.02 = 400, the speed the ball has again
    /// after a restart.
    /// </summary>
    static float Speed(Scene scene) => Distance(Step(scene), Vector3.zero) / Time.deltaTime;

    [Fact]
    public void SpeedEffectsLastUntilTheNextHitAndJiaSuQiuUntilRestart()
    {
        Scene scene = Field(101, 102, 103, 104);
        Fruit(scene, 101).enemy_type = EnemyType.ManSuQiu;
        Fruit(scene, 102).enemy_type = EnemyType.KuaiSuQiu;
        Fruit(scene, 103).enemy_type = EnemyType.JiaSuQiu;
        Fruit(scene, 104).enemy_type = EnemyType.Nothing;
        Hit(scene, Fruit(scene, 101));
        // 320 and 480 are 0.8 and 1.2 times 400; the KuaiSuQiu hit replaces the slow effect rather
        // than adding to it.
        Assert.Equal(320, Speed(scene), 1);
        Hit(scene, Fruit(scene, 102));
        Assert.Equal(480, Speed(scene), 1);
        Hit(scene, Fruit(scene, 103));
        Assert.Equal(420, Speed(scene), 1);
        Hit(scene, Fruit(scene, 104));
        // A hit with no effect leaves the 420 in place.
        Assert.Equal(420, Speed(scene), 1);
        scene.Do("over");
        scene.Do("start");
        Assert.Equal(400, Speed(scene), 1);
    }

    [Fact]
    public void TanXingQiuRampsFromHalfToOneAndAHalfSpeedAndRestartsOnABounce()
    {
        Scene scene = Field(101);
        Fruit(scene, 101).enemy_type = EnemyType.TanXingQiu;
        Hit(scene, Fruit(scene, 101));
        // 208 is 8 above half of 400, the speed measured on the next step after the hit.
        Assert.Equal(208, Speed(scene), 1);
        // From the middle of the field, the ball meets nothing in a second.
        Ball.instinct.transform.position = new Vector3(540, 1000, 0);
        scene.Do("wait 1");
        Assert.Equal(600, Speed(scene), 1);
        // The ball goes 61 from the side it is heading to, or 1080 - 61; its 40-wide box then ends
        // at 41 or 1039 and, moving 12 a frame at 600 (600 x 0.02), reaches the 40-thick wall
        // within one frame.
        Ball.instinct.transform.position = new Vector3(Step(scene).x < 0 ? 61 : 1019, 1000, 0);
        scene.Do("wait 0.02");
        Assert.Equal(208, Speed(scene), 1);
    }

    [Fact]
    public void BianXiangQiuTurnsTheBallSteepOrShallowUntilTheNextHit()
    {
        Scene scene = Field(101, 102);
        Vector3 launch = Step(scene);
        float launch_x = System.Math.Abs(launch.x) / Distance(launch, Vector3.zero);
        Fruit(scene, 101).enemy_type = EnemyType.BianXiangQiu;
        Fruit(scene, 102).enemy_type = EnemyType.Nothing;
        Hit(scene, Fruit(scene, 101));
        Vector3 step = Step(scene);
        float x = System.Math.Abs(step.x) / Distance(step, Vector3.zero);
        // The share of the step along x must fall in a shallow band or a steep band, and differ
        // from the launch angle.
        Assert.True(x >= 0.8f && x <= 0.93f || x >= 0.1f && x <= 0.23f, $"x = {x}");
        Assert.NotEqual(launch_x, x, 3);
        // The horizontal direction is kept, while the vertical one turns downward off the fruit.
        Assert.True(step.x * launch.x > 0 && step.y < 0);
        Hit(scene, Fruit(scene, 102));
        step = Step(scene);
        Assert.Equal(launch_x, System.Math.Abs(step.x) / Distance(step, Vector3.zero), 3);
    }

    [Fact]
    public void WuXiaoQiuMakesTheNextHitPassWithoutBounceSoundOrEffect()
    {
        Scene scene = Field(101, 102);
        Fruit(scene, 101).enemy_type = EnemyType.WuXiaoQiu;
        Enemy next = Fruit(scene, 102);
        next.enemy_type = EnemyType.ManSuQiu;
        Assert.Equal("♪ eat\n", Hit(scene, Fruit(scene, 101)));
        Assert.Equal("", Hit(scene, next));
        Assert.True(next.death);
        // The ball is still moving up, and the slow effect of the passed fruit is not applied.
        Assert.True(Step(scene).y > 0);
        Assert.Equal(400, Speed(scene), 1);
    }

    [Fact]
    public void BaoZhaQiuKillsTheNextHitsNeighboursWithinTheGrid()
    {
        Scene scene = Field();
        Fruit(scene, 101).enemy_type = EnemyType.BaoZhaQiu;
        Hit(scene, Fruit(scene, 101));
        // 106 is the top right corner: no neighbour above it, nor to its right (107 starts the next row).
        Hit(scene, Fruit(scene, 106));
        int[] dying = scene.slots.Select(slot => slot.GetComponentInChildren<Enemy>()).Where(f => f.death).Select(f => f.location_index).ToArray();
        // Besides 101 from the first hit, 106's neighbours are 105 to its left and 112 below it
        // (106 + 6).
        Assert.Equal(new[] { 101, 105, 106, 112 }, dying);
    }

    [Theory]
    [InlineData(1, 0, 0)]
    [InlineData(2, 1, 1)]
    [InlineData(4, 1, 2)]
    public void TongXiaoQiuKillsUpToTwoFruitOfTheNextHitsKind(int of_kind, int least_dying, int most_dying)
    {
        Scene scene = Field();
        Enemy next = Fruit(scene, 124);
        Enemy first = EnemyManage.instinct.GetComponentsInChildren<Enemy>().First(f => f.fruits_type != next.fruits_type);
        // Reversing starts from the end of the grid, so the fruit in slot 124 is always among the
        // kind taken.
        Enemy[] kind = EnemyManage.instinct.GetComponentsInChildren<Enemy>().Where(f => f.fruits_type == next.fruits_type).Reverse().Take(of_kind).ToArray();
        KeepOnly(scene, f => f == first || kind.Contains(f));
        first.enemy_type = EnemyType.TongXiaoQiu;
        Hit(scene, first);
        Hit(scene, next);
        // The next hit's own fruit dies anyway; it may be one of the two.
        Assert.InRange(kind.Count(f => f != next && f.death), least_dying, most_dying);
    }
}
