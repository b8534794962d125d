using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Null is zero, so an unset field reads as no fruit.
/// </summary>
public enum FruitsType
{
   /// <summary>
   /// 零类型
   /// </summary>
   Null=0,//零类型

   Apple,//苹果

   Banana,//香蕉

   Carambola,//杨桃

    Grapes,//葡萄

    GreenApple,//绿苹果

    Kiwi,//猕猴桃

    Lemon,//柠檬

    Orange,//橘子

    Watermelone

}
