using UnityEngine;

public class DestroyOverTime : MonoBehaviour
{
    public float lifeTime;

    // Update is called once per frame
    void Update()
    {
        // A lifeTime of zero or less destroys the object on the first frame.
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
