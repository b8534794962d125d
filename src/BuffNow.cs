/*
 * Destroys the first object under now_buff_transform, if one exists; GetComponentsInChildren puts
 * the parent itself at index 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffNow : MonoBehaviour
{
    public Transform now_buff_transform;
    public void BuffUpdata(FruitsType fruits_type)
    {
        Transform[] now_buf = now_buff_transform.GetComponentsInChildren<Transform>();
        if(now_buf.Length >= 2)
        {
            Destroy(now_buf[1].gameObject, 0f);
        }
    }
}
