using UnityEngine;
/// <summary>
/// Only looks up the Board object.
/// </summary>
public class PawnMove : MonoBehaviour
{
    public GameObject board;
    // Start is called before the first frame update
    void Start()
    {
        board = GameObject.Find("Board");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
