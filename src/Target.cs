using UnityEngine;

public class Target : MonoBehaviour
{
    [HideInInspector]
    public bool isTarget;
    private PlayerController player;
    private Enemy currentEnemy;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        currentEnemy = GetComponent<Enemy>();
    }

    // Update is called once per frame
    void Update()
    {
        // Enemies within 8 world units of the player count as targets.
        if(Vector3.Distance(player.transform.position, transform.position) <= 8)
        {
            isTarget = true;
        }
        else
        {
            isTarget = false;
        }
        // Checked after distance so death always wins. currentEnemy is null when the GameObject
        // has no Enemy.
        if(currentEnemy != null && currentEnemy.isDead == true)
        {
            isTarget = false;
        }
    }
}
