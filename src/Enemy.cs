/*
 * An enemy block that hands its data to Ball through SendData when hit, then shrinks away over
 * half a second before notifying EnemyManage and destroying itself. The death flag drives all of
 * this. SendData or Ball's BaoZhaQiu effect sets it, Update fades the enemy while it is set, and
 * Ball skips the bounce for an enemy that is already fading.
 */
using UnityEngine;
using UnityEngine.UI;
public class Enemy : MonoBehaviour
{
    public EnemyType enemy_type;
    public FruitsType fruits_type;
    private RectTransform enemy_rect;
    public int location_index;
    public int go_index;
    public bool death;                  //死亡判定
    private float time_mark;            //控制死亡判定
    Collider2D collider_2D;             //用于撞到自机一次之后关闭碰撞检测
    private void Awake()
    {
        death = false;
        time_mark = 0f;
        enemy_rect = GetComponent<RectTransform>();
        collider_2D = GetComponent<Collider2D>();
    }
    /// <summary>
    /// 用于把自身的信息发送给小球
    /// </summary>
    public void SendData()
    {
        Ball.instinct.in_collision = true;
        // Written on every call so that Ball can tell a live enemy from one that is already
        // fading.
        Ball.instinct.enemy_death = death;
        if (!death)
        {
            Ball.instinct.in_collision = true;
            // Disabling the collider stops further hits on this enemy while it fades. An enemy
            // marked dead by BaoZhaQiu keeps its collider and reports itself dead instead.
            collider_2D.enabled = false;
            Ball.instinct.enemy_type = enemy_type;
            Ball.instinct.fruits_type = fruits_type;
            Ball.instinct.enemy_location_index = location_index;
            EnemyManage.instinct.BuffUpdata(fruits_type);
            death = true;   //自机死亡，这个敌机不用再参与小球的反弹计算
        }
    }
    /// <summary>
    /// 死亡渐变消失
    /// </summary>
    private void Update()
    {
        if (death)
        {
            // Scale falls linearly from 1 to 0 over 0.5 s; after 0.25 s it is 0.5.
            time_mark += Time.deltaTime * 2;
            if(time_mark >= 1f)
            {
                time_mark = 1;
                float j = Mathf.Lerp(1, 0, time_mark);
                enemy_rect.localScale = new Vector3(j,j,j);
                death = false;                  //归零，以及敌机死亡信号
                time_mark = 0;
                // EnemyManage receives the location and go_index before the object is destroyed.
                EnemyManage.instinct.EnemyDeath(location_index,go_index); //此处发送死亡信号
                Destroy(gameObject, 0f);
            }
            else
            {
                float i = Mathf.Lerp(1, 0, time_mark);
                enemy_rect.localScale = new Vector3(i, i, i);
            }
        }  
    }
}
