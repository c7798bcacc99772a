using UnityEngine;

/// <summary>
/// Has no behavior: both Start and Update are empty.
/// </summary>
public class CompanionFirstPosition : MonoBehaviour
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
