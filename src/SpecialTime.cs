using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Counts mark down like EnemyManage's countdown, but it never rewrites the label after Awake and
/// never resets t.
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
        if (t <= mark)
        {
            mark--;
        }
    }

}
