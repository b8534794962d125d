/*
 * Runs its own 20-second countdown on the Text it sits on, apart from game start and game over,
 * writing each whole second as t passes it and looping back to 20 without end.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Counts the label down from 20 like EnemyManage's countdown and restarts it at 20.
/// </summary>
public class SpecialTime : MonoBehaviour
{
    float t;
    int mark;
    Text text_time;
    private void Awake()
    {
        t = 20f;
        mark = 20;
        text_time = GetComponent<Text>();
        text_time.text = string.Format("{0}", mark);
        mark = 19;
    }
    private void Update()
    {
        t -= Time.deltaTime;
        // Moves at most one second per frame, so after a long frame the label catches up over the
        // following frames.
        if (t <= mark)
        {
            text_time.text = string.Format("{0}", mark);
            mark--;
        }
        // The reset shows 20 and sets mark to 19, the same as in Awake.
        if (t <= 0)
        {
            t = 20f;
            mark = 20;
            text_time.text = string.Format("{0}", mark);
            mark = 19;
        }
    }

}
