using UnityEngine;

public class FirstAidPointText : MonoBehaviour
{
    private MeshRenderer textComponent;
    // Start is called before the first frame update
    void Start()
    {
        textComponent = GetComponent<MeshRenderer>();
        textComponent.sortingLayerName = "PlayerText";
        textComponent.sortingOrder = 2;
        // The text removes itself after a random 0.4 to 0.7 seconds.
        Destroy(gameObject, Random.Range(.4f, .7f));
    }

    
}
