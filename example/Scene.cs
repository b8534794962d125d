/*
 * Builds the whole game scene in code, then plays it as a user would. Every object is made under a
 * canvas root that stays inactive until all script fields are set, so each script's Awake sees a
 * complete scene. One engine frame then runs their Start. Do sends a typed command to a game event
 * or to the Input stub's fields, then advances one frame, or a wait's worth of frames. Screen
 * reads back the texts, slot contents, effect icons and positions as lines of text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code the scene the scripts expect on a 1080 x 1920 canvas, whose units
/// are the screen's, then turns each typed command into what the user does in the game window.
/// </summary>
public class Scene
{
    public GameObject game_over_panel;
    public GameStartManage game_start_manage;
    public Sound sound;
    public Text special_time_text;
    public Transform test_holder;
    public List<Transform> slots = new List<Transform>();
    public bool quit;

    public Scene()
    {
        // Clears the engine's component list, destroy list and cached prefs, so objects left from
        // an earlier Scene, as in a previous test, are no longer stepped or sent messages.
        Engine.Reset();
        // The flag ends both the program's read loop and the frame loop in Do, so a quit from
        // inside the game stops the remaining frames of a wait.
        Application.quitting += () => quit = true;
        GameObject root = new GameObject("Canvas");
        // While the root is inactive, Wake returns early for every object added under it, so no
        // Awake runs before the fields below are assigned; SetActive(true) at the end wakes the
        // whole tree.
        root.SetActive(false);
        Transform canvas = root.transform;
        // Children's positions are world positions; the Transform setter stores them relative to
        // this centre, so (540, 960) is the middle of the 1080 x 1920 canvas.
        canvas.position = new Vector3(540, 960, 0);
        ((RectTransform)canvas).sizeDelta = new Vector2(1080, 1920);
        root.AddComponent<NewBehaviourScript>();

        // The side walls are turned 90°, so sizeDelta.y is their thickness.
        GameObject wall_left = Make("WallLeft", canvas, 20, 960, 1920, 40, "WallLeft");
        GameObject wall_right = Make("WallRight", canvas, 1060, 960, 1920, 40, "WallRight");
        wall_left.transform.eulerAngles = wall_right.transform.eulerAngles = new Vector3(0, 0, 90);
        Make("WallUp", canvas, 540, 1900, 1080, 40, "WallUp");
        Make("WallDown", canvas, 540, 20, 1080, 40, "WallDown");
        // Only the four walls exist under the canvas at this point, so only they get colliders
        // here; the rail made next has none.
        foreach (Transform wall in canvas)
        {
            wall.gameObject.AddComponent<Collider2D>();
        }
        RectTransform rail = (RectTransform)Make("Rail", canvas, 540, 200, 1000, 20).transform;

        // The paddle sits 30 above the rail, on its own collider, and both paddle scripts read the
        // same two wall rects.
        GameObject paddle = Make("Paddle", canvas, 540, 230, 200, 40, "Player");
        paddle.AddComponent<Collider2D>();
        PlayerMove player_move = paddle.AddComponent<PlayerMove>();
        Player player = paddle.AddComponent<Player>();
        player_move.wall_left_rect = player.wall_left_rect = (RectTransform)wall_left.transform;
        player_move.wall_right_rect = player.wall_right_rect = (RectTransform)wall_right.transform;

        // A full-canvas panel, hidden at first; Screen prints GAME OVER while it is active, and
        // start hides it again.
        game_over_panel = Make("GameOver", canvas, 540, 960, 1080, 1920);
        game_over_panel.SetActive(false);
        GameObject ball_go = Make("Ball", canvas, 540, 300, 40, 40);
        // The ball is the only object given a Rigidbody2D, so it is the only body moved by the
        // physics step and sent OnCollisionEnter2D.
        ball_go.AddComponent<Rigidbody2D>();
        ball_go.AddComponent<Collider2D>();
        ball_go.AddComponent<AudioSource>();
        Ball ball = ball_go.AddComponent<Ball>();
        // The stub AudioSource prints "♪ " and the clip name, which is how a hit sound shows up in
        // the output.
        ball.eatSource = new AudioClip { name = "eat" };
        ball.rail_rect = rail;
        ball.game_over_panel = game_over_panel;
        // A disabled script gets no Start or Update from a frame; the start command refuses while
        // this flag is true.
        ball.enabled = false;

        // Prefabs live under an inactive holder, so they never run.
        Transform prefabs = Make("Prefabs", canvas, -1000, 0, 0, 0).transform;
        prefabs.gameObject.SetActive(false);
        GameObject enemy_manage_go = Make("EnemyManage", canvas, 540, 1460, 1000, 640);
        EnemyManage enemy_manage = enemy_manage_go.AddComponent<EnemyManage>();
        // Every FruitsType value but the first gets a tagged enemy prefab with a collider and an
        // icon prefab with a Word text 80 below it, added to the two lists in the same order.
        foreach (FruitsType kind in Enum.GetValues<FruitsType>().Skip(1))
        {
            GameObject fruit = Make(kind.ToString(), prefabs, -1000, 0, 100, 100, "Enemy");
            fruit.AddComponent<Collider2D>();
            fruit.AddComponent<Enemy>();
            enemy_manage.go_scenes_enemy_all.Add(fruit);
            GameObject icon = Make(kind.ToString(), prefabs, -1000, 0, 120, 120);
            Make("Word", icon.transform, -1000, -80, 120, 40).AddComponent<Text>();
            enemy_manage.go_buff_enemy_all.Add(icon);
        }
        // Slot 101 is top left; the next row down is +6.
        for (int i = 0; i < 24; i++)
        {
            // Example: i = 7 gives Slot108 at x 140 + 160 = 300, y 1700 - 160 = 1540, the second
            // slot of the second row; all 24 lie inside the 1000 x 640 area centred at (540,
            // 1460).
            slots.Add(Make("Slot" + (101 + i), enemy_manage_go.transform, 140 + 160 * (i % 6), 1700 - 160 * (i / 6), 100, 100).transform);
        }
        enemy_manage.text_time = Make("Time", canvas, 540, 1840, 120, 60).AddComponent<Text>();
        enemy_manage.fruits = Make("Fruits", canvas, 540, 120, 600, 120);
        enemy_manage.now_buff_transform = Make("NowBuff", canvas, 140, 120, 120, 120).transform;

        GameObject music = Make("Music", canvas, 980, 120, 160, 60);
        // The button's label text is what Screen prints after music.
        Make("Label", music.transform, 980, 120, 160, 60).AddComponent<Text>().text = "开启音乐";
        sound = music.AddComponent<Sound>();
        game_start_manage = Make("GameStartManage", canvas, 540, 960, 0, 0).AddComponent<GameStartManage>();
        GameObject special_time = Make("SpecialTime", canvas, 940, 1840, 120, 60);
        special_time_text = special_time.AddComponent<Text>();
        special_time.AddComponent<SpecialTime>();

        // The holder sits at x 1500, outside the 1080-wide canvas; Screen reports how many enemies
        // each of its five slots, 160 apart, holds.
        test_holder = Make("TestHolder", canvas, 1500, 960, 120, 800).transform;
        for (int i = 0; i < 5; i++)
        {
            Make("TestSlot" + i, test_holder, 1500, 1280 - 160 * i, 120, 120);
        }
        test_holder.gameObject.AddComponent<Test>().enemy_go = enemy_manage.go_scenes_enemy_all[0];

        // Activating the root runs Awake in every script down the tree, and the frame that follows
        // runs Start in the enabled ones.
        root.SetActive(true);
        Engine.Frame();
    }

    /// <summary>
    /// The parent is set before the position so that the position setter converts the given world
    /// point into a local one; in the other order the parent's offset would be added on top.
    /// </summary>
    GameObject Make(string name, Transform parent, float x, float y, float width, float height, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// Runs one command: the action, then one frame, or S seconds of frames for wait S.
    /// </summary>
    public void Do(string line)
    {
        // Empty entries are dropped, so extra spaces between arguments are harmless.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing argument or a bad number throws, and the catch below prints the message and
        // runs no frame.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "start":
                    // The button shows before the first game and on the game over panel only.
                    if (Ball.instinct.enabled)
                    {
                        Console.WriteLine("start: the game is on");
                        return;
                    }
                    game_over_panel.SetActive(false);
                    game_start_manage.GameStartEvent();
                    break;
                case "over":
                    game_start_manage.GamgeOverEvent();
                    break;
                case "quit":
                    game_start_manage.GamgeQuitEvent();
                    break;
                case "sound":
                    sound.SoundEvent();
                    break;
                case "wait":
                    // Each frame is 0.02 s, so wait 1 runs 50 frames and wait 0.02 runs one; wait
                    // 0 or a negative time runs none.
                    frames = (int)Math.Round(Number(1) / Time.deltaTime);
                    break;
                case "press":
                case "move":
                    Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                    // A press holds for just the next frame, because Frame clears the flag; move
                    // sets the pointer without pressing.
                    Input.mouse_pressed = words[0] == "press";
                    break;
                case "release":
                    Input.mouse_released = true;
                    break;
                case "drag":
                    // The drag handlers run at once, before this command's frame.
                    Engine.Drag(new Vector2(Number(1), Number(2)), new Vector2(Number(3), Number(4)));
                    break;
                case "key":
                    // Only names of the stub's KeyCode, or numbers, parse; anything else throws
                    // and is printed.
                    Input.key_pressed = Enum.Parse<KeyCode>(words[1]);
                    break;
                default:
                    Console.WriteLine("commands: start, over, quit, sound, wait S, press X Y, move X Y, release, drag X1 Y1 X2 Y2, key K");
                    return;
            }
        }
        catch (Exception e)
        {
            // Exceptions thrown by the game events called directly above also end here and skip
            // the frame.
            Console.WriteLine(e.Message);
            return;
        }
        for (int i = 0; i < frames && !quit; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// What the screen shows, briefly.
    /// </summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        EnemyManage enemy_manage = EnemyManage.instinct;
        screen.AppendLine($"countdown {enemy_manage.text_time.text}  special {special_time_text.text}  music {sound.GetComponentInChildren<Text>().text}");
        for (int row = 0; row < 4; row++)
        {
            // Each row shows six slots, each padded to 12 characters; a slot with no active Enemy
            // below it shows a dot.
            screen.AppendLine(string.Concat(slots.Skip(row * 6).Take(6).Select(s => (s.GetComponentInChildren<Enemy>()?.fruits_type.ToString() ?? ".").PadRight(12))));
        }
        screen.AppendLine("effects " + Icons(enemy_manage.fruits.transform) + "  now " + Icons(enemy_manage.now_buff_transform));
        screen.AppendLine($"ball {Ball.instinct.transform.position}  paddle {PlayerMove.instinct.transform.position}");
        if (game_over_panel.activeSelf)
        {
            screen.AppendLine("GAME OVER");
        }
        screen.AppendLine("test " + string.Join(" ", test_holder.Cast<Transform>().Select(t => t.GetComponentsInChildren<Enemy>().Length)));
        return screen.ToString();
    }

    /// <summary>
    /// Lists each child of the holder as its name and its first active Text below it, separated by
    /// commas.
    /// </summary>
    string Icons(Transform holder) => string.Join(", ", holder.Cast<Transform>().Select(icon => icon.gameObject.name + " " + icon.GetComponentInChildren<Text>().text));
}
