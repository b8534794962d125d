/*
 * Drives the game scene in xunit tests through a `Scene` object that takes text commands such as
 * "start", "wait", "press" and "key". The helpers build on each other. `NewScene` gives a fresh
 * seeded run, `Field` and `KeepOnly` trim the fruit on the field, and `Step` and `Hit` move the
 * ball and report one frame. Each test reads state through the static `instinct` fields of `Ball`,
 * `EnemyManage` and `PlayerMove`, so it looks at whichever scene was built last.
 */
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
        // Removing both files makes saved prefs and earlier log lines from other tests invisible.
        // The log test reads the whole file, and the music test relies on prefs being empty at
        // first.
        File.Delete("PlayerPrefs.txt");
        File.Delete("Player.log");
        // Seeding before the scene is built keeps fruit counts, slots and launch direction the
        // same on every run.
        Random.InitState(seed);
        return new Scene();
    }

    [Fact]
    public void StartSpawnsFruitShowsTheCountdownAndLaunchesTheBall()
    {
        Scene scene = NewScene();
        // The position is taken before "start", so the launch can be checked as a rise above it.
        Vector3 begin = Ball.instinct.transform.position;
        scene.Do("start");
        Enemy[] fruit = EnemyManage.instinct.GetComponentsInChildren<Enemy>();
        Assert.InRange(fruit.Length, 12, 20);
        // Fruit in distinct `location_index` values means no two fruit share a slot.
        Assert.Equal(fruit.Length, fruit.Select(f => f.location_index).Distinct().Count());
        Assert.Equal("20", EnemyManage.instinct.text_time.text);
        // Round 0 shows exactly one effect icon, matching `shown[0]` in the round test.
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
        // A new game after "over" moves at the same 40 units per 0.1 s, so speed gained in one
        // game does not carry into the next.
        Assert.Equal(40, Distance(from, Ball.instinct.transform.position), 2);
    }

    /// <summary>
    /// Only x and y enter the distance; z is ignored.
    /// </summary>
    public static float Distance(Vector3 a, Vector3 b) => Mathf.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

    /// <summary>
    /// How far the ball moves in one frame.
    /// </summary>
    public static Vector3 Step(Scene scene)
    {
        Vector3 from = Ball.instinct.transform.position;
        scene.Do("wait 0.02");
        // At 400 units per second, one 0.02 s frame gives a step of length 8.
        return Ball.instinct.transform.position - from;
    }

    /// <summary>
    /// Slot numbers start at 101, so slot 105 reads `scene.slots[4]`. The result is null once the
    /// fruit has left that slot.
    /// </summary>
    public static Enemy Fruit(Scene scene, int slot) => scene.slots[slot - 101].GetComponentInChildren<Enemy>();

    /// <summary>
    /// A started game whose field holds fruit in the given slots only; the others die while the ball
    /// is held. With no slots, every slot keeps a fruit.
    /// </summary>
    public static Scene Field(params int[] slots)
    {
        Scene scene = NewScene();
        scene.Do("start");
        // With an empty `slots` list, the predicate is true for every fruit, so none are marked
        // dead.
        EnemyManage.instinct.NewCreat(24, 24);
        KeepOnly(scene, fruit => slots.Length == 0 || slots.Contains(fruit.location_index));
        return scene;
    }

    public static void KeepOnly(Scene scene, System.Func<Enemy, bool> keep)
    {
        // Disabling the ball stops it moving or hitting fruit while the marked ones finish dying.
        Ball.instinct.enabled = false;
        foreach (Enemy fruit in EnemyManage.instinct.GetComponentsInChildren<Enemy>().Where(f => !keep(f)))
        {
            fruit.death = true;
        }
        // The 0.6 s wait is longer than the 0.5 s in which a hit fruit shrinks and leaves its slot
        // in the hit test.
        scene.Do("wait 0.6");
        Ball.instinct.enabled = true;
    }

    /// <summary>
    /// Bounces the ball up off the paddle, puts it just under the fruit and runs the frame in which it
    /// hits. Returns what the speaker played in that frame.
    /// </summary>
    public static string Hit(Scene scene, Enemy fruit)
    {
        // Placing the ball at 540, 271 and running one frame bounces it off the paddle, so it is
        // moving up when it is moved under the fruit.
        Ball.instinct.transform.position = new Vector3(540, 271, 0);
        scene.Do("wait 0.02");
        Vector3 p = fruit.transform.position;
        Ball.instinct.transform.position = new Vector3(p.x, p.y - 71, 0);
        // Console output is swapped for a `StringWriter` for one frame only, so sounds played in
        // that frame are captured and later output goes back to the console.
        TextWriter console = System.Console.Out;
        StringWriter speaker = new StringWriter();
        System.Console.SetOut(speaker);
        scene.Do("wait 0.02");
        System.Console.SetOut(console);
        return speaker.ToString();
    }

    [Fact]
    public void BallBouncesOffWallsAndPaddleAndTheFieldFillsOnTime()
    {
        Scene scene = NewScene();
        scene.Do("start");
        Vector3 launch = Step(scene);
        // The ball is placed at the side wall it is heading toward, high enough to miss the
        // paddle. After one frame, the following step should have its x reversed and its y
        // unchanged.
        Ball.instinct.transform.position = new Vector3(launch.x < 0 ? 61 : 1019, 1000, 0);
        scene.Do("wait 0.02");
        Vector3 step = Step(scene);
        Assert.Equal(-launch.x, step.x, 3);
        Assert.Equal(launch.y, step.y, 3);
        // Near the top wall the y part reverses as well, so both parts of the step are opposite to
        // the launch.
        Ball.instinct.transform.position = new Vector3(540, 1855, 0);
        scene.Do("wait 0.02");
        step = Step(scene);
        Assert.Equal(-launch.x, step.x, 3);
        Assert.Equal(-launch.y, step.y, 3);

        // The paddle refills an empty field with 10 to 15 fruit.
        KeepOnly(scene, fruit => false);
        Assert.Equal(0, EnemyManage.instinct.count_scene_enemy);
        Ball.instinct.transform.position = new Vector3(540, 271, 0);
        scene.Do("wait 0.02");
        // Refilling happens on the paddle bounce itself, and the ball leaves upward.
        Assert.True(Step(scene).y > 0);
        Assert.InRange(EnemyManage.instinct.count_scene_enemy, 10, 15);

        // Held in place, the ball keeps its clock: 3 to 6 more fruit at 20 s, 20 more speed at 60 s.
        Ball.instinct.in_collision = true;
        int count = EnemyManage.instinct.count_scene_enemy;
        scene.Do("wait 20");
        Assert.InRange(EnemyManage.instinct.count_scene_enemy - count, 3, 6);
        scene.Do("wait 40");
        Ball.instinct.in_collision = false;
        // After 60 s the speed is 400 + 20 = 420 units per second, and one 0.02 s frame gives 420
        // × 0.02 = 8.4.
        Assert.Equal(8.4, Distance(Step(scene), Vector3.zero), 3);
    }

    [Fact]
    public void HitFruitBouncesTheBallAndShrinksAwayShowingItsEffect()
    {
        Scene scene = NewScene();
        scene.Do("start");
        Enemy fruit = EnemyManage.instinct.GetComponentsInChildren<Enemy>()[0];
        int slot = fruit.location_index, count = EnemyManage.instinct.count_scene_enemy;
        // The effect text comes from the round's icon named after the fruit's type. If no icon has
        // that name, the text is empty.
        string effect = EnemyManage.instinct.fruits.transform.Cast<Transform>().Where(icon => icon.gameObject.name == fruit.fruits_type.ToString())
            .Select(icon => icon.GetComponentInChildren<UnityEngine.UI.Text>().text).FirstOrDefault() ?? "";
        Assert.Equal("♪ eat\n", Hit(scene, fruit));
        Assert.True(Step(scene).y < 0);
        // The hit fruit's collider is turned off at once, so it cannot be hit again while it
        // shrinks.
        Assert.False(fruit.GetComponent<Collider2D>().enabled);
        Transform now = EnemyManage.instinct.now_buff_transform.Cast<Transform>().Single();
        Assert.Equal(fruit.fruits_type.ToString(), now.gameObject.name);
        Assert.Equal(effect, now.GetComponentInChildren<UnityEngine.UI.Text>().text);

        // The ball is stopped so no other fruit is hit during the shrink.
        Ball.instinct.enabled = false;
        scene.Do("wait 0.3");
        // At 0.3 s the fruit is part way through shrinking and still sits in its slot.
        Assert.InRange(fruit.transform.localScale.x, 0.01f, 0.99f);
        Assert.Same(fruit, Fruit(scene, slot));
        scene.Do("wait 0.2");
        Assert.Null(Fruit(scene, slot));
        // Once the fruit is gone, its slot index is back in `enemy_hide_index_list` and one fewer
        // fruit is counted.
        Assert.Contains(slot, EnemyManage.instinct.enemy_hide_index_list);
        Assert.Equal(count - 1, EnemyManage.instinct.count_scene_enemy);

        // Falling onto the top of another fruit near its edge, the ball bounces back up.
        Ball.instinct.enabled = true;
        Vector3 top = EnemyManage.instinct.GetComponentsInChildren<Enemy>()[0].transform.position;
        // The offset of 40 puts the ball over the fruit's edge rather than its centre.
        Ball.instinct.transform.position = new Vector3(top.x + 40, top.y + 71, 0);
        scene.Do("wait 0.02");
        Assert.True(Step(scene).y > 0);
    }

    [Fact]
    public void EachRoundRerollsTheEffectsAndUnlocksMore()
    {
        Scene scene = NewScene();
        scene.Do("start");
        // Stopping the ball means no fruit is eaten and the game is never lost while 24 rounds of
        // 20 s pass.
        Ball.instinct.enabled = false;
        Transform icons = EnemyManage.instinct.fruits.transform;
        // Effects shown in rounds 0 to 23, and the effects still locked then.
        int[] shown = { 1, 1, 1, 1, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 4, 5, 5, 5, 5, 5, 5, 5, 5 };
        // Each round, one locked effect or none is taken off `buff_enemy_type_all_list`. The list
        // ends with 1 still locked in round 23.
        int[] locked = { 7, 7, 7, 6, 6, 6, 5, 5, 5, 5, 4, 4, 4, 4, 4, 3, 3, 3, 3, 2, 2, 2, 2, 1 };
        for (int round = 0; round < 24; round++)
        {
            Transform[] before = icons.Cast<Transform>().ToArray();
            Assert.Equal(shown[round], before.Length);
            Assert.Equal(locked[round], EnemyManage.instinct.buff_enemy_type_all_list.Count);
            string[] kinds = before.Select(icon => icon.gameObject.name).ToArray();
            foreach (Enemy fruit in EnemyManage.instinct.GetComponentsInChildren<Enemy>())
            {
                // A fruit has an `enemy_type` other than `Nothing` exactly when its type matches
                // one of the round's icons.
                Assert.Equal(kinds.Contains(fruit.fruits_type.ToString()), fruit.enemy_type != EnemyType.Nothing);
            }
            scene.Do("wait 20");
            // After each 20 s, none of the old icon transforms remain, so every round's icons are
            // new objects.
            Assert.Empty(icons.Cast<Transform>().Intersect(before));
        }
    }

    [Fact]
    public void GameOverStopsTheGameAndStartBeginsANewOne()
    {
        Scene scene = NewScene();
        scene.Do("start");
        Enemy[] old_fruit = EnemyManage.instinct.GetComponentsInChildren<Enemy>();
        // A ball at y 45 ends the game within one frame.
        Ball.instinct.transform.position = new Vector3(540, 45, 0);
        scene.Do("wait 0.02");
        Assert.True(scene.game_over_panel.activeSelf);
        string countdown = EnemyManage.instinct.text_time.text;
        Vector3 ball = Ball.instinct.transform.position;
        // While the panel is shown, paddle input, the ball and the countdown are all frozen for
        // the 2 s wait.
        scene.Do("press 540 230");
        scene.Do("move 600 230");
        scene.Do("wait 2");
        Assert.Equal(ball, Ball.instinct.transform.position);
        Assert.Equal(540, PlayerMove.instinct.transform.position.x);
        Assert.Equal(countdown, EnemyManage.instinct.text_time.text);
        scene.Do("release");

        scene.Do("start");
        Assert.False(scene.game_over_panel.activeSelf);
        Enemy[] fruit = EnemyManage.instinct.GetComponentsInChildren<Enemy>();
        Assert.InRange(fruit.Length, 12, 20);
        // "start" builds new fruit objects rather than reusing those of the lost game, and resets
        // the countdown to 20.
        Assert.Empty(fruit.Intersect(old_fruit));
        Assert.Equal("20", EnemyManage.instinct.text_time.text);

        // "over" also stops the ball and shows the panel, as losing at the bottom does.
        scene.Do("over");
        ball = Ball.instinct.transform.position;
        scene.Do("wait 1");
        Assert.True(scene.game_over_panel.activeSelf);
        Assert.Equal(ball, Ball.instinct.transform.position);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Scene scene = NewScene();
        scene.Do("quit");
        Assert.True(scene.quit);
    }

    [Fact]
    public void MusicButtonTurnsMusicOffAndOnAndTheChoiceIsKept()
    {
        Scene scene = NewScene();
        scene.Do("sound");
        Assert.Equal("关闭音乐", scene.sound.GetComponentInChildren<UnityEngine.UI.Text>().text);
        // The next start of the program reads the saved choice.
        scene = new Scene();
        Assert.Equal("关闭音乐", scene.sound.GetComponentInChildren<UnityEngine.UI.Text>().text);
        scene.Do("start");
        // With music off, a hit plays nothing. After the second "sound" press, a hit plays the eat
        // sound again.
        Assert.Equal("", Hit(scene, EnemyManage.instinct.GetComponentsInChildren<Enemy>()[0]));
        scene.Do("sound");
        Assert.Equal("开启音乐", scene.sound.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal("♪ eat\n", Hit(scene, EnemyManage.instinct.GetComponentsInChildren<Enemy>()[1]));
    }

    [Fact]
    public void KeyKPutsAFruitInEachOfTheFirstFiveTestSlots()
    {
        Scene scene = NewScene();
        scene.Do("key K");
        // Every child of `test_holder` ends up holding exactly one fruit.
        Assert.All(scene.test_holder.Cast<Transform>(), slot => Assert.Single(slot.GetComponentsInChildren<Enemy>()));
    }

    [Fact]
    public void NewBehaviourScriptLogs22OnceThen11EveryFrame()
    {
        Scene scene = NewScene();
        scene.Do("wait 0.1");
        // `NewScene` deleted the log, so it holds only lines written by this scene.
        Assert.Equal(new[] { "22", "11", "11", "11", "11", "11", "11" }, File.ReadAllLines("Player.log"));
    }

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
        // After 20 one-second waits, the label has counted down from 19 to 1 and then shown 20
        // again. `special_time_text` follows the same sequence.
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
        // Moving the mouse 20 units left takes the paddle to 490.
        Assert.Equal(490, paddle.position.x, 2);
        // Steps of 5 units up to the right wall's inner edge at 1040; a step past the limit is dropped.
        for (int x = 522; x < 720; x += 2)
        {
            scene.Do($"move {x} 230");
        }
        scene.Do("release");
        Assert.InRange(paddle.position.x + 100, 1035, 1040);
        // After release, moving the mouse no longer moves the paddle.
        scene.Do("move 100 230");
        Assert.InRange(paddle.position.x + 100, 1035, 1040);

        // Dragging toward x -500 stops the paddle at 140. The vertical part of every drag leaves y
        // at 230.
        scene.Do($"drag {paddle.position.x} 230 -500 900");
        Assert.Equal(140, paddle.position.x);
        Assert.Equal(230, paddle.position.y);
        scene.Do("drag 140 230 400 500");
        Assert.Equal(400, paddle.position.x);
        Assert.Equal(230, paddle.position.y);
    }
}
