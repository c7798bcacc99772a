using UnityEngine;

/// <summary>
/// Sits under the player and turns the gun below it: toward the nearest enemy while one is
/// within detectEnemyRadius, otherwise toward the player's movement.
/// </summary>
public class AttackController : MonoBehaviour
{
    Rigidbody2D playerRigidBody;
    PlayerController player;
    public Transform targetEnemy;
    [HideInInspector]
    public bool IsEnemyAround;
    [HideInInspector]
    public bool isBossAround;
    // Set by CameraControl while the companion is followed.
    [HideInInspector]
    public bool IsCompanionAround;
    public float detectEnemyRadius = 10f;
    public LayerMask whatIsEnemy;
    public LayerMask whatIsBoss;
    [SerializeField] private GameObject[] enemyTargets;
    [Range(0f, 80f)]
    public float rotationSpeed = 20f;

    void Start()
    {
        player = GetComponentInParent<PlayerController>();
        playerRigidBody = player.GetComponent<Rigidbody2D>();
        whatIsEnemy = LayerMask.GetMask("Enemy", "Boss");
        whatIsBoss = LayerMask.GetMask("Boss");
    }

    void Update()
    {
        // Any collider on the layers inside the radius counts.
        IsEnemyAround = Physics2D.OverlapCircle(player.transform.position, detectEnemyRadius, whatIsEnemy);
        isBossAround = Physics2D.OverlapCircle(player.transform.position, detectEnemyRadius, whatIsBoss);

        if (IsEnemyAround)
        {
            // The nearest object tagged "Enemy" is the target; with none, the gun stays as it was.
            enemyTargets = GameObject.FindGameObjectsWithTag("Enemy");
            float shortestDistance = Mathf.Infinity;
            foreach (GameObject enemy in enemyTargets)
            {
                float targetDistance = (enemy.transform.position - transform.position).sqrMagnitude;
                if (targetDistance < shortestDistance)
                {
                    shortestDistance = targetDistance;
                    targetEnemy = enemy.transform;
                }
            }
            if (enemyTargets.Length > 0)
            {
                gunMoveInEnemyDir();
            }
        }
        else
        {
            gunMove();
        }
    }

    void gunMoveInEnemyDir()
    {
        Vector2 direction = (targetEnemy.position - transform.position).normalized;

        if (direction != Vector2.zero)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            Quaternion target = Quaternion.AngleAxis(angle, Vector3.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * rotationSpeed);

            // An enemy on the left turns the gun past 90 degrees, so y is negated to keep the
            // sprite upright.
            if (targetEnemy.position.x < player.transform.position.x)
            {
                transform.localScale = new Vector3(1, -1, 1);
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    void gunMove()
    {
        // Standing still keeps the last rotation and scale, and purely vertical motion keeps the
        // scale.
        Vector2 direction = playerRigidBody.velocity;

        if (direction != Vector2.zero)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

            if (direction.x > 0)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            if (direction.x < 0)
            {
                transform.localScale = new Vector3(1, -1, 1);
            }
        }
    }
}
