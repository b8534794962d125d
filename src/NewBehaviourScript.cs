using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(22);
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(11);
    }
}
