/*
 * Moves a single ball through a UI layout with a Rigidbody2D, bounces it off objects tagged as
 * walls, Player and Enemy, and ends the round when it touches WallDown. Other scripts reach it
 * through the static instinct field set in Awake. On an enemy hit, Enemy.SendData first copies
 * that enemy's type, fruit and grid position into public fields here. BallEvent then applies the
 * type carried from the previous hit (ball_type) before the new enemy's type, and the new type
 * becomes the carried one. FixedUpdate also raises the speed every 60 seconds and asks EnemyManage
 * for more enemies every 20, counted on time_game, which GameOverEvent resets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Ball : MonoBehaviour
{
    private RectTransform ball_rect;
    /// <summary>
    /// direction_vector has length 1; begin_direction_vector keeps the launch angle with a positive
    /// x so that a later angle change can be undone.
    /// </summary>
    private Vector3 direction_vector, begin_direction_vector;  //小球运动方向与速度
    private Vector3 begin_vector;
    /// <summary>
    /// True only while a collision is being handled; FixedUpdate does not move the ball then.
    /// </summary>
    public bool in_collision;
    private float speed;
    /// <summary>
    /// speed returns to this baseline at each enemy hit; the baseline rises by 20 per minute of
    /// play and with each JiaSuQiu hit.
    /// </summary>
    private float speed_originally;      //原始速度
    public EnemyType enemy_type;            //用于接收敌人信息
    /// <summary>
    /// Type taken over from the last enemy hit; BallTypeEvent acts on it at the next enemy hit.
    /// </summary>
    public EnemyType ball_type;             //小球携带的事件类型
    public FruitsType fruits_type;          //小球携带信息
    public RectTransform rail_rect;
    public GameObject game_over_panel;
    public int enemy_location_index;    //小球携带的敌机的位置信息
    /// <summary>
    /// While true, FixedUpdate recomputes speed every physics step from time_biansu_ball instead of
    /// leaving it fixed.
    /// </summary>
    public bool biansu_change;
    /// <summary>
    /// Cleared only by WuXiaoQiu, which lets the ball pass an enemy without bouncing.
    /// </summary>
    private bool direction_change;            //角度改变控制
    private float time_biansu_ball;            //变速球时间记录
    private float time_game;       //游戏时间的记录
    private float time_speed_mark;       //速度改变时间节点
    private float time_creat_enemy_mark;       //生成敌机时间节点
    private bool continue_enemy_type;   //是否继续执行敌机类型
    private bool game_over;         //游戏结束标志
    bool is_bianxiang;      //enemy_type为改变方向球时用于记录是否触发了改变方向
    private float over_y;       //判断是否该GameOver
    public bool enemy_death;    //判断敌机是否死亡
    AudioSource audio_source;
    public AudioClip eatSource;
    Rigidbody2D rbody_ball;
    /// <summary>
    /// Set in Awake; Enemy and other scripts reach this ball through it.
    /// </summary>
    public static Ball instinct;
    private void Awake()
    {
        instinct = this;
        // The first extra row of enemies arrives after 20 seconds of play, and the first speed-up after
        // 60. GameOverEvent sets these same values again so that a replay starts on the same schedule.
        time_creat_enemy_mark = 20;
        time_speed_mark = 60;
        ball_rect = GetComponent<RectTransform>();
        begin_vector = ball_rect.position;
        audio_source = GetComponent<AudioSource>();
        audio_source.clip = eatSource;
        rbody_ball = GetComponent<Rigidbody2D>();
    }
    private void Start()
    {
        GameStartEvent();
    }
    private void FixedUpdate()
    {
        if (!game_over)
        {
            
            // Time.deltaTime inside FixedUpdate is the fixed physics step, so these timers advance
            // in physics time.
            time_game += Time.deltaTime;
            //速度节点计算
            if (time_game >= time_speed_mark)
            {
                // Example: at 60 s the mark moves to 120 and both the baseline and the current
                // speed go from 400 to 420.
                time_speed_mark += 60f;
                speed_originally += 20f;
                speed += 20f;
            }
            //敌机生成
            if (time_game >= time_creat_enemy_mark)
            {
                time_creat_enemy_mark += 20f;
                // This fires at 20, 40, 60 s and so on, each time asking EnemyManage.NewCreat(3,
                // 6) for more enemies.
                EnemyManage.instinct.NewCreat(3, 6);
            }
            if (!in_collision)
            {
                //判断是否处于变速球状态
                if (biansu_change)
                {
                    time_biansu_ball += Time.deltaTime;
                    // The clamp means that after one second the speed holds at 1.5 times the
                    // baseline until a bounce resets the timer.
                    if (time_biansu_ball >= 1f)
                    {
                        time_biansu_ball = 1f;
                    }
                    // With a baseline of 400, speed runs from 200 right after a bounce, through
                    // 400 at 0.5 s, to 600 at 1 s.
                    speed = Mathf.Lerp(speed_originally * 0.5f, speed_originally * 1.5f, time_biansu_ball);
                }
                Vector3 ball_now_position = ball_rect.position;
                // Each step moves the ball in a straight line by speed times the step time along
                // direction_vector; at 400 with a 0.02 s step that is 8 units.
                float x = ball_now_position.x + direction_vector.x * speed * Time.deltaTime;
                float y = ball_now_position.y + direction_vector.y * speed * Time.deltaTime;

                // MovePosition lets the physics step carry the ball, so contacts still raise
                // OnCollisionEnter2D.
                rbody_ball.MovePosition(new Vector2(x, y));
            }
        }
    }
    /// <summary>
    /// Resets position, direction, speed and every effect flag for a new round, and re-enables the
    /// component that GameOverEvent disabled. The timers are reset in GameOverEvent instead.
    /// </summary>
    public void GameStartEvent()
    {
        enabled = true;
        ball_rect.position = begin_vector;
        over_y = rail_rect.position.y + rail_rect.sizeDelta.y / 2f + ball_rect.sizeDelta.y / 2f;
        //初始化
        float x_ = UnityEngine.Random.Range(0.5f,0.866f);
        float y_ = Mathf.Sqrt(1 - x_ * x_);
        // Stored before the sign flip, so its x is always positive.
        begin_direction_vector = new Vector3(x_, y_, 0);
        // Integer Range excludes the upper bound, so 500 of the 1001 values from 0 to 1000 send
        // the ball to the left.
        if(UnityEngine.Random.Range(0,1001) > 500)
        {
            x_ = -x_ ;
        }
        direction_vector = new Vector3(x_, y_, 0);
        speed_originally = 400f;
        speed = speed_originally;
        enemy_type = EnemyType.Nothing;
        ball_type = EnemyType.Nothing;
        fruits_type = FruitsType.Null;
        is_bianxiang = false;
        continue_enemy_type = true;
        biansu_change = false;
        direction_change = true;
        game_over = false;
        in_collision = false;
        enemy_death = false;
    }
    /// <summary>
    /// Returns the timers to their Awake values, notifies EnemyManage and PlayerMove, shows the
    /// panel, and disables this component so FixedUpdate stops until GameStartEvent.
    /// </summary>
    public void GameOverEvent()
    {
        time_biansu_ball = 0;
        time_game = 0;
        time_speed_mark = 60;
        time_creat_enemy_mark = 20;
        EnemyManage.instinct.GameOverEvent();
        PlayerMove.instinct.GameOverEvent();
        game_over_panel.SetActive(true);
        enabled = false;
    }
    /// <summary>
    /// 小球各类碰撞检测
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!game_over)
        {
            // Raised for the length of the handler and lowered at its end.
            in_collision = true;
            float x = direction_vector.x;
            float y = direction_vector.y;
            switch (collision.gameObject.tag)
            {
                //与左右墙的碰撞
                case "WallLeft":
                    // In the varying-speed mode, each wall or Player bounce restarts the ramp,
                    // dropping speed back to half the baseline.
                    if (biansu_change) { time_biansu_ball = 0; }
                    direction_vector = new Vector3(-x, y, 0);
                    break;
                case "WallRight":
                    if (biansu_change) { time_biansu_ball = 0; }
                    direction_vector = new Vector3(-x, y, 0);
                    break;
                case "WallUp":
                    if (biansu_change) { time_biansu_ball = 0; }
                    direction_vector = new Vector3(x, -y, 0);
                    break;
                case "WallDown":
                    // game_over blocks further movement and collision handling; only
                    // GameStartEvent clears it.
                    game_over = true;
                    GameOverEvent();
                    break;
                case "Player":
                    if (biansu_change) { time_biansu_ball = 0; }
                    // When no enemies remain, a Player bounce asks EnemyManage.NewCreat(10, 15)
                    // for a fresh set.
                    if(EnemyManage.instinct.count_scene_enemy <= 0)
                    {
                        EnemyManage.instinct.NewCreat(10,15);
                    }
                    direction_vector = new Vector3(x, -y, 0);
                    break;
                case "Enemy":
                    Vector3 contact_point = collision.contacts[0].point;
                    Enemy temp_enemy = collision.gameObject.GetComponent<Enemy>();
                    // SendData must run first, because it fills enemy_death, enemy_type,
                    // fruits_type and enemy_location_index, which the code below reads.
                    temp_enemy.SendData();
                    // An enemy that is already fading, whether hit before or marked by BaoZhaQiu,
                    // gives no bounce and no effect, and ball_type keeps its old value.
                    if (enemy_death)
                    {
                        break;
                    }
                    BallEvent();                     //两类球事件触发
                    // The bounce turns the direction that BallEvent may have just changed.
                    x = direction_vector.x;
                    y = direction_vector.y;
                    //除了无效球与可控制方向的球
                    if (direction_change)
                    {
                        // If the contact point lies further above or below the ball's centre than
                        // to its side, it counts as a top or bottom face hit and y flips. Else x
                        // flips, unless it is exactly centred.
                        float offset_y = contact_point.y - ball_rect.position.y;
                        float offset_x = contact_point.x - ball_rect.position.x;
                        if (Mathf.Abs(offset_y) > Mathf.Abs(offset_x))
                        {
                            direction_vector = new Vector3(x, -y, 0);
                        }
                        else
                        {
                            if (offset_x == 0)
                            {
                                direction_vector = new Vector3(x, -y, 0);
                            }
                            else
                            {
                                direction_vector = new Vector3(-x, y, 0);
                            }
                        }
                    }
                    // The enemy just hit becomes the carried type for the next enemy hit; after
                    // WuXiaoQiu this is Nothing, because BallTypeEvent cleared enemy_type.
                    ball_type = enemy_type;
                    break;
                default:
                    break;
            }
            in_collision = false;
        }
    }
    /// <summary>
    /// The order matters: BallTypeEvent can clear continue_enemy_type and enemy_type, which decides
    /// whether EnemyTypeEvent runs and what ball_type becomes.
    /// </summary>
    private void BallEvent()
    {
        //重置一些条件
        biansu_change = false;
        direction_change = true;
        continue_enemy_type = true;
        speed = speed_originally;
        if (is_bianxiang)
        {
            // Restores the launch angle after a BianXiangQiu hit but keeps the current signs; with
            // a launch of (0.6, 0.8) and a direction of (-0.9, 0.436), the result is (-0.6, 0.8).
            is_bianxiang = false;
            float x_ = begin_direction_vector.x;
            float y_ = begin_direction_vector.y;
            if (direction_vector.x < 0)
            {
                x_ = -x_;
            }
            if(direction_vector.y < 0)
            {
                y_ = -y_;
            }
            direction_vector = new Vector3(x_, y_, 0);
        }
        // A sound plays only if Sound.instinct.sound_on is set, and never when the carried type is
        // WuXiaoQiu.
        if(ball_type != EnemyType.WuXiaoQiu)
        {
            if (Sound.instinct.sound_on)
            {
                audio_source.Play();
            }
        }
        BallTypeEvent();                 //小球事件触发
        if (continue_enemy_type)
        {
            EnemyTypeEvent();            //敌机事件触发
        }
    }
    /// <summary>
    /// 小球类型事件触发
    /// </summary>
    private void BallTypeEvent()
    {
        // Acts on the type carried from the previous enemy hit, not on the enemy just hit.
        switch (ball_type)
        {
            case EnemyType.WuXiaoQiu:
                // WuXiaoQiu gives no bounce and no enemy effect, and the carried type after this
                // hit becomes Nothing.
                direction_change = false;
                enemy_type = EnemyType.Nothing;
                continue_enemy_type = false;
                break;
            case EnemyType.TongXiaoQiu:
                // fruits_type belongs to the enemy just hit, since SendData wrote it; that enemy's
                // own type effect is skipped.
                EnemyManage.instinct.TongXiaoEvent(fruits_type);
                continue_enemy_type = false;
                break;
            case EnemyType.BaoZhaQiu:
                // Marks the four orthogonal neighbours of the enemy just hit as dead so that they
                // fade out in Enemy.Update. Positions start at 101 and form rows of six, so
                // position p is list index p - 101.
                List<Transform> tf_list = EnemyManage.instinct.enemy_transform_list; //拿到敌机管理器中的一个list
                int index;
                // Since 101 % 6 is 5, row starts (101, 107, ...) have no left neighbour and row
                // ends (106, 112, ...) no right one. Example: position 110 is index 9, with
                // neighbours at indices 8, 10, 3 and 15.
                if(enemy_location_index % 6 != 5)  //判断是否是处在右边两列
                {
                    index = enemy_location_index - 1 - 101;  //转化到对应index
                    Enemy temp_enemy = tf_list[index].GetComponentInChildren<Enemy>();
                    if (temp_enemy != null)
                    {
                        temp_enemy.death = true;
                    }
                }
                
                if (enemy_location_index % 6 != 4)  //判断是否是处在左边两列
                {
                    index = enemy_location_index + 1 - 101;  //转化到对应index
                    Enemy temp_enemy = tf_list[index].GetComponentInChildren<Enemy>();
                    if (temp_enemy != null)
                    {
                        temp_enemy.death = true;
                    }
                }
                
                // Positions from 107 up have a row before them; positions up to 118 have one after
                // them.
                if (enemy_location_index >= 107)  //判断处在下边两行
                {
                    index = enemy_location_index  - 6 - 101;  //转化到对应index
                    Enemy temp_enemy = tf_list[index].GetComponentInChildren<Enemy>();
                    if (temp_enemy != null)
                    {
                        temp_enemy.death = true;
                    }
                }
                
                if (enemy_location_index <= 118)  //判断处在上边两行
                {
                    index = enemy_location_index + 6 - 101; //转化到对应的index
                    Enemy temp_enemy = tf_list[index].GetComponentInChildren<Enemy>();
                    if (temp_enemy != null)
                    {
                        temp_enemy.death = true;
                    }
                }
                
                break;
        }
    }
    /// <summary>
    /// 敌机类型事件触发
    /// </summary>
    private void EnemyTypeEvent()
    {
        // These effects last until the next enemy hit, where BallEvent resets speed and the flags.
        switch (enemy_type)
        {
            case EnemyType.ManSuQiu:
                // A speed of 400 becomes 320.
                speed *= 0.8f;
                break;
            case EnemyType.KuaiSuQiu:
                // A speed of 400 becomes 480.
                speed *= 1.2f;
                break;
            case EnemyType.BianXiangQiu:
                // Picks a shallow angle (|x| from 0.8 to 0.93) or a steep one (|x| from 0.1 to
                // 0.23), each about half the time, and keeps the current quadrant. is_bianxiang
                // makes the next enemy hit restore the launch angle.
                is_bianxiang = true;
                float x_, y_;
                float temp_random = UnityEngine.Random.Range(0, 1001);
                if (temp_random < 500)
                {
                    x_ = UnityEngine.Random.Range(0.8f, 0.93f);
                }
                else
                {
                    x_ = UnityEngine.Random.Range(0.1f, 0.23f);
                }
                // y is chosen again so that the direction keeps length 1.
                y_ = Mathf.Sqrt(1 - x_ * x_);
                if (direction_vector.x < 0)
                {
                    x_ = -x_;
                }
                if(direction_vector.y < 0)
                {
                    y_ = -y_;
                }
                direction_vector = new Vector3(x_, y_,0);
                break;
            case EnemyType.TanXingQiu:
                // From the next physics step, speed ramps from half the baseline.
                biansu_change = true;
                time_biansu_ball = 0;
                break;
            case EnemyType.JiaSuQiu:
                // The raise stays until GameStartEvent sets the baseline back to 400.
                speed_originally += 20f;
                speed = speed_originally;
                break;
        }
    }
}
