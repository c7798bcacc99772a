using UnityEngine;

/// <summary>
/// Start and Update are empty; this adds no behaviour.
/// </summary>
public class ComputerMapMarker : MonoBehaviour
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
