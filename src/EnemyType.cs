/// <summary>
/// Null is zero, the default; Nothing marks an enemy while initialising.
/// </summary>
public enum EnemyType
{
    /// <summary>
    /// 零类型
    /// </summary>
    Null=0,

    /// <summary>
    /// 无,初始化的时候用
    /// </summary>
    Nothing,


    ManSuQiu,//慢速球

    KuaiSuQiu,//快速球

    WuXiaoQiu,//无效球

    BianXiangQiu,//变向球

    TanXingQiu,//弹性球

    BaoZhaQiu,//爆炸球

    TongXiaoQiu,//统销球

    ChongJiQiu,//冲击球

    JiaSuQiu//加速球



}
