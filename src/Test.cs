/*
 * Gathers this object's child transforms as spawn points, then each K press places one enemy_go
 * copy under each of the first five.
 */
using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour
{
    public GameObject enemy_go;

    private void Awake()
    {
        Transform[] children = this.GetComponentsInChildren<Transform>();
        // Starting at 1 skips this object's own transform, which comes first.
        for (int i = 1; i < children.Length; i ++)
        {
            enemy_transform_list.Add(children[i]);
        }
    }


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            Creat();
        }
    }


    private void Creat()
    {
        // Needs at least five collected children.
        for (int i = 0; i < 5; i ++)
        {
            Instantiate(enemy_go, enemy_transform_list[i], false);
        }
    }

    public List<Transform> enemy_transform_list = new List<Transform>();
}
