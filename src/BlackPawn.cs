using UnityEngine;

/// <summary>
/// Empty component; Start and Update do nothing, so attaching it changes no behaviour.
/// </summary>
public class BlackPawn : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
