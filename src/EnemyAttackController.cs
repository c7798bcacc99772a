/*
 * Aims this object at the nearest PlayerTrigger object and fires a child EnemyGun when the target
 * is in range, but only while the parent Enemy reports the player nearby. Awake sets a first
 * target, so Enemy can read targetPlayer before any search has run.
 */
using System;
using UnityEngine;

public class EnemyAttackController : MonoBehaviour
{
    /// <summary>
    /// Slerp gets deltaTime × rotationSpeed each frame; at 60 fps, 30 closes half the remaining
    /// angle per frame.
    /// </summary>
    [Range(0f, 60f)]
    public float rotationSpeed;

    public GameObject[] playerTargets;
    public Transform targetPlayer;

    private float enemygunRangeRadius;
    private Enemy enemy;

    private void Awake()
    {
        targetPlayer = GameObject.FindGameObjectWithTag("PlayerTrigger").transform;
    }
    private void Start()
    {
        
        // The integer overload gives a range of 8, 9 or 10.
        enemygunRangeRadius = UnityEngine.Random.Range(8, 11);
        enemy = GetComponentInParent<Enemy>();

    }
    private void Update()
    {
        if(enemy.IsPlayerAround == true)
        { 
            // The list is queried again each frame, so a companion or player that appears later
            // can become the target.
            playerTargets = GameObject.FindGameObjectsWithTag("PlayerTrigger");
            float distanceToLook = Mathf.Infinity;

            foreach (GameObject player in playerTargets)
            {
                Vector3 directionToTarget = (player.transform.position - transform.position);
                // Comparing squared lengths ranks the distances the same way and skips a square
                // root.
                float distanceToTarget = directionToTarget.sqrMagnitude;  
                
                if(distanceToTarget < distanceToLook)
                {                
                    distanceToLook = distanceToTarget;
                    targetPlayer = player.transform;
                }
            }
            // Aiming and firing wait until the search has found the nearest target.
            if (distanceToLook < Mathf.Infinity)
            {
                gunMoveInPlayerDir();

                // Firing needs the target within range and active, and a child EnemyGun present.
                if (Vector3.Distance(targetPlayer.position, transform.position) <= enemygunRangeRadius && 
                    targetPlayer.gameObject.activeSelf == true && GetComponentInChildren<EnemyGun>())
                {
                    GetComponentInChildren<EnemyGun>().Fire();
              
                }
            }
        }
    }

    void gunMoveInPlayerDir()
    {
        
        Vector2 lookDir = (targetPlayer.position - transform.position).normalized;
        float angle;

        if (lookDir != Vector2.zero)
        {
            angle = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg;
            Quaternion rotateTo = Quaternion.AngleAxis(angle, Vector3.forward);
            
            transform.rotation = Quaternion.Slerp(transform.rotation, rotateTo, Time.deltaTime * rotationSpeed);
            
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            if (targetPlayer.position.x < gameObject.transform.position.x)
            {
                // When the target lies to the left, both x and y are flipped.
                gameObject.transform.localScale = new Vector3(-1, -1, 1);
            }
            else
                gameObject.transform.localScale = new Vector3(1, 1, 1);
            
        }
    }
}
