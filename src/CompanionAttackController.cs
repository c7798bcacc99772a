/*
 * Aims the companion's gun each frame. A physics overlap circle around companionTransform, against
 * the Enemy and Boss layers, sets IsEnemyAround, which CompanionGun reads to decide whether to
 * fire. When that flag is true, the companion's minDistance is raised to 6 and the gun slerps
 * toward the nearest object tagged "Enemy". Otherwise minDistance drops to 2.5 and the gun points
 * along the companion's velocity. Start must run first, because it resolves the Companion in a
 * parent, that object's Rigidbody2D and the player transform.
 */
using System;
using UnityEngine;

public class CompanionAttackController : MonoBehaviour
{
    Rigidbody2D companionRigidBody;
    Companion companion;
    public Transform targetEnemy;
    [HideInInspector]
    public bool IsEnemyAround;
    public float detectEnemyRadius;
    public LayerMask whatIsEnemy;
    public Transform companionTransform;
    [SerializeField] private GameObject[] enemyTargets;
    private Enemy enemy;
    [Range(0f, 80f)]
    public float rotationSpeed;
    [SerializeField] private GameObject companionBody;
    Transform targetPlayer;

    void Start()
    {
        companion = GetComponentInParent<Companion>();
        companionRigidBody = companion.GetComponent<Rigidbody2D>();
        targetPlayer = FindObjectOfType<PlayerController>().transform;
        // Overwrites any mask set in the Inspector, so detection always uses these two layers.
        whatIsEnemy = LayerMask.GetMask("Enemy", "Boss");
        
    }

    void Update()
    {
        IsEnemyAround = Physics2D.OverlapCircle(companionTransform.position, detectEnemyRadius, whatIsEnemy);

        if (IsEnemyAround == true)
        {
            companion.minDistance = 6f;
            // The overlap test uses layers but this search uses the tag, so an object only on the
            // Boss layer is detected here without becoming a target.
            enemyTargets = GameObject.FindGameObjectsWithTag("Enemy");
            float shortestDistance = Mathf.Infinity;
            Vector3 gun = transform.position;
            foreach (GameObject enemy in enemyTargets)
            {
                Vector3 diff = enemy.transform.position - gun;
                // Squared distance is enough for ordering and skips a square root.
                float targetDistance = diff.sqrMagnitude;
                if (targetDistance < shortestDistance)
                {
                    shortestDistance = targetDistance;
                    targetEnemy = enemy.transform;
                }
            }
            // Stays infinite when no tagged object exists, and the gun is then left unchanged this
            // frame.
            if (shortestDistance < Mathf.Infinity)
            {
                gunMoveInEnemyDir();
            }
            return;
        }
        else
        {
            companion.minDistance = 2.5f;
            gunMove();
        }
        

    }

    void gunMoveInEnemyDir()
    {
        Vector2 direction = (targetEnemy.position - transform.position).normalized;

        if (direction != Vector2.zero)
        {
            // Atan2 gives the heading in degrees, for example a direction of (0,1) gives 90.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            Quaternion target = Quaternion.AngleAxis(angle, Vector3.forward);
            // With a frame time of 0.016 s and rotationSpeed 40, t is 0.64, so the gun covers 64%
            // of the remaining turn this frame. Any t at or above 1 snaps straight to the target.
            transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * rotationSpeed);
            transform.localScale = new Vector3(1, 1, 1);

            // When the enemy is to the left, y is negated so the sprite is not drawn upside down.
            // x is also negated when the companion's own scale is not (1,1,1).
            if (companion.transform.position.x > targetEnemy.transform.position.x)
            {
                if (companion.transform.localScale == new Vector3(1f, 1f, 1f))
                {
                    transform.localScale = new Vector3(1, -1, 1);
                }
                else
                {
                    transform.localScale = new Vector3(-1, -1, 1);
                }


            }

        }
    
    }

    void gunMove()
    {
        // Velocity is used without normalizing because only its angle and the sign of x matter.
        Vector2 direction = companionRigidBody.velocity;

        if (direction != Vector2.zero)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            // Snaps immediately, with no slerp, unlike the aimed modes.
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

            // When x is exactly 0, the previous scale is kept.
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

    void gunMoveInPlayerDir()
    {
        // Same aiming and flipping as gunMoveInEnemyDir, but toward the player transform found in
        // Start.
        Vector2 direction = (targetPlayer.position - transform.position).normalized;

        if (direction != Vector2.zero)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            Quaternion target = Quaternion.AngleAxis(angle, Vector3.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * rotationSpeed);
            transform.localScale = new Vector3(1, 1, 1);

            if (companion.transform.position.x > targetPlayer.transform.position.x)
            {
                if (companion.transform.localScale == new Vector3(1f, 1f, 1f))
                {
                    transform.localScale = new Vector3(1, -1, 1);
                }
                else
                {
                    transform.localScale = new Vector3(-1, -1, 1);
                }


            }

        }

    }
}
