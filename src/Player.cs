/*
 * Drags the paddle UI element along a single row and can be switched on or off through its static
 * instance. Start records the row height and the x limits, OnBeginDrag stores the gap between
 * paddle and pointer, and each OnDrag applies that gap and then clamps. GameStartEvent and
 * GameOverEvent only change enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// Drag handler that follows the pointer on the paddle's row, clamped between the inner edges of the walls.
/// </summary>
public class Player : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private float x_min;                                    //获取左墙的X坐标
    private float x_max;                                    //获取右墙的X坐标
    private float rang_x;                                   //获取Clamp的X值
    private float fixed_y;                                  //获取自身的Y值

    public RectTransform wall_left_rect;
    /// <summary>
    /// 右墙
    /// </summary>
    public RectTransform wall_right_rect;
    /// <summary>
    /// 玩家
    /// </summary>
    private RectTransform player_rect;

    private Vector3 offset;

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts reach.
    /// </summary>
    public static Player instinct;
    private void Awake()
    {
        instinct = this;
    }
    public void GameOverEvent()
    {
        enabled = false;
    }
    public void GameStartEvent()
    {
        enabled = true;
    }

    void Start()
    {
        player_rect = GetComponent<RectTransform>();

        // The wall term here uses the wall's sizeDelta.y, where MoveTest uses sizeDelta.x; the
        // result is the lowest x the paddle's center may take.
        x_min = wall_left_rect.position.x + wall_left_rect.sizeDelta.y / 2f + player_rect.sizeDelta.x / 2f;
        x_max = wall_right_rect.position.x - wall_right_rect.sizeDelta.y / 2f - player_rect.sizeDelta.x / 2f;

        // Captured once, so every drag keeps the paddle on the row it started on.
        fixed_y = player_rect.position.y;
    }

    void SetDraggedPosition(PointerEventData eventData)//拖动函数
    {
        Vector3 globalMousePos;                                 //用于保存鼠标的三维坐标
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(player_rect, eventData.position, null, out globalMousePos))//获取鼠标的世界坐标
        {
            player_rect.position = offset + globalMousePos;     //修改RectTransform的世界坐标为鼠标的世界坐标
        }
    }

    void DragRangLimit()
    {
        rang_x = Mathf.Clamp(player_rect.position.x, x_min, x_max);
        player_rect.position = new Vector3(rang_x, fixed_y, 0);
    }

    public void OnBeginDrag(PointerEventData eventData)          //开始拖动
    {
        Vector3 globalMousePos;                                 //用于保存鼠标的三维坐标
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(player_rect, eventData.position, null, out globalMousePos))//获取鼠标的世界坐标
        {
            // Keeping the gap holds the grabbed point under the pointer, so the paddle's center
            // does not jump to it.
            offset = player_rect.position - globalMousePos;     //记录拖动时鼠标的位置和Image位置的偏差
        }
    }

    public void OnDrag(PointerEventData eventData)               //拖动，直接调用拖动函数
    {
        SetDraggedPosition(eventData);
        // Clamping after the move means a pointer dragged past a wall leaves the paddle pressed
        // against that wall rather than ending the drag.
        DragRangLimit();
    }

    public void OnEndDrag(PointerEventData eventData)            //结束拖动
    {
    }
}
