using UnityEngine;

/// <summary>
/// Empty component; the class name differs from its file name, and it has no behaviour.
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
