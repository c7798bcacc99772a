/*
 * Runs one projectile from spawn to destruction; its BulletType picks how it moves, collides and
 * what it leaves behind. Start rolls the damage from the stored difficulty, plays the shot sound
 * and saves the start position and axis. FixedUpdate then runs the branch for the type: most
 * rigidbody kinds get one launch force on their first step, guarded by the called flag, and the
 * guided kinds also aim at the nearest tagged object through ChangeDirection. Sine and flame kinds
 * move the transform directly, and beam kinds stretch to a raycast hit. OnTriggerEnter2D decides
 * when the object dies, and OnDestroy spawns its impact effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Each value picks one branch in FixedUpdate, and several values also change what
    /// OnTriggerEnter2D and OnDestroy do.
    /// </summary>
    public enum BulletType
    {
        bullet,
        rocket,
        guidedRocket,
        shotgunBullet,
        railgunBullet,
        beamBullet,
        enemyGuidedRocket,
        enemyBeamBullet,
        flacBulletPiece,
        flacBullet,
        sinBullet,
        flameBullet,
        engineerBossBullet,
        chemistryBossBullet
    }
    [SerializeField] private Transform endPoint;
    public BulletType bulletType;
    /// <summary>
    /// Bounds in seconds for the random delay given to the scheduled Destroy calls on the bullet
    /// and on the beam end effect.
    /// </summary>
    public float minDestroyRange;
    public float maxDestroyRange;
    public GameObject bulletVFX;
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so maxHitPoints itself is never rolled.
    /// </summary>
    public int maxHitPoints;
    public int minHitPoints;
    [HideInInspector] public int hitPoints;
    public float knockBackForce;
    public AudioSource shotSound;
    public float projectileSpeed;
    private GameObject[] enemyTargets;
    private GameObject[] playerTargets;
    private Transform currentTarget;
    private Rigidbody2D myRB;
    private Enemy enemy;
    /// <summary>
    /// Set after the first physics step of the launching branches, so the launch force is added
    /// only once and not on every step.
    /// </summary>
    private bool called;
    private float currentTime;
    /// <summary>
    /// Layers that the beam raycasts and the guided overlap checks can detect.
    /// </summary>
    [SerializeField] private LayerMask mask;
    private GameObject newBulletVFX;
    /// <summary>
    /// Stays true after the beam end effect is destroyed, so that effect is spawned at most once
    /// per bullet.
    /// </summary>
    private bool newBulletVFXCreated;
    private float t;
    private bool IsEnemyAround;
    private bool IsPlayerAround;
    public GameObject[] hazards;
    public GameObject explosionVFX;
    public int bulletNumber;
    public float maxLaserSize;
    private Vector3 axis;
    private Vector3 pos;
    private Vector3 temp;
    public float frequency = 10f;
    public float magnitude = 0.5f;
    private int interval = 3;
    /// <summary>
    /// Divides projectileSpeed into the launch force; for example, a projectileSpeed of 1200 gives
    /// a force of 500.
    /// </summary>
    private float speedDivider = 2.4f;

    private void Awake()
    {
        // Keeps the bullet alive across scene loads, so it only ends through one of its Destroy
        // calls.
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Difficulty 1 halves the roll with integer division before rounding, so a roll of 7 gives
        // 3. Difficulty 3 adds 2 to the roll, and any other stored value leaves hitPoints at 0.
        if (PlayerPrefs.GetInt("difficulty") == 1) {
            hitPoints = Mathf.RoundToInt(Random.Range(minHitPoints, maxHitPoints) / 2);
        } else if (PlayerPrefs.GetInt("difficulty") == 2) {
            hitPoints = Random.Range(minHitPoints, maxHitPoints);
        } else if (PlayerPrefs.GetInt("difficulty") == 3) {
            hitPoints = Random.Range(minHitPoints, maxHitPoints) + 2;
        }
            if (shotSound != null) {
            shotSound.Play();
        }
        // Kinds that add forces need a Rigidbody2D; the sine, flame and beam branches never use
        // it.
        myRB = gameObject.GetComponent<Rigidbody2D>();
        // Puts the trail on the PlayerAndEnemy sorting layer at order 21 so that it draws in that
        // layer.
        if (gameObject.GetComponentInChildren<TrailRenderer>() != null) {
            gameObject.GetComponentInChildren<TrailRenderer>().sortingLayerName = "PlayerAndEnemy";
            gameObject.GetComponentInChildren<TrailRenderer>().sortingOrder = 21;
        }
        // The sine and flame branches move pos along transform.right and offset it along this
        // start-time up axis.
        pos = transform.position;
        axis = transform.up;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.frameCount % interval == 0){
        }
    }

    private void FixedUpdate()
    {
        if (bulletType == BulletType.sinBullet) {
            // Advances the centre point, then sets the position to that point plus a sine offset
            // of at most 0.24 units across the path. The offset is driven by Time.time times 1000,
            // so it swings very fast.
            pos += transform.right * Time.deltaTime * projectileSpeed * 0.02f;
            transform.position = pos + axis * Mathf.Sin(Time.time * 1000) * 0.24f;
        }

        if (bulletType == BulletType.flameBullet) {
            pos += transform.right * Time.deltaTime * projectileSpeed * 0.02f;
            transform.position = pos + axis * Mathf.Sin(Time.time * 20) * 0.1f;
            // The flame grows by 6 units of scale per second on x and y, so it is about 1.2 units
            // larger after 0.2 s.
            temp = transform.localScale;
            temp.y += Time.deltaTime * 6;
            temp.x += Time.deltaTime * 6;
            transform.localScale = temp;
        }

        if (bulletType == BulletType.beamBullet) {
            // The beam's x scale is its length: maxLaserSize when nothing on the mask is hit,
            // otherwise the distance to the hit point.
            float currentDistance = maxLaserSize;
            Vector2 dir = transform.right;
            
            RaycastHit2D hit = Physics2D.Raycast(transform.position,dir,maxLaserSize,mask);
            if (hit.collider != null) {
                currentDistance = Vector2.Distance(hit.point, transform.position);
            }
            currentTime += Time.deltaTime;
            transform.localScale = new Vector3(currentDistance, transform.localScale.y, transform.localScale.z);

            // The end effect is spawned once under the beam's parent, so the beam must have a
            // parent. After that, every step while it exists sets a new random destroy delay.
            if (newBulletVFX == null) {
                if (!newBulletVFXCreated) {
                    newBulletVFX = Instantiate(bulletVFX, transform.parent.position, transform.parent.rotation);
                    newBulletVFX.transform.parent = transform.parent;
                    newBulletVFXCreated = true;
                }
                
            } else {
                Destroy(newBulletVFX, Random.Range(minDestroyRange, maxDestroyRange));
            }

            if (newBulletVFX != null) {
                // Keeps the end effect at the beam's tip in the parent's local space.
                newBulletVFX.transform.localPosition = new Vector2(currentDistance, 0);
            }
        }

        if (bulletType == BulletType.enemyBeamBullet) {
            // t grows by 1.5 per second and Lerp clamps it at 1, so the reach climbs from 0 to 5
            // in about 0.67 s; after 0.2 s it is 1.5.
            t += 1.5f * Time.deltaTime;
            float scale = Mathf.Lerp(0, 5, t);
            float currentDistance = scale;
            Vector2 dir = transform.right;

            RaycastHit2D hit = Physics2D.Raycast(transform.position, dir, scale, mask);
            if (hit.collider != null) {
                currentDistance = Vector2.Distance(hit.point, transform.position);
            }
            // A new random y scale between 0.3 and 1 on each step makes the enemy beam flicker.
            transform.localScale = new Vector3(currentDistance, Random.Range(0.3f, 1f), transform.localScale.z);

            if (newBulletVFX == null) {
                if (!newBulletVFXCreated) {
                    newBulletVFX = Instantiate(bulletVFX, transform.parent.position, transform.parent.rotation);
                    newBulletVFX.transform.parent = transform.parent;
                    newBulletVFXCreated = true;
                }

            } else {
                Destroy(newBulletVFX, Random.Range(minDestroyRange, maxDestroyRange));
            }

            if (newBulletVFX != null) {
                newBulletVFX.transform.localPosition = new Vector2(currentDistance, 0);
            }
        }
        if (bulletType == BulletType.bullet || bulletType == BulletType.rocket || bulletType == BulletType.flacBullet) {
            if (!called) {
                // Default ForceMode2D.Force applied for a single step gives one launch push along
                // the bullet's facing.
                myRB.AddForce((transform.right.normalized) * (projectileSpeed / speedDivider));
            }
            called = true;
        }

        if (bulletType == BulletType.flacBulletPiece) {
            if (!called) {
                // Random.onUnitSphere is 3D, and only its x and y act in 2D, so the launch
                // direction and its strength both vary.
                myRB.AddForce((Random.onUnitSphere.normalized) * (projectileSpeed / speedDivider));
            }
            called = true;
            // Spins the piece at 1000 degrees per second.
            transform.Rotate(0, 0, 1000 * Time.deltaTime);
        }
        if (bulletType == BulletType.railgunBullet) {
            if (!called) {
                myRB.AddForce((transform.right) * (projectileSpeed / speedDivider));
            }
            called = true;
        }
        if (bulletType == BulletType.engineerBossBullet) {
            if (!called) {
                myRB.AddForce((transform.right) * (projectileSpeed / speedDivider));
            }
            called = true;
        }

        // bulletNumber from 1 to 5 fans the pellets out, from upper to lower. Any other number
        // gets no force but still sets called.
        if (bulletType == BulletType.shotgunBullet) {
            if (!called) {
                if (bulletNumber == 1) {
                    // right*5 + up points about 11.3 degrees above the facing, and right*10 + up
                    // about 5.7 degrees. Each pellet's force is rolled within 100 of the base
                    // force.
                    myRB.AddForce((transform.right * 5 + transform.up).normalized * Random.Range(projectileSpeed / speedDivider - 100, projectileSpeed / speedDivider + 100));
                }
                if (bulletNumber == 2) {
                    myRB.AddForce((transform.right * 10 + transform.up).normalized * Random.Range(projectileSpeed / speedDivider - 100, projectileSpeed / speedDivider + 100));
                }
                if (bulletNumber == 3) {
                    myRB.AddForce((transform.right).normalized * Random.Range(projectileSpeed / speedDivider - 100, projectileSpeed / speedDivider + 100));
                }
                if (bulletNumber == 4) {
                    myRB.AddForce((transform.right * 10 - transform.up).normalized * Random.Range(projectileSpeed / speedDivider - 100, projectileSpeed / speedDivider + 100));
                }
                if (bulletNumber == 5) {
                    myRB.AddForce((transform.right * 5 - transform.up).normalized * Random.Range(projectileSpeed / speedDivider - 100, projectileSpeed / speedDivider + 100));
                }
                called = true;
            }
        }

        if (bulletType == BulletType.guidedRocket) {
            // Only looks for targets while something on the mask lies within 7 units; the
            // candidates are then every object tagged Enemy, at any distance.
            IsEnemyAround = Physics2D.OverlapCircle(transform.position,7,mask);
            if (IsEnemyAround) {
                enemyTargets = GameObject.FindGameObjectsWithTag("Enemy");
                float targetDistance = Mathf.Infinity;
                Vector3 position = transform.position;
                // Keeps the object with the smallest squared distance. Because the launch is
                // inside the loop, an empty tag search launches nothing and the launch is tried
                // again on the next step.
                foreach (var target in enemyTargets) { 
                    Vector3 diff = target.transform.position - position;
                    float temp = diff.sqrMagnitude;
                    if (temp < targetDistance) {
                        targetDistance = temp;
                        currentTarget = target.transform;
                    }
                    if (!called) {
                        myRB.AddForce((transform.right) * (projectileSpeed / speedDivider));
                    }
                    called = true;
                    // Starts one steering coroutine for each tagged object on every step while
                    // something is in range.
                    StartCoroutine("ChangeDirection");
                }
            } else {
                if (!called) {
                    myRB.AddForce((transform.right) * (projectileSpeed / speedDivider));
                }
                called = true;
            }
        }

        if (bulletType == BulletType.enemyGuidedRocket) {
            // The same homing as guidedRocket, but it aims at objects tagged PlayerTrigger.
            IsPlayerAround = Physics2D.OverlapCircle(transform.position, 7, mask);
            if (IsPlayerAround) {
                playerTargets = GameObject.FindGameObjectsWithTag("PlayerTrigger");
                float targetDistance = Mathf.Infinity;
                Vector3 position = transform.position;
                foreach (GameObject target in playerTargets) {
                    Vector3 diff = target.transform.position - position;
                    float temp = diff.sqrMagnitude;
                    if (temp < targetDistance) {
                        targetDistance = temp;
                        currentTarget = target.transform;
                    }
                    if (!called) {
                        myRB.AddForce((transform.right) * (projectileSpeed / speedDivider));
                    }
                    called = true;
                    StartCoroutine("ChangeDirection");
                }
            } else {
                if (!called) {
                    myRB.AddForce((transform.right) * (projectileSpeed / speedDivider));
                }
                called = true;
            }
        }

        // Uses the same PlayerTrigger homing as enemyGuidedRocket.
        if (bulletType == BulletType.chemistryBossBullet) {
            IsPlayerAround = Physics2D.OverlapCircle(transform.position, 7, mask);
            if (IsPlayerAround) {
                playerTargets = GameObject.FindGameObjectsWithTag("PlayerTrigger");
                float targetDistance = Mathf.Infinity;
                Vector3 position = transform.position;
                foreach (GameObject target in playerTargets) {
                    Vector3 diff = target.transform.position - position;
                    float temp = diff.sqrMagnitude;
                    if (temp < targetDistance) {
                        targetDistance = temp;
                        currentTarget = target.transform;
                    }
                    if (!called) {
                        myRB.AddForce((transform.right) * (projectileSpeed / speedDivider));
                    }
                    called = true;
                    StartCoroutine("ChangeDirection");
                }
            } else {
                if (!called) {
                    myRB.AddForce((transform.right) * (projectileSpeed / speedDivider));
                }
                called = true;
            }
        }
    }

    /// <summary>
    /// After 0.2 s, steers toward currentTarget, if it still exists, with a small force (the launch
    /// force × 0.006) and turns the sprite to face its velocity.
    /// </summary>
    IEnumerator ChangeDirection() {
        yield return new WaitForSeconds(.2f);
        if (currentTarget != null) {
            // With a base force of 500 the nudge is 3, far smaller than the launch, so the path
            // bends gradually.
            myRB.AddForce((currentTarget.position - transform.position).normalized * (projectileSpeed / speedDivider) * 0.006f);
        }
        // The sprite is turned to face its velocity even when there is no target.
        float angle = Mathf.Atan2(myRB.velocity.y, myRB.velocity.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    /// <summary>
    /// Read-only access to the damage rolled in Start.
    /// </summary>
    public int HitPoints { get => hitPoints; }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Walls and shields destroy the bullet at once, except a beamBullet, which passes on. Any
        // other trigger schedules destruction after a random delay.
        if (other.tag == "Walls" || other.tag == "Shield") {
            if (bulletType != BulletType.beamBullet) {
                Destroy(gameObject);
            }           
        } else {
            Destroy(gameObject, Random.Range(minDestroyRange, maxDestroyRange));
        }
    }

    private void OnDestroy()
    {
        // Every kind except the two beams and the flame leaves the impact effect, rotated to a
        // random whole-degree angle from 0 to 359.
        if (bulletType != BulletType.beamBullet && bulletType != BulletType.enemyBeamBullet && bulletType != BulletType.flameBullet) {
            Instantiate(bulletVFX, transform.position, Quaternion.Euler(0f, 0f, Random.Range(0, 360)));
            transform.Rotate(0, 0, 1000 * Time.deltaTime);

        } 
        if (bulletType == BulletType.flacBullet) {
            Instantiate(explosionVFX, transform.position, transform.rotation);
            Quaternion rot = Quaternion.Euler(0f, 0f, Random.Range(0, 360));
            // A flak shell also leaves an explosion and spawns each hazard prefab once, all with
            // the same random rotation.
            for (int i = 0; i < hazards.Length;i++) {
                Instantiate(hazards[i], transform.position, rot);
            }
        }
        if (bulletType == BulletType.flameBullet) {
            GameObject residue = Instantiate(bulletVFX, transform.position, Quaternion.Euler(0f, 0f, 0f));
            float minScale = 0.5f;
            // The flame leaves its effect as residue, scaled at random to between 0.5 and 1 on
            // each axis.
            residue.transform.localScale = new Vector3(Random.Range(minScale, 1), Random.Range(minScale, 1), 1);
        }

    }
}
