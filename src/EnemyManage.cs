/*
 * Runs one round of the fruit game: it builds a pool of 24 spawn slots, spawns fruit prefabs at
 * random free slots, and every 20 seconds unlocks more fruit kinds and effect types and deals
 * effects onto fruit kinds. Unlock state is kept as pairs of lists, a locked pool and an unlocked
 * list for each category, and each kind's current effect lives in buff_fruits_enemy_dic, which
 * spawning, FruitsTypeUpdata and BuffUpdata all read. After the first game, GameStartEvent must
 * come after a GameOverEvent, because it appends slot ids and adds dictionary keys without
 * clearing them first. Other scripts reach it through the static instinct, and EnemyDeath,
 * TongXiaoEvent and BuffUpdata are its public entry points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyManage : MonoBehaviour
{
    #region 存储所有信息索引
    /// <summary>
    /// Slot ids picked for the current spawn batch. Filled by ConfirmCreatFruitsLocation and
    /// emptied by CreatFruits once the fruit exist.
    /// </summary>
    private List<int> enemy_creat_index_list = new List<int>(); //敌人数组，保存随机水果出生地

    /// <summary>
    /// Free slot ids from 101 to 124, each mapping to enemy_transform_list[id - 101];
    /// ConfirmCreatFruitsLocation takes ids out and EnemyDeath puts them back.
    /// </summary>
    public List<int> enemy_hide_index_list = new List<int>();   //隐藏水果地点
    #endregion

    #region 存储所有类型信息
    /// <summary>
    /// 程序获取action类/预制体后加入
    /// </summary>
    public List<Transform> enemy_transform_list = new List<Transform>();//所有敌人生成地址

    /// <summary>
    /// Fruit prefabs, indexed by the FruitsType order used in CreatFruits (Apple 0 through
    /// Watermelone 8).
    /// </summary>
    public List<GameObject> go_scenes_enemy_all = new List<GameObject>();//敌人GO集合

    /// <summary>
    /// Buff icon prefabs in the same fruit order as go_scenes_enemy_all, Apple 0 through
    /// Watermelone 8; CreatBuff and BuffUpdata index them this way and label a Text child.
    /// </summary>
    public List<GameObject> go_buff_enemy_all = new List<GameObject>();//Buff图片信息

    /// <summary>
    /// Shows the whole seconds left before the next unlock round.
    /// </summary>
    public Text text_time;

    /// <summary>
    /// Parent that CreatBuff puts each round's buff icons under.
    /// </summary>
    public GameObject fruits;//生成水果地点
    /// <summary>
    /// Panel that BuffUpdata empties and refills with a single icon; the panel's own transform is
    /// kept.
    /// </summary>
    public Transform now_buff_transform;//生成Buff地点
    /// <summary>
    /// Effect types drawn this round; entry i goes with fruit kind i in buff_fruits_type_list.
    /// </summary>
    private List<EnemyType> buff_enemy_type_creat_list = new List<EnemyType>();//每次生成Buff的敌人类型

    /// <summary>
    /// Unlocked effect types that ConfirmBuffType draws from without repeats.
    /// </summary>
    private List<EnemyType> buff_enemy_type_exist_list = new List<EnemyType>();//已经解锁的敌人buff类型

    /// <summary>
    /// Effect types still locked; AddEnemyType moves them one at a time to the unlocked list, so
    /// this list shrinks as the game goes on.
    /// </summary>
    public List<EnemyType> buff_enemy_type_all_list = new List<EnemyType>();////敌人buff类型组

    /// <summary>
    /// Fruit kinds that carry an effect this round, index-aligned with buff_enemy_type_creat_list.
    /// </summary>
    public List<FruitsType> buff_fruits_type_list = new List<FruitsType>();//每次解锁随机的水果buff数组

    /// <summary>
    /// Kinds chosen for the pending spawn batch, index-aligned with enemy_creat_index_list and
    /// emptied by CreatFruits.
    /// </summary>
    private List<FruitsType> scenes_fruits_type_creat_list = new List<FruitsType>();//场景内会出现的水果类型

    /// <summary>
    /// Unlocked fruit kinds; both spawning and buff dealing draw from this list, so it must hold at
    /// least one kind before NewCreat runs.
    /// </summary>
    private List<FruitsType> scenes_fruits_type_exist_list = new List<FruitsType>(); //解锁的水果数组

    /// <summary>
    /// Fruit kinds still locked, which AddFruitsType moves out one at a time.
    /// </summary>
    private List<FruitsType> scenes_fruits_type_all_list = new List<FruitsType>();//场景内解锁的水果数组

    /// <summary>
    /// Current effect of each of the nine fruit kinds, EnemyType.Nothing when a kind has none this
    /// round.
    /// </summary>
    private Dictionary<FruitsType, EnemyType> buff_fruits_enemy_dic = new Dictionary<FruitsType, EnemyType>();//水果buff敌人字典

    /// <summary>
    /// Buff icons for the current round, destroyed before the next set is made.
    /// </summary>
    private List<GameObject> buff_go_list = new List<GameObject>();//每次显示的BuffGO数组
    #endregion
    /// <summary>
    /// Live fruit, keyed by the go_index that CreatFruits hands out.
    /// </summary>
    private Dictionary<int, Enemy> scenes_fruits_go_dic = new Dictionary<int, Enemy>();//水果索引地址GO字典
    /// <summary>
    /// 几轮生成1个类型
    /// </summary>
    private int count_enemy;

    /// <summary>
    /// Seconds left in the current 20-second round.
    /// </summary>
    private float t;//计时器
    /// <summary>
    /// Next whole second to write to text_time; it sits one below the number on screen.
    /// </summary>
    private int mark;

    /// <summary>
    /// Rounds finished this game; AddType and FruitsBuff read it before Update raises it.
    /// </summary>
    private int bout_buff;//当前轮次数

    /// <summary>
    /// Last key handed out; CreatFruits raises it before using it, so the first fruit of a game
    /// gets 1002.
    /// </summary>
    private int fruits_index;//水果索引水果为1001/n

    /// <summary>
    /// Goes up by one on each GameOverEvent and is not reset here.
    /// </summary>
    public int test_bool;
    /// <summary>
    /// Raised for each fruit made in CreatFruits, lowered in EnemyDeath, and set to zero at the
    /// start and end of a game.
    /// </summary>
    public int count_scene_enemy;//当前场景中的敌人数量
    /// <summary>
    /// Gates the countdown in Update; GameStartEvent sets it last, after all setup is done.
    /// </summary>
    private bool start_game;

    #region 接口
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts reach.
    /// </summary>
    public static EnemyManage instinct;
    #endregion

    private void Awake()
    {
        instinct = this;
    }

    /// <summary>
    /// Becomes false after the first GameStartEvent, so slot transforms are gathered only once for
    /// the life of this component.
    /// </summary>
    private bool first_start_game = true;//游戏第一次调用生成没有情空可用的地址数组
    /// <summary>
    /// Resets and starts a game: it gathers slots, removes leftovers, unlocks the opening kinds,
    /// deals the first buffs, spawns fruit and restarts the countdown. It needs at least 24 slot
    /// transforms and nine entries in each prefab list.
    /// </summary>
    public void GameStartEvent()
    {
        // Turns Update back on after GameOverEvent switched it off.
        enabled = true;
        #region 赋值可用坐标数组
        if (first_start_game)
        {
            // A list already filled in the Inspector is kept; only an empty list is built from the
            // children.
            if (enemy_transform_list.Count <= 0)
            {
                Transform[] transforms = GetComponentsInChildren<Transform>();
                // Starts at 1 because GetComponentsInChildren returns this object's own transform
                // first.
                for (int i = 1; i < transforms.Length; i++)
                {
                    enemy_transform_list.Add(transforms[i]);
                }
            }
            first_start_game = false;
        }
        #endregion

        #region 重新初始化随机数列表
        count_scene_enemy = 0;

        fruits_index = 1001;

        // Appends the 24 ids 101 to 124 without clearing first; if GameOverEvent has not emptied
        // the list, ids repeat and one slot can be picked twice.
        for (int i = 0; i < 24; i++)
        {
            enemy_hide_index_list.Add(101 + i);
        }

        #endregion

        #region 销毁上次剩余水果
        // Fruit left from the last game are destroyed, and the dictionary is cleared now so that
        // only the new batch is tracked.
        Enemy[] enemies = GetComponentsInChildren<Enemy>();
        int sum = enemies.Length;
        if (sum > 0)
        {
            for (int i = 0; i < sum; i++)
            {
                Destroy(enemies[i].gameObject, 0);
            }
        }
        scenes_fruits_go_dic.Clear();
        #endregion

        #region 清空所有存储信息残留
        for (int i = 0, j = buff_go_list.Count; i < j; i++)
        {
            Destroy(buff_go_list[i], 0);
        }
        buff_go_list.Clear();
        #endregion

        #region 开局初始化类型数量
        // Refills the locked pools and resets the effect dictionary with Add, which throws on
        // duplicate keys unless GameOverEvent cleared them.
        EnemyAndFruitsTypeAll();

        // Unlocks one effect and two fruit kinds. ConfirmBuffType(1) needs at least one of each.
        AddEnemyType();

        AddFruitsType();

        AddFruitsType();

        // bout_buff is 0 at the start of a game, so this deals one effect onto one fruit kind.
        FruitsBuff();
        #endregion

        #region 开局创建水果
        // The opening batch of 12 to 20 is spawned after the first buffs are dealt, so each new
        // fruit picks up its kind's effect.
        NewCreat(12, 20);
        #endregion

        #region 开局倒计时自动刷新Buff
        // Shows 20 and sets mark to 19, so the label steps to 19 once t falls to 19.
        t = 20f;
        mark = 20;
        text_time.text = string.Format("{0}", mark);
        mark = 19;
        #endregion

        #region 清除右侧上一局的buff UI
        // Index 0 is the panel itself, so only its children are destroyed.
        Transform[] now_buff_transforms = now_buff_transform.GetComponentsInChildren<Transform>();
        if (now_buff_transforms.Length >= 2)
        {
            int count = now_buff_transforms.Length;
            for (int i = 1; i < count; i++)
            {
                Destroy(now_buff_transforms[i].gameObject, 0);
            }
        }
        #endregion
        start_game = true;

    }

    /// <summary>
    /// Stops the countdown and empties the unlock lists and the effect dictionary so the next
    /// GameStartEvent can refill them; live fruit, slot transforms and icons are left for
    /// GameStartEvent to clear.
    /// </summary>
    public void GameOverEvent()
    {
        start_game = false;
        test_bool++;
        count_scene_enemy = 0;
        bout_buff = 0;
        enemy_hide_index_list.Clear();
        buff_enemy_type_all_list.Clear();
        buff_enemy_type_exist_list.Clear();
        buff_enemy_type_creat_list.Clear();
        scenes_fruits_type_exist_list.Clear();
        scenes_fruits_type_all_list.Clear();
        buff_fruits_enemy_dic.Clear();

        // Update stays off until GameStartEvent turns it back on.
        enabled = false;
    }

    private void Update()
    {
        #region 倒计时自动升级
        if (start_game)
        {
            t -= Time.deltaTime;
            // Shows the next whole second each time t crosses it, then lowers mark one step.
            if (t <= mark)
            {
                text_time.text = string.Format("{0}", mark);
                mark--;
            }
            // When the round ends, the countdown restarts at 20 and one unlock round runs in
            // order: AddType may unlock a kind and an effect, FruitsBuff deals new effects from
            // what is unlocked, and FruitsTypeUpdata pushes them onto live fruit. bout_buff is
            // raised last so that all three steps see the same round number.
            if (t <= 0)
            {
                t = 20f;
                mark = 20;
                text_time.text = string.Format("{0}", mark);
                mark = 19;
                AddType();
                FruitsBuff();
                FruitsTypeUpdata();
                bout_buff++;
            }
        }
        #endregion
    }

    /// <summary>
    /// 初始化场景类型数组
    /// </summary>
    private void EnemyAndFruitsTypeAll()
    {
        // The eight effect types start in the locked pool; AddEnemyType removes them as they
        // unlock.
        buff_enemy_type_all_list.Add(EnemyType.ManSuQiu);
        buff_enemy_type_all_list.Add(EnemyType.KuaiSuQiu);
        buff_enemy_type_all_list.Add(EnemyType.WuXiaoQiu);
        buff_enemy_type_all_list.Add(EnemyType.BianXiangQiu);
        buff_enemy_type_all_list.Add(EnemyType.TanXingQiu);
        buff_enemy_type_all_list.Add(EnemyType.BaoZhaQiu);
        buff_enemy_type_all_list.Add(EnemyType.TongXiaoQiu);
        buff_enemy_type_all_list.Add(EnemyType.JiaSuQiu);

        scenes_fruits_type_all_list.Add(FruitsType.Apple);
        scenes_fruits_type_all_list.Add(FruitsType.Banana);
        scenes_fruits_type_all_list.Add(FruitsType.Carambola);
        scenes_fruits_type_all_list.Add(FruitsType.Grapes);
        scenes_fruits_type_all_list.Add(FruitsType.GreenApple);
        scenes_fruits_type_all_list.Add(FruitsType.Kiwi);
        scenes_fruits_type_all_list.Add(FruitsType.Lemon);
        scenes_fruits_type_all_list.Add(FruitsType.Orange);
        scenes_fruits_type_all_list.Add(FruitsType.Watermelone);

        // Every fruit kind starts with no effect; ConfirmBuffType later overwrites these entries
        // through the indexer.
        buff_fruits_enemy_dic.Add(FruitsType.Apple, EnemyType.Nothing);
        buff_fruits_enemy_dic.Add(FruitsType.Banana, EnemyType.Nothing);
        buff_fruits_enemy_dic.Add(FruitsType.Carambola, EnemyType.Nothing);
        buff_fruits_enemy_dic.Add(FruitsType.Grapes, EnemyType.Nothing);
        buff_fruits_enemy_dic.Add(FruitsType.GreenApple, EnemyType.Nothing);
        buff_fruits_enemy_dic.Add(FruitsType.Kiwi, EnemyType.Nothing);
        buff_fruits_enemy_dic.Add(FruitsType.Lemon, EnemyType.Nothing);
        buff_fruits_enemy_dic.Add(FruitsType.Orange, EnemyType.Nothing);
        buff_fruits_enemy_dic.Add(FruitsType.Watermelone, EnemyType.Nothing);
    }

    /// <summary>
    /// 随机敌人设定类型（刷新buff）
    /// </summary>
    private void AddType()
    {
        bool add = false;
        // Unlocks happen at bout_buff 2, 5, 9 and 14, then 18, 22, 26 and so on. This keeps
        // unlocked counts at or above what FruitsBuff asks for: effects go 1, 2, 3, 4, 5 and fruit
        // kinds 2, 3, 4, 5, 6, while FruitsBuff asks for 1, 2, 3, 4 and then 5.
        if (bout_buff > 14)
        {
            if (bout_buff % 4 == 2)
            {
                add = true;
            }
        }
        else
        {
            switch (bout_buff)
            {
                case 2:
                case 5:
                case 9:
                case 14:
                    add = true;
                    break;
            }
        }
        if (add)
        {
            // Unlocks one effect and one fruit kind together; once a pool is empty, its call adds
            // nothing.
            AddEnemyType();
            AddFruitsType();
        }
    }

    /// <summary>
    /// 敌人Buff类型加入解锁类型组（加入BUFF组中）
    /// </summary>
    private void AddEnemyType()
    {
        int count = buff_enemy_type_all_list.Count;
        if (count > 0)
        {
            // Maps 0..1000 onto an index. With 3 types the distance is 333, so 0-332 gives 0,
            // 333-665 gives 1, and 666-1000 gives 2, with the clamp catching 999 and 1000 (999 /
            // 333 = 3).
            int distance = 1000 / count;
            int number = Random.Range(0, 1001) / distance;
            if (number >= count)
            {
                number = count - 1;
            }
            // Moving the type out of the locked pool means each type unlocks at most once per
            // game.
            buff_enemy_type_exist_list.Add(buff_enemy_type_all_list[number]);
            buff_enemy_type_all_list.RemoveAt(number);
        }

    }

    /// <summary>
    /// 水果类型加入解锁类型组（加入BUFF组中）
    /// </summary>
    private void AddFruitsType()
    {
        int count = scenes_fruits_type_all_list.Count;
        if (count > 0)
        {
            // Same draw as AddEnemyType: with 9 kinds the distance is 111, so 999 or 1000 give 9,
            // which is clamped to 8.
            int distance = 1000 / count;
            int number = Random.Range(0, 1001) / distance;
            if (number >= count)
            {
                number = count - 1;
            }
            scenes_fruits_type_exist_list.Add(scenes_fruits_type_all_list[number]);
            scenes_fruits_type_all_list.RemoveAt(number);
        }
    }

    /// <summary>
    /// 解锁新的Buff并随机到水果上，Buff上刷新水果Buff图标
    /// </summary>
    private void FruitsBuff()
    {
        #region 确定随机的水果buff
        // The number of fruit kinds carrying an effect grows with bout_buff: 1 up to round 2, then
        // 2, 3, 4, and 5 from round 15 on. ConfirmBuffType and CreatBuff must get the same count,
        // because CreatBuff indexes the lists that ConfirmBuffType fills.
        if (bout_buff <= 2)
        {
            ConfirmBuffType(1);

            CreatBuff(1);
        }
        else if (bout_buff > 2 && bout_buff <= 5)
        {
            ConfirmBuffType(2);

            CreatBuff(2);
        }
        else if (bout_buff > 5 && bout_buff <= 9)
        {
            ConfirmBuffType(3);

            CreatBuff(3);
        }
        else if (bout_buff > 9 && bout_buff <= 14)
        {
            ConfirmBuffType(4);

            CreatBuff(4);
        }
        else
        {
            ConfirmBuffType(5);

            CreatBuff(5);

        }
        #endregion
    }

    /// <summary>
    /// 解锁Buff类型,获取随机的buff类型
    /// </summary>
    private void ConfirmBuffType(int buff_count)
    {
        // Both result lists are rebuilt from empty each round.
        buff_enemy_type_creat_list.Clear();

        buff_fruits_type_list.Clear();



        #region 获取随机水果Buff数量
        // Drawing from a copy keeps the picks distinct without removing types from the unlocked
        // list; buff_count must not exceed the unlocked count, or the copy runs empty and 1000 / 0
        // throws.
        List<EnemyType> temp_buff_enemy_type_exist_list = new List<EnemyType>();

        int count_type_now = buff_enemy_type_exist_list.Count;

        for (int i = 0; i < count_type_now; i++)
        {
            temp_buff_enemy_type_exist_list.Add(buff_enemy_type_exist_list[i]);
        }

        for (int i = 0; i < buff_count; i++)
        {
            int count_type_temp_now = temp_buff_enemy_type_exist_list.Count;

            int distance_enemy_type = 1000 / count_type_temp_now;

            int number_enemy_type = Random.Range(0, 1001) / distance_enemy_type;

            if (number_enemy_type >= count_type_temp_now)
            {
                number_enemy_type = count_type_temp_now - 1;
            }

            buff_enemy_type_creat_list.Add(temp_buff_enemy_type_exist_list[number_enemy_type]);

            temp_buff_enemy_type_exist_list.RemoveAt(number_enemy_type);
        }
        temp_buff_enemy_type_exist_list.Clear();

        // All nine kinds are reset before dealing, so a kind that had an effect last round loses
        // it unless it is drawn again.
        buff_fruits_enemy_dic[FruitsType.Apple] = EnemyType.Nothing;

        buff_fruits_enemy_dic[FruitsType.Banana] = EnemyType.Nothing;

        buff_fruits_enemy_dic[FruitsType.Carambola] = EnemyType.Nothing;

        buff_fruits_enemy_dic[FruitsType.Grapes] = EnemyType.Nothing;

        buff_fruits_enemy_dic[FruitsType.GreenApple] = EnemyType.Nothing;

        buff_fruits_enemy_dic[FruitsType.Kiwi] = EnemyType.Nothing;

        buff_fruits_enemy_dic[FruitsType.Lemon] = EnemyType.Nothing;

        buff_fruits_enemy_dic[FruitsType.Orange] = EnemyType.Nothing;

        buff_fruits_enemy_dic[FruitsType.Watermelone] = EnemyType.Nothing;
        #endregion
        List<FruitsType> temp_scenes_fruits_type_exist_list = new List<FruitsType>();


        #region 随机场景中的水果类型
        count_type_now = scenes_fruits_type_exist_list.Count;
        for (int i = 0; i < count_type_now; i++)
        {
            temp_scenes_fruits_type_exist_list.Add(scenes_fruits_type_exist_list[i]);
        }
        // Pairs the i-th distinct fruit kind with the i-th drawn effect; with buff_count 2, for
        // example, the first kind drawn gets buff_enemy_type_creat_list[0] and the second gets
        // [1].
        for (int i = 0; i < buff_count; i++)
        {
            int count_type_temp_now = temp_scenes_fruits_type_exist_list.Count;

            int distance_fruits_type = 1000 / count_type_temp_now;

            int number_fruits_type = Random.Range(0, 1001) / distance_fruits_type;
            if (number_fruits_type >= count_type_temp_now)
            {
                number_fruits_type = count_type_temp_now - 1;
            }

            FruitsType fruits_type = temp_scenes_fruits_type_exist_list[number_fruits_type];
            buff_fruits_type_list.Add(fruits_type);

            buff_fruits_enemy_dic[fruits_type] = buff_enemy_type_creat_list[i];

            temp_scenes_fruits_type_exist_list.RemoveAt(number_fruits_type);
        }
        temp_scenes_fruits_type_exist_list.Clear();
        #endregion
    }

    /// <summary>
    /// 生成新的Buff显示
    /// </summary>
    private void CreatBuff(int buff_count)
    {
        // Removes last round's icons before making new ones.
        for (int i = 0, j = buff_go_list.Count; i < j; i++)
        {
            Destroy(buff_go_list[i], 0);
        }
        buff_go_list.Clear();

        // The icon prefab index follows fruit order, Apple 0 to Watermelone 8, the same mapping as
        // in CreatFruits.
        for (int i = 0; i < buff_count; i++)
        {
            GameObject temp_go = null;
            switch (buff_fruits_type_list[i])
            {
                case FruitsType.Apple:
                    temp_go = Instantiate(go_buff_enemy_all[0], fruits.transform);
                    break;
                case FruitsType.Banana:
                    temp_go = Instantiate(go_buff_enemy_all[1], fruits.transform);

                    break;
                case FruitsType.Carambola:
                    temp_go = Instantiate(go_buff_enemy_all[2], fruits.transform);

                    break;
                case FruitsType.Grapes:
                    temp_go = Instantiate(go_buff_enemy_all[3], fruits.transform);

                    break;
                case FruitsType.GreenApple:
                    temp_go = Instantiate(go_buff_enemy_all[4], fruits.transform);

                    break;
                case FruitsType.Kiwi:
                    temp_go = Instantiate(go_buff_enemy_all[5], fruits.transform);

                    break;
                case FruitsType.Lemon:
                    temp_go = Instantiate(go_buff_enemy_all[6], fruits.transform);

                    break;
                case FruitsType.Orange:
                    temp_go = Instantiate(go_buff_enemy_all[7], fruits.transform);

                    break;
                case FruitsType.Watermelone:
                    temp_go = Instantiate(go_buff_enemy_all[8], fruits.transform);

                    break;
            }
            buff_go_list.Add(temp_go);
            // The label shows the effect paired at the same index; the prefab must contain a Text
            // child.
            Text text = temp_go.GetComponentInChildren<Text>();
            switch (buff_enemy_type_creat_list[i])
            {
                case EnemyType.ManSuQiu:
                    text.text = "慢速";
                    break;
                case EnemyType.KuaiSuQiu:
                    text.text = "快速";
                    break;
                case EnemyType.WuXiaoQiu:
                    text.text = "无效";
                    break;
                case EnemyType.BianXiangQiu:
                    text.text = "变向";
                    break;
                case EnemyType.TanXingQiu:
                    text.text = "弹性";
                    break;
                case EnemyType.BaoZhaQiu:
                    text.text = "爆炸";
                    break;
                case EnemyType.TongXiaoQiu:
                    text.text = "同消";
                    break;
                case EnemyType.JiaSuQiu:
                    text.text = "加速";
                    break;
            }
        }
    }

    /// <summary>
    /// 更新敌人水果Buff
    /// </summary>
    private void FruitsTypeUpdata()
    {
        // Fruit already in the scene take the newly dealt effect of their kind, or Nothing if
        // their kind got none; only enemy_type changes, never the fruit kind.
        foreach (var item in scenes_fruits_go_dic)
        {
            var fruits_type_now = item.Value.fruits_type;
            item.Value.enemy_type = buff_fruits_enemy_dic[fruits_type_now];
        }
    }


    /// <summary>
    /// 创建水果
    /// </summary>
    public void NewCreat(int min, int max)
    {
        // The upper bound is raised by 1 because the int form of Random.Range excludes it. The
        // three steps must run in this order: the location step reads the count_enemy that the
        // type step sets, and CreatFruits reads both lists.
        int creat_count = Random.Range(min, max + 1);

        ConfirmFruitsType(creat_count);

        ConfirmCreatFruitsLocation();

        //创建怪兽
        CreatFruits();
    }

    /// <summary>
    /// 确定水果类型
    /// </summary>
    private void ConfirmFruitsType(int creat_count)
    {
        // count_enemy carries the clamped batch size on to ConfirmCreatFruitsLocation.
        count_enemy = creat_count;

        int _count = enemy_hide_index_list.Count;
        if (count_enemy > _count)                                           //若生成个数大于空房数量，将生成个数设置为空房数量
        {
            count_enemy = _count;
        }

        //敌人类型确定（根据解锁的水果类型随机）
        if (count_enemy > 0)
        {
            // Kinds are drawn with repeats allowed, so one batch can hold many fruit of the same
            // kind; at least one kind must be unlocked, or 1000 / 0 throws.
            for (int i = 0; i < count_enemy; i++)
            {
                int max_type1 = scenes_fruits_type_exist_list.Count;  //获取解锁的水果类型个数

                int distance_ = 1000 / max_type1;

                int number_ = Random.Range(0, 1001) / distance_;


                if (number_ >= max_type1)
                {
                    number_ = max_type1 - 1;
                }

                FruitsType fruits_type = scenes_fruits_type_exist_list[number_];

                scenes_fruits_type_creat_list.Add(fruits_type);
            }
        }
    }

    /// <summary>
    /// 确定生成水果的地址
    /// </summary>
    private void ConfirmCreatFruitsLocation()
    {
        // Each pick removes its id from the free list, so the slots in one batch are distinct and
        // the divisor is worked out again from the shrinking list. count_enemy was clamped to the
        // free count just before, so the list is never empty inside the loop.
        for (int i = 0; i < count_enemy; i++)
        {
            int distance = 1000 / enemy_hide_index_list.Count;
            int number = Random.Range(0, 1001) / distance;

            if (number >= enemy_hide_index_list.Count)
            {
                number = enemy_hide_index_list.Count - 1;
            }
            int enemy_index = enemy_hide_index_list[number];
            enemy_creat_index_list.Add(enemy_index);

            enemy_hide_index_list.RemoveAt(number);
        }
    }

    /// <summary>
    /// 创建水果
    /// </summary>
    private void CreatFruits()
    {

        // The batch size comes from the kind list; the slot list has the same length because both
        // were filled count_enemy times.
        int count_fruits = scenes_fruits_type_creat_list.Count;

        for (int i = 0; i < count_fruits; i++)
        {
            count_scene_enemy++;
            // Raised before use, so every fruit gets a new key for this game.
            fruits_index++;
            int enemy_index = enemy_creat_index_list[i];
            FruitsType fruitstype = scenes_fruits_type_creat_list[i];
            int type_index = 0;
            switch (fruitstype)
            {
                case FruitsType.Apple:
                    type_index = 0;
                    break;
                case FruitsType.Banana:
                    type_index = 1;
                    break;
                case FruitsType.Carambola:
                    type_index = 2;
                    break;
                case FruitsType.Grapes:
                    type_index = 3;
                    break;
                case FruitsType.GreenApple:
                    type_index = 4;
                    break;
                case FruitsType.Kiwi:
                    type_index = 5;
                    break;
                case FruitsType.Lemon:
                    type_index = 6;
                    break;
                case FruitsType.Orange:
                    type_index = 7;
                    break;
                case FruitsType.Watermelone:
                    type_index = 8;
                    break;
            }

            // Slot id 101 maps to enemy_transform_list[0]; passing false applies the prefab's
            // local position relative to the slot. The prefab must carry an Enemy component.
            Enemy _enemy = Instantiate(go_scenes_enemy_all[type_index], enemy_transform_list[enemy_index - 101], false).GetComponent<Enemy>();


            // FruitsTypeUpdata and TongXiaoEvent find live fruit through this dictionary.
            scenes_fruits_go_dic.Add(fruits_index, _enemy);
            //赋值添加生成的Enemy索引
            _enemy.enemy_type = buff_fruits_enemy_dic[fruitstype];

            _enemy.location_index = enemy_index;

            _enemy.go_index = fruits_index;

            _enemy.fruits_type = fruitstype;
        }
        // Both batch lists are cleared so the next NewCreat starts from empty.
        scenes_fruits_type_creat_list.Clear();

        enemy_creat_index_list.Clear();
    }

    #region Unity接口

    /// <summary>
    /// Undoes one spawn and expects the slot id and key that CreatFruits stored on the Enemy. It
    /// should run once per fruit, because a second call would free the slot twice and lower the
    /// count again.
    /// </summary>
    public void EnemyDeath(int location_index, int go_index)
    {
        enemy_hide_index_list.Add(location_index);

        scenes_fruits_go_dic.Remove(go_index);
        count_scene_enemy--;
    }

    /// <summary>
    /// 场景内有相同水果就消2个
    /// </summary>
    public void TongXiaoEvent(FruitsType fruits_type)
    {
        // Matches are collected first and their flags are set afterward.
        List<Enemy> _enemies = new List<Enemy>();

        foreach (var item in scenes_fruits_go_dic)
        {
            if (fruits_type == item.Value.fruits_type)
            {
                _enemies.Add(item.Value);
            }
        }

        var count_tong_xiao = _enemies.Count;

        // With more than two matches, two distinct fruit are drawn at random, each removed from
        // the list so the second draw comes from the rest; with 5 matches, for example, the first
        // draw uses a distance of 200 and the second 250.
        if (count_tong_xiao > 2)
        {
            for (int i = 0; i < 2; i++)
            {
                count_tong_xiao = _enemies.Count;
                var random_number = Random.Range(0, 1001);
                var distance = 1000 / count_tong_xiao;
                var number = random_number / distance;
                if (number >= count_tong_xiao)
                {
                    number = count_tong_xiao - 1;
                }
                // Only the death flag is set; this method does not change the dictionary, the
                // slots or the count.
                _enemies[number].death = true;
                _enemies.RemoveAt(number);
            }
        }
        else if (count_tong_xiao == 2)
        {
            _enemies[0].death = true;
            _enemies[1].death = true;
        }
        else if (count_tong_xiao == 1)
        {
            _enemies[0].death = true;
        }
        _enemies.Clear();
    }

    /// <summary>
    /// 更新当前Buff显示
    /// </summary>
    public void BuffUpdata(FruitsType fruits_type)
    {
        // Clears the panel's children but keeps the panel at index 0, so it shows one icon at a
        // time.
        Transform[] now_buff_transforms = now_buff_transform.GetComponentsInChildren<Transform>();
        if (now_buff_transforms.Length >= 2)
        {
            int count = now_buff_transforms.Length;
            for (int i = 1; i < count; i++)
            {
                Destroy(now_buff_transforms[i].gameObject, 0);
            }
        }
        // Same fruit-to-prefab index mapping as CreatFruits.
        int type_index = 0;
        switch (fruits_type)
        {
            case FruitsType.Apple:
                type_index = 0;
                break;
            case FruitsType.Banana:
                type_index = 1;
                break;
            case FruitsType.Carambola:
                type_index = 2;
                break;
            case FruitsType.Grapes:
                type_index = 3;
                break;
            case FruitsType.GreenApple:
                type_index = 4;
                break;
            case FruitsType.Kiwi:
                type_index = 5;
                break;
            case FruitsType.Lemon:
                type_index = 6;
                break;
            case FruitsType.Orange:
                type_index = 7;
                break;
            case FruitsType.Watermelone:
                type_index = 8;
                break;
        }
        Text text = Instantiate(go_buff_enemy_all[type_index], now_buff_transform, false).GetComponentInChildren<Text>();
        // Unlike CreatBuff, this handles Nothing, giving an empty label to a kind with no effect
        // this round.
        switch (buff_fruits_enemy_dic[fruits_type])
        {
            case EnemyType.ManSuQiu:
                text.text = "慢速";
                break;
            case EnemyType.KuaiSuQiu:
                text.text = "快速";
                break;
            case EnemyType.WuXiaoQiu:
                text.text = "无效";
                break;
            case EnemyType.BianXiangQiu:
                text.text = "变向";
                break;
            case EnemyType.TanXingQiu:
                text.text = "弹性";
                break;
            case EnemyType.BaoZhaQiu:
                text.text = "爆炸";
                break;
            case EnemyType.TongXiaoQiu:
                text.text = "同消";
                break;
            case EnemyType.JiaSuQiu:
                text.text = "加速";
                break;
            case EnemyType.Nothing:
                text.text = "";
                break;
        }
    }
    #endregion
}
