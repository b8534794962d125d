/*
 * Lets the pointer drag a UI element sideways, keeping the height it started at and holding its x
 * between the inner edges of two walls. OnBeginDrag stores the gap between the element and the
 * pointer, and OnDrag moves the element by that gap and then clamps it. Start must have run first
 * to set the limits and the fixed height.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class MoveTest : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private float x_min;                                    
    private float x_max;                                    
    private float rang_x;                                   
    private float fixed_y;                                 

    public RectTransform wall_left_rect;
    
    public RectTransform wall_right_rect;

    private RectTransform player_rect;

    private Vector3 offset;


    void Start()
    {
        player_rect = GetComponent<RectTransform>();
        
        // Treating positions as centers, x_min is the left wall's center plus half the wall's
        // width plus half the element's width; a wall at 0 that is 20 wide and an element 100 wide
        // give 60.
        x_min = wall_left_rect.position.x + wall_left_rect.sizeDelta.x / 2f + player_rect.sizeDelta.x / 2f;
        x_max = wall_right_rect.position.x - wall_right_rect.sizeDelta.x / 2f - player_rect.sizeDelta.x / 2f;

        fixed_y = player_rect.position.y;
    }

    void SetDraggedPosition(PointerEventData eventData)//拖动函数
    {
        Vector3 globalMousePos;                                 //用于保存鼠标的三维坐标
        // A null camera is the form used for a Screen Space Overlay canvas; if the point does not
        // land on the rect's plane, the position is left unchanged.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(player_rect, eventData.position, null, out globalMousePos))//获取鼠标的世界坐标
        {
            player_rect.position = offset + globalMousePos;//修改RectTransform的世界坐标为鼠标的世界坐标
        }
    }

    void DragRangLimit()
    {
        rang_x = Mathf.Clamp(player_rect.position.x, x_min, x_max);
        // Resets y to the value captured in Start and z to 0, so the element only slides
        // horizontally.
        player_rect.position = new Vector3(rang_x, fixed_y, 0);
    }

    public void OnBeginDrag(PointerEventData eventData)//开始拖动
    {
        Vector3 globalMousePos;                                 //用于保存鼠标的三维坐标
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(player_rect, eventData.position, null, out globalMousePos))//获取鼠标的世界坐标
        {
            // Keeping the gap holds the grabbed point under the pointer, so the element's center
            // does not snap to it.
            offset = player_rect.position - globalMousePos;//记录拖动时鼠标的位置和Image位置的偏差
        }
    }

    public void OnDrag(PointerEventData eventData)//拖动，直接调用拖动函数
    {
        SetDraggedPosition(eventData);
        DragRangLimit();
    }

    public void OnEndDrag(PointerEventData eventData)//结束拖动
    {
    }
}
