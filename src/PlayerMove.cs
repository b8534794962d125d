/*
 * Moves the paddle horizontally by following the mouse while the left button is held, scaled by
 * speed. Update reads the button itself and compares each frame's world-space mouse position with
 * the last one; Vector3.zero marks that there is no earlier sample, so the first held frame only
 * records a position. The OnMouse handlers share the same flag and last position but move the
 * transform without scaling or limits. GameStartEvent turns Update back on and restores speed.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerMove : MonoBehaviour
{
    public RectTransform wall_left_rect;
    /// <summary>
    /// 右墙
    /// </summary>
    public RectTransform wall_right_rect;
    /// <summary>
    /// 玩家
    /// </summary>

    private RectTransform player_rect;

    private float x_min;
    private float x_max;

    private bool is_mouse_down;
    private Vector3 last_mouse_position = Vector3.zero;

    public static PlayerMove instinct;

    private float speed;
    private void Awake()
    {
        instinct = this;
        // A mouse shift of 0.1 in world x moves the paddle 25 along x.
        speed = 250;
    }
    public void GameOverEvent()
    {
        enabled = false;
    }
    public void GameStartEvent()
    {
        enabled = true;
        speed = 250;
    }

    void Start()
    {
        player_rect = GetComponent<RectTransform>();
        // The inner edges of the walls, as Player works them out.
        x_min = wall_left_rect.position.x + wall_left_rect.sizeDelta.y / 2f + player_rect.sizeDelta.x / 2f;
        x_max = wall_right_rect.position.x - wall_right_rect.sizeDelta.y / 2f - player_rect.sizeDelta.x / 2f;
    }
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            is_mouse_down = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            is_mouse_down = false;
            last_mouse_position = Vector3.zero;
        }
        if (is_mouse_down)
        {
            // A real sample at exactly zero is treated as no sample, so that frame only records a
            // position.
            if(last_mouse_position != Vector3.zero)
            {
                Vector3 distance = Camera.main.ScreenToWorldPoint(Input.mousePosition) - last_mouse_position;
                Vector3 pos1 = player_rect.position;
                float zengliang = distance.x * speed;
                float pos1x = pos1.x + zengliang;
                // A step that would leave x_min..x_max is dropped whole rather than clamped, so
                // the paddle can stop short of a wall; with x_max at 300 and the paddle at 290, a
                // step of +25 is discarded.
                if (pos1x > x_max || pos1x < x_min)
                {
                    zengliang = 0;
                }
                pos1.x += zengliang;
                player_rect.position = pos1;
            }
            // Recorded after moving, so the next frame measures only the mouse motion since this
            // one.
            last_mouse_position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    private void OnMouseDrag()
    {
        if (is_mouse_down)
        {
            if (last_mouse_position != Vector3.zero)
            {
                Vector3 distance = Camera.main.ScreenToWorldPoint(Input.mousePosition) - last_mouse_position;
                Vector3 pos1 = this.transform.position;
                // This path moves by the raw delta, without speed or wall limits.
                pos1.x += distance.x;
                this.transform.position = pos1;
            }
            last_mouse_position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }
    private void OnMouseDown()
    {
        is_mouse_down = true;
    }

    private void OnMouseUp()
    {
        is_mouse_down = false;
        last_mouse_position = Vector3.zero;
    }
}
