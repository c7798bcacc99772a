/*
 * Runs one enemy from setup to death. Start sets per-type values, Update refreshes detection,
 * facing and damage on a four-frame cycle, and FixedUpdate moves the enemy by type. Update and
 * FixedUpdate read the target position from the child EnemyAttackController, so that component
 * must be found in Start. Bullets entering the trigger go through EnemyHit, which lowers health
 * until a hit would reach zero and then calls Die. Die disables colliders and children, freezes
 * the body, and reports points and the body to LevelManager. Attack starts WaitAndTouch, which
 * damages the player, the player's shield or the companion; after a player hit it sets
 * playerTouched, which the chase branches in FixedUpdate read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// The type chooses both the points drawn in Start and the movement branch taken in
    /// FixedUpdate; a followPathEnemy rewrites its own type to followingEnemy at runtime.
    /// </summary>
    public enum EnemyType { shoottingEnemy, walkingEnemy, followingEnemy, randomEnemy, bossSecurity, followPathEnemy, bossSmall, bossCaptain, engineerBoss, raycastEnemy }; // normal ve boss enemy 
    /// <summary>
    /// Humans and robots play different sounds near the player and on death, and a random death
    /// effect is spawned for humans only.
    /// </summary>
    public enum CreatureType { human, robot };

    public EnemyType enemyType;
    public CreatureType creatureType;

    /// <summary>
    /// FixedUpdate compares this against criticalHealthPoints and against fixed thresholds (16,
    /// 600, 2000, 1500, 800, 200) to change movement, guns and spawning.
    /// </summary>
    public int healthPoints;                //hit points
    /// <summary>
    /// Below this value, the following, shooting, small-boss and engineer-boss branches raise
    /// minDistance, and the two bosses among them fire their spawners once.
    /// </summary>
    public int criticalHealthPoints;        // before went back
    /// <summary>
    /// Once Die sets this, Update stops turning the enemy, FixedUpdate skips all movement, and
    /// EnemyHit ignores later lethal hits.
    /// </summary>
    [HideInInspector]
    public bool isDead;
    Animator anim;
    

    public GameObject expriencePoint; 
    public GameObject hitPoint;

    [HideInInspector]
    public bool IsPlayerAround;
    /// <summary>
    /// Start sets this to 60 for path enemies, and each non-lethal hit adds 6. Update drops it to
    /// 14 once the player is found, and the path branch sets it to 510 on every physics step.
    /// </summary>
    public float detectPlayerRadius;
    public float maxEnemySpeed;
    /// <summary>
    /// Start draws enemySpeed between these two bounds, each divided by 1.35, so bounds of 2.7 and
    /// 5.4 give a speed between 2 and 4.
    /// </summary>
    public float minEnemySpeed;
    private SpriteRenderer spriteRenderer;
    private Transform startTransform;

    /// <summary>
    /// This multiplies every push in FixedUpdate. For path enemies Start first sets it to 4, and
    /// the random draw a few lines later replaces that value. The captain's phases overwrite it,
    /// and Die sets it to 0.
    /// </summary>
    public float enemySpeed;               //important for detectPlayer                               
    [HideInInspector]
    public int hitPoints;
    private PlayerController player;
    /// <summary>
    /// Die passes this count to LevelManager.AddDeadBody.
    /// </summary>
    private int deadBody = 1;
    // used with follwing enemy
    public int maxHitPoints;
    public int minHitPoints;
    /// <summary>
    /// Update's detection runs on frames where frameCount % 4 is 2, and the rest of its work runs
    /// where it is 0, so each half runs once every four frames.
    /// </summary>
    private int interval = 4;
    /// <summary>
    /// This is the standoff distance for the shooting enemy and the captain. Start draws it with
    /// integer arguments, so it starts at 4, 5 or 6.
    /// </summary>
    public float minDistance;
    /// <summary>
    /// WaitAndTouch sets this after a player hit; each chasing branch clears it once the distance
    /// passes its own limit (6, or detectPlayerRadius).
    /// </summary>
    private bool playerTouched;
    private LevelManager levelManager;
    private Rigidbody2D myRB;

    /// <summary>
    /// Points come from the type in Start and reach LevelManager in Die, but only on that method's
    /// coin flip.
    /// </summary>
    [SerializeField]
    private int points;

    private Bullet bullet; 
    private EnemyAttackController enemyAttackController;
    private Companion companion;
    /// <summary>
    /// This is one shared throttle time for impulses. The shooting and random enemies and the
    /// captain push only when it has passed, and bossSecurity uses it to keep a wander direction
    /// for one second.
    /// </summary>
    private float nextTime;
    /// <summary>
    /// This holds the 1-to-3 roll that railgun and flame bullets must land on 2 to deal damage.
    /// </summary>
    private int hitChance;

    /// <summary>
    /// While set, bullets deal no damage and Update shows the shield object. The captain sets it
    /// under 200 health, and Die clears it.
    /// </summary>
    public bool invincible;
    public GameObject shield;
    
    /// <summary>
    /// Only the bossSecurity branch uses this field, to keep its wander direction between steps;
    /// other branches declare a local of the same name.
    /// </summary>
    private Vector3 movementPerSecond;

    /// <summary>
    /// For path enemies, Start replaces this with every object tagged WayPoint, in the order Unity
    /// returns them; the path branch indexes it, so it must not be empty there.
    /// </summary>
    public GameObject[] targetWayPoint;
    /// <summary>
    /// This is the index of the waypoint being approached; it wraps back to 0 after the last one.
    /// </summary>
    private int currentWayPoint;

    public GameObject[] enemySpawners;
    /// <summary>
    /// This guard makes each boss trigger its spawners at most once.
    /// </summary>
    private bool spawned;
    
    public AudioClip die;
    public AudioClip robotDie;
    public AudioClip attack;
    public AudioClip enemySound;
    public AudioClip robotSound;

    /// <summary>
    /// The captain's four phases index entries 0 to 3, so this array needs at least four entries
    /// for that type.
    /// </summary>
    public GameObject[] bossGuns;
    public GameObject bossShield;
    /// <summary>
    /// This keeps the captain's shield activation to a single time.
    /// </summary>
    private bool shieldActive;
    public GameObject bloodVFX;
    public AudioClip enemyAttackSound;
    private bool enemySoundPlayed;

    /// <summary>
    /// When a bossCaptain dies, its IteractController is enabled.
    /// </summary>
    public GameObject objectToActivate;

    /// <summary>
    /// Update refreshes this cached distance every fourth frame, and FixedUpdate reads it in
    /// between; the captain's branch overwrites it with fixed values.
    /// </summary>
    private float distToPlayer;

    /// <summary>
    /// This is the NavMeshAgent destination, used only by raycastEnemy.
    /// </summary>
    private Transform target;

    UnityEngine.AI.NavMeshAgent agent;
    void Start()
    {
        // Keeps x and y and forces z to -0.05 for every enemy.
        gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, -0.05f);
        if (enemyType == EnemyType.followPathEnemy)
        {
            targetWayPoint = GameObject.FindGameObjectsWithTag("WayPoint");
            detectPlayerRadius = 60f;
            enemySpeed = 4f;
            // The integer Random.Range excludes its upper bound, so this gives 4 or 5 points; the
            // same rule gives 1–2, 2–3 and 5–9 below.
            points = Random.Range(4, 6);
        }

        if (enemyType == EnemyType.walkingEnemy)
        {
            points = Random.Range(1, 3);
        }
        if (enemyType == EnemyType.shoottingEnemy)
        {
            // With bounds 3 and 4, this always gives 3.
            points = Random.Range(3, 4);
        }
        if (enemyType == EnemyType.randomEnemy)
        {
            points = Random.Range(2, 4);
        }
        if (enemyType == EnemyType.bossSecurity)
        {
            points = 200;
        }
        if (enemyType == EnemyType.bossSmall)
        {
            points = Random.Range(5, 10);
        }
        if (enemyType == EnemyType.engineerBoss)
        {
            points = 500;
        }
        if (enemyType == EnemyType.bossCaptain)
        {
            points = 15000;
        }
        if (enemyType == EnemyType.raycastEnemy)
        {
            points = Random.Range(5, 10);
        }

        minDistance = Random.Range(4, 7);
        spriteRenderer = GetComponent<SpriteRenderer>();
        // A random order from 4 to 19 spreads overlapping enemies across sorting slots; Die later
        // moves the sprite to another layer.
        spriteRenderer.sortingOrder = Random.Range(4, 20);
        anim = GetComponent<Animator>();
        
        // The float overload is inclusive; with min 2 and max 4 the result lies between about 1.48
        // and 2.96.
        enemySpeed = Random.Range(minEnemySpeed / 1.35f, maxEnemySpeed / 1.35f);
        player = FindObjectOfType<PlayerController>();
        myRB = GetComponent<Rigidbody2D>();
        // The mass is fixed at 3 whatever the inspector says, so the acceleration from every
        // AddForce below depends on this value.
        myRB.mass = 3f;
        companion = FindObjectOfType<Companion>();
        levelManager = FindObjectOfType<LevelManager>();
        // Update and FixedUpdate dereference this on every cycle, so the prefab must contain an
        // EnemyAttackController here.
        enemyAttackController = GetComponentInChildren<EnemyAttackController>();

        //Agent
        target = player.transform;
        // Only the raycastEnemy branch calls the agent, so other types need no NavMeshAgent.
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();

    }

    void Update()
    {
        if (Time.frameCount % interval == 2) 
        {
            // Detection measures to the PlayerController, while movement measures to targetPlayer,
            // which may be a different object.
            if (Vector3.Distance(player.transform.position, transform.position) <= detectPlayerRadius)
            {
                IsPlayerAround = true;
            }
            else
            {
                IsPlayerAround = false;
            }
        }
        if (Time.frameCount % interval == 0)
        {
            // Only the shield is turned on here; nothing in this method hides it again.
            if (invincible == true)
            {
                if (shield != null)
                {
                    shield.SetActive(true);
                }
            }
            hitPoints = Random.Range(minHitPoints, maxHitPoints);
            // This distance is to the attack controller's current target, which is the nearest
            // PlayerTrigger object when that controller searches.
            distToPlayer = Vector2.Distance(transform.position, enemyAttackController.targetPlayer.position);
            if (IsPlayerAround)
            {
                // Once the player is found, the radius shrinks to 14, so the next detection check
                // needs the player within 14 units.
                detectPlayerRadius = 14f;
                if (!isDead)
                {
                    if(creatureType == CreatureType.human)
                    {
                        if(enemySoundPlayed == false)
                        {
                            // The sound plays only when the enemy source is idle, so many enemies
                            // do not stack the same clip.
                            if (!SoundManager.instance.enemyEfxSource.isPlaying)
                            { SoundManager.instance.RandomizeEnemySfx(enemyAttackSound); }
                            enemySoundPlayed = true;
                        }
                        enemySoundPlayed = false;
                    }
                    else if(creatureType == CreatureType.robot)
                    {
                        if (enemySoundPlayed == false)
                        {
                            if (!SoundManager.instance.enemyEfxSource.isPlaying)
                            { SoundManager.instance.RandomizeEnemySfx(robotSound); }
                            enemySoundPlayed = true;
                        }
                        enemySoundPlayed = false;
                    }
                }
            }

            if (!isDead)
            {
                // The enemy faces its target by flipping the x scale to -1 when the target is to
                // the left.
                if (enemyAttackController.targetPlayer.position.x > transform.position.x)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else
                    transform.localScale = new Vector3(-1, 1, 1);
            }

            if (player.isDead == true)
            {
                anim.SetBool("isAttacking", false);
            }
            
            // The animator's Speed parameter follows the rigidbody's speed and is updated every
            // fourth frame.
            anim.SetFloat("Speed", myRB.velocity.magnitude);
        }
    }
    void FixedUpdate() // 50 Times
    {           
        if (IsPlayerAround && !isDead)
        {
            // Movement branches are independent ifs checked in order, so a type changed in a later
            // branch is handled by an earlier one on the next step.
            if(enemyType == EnemyType.raycastEnemy)
            {
                if(distToPlayer <= detectPlayerRadius)
                {
                    // This enemy moves by NavMeshAgent and only while the cached distance is
                    // inside the radius.
                    agent.SetDestination(target.position);
                }
            }
            if (enemyType == EnemyType.shoottingEnemy)
            {
                // normal shooting enemy keep distance from player   
                var movementPerSecond = Random.insideUnitSphere * 80;

                // A push sets the next time slot 0.4 s from now.
                if (distToPlayer > minDistance && Time.time >= nextTime)
                {
                    // The force is not normalized, so it grows with the distance to the scattered
                    // aim point, which lies up to 80 units from the target.
                    myRB.AddForce((enemyAttackController.targetPlayer.position - movementPerSecond - transform.position) * enemySpeed);
                    nextTime = Time.time + .4f;
                }
                // Between minDistance and minDistance+2 both tests hold. The first push moves
                // nextTime ahead, so the second is skipped; with minDistance 5 and distance 6, the
                // enemy pushes toward the target.
                if (distToPlayer < minDistance + 2 && Time.time >= nextTime)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - movementPerSecond - transform.position) * -1f * enemySpeed);
                    nextTime = Time.time + .4f;
                }
                // A wounded shooter keeps a standoff of 15, so it pushes away from anything closer
                // than 17.
                if (healthPoints < criticalHealthPoints)
                {
                    minDistance = 15;
                }
            }
            if(enemyType == EnemyType.walkingEnemy)
            {
                if (distToPlayer <= detectPlayerRadius && playerTouched == false) 
                {
                    // The enemy advances until a player hit marks it touched. After that it pushes
                    // away, until it is more than 6 units off.
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);
                }
                if (playerTouched == true)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * -1f * enemySpeed);
                }
                if(distToPlayer > 6 ) { playerTouched = false; }
                // This branch uses a fixed 16 instead of criticalHealthPoints.
                if(healthPoints < 16 && playerTouched == false)
                {
                    minDistance = 15;
                }
            }
            if(enemyType == EnemyType.followingEnemy)
            {
                if (distToPlayer <= detectPlayerRadius && playerTouched == false)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);
                }
                // Unlike the walking enemy, a touched following enemy keeps pushing toward the
                // target.
                if (playerTouched == true)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);
                }
                if (distToPlayer > detectPlayerRadius ) { playerTouched = false; }
                if (healthPoints < criticalHealthPoints && playerTouched == false)
                {
                    minDistance = 15;
                }
            }
            if(enemyType == EnemyType.randomEnemy)
            {
                // The enemy makes one scattered lunge every 0.35 s, whether it is touched or not.
                if (distToPlayer <= detectPlayerRadius && playerTouched == false
                    && Time.time >= nextTime)
                {
                    var movementPerSecond = Random.insideUnitSphere * 80;
                    myRB.AddForce((enemyAttackController.targetPlayer.position - movementPerSecond - transform.position) * enemySpeed);
                    nextTime = Time.time + .35f;
                }
                if (playerTouched == true && Time.time >= nextTime)
                {
                    var movementPerSecond = Random.insideUnitSphere * 80;
                    myRB.AddForce((enemyAttackController.targetPlayer.position - movementPerSecond - transform.position) * enemySpeed);
                    nextTime = Time.time + .35f;
                }
                if (distToPlayer > detectPlayerRadius ) { playerTouched = false; }
            }
            // The security boss normalizes every force, so each push has strength enemySpeed
            // regardless of distance.
            if (enemyType == EnemyType.bossSecurity)
            {
                if (distToPlayer <= detectPlayerRadius)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position).normalized * enemySpeed);
                }
                if (distToPlayer < minDistance)
                {
                    if (Time.time >= nextTime)
                    {
                        // Inside minDistance a new random direction is drawn once a second, and
                        // the push along it repeats on every step in between.
                        movementPerSecond = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
                        nextTime = Time.time + 1;
                    }                   
                    myRB.AddForce(movementPerSecond.normalized * enemySpeed);
                }
                if (distToPlayer < minDistance - 2)
                {
                    // Inside minDistance-2 the pull toward the target, the wander and this push
                    // away all act on the same step.
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position).normalized * -1f * enemySpeed);
                }
                // Below 600 health, each spawner is triggered once; every entry must carry an
                // EnemySpawner.
                if (healthPoints < 600 && enemySpawners != null && spawned == false)
                {                    
                    foreach(GameObject enemySpawner in enemySpawners)
                    {
                        enemySpawner.GetComponent<EnemySpawner>().Spawn();
                    }
                    spawned = true;
                }
            }
            if (enemyType == EnemyType.followPathEnemy)
            {
                // This is reset on every step, overriding the 14 that Update sets, so the path
                // enemy keeps detecting the player from far away.
                detectPlayerRadius = 510f;
                // Exact equality on the plane, whatever depth the waypoint lies at; MoveTowards lands
                // exactly on the target once the remaining distance is under one step, which is
                // what lets the waypoint index advance.
                if ((Vector2)transform.position != (Vector2)targetWayPoint[currentWayPoint].transform.position)
                {
                    Vector3 movevector = Vector3.MoveTowards(transform.position, targetWayPoint[currentWayPoint].transform.position,
                        enemySpeed * Time.deltaTime);
                    // In FixedUpdate, Time.deltaTime returns the fixed step, so speed 3 at 0.02 s
                    // moves 0.06 units per step.
                    GetComponent<Rigidbody2D>().MovePosition(movevector);
                }
                else
                {
                    // The modulo loops the patrol; with 3 waypoints the index goes 0, 1, 2, 0.
                    currentWayPoint = (currentWayPoint + 1) % targetWayPoint.Length;
                }
                //***Attack

                if (distToPlayer < 10)
                {
                    // This change is permanent; the followingEnemy branch, earlier in this method,
                    // moves the enemy from the next step on.
                    enemyType = EnemyType.followingEnemy; 
                }
            }
            if(enemyType == EnemyType.bossSmall)
            {
                if (distToPlayer <= detectPlayerRadius && playerTouched == false)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);
                }
                if (playerTouched == true)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);
                }
                if (distToPlayer > detectPlayerRadius) { playerTouched = false; }
                if (healthPoints < criticalHealthPoints && playerTouched == false)
                {
                    // The small boss chases like the following enemy and adds a one-time spawn
                    // when its health falls below critical.
                    minDistance = 20;
                    if (enemySpawners != null && spawned == false)
                    {
                        
                        foreach (GameObject enemySpawner in enemySpawners)
                        {
                            enemySpawner.GetComponent<EnemySpawner>().Spawn();
                        }
                        spawned = true;
                    }
                }
            }
            // The phase tests are independent, so lower health runs several blocks on one step and
            // the last SetActive calls win. At 700 health the ≤2000, <1500 and <800 blocks run,
            // and gun 2 ends up active.
            if(enemyType == EnemyType.bossCaptain)
            {
                if(healthPoints <= 2000)
                {
                    enemySpeed = 2f;
                    var movementPerSecond = Random.insideUnitSphere * 80;
                    // The cached distance is replaced by 13, so the branch is chosen by
                    // minDistance alone. With minDistance 5, 13 > 5 pushes toward the target and
                    // 13 < 7 fails.
                    distToPlayer = 13;
                    if (distToPlayer > minDistance && Time.time >= nextTime)
                    {
                        myRB.AddForce((enemyAttackController.targetPlayer.position - movementPerSecond - transform.position) * enemySpeed);
                        nextTime = Time.time + .4f;
                    }
                    if (distToPlayer < minDistance + 2 && Time.time >= nextTime)
                    {
                        myRB.AddForce((enemyAttackController.targetPlayer.position - movementPerSecond - transform.position) * -1f * enemySpeed);
                        nextTime = Time.time + .4f;
                    }
                    bossGuns[0].SetActive(true);
                    bossGuns[1].SetActive(false);
                    bossGuns[2].SetActive(false);
                    bossGuns[3].SetActive(false);
                }
                if (healthPoints < 1500)
                {
                    // A fixed distance of 5 stays within any detection radius of 5 or more, so
                    // this phase pulls toward the target on every step.
                    distToPlayer = 5f;
                    enemySpeed = 2.5f;
                    if (distToPlayer <= detectPlayerRadius)
                    {
                        myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);
                    }
                    bossGuns[0].SetActive(false);
                    bossGuns[1].SetActive(true);
                    bossGuns[2].SetActive(false);
                    bossGuns[3].SetActive(false);
                }
                if (healthPoints < 800)
                {
                    enemySpeed = 2.7f;
                    distToPlayer = 12;
                    var movementPerSecond = Random.insideUnitSphere * 80;
                    if (distToPlayer > minDistance && Time.time >= nextTime)
                    {
                        myRB.AddForce((enemyAttackController.targetPlayer.position - movementPerSecond - transform.position) * enemySpeed);
                        nextTime = Time.time + .4f;
                    }
                    if (distToPlayer < minDistance + 2  && Time.time >= nextTime)
                    {
                        myRB.AddForce((enemyAttackController.targetPlayer.position - movementPerSecond - transform.position) * -1f * enemySpeed);
                        nextTime = Time.time + .4f;
                    }
                    bossGuns[0].SetActive(false);
                    bossGuns[1].SetActive(false);
                    bossGuns[2].SetActive(true);
                    bossGuns[3].SetActive(false);
                }
                if(healthPoints < 200)
                {
                    distToPlayer = 20f;
                    // Under 200 health the shield turns on once and makes the boss immune to
                    // bullets; its pushes now repeat every 0.35 s.
                    if (bossShield && shieldActive == false)
                    {
                        bossShield.SetActive(true);
                        invincible = true;
                        shieldActive = true;
                    }
                    var movementPerSecond = Random.insideUnitSphere * 80;
                    if (distToPlayer > minDistance  && Time.time >= nextTime)
                    {
                        myRB.AddForce((enemyAttackController.targetPlayer.position - movementPerSecond - transform.position) * enemySpeed);
                        nextTime = Time.time + .35f;
                    }
                    if (distToPlayer < minDistance + 2  && Time.time >= nextTime)
                    {
                        myRB.AddForce((enemyAttackController.targetPlayer.position - movementPerSecond - transform.position) * -1 * enemySpeed);
                        nextTime = Time.time + .35f;
                    }
                    if (enemySpawners != null && spawned == false)
                    {
                        foreach (GameObject enemySpawner in enemySpawners)
                        {
                            enemySpawner.GetComponent<EnemySpawner>().Spawn();
                        }
                        spawned = true;
                    }
                    bossGuns[0].SetActive(false);
                    bossGuns[1].SetActive(false);
                    bossGuns[2].SetActive(false);
                    bossGuns[3].SetActive(true);
                }


            }
            if(enemyType == EnemyType.engineerBoss)
            {
                // The engineer boss chases like the following enemy; at critical health it sets a
                // standoff of 5 and triggers its spawners once.
                if (distToPlayer <= detectPlayerRadius && playerTouched == false)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);
                }
                if (playerTouched == true)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);
                }
                if (distToPlayer > detectPlayerRadius) { playerTouched = false; }
                if (healthPoints < criticalHealthPoints && playerTouched == false)
                {
                    minDistance = 5;
                    if (enemySpawners != null && spawned == false)
                    {
                        foreach (GameObject enemySpawner in enemySpawners)
                        {
                            enemySpawner.GetComponent<EnemySpawner>().Spawn();
                        }
                        spawned = true;
                    }
                }
            }
            
        }
        
    }

    void Attack()
    {
        // The || stops at the first alive check, so companion is read only when the player is
        // dead.
        if(player.isDead == false || companion.isDead == false)
        {
            StartCoroutine(WaitAndTouch());
        }
    }

    /// <summary>
    /// The target decides the branch: a PlayerController takes damage or shield damage and then a
    /// delayed touch, while a Companion takes damage at once.
    /// </summary>
    public IEnumerator WaitAndTouch()
    {
        if (enemyAttackController.targetPlayer.GetComponent<PlayerController>())
        {
            // With invincibility off, the player takes the current hitPoints directly, and a
            // floating number and blood effect appear at the target.
            if (GlobalControl.control.playerInvincibleOn == false)
            {
                // The first idle source of the two enemy sources plays the sound; if both are
                // busy, no sound plays.
                if (!SoundManager.instance.enemyEfxSource.isPlaying)
                { SoundManager.instance.RandomizeEnemySfx(attack); }
                else if (!SoundManager.instance.enemyEfxSource2.isPlaying)
                { SoundManager.instance.RandomizeEnemySfx2(attack); }

                player.hitPlayer(hitPoints);
                GameObject hitPointClone = Instantiate(hitPoint, enemyAttackController.targetPlayer.position, enemyAttackController.targetPlayer.rotation);
                Instantiate(bloodVFX, enemyAttackController.targetPlayer.position, enemyAttackController.targetPlayer.rotation);
                hitPointClone.GetComponentInChildren<TextMesh>().text = "-" + hitPoints.ToString();
            }
            else if(GlobalControl.control.playerInvincibleOn == true)
            {
                
                // Passing true also finds an inactive Shield, so this checks whether the shield is
                // live; if it is not, the invincible player takes nothing.
                if (enemyAttackController.targetPlayer.GetComponentInChildren<Shield>(true).isActiveAndEnabled == true)
                {
                    if (!SoundManager.instance.enemyEfxSource.isPlaying)
                    { SoundManager.instance.RandomizeEnemySfx(attack); }
                    else if (!SoundManager.instance.enemyEfxSource2.isPlaying)
                    { SoundManager.instance.RandomizeEnemySfx2(attack); }

                    enemyAttackController.targetPlayer.GetComponentInChildren<Shield>().ShieldHit(hitPoints);
                    GameObject hitPointClone = Instantiate(enemyAttackController.targetPlayer.GetComponentInChildren<Shield>().hitPoint,
                        transform.position, transform.rotation);
                    hitPointClone.GetComponentInChildren<TextMesh>().text = "-" + hitPoints.ToString();
                }
            }
            // playerTouched is set only after the player branch, 0.5 to 1 s later, so the walking
            // enemy keeps closing in until then.
            yield return new WaitForSeconds(Random.Range(.5f, 1f));
            playerTouched = true;
        }
        else if (enemyAttackController.targetPlayer.GetComponent<Companion>())
        {
            if (!SoundManager.instance.enemyEfxSource.isPlaying)
            { SoundManager.instance.RandomizeEnemySfx(attack); }
            else if (!SoundManager.instance.enemyEfxSource2.isPlaying)
            { SoundManager.instance.RandomizeEnemySfx2(attack); }

            // Companion hits play the same effects but never set playerTouched.
            companion.hitCompanion(hitPoints);
            GameObject hitPointClone = Instantiate(hitPoint, enemyAttackController.targetPlayer.position, enemyAttackController.targetPlayer.rotation);
            Instantiate(bloodVFX, enemyAttackController.targetPlayer.position, enemyAttackController.targetPlayer.rotation);
            hitPointClone.GetComponentInChildren<TextMesh>().text = "-" + hitPoints.ToString();
        }
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {   //normalBullet player Bullet
        // Only objects tagged Bullet are read as projectiles; each type decides both damage and
        // whether the projectile is destroyed.
        if (other.tag == "Bullet")
        {
            Bullet bullet;
            bullet = other.gameObject.GetComponent<Bullet>();

            if (bullet.bulletType == Bullet.BulletType.bullet || bullet.bulletType == Bullet.BulletType.sinBullet || bullet.bulletType == Bullet.BulletType.shotgunBullet)
            {
                if (invincible == false)
                {
                    EnemyHit(bullet.HitPoints);
                    GameObject hitPointClone = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    hitPointClone.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                // The bullet is destroyed even when invincibility blocks the damage.
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.railgunBullet || bullet.bulletType == Bullet.BulletType.flameBullet)
            {
                // The integer range gives 1, 2 or 3, so these bullets hurt one time in three but
                // are always consumed.
                hitChance = UnityEngine.Random.Range(1, 4);
                if (hitChance == 2 && invincible == false)
                {
                    EnemyHit(bullet.HitPoints);
                    GameObject hitPointClone = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    hitPointClone.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.beamBullet)
            {
                if (invincible == false)
                {
                    EnemyHit(bullet.HitPoints);
                    GameObject hitPointClone = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    hitPointClone.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                    // A beam survives the hit, but its collider is turned off, so it damages one
                    // enemy once; when it hits an invincible enemy, it stays active.
                    bullet.GetComponent<Collider2D>().enabled = false;
                }
            }
            else if (bullet.bulletType == Bullet.BulletType.rocket || bullet.bulletType == Bullet.BulletType.guidedRocket)
            {
                // Rockets are removed here without damage.
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.flacBulletPiece)
            {
                if (invincible == false)
                {
                    EnemyHit(bullet.HitPoints);
                    GameObject hitPointClone = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    hitPointClone.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                Destroy(other.gameObject);
            }


            // Every bullet type pushes the enemy away from the bullet in the plane, scaled by 10 ×
            // knockBackForce; Destroy runs only at the end of the frame, so the component is still
            // readable here.
            Vector3 dirKnockBackPoint = transform.position - other.transform.position;
            dirKnockBackPoint.z = 0;
            myRB.AddForce(dirKnockBackPoint.normalized * 10f * (other.GetComponent<Bullet>().knockBackForce));
            
        }
        if (other.tag == "PlayerTrigger")
        {
            // Touching a PlayerTrigger starts the attack animation; Stay keeps it on and Exit
            // clears it.
            anim.SetBool("isAttacking", true);
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "PlayerTrigger")
        {
            anim.SetBool("isAttacking", true);
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "PlayerTrigger")
        {
            anim.SetBool("isAttacking", false);
        }
    }
    public void EnemyHit(int hitPoints)
    {
        // Damage that would leave health at 0 or below never lowers healthPoints and runs the
        // death path instead, so health stays at its last positive value. A dead enemy takes no
        // further hits.
        if (healthPoints - hitPoints > 0)
        {
            healthPoints -= hitPoints;
            // Each non-lethal hit widens detection by 6.
            detectPlayerRadius += 6f;
        }
        else if (!isDead)
        {
            anim.SetTrigger("didDie");
            if (creatureType == CreatureType.human)
            {
                if (!SoundManager.instance.efxSource.isPlaying)
                {SoundManager.instance.RandomizeSfx(die);}
                // A random entry from LevelManager's deathVFXs array is spawned where the enemy
                // stood.
                if(levelManager.deathVFXs != null)
                { Instantiate(levelManager.deathVFXs[Random.Range(0, levelManager.deathVFXs.Length)], transform.position, transform.rotation); }
            }
            else
            {
                if (!SoundManager.instance.efxSource.isPlaying)
                { SoundManager.instance.RandomizeSfx(robotDie); }
            }

            if(enemyType == EnemyType.bossCaptain)
            {
                if(objectToActivate != null)
                {
                    // The captain's death unlocks the linked object by enabling its
                    // IteractController.
                    objectToActivate.GetComponent<IteractController>().enabled = true;
                }
            }

            Die();
        }

        
    }
    public void Die()
    {
        // Death clears invincibility, disables this object's colliders so no more triggers arrive,
        // untags the object and sends the sprite to the back of WorldObjects.
        invincible = false;
        foreach (Collider2D collider in GetComponents<Collider2D>())
        {
            collider.enabled = false;
        }
        gameObject.tag = "Untagged";
        spriteRenderer.sortingLayerName = "WorldObjects";
        spriteRenderer.sortingOrder = Random.Range(0, 2);

        // Freezing the position leaves the body in place after any knockback.
        gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        isDead = true;

        // The integer range gives 1 or 2, so points and their floating text appear half the time;
        // AddDeadBody below runs on every death.
        int spawnPoint = UnityEngine.Random.Range(1, 3); 
        if (spawnPoint == 2)
        {
            levelManager.AddPoints(points);
            GameObject expriencePointClone = Instantiate(expriencePoint, transform.position, transform.rotation);
            expriencePointClone.GetComponentInChildren<TextMesh>().text = "+" + points.ToString() + " P"; 
        }
        //dead bodies
        levelManager.AddDeadBody(deadBody);

        enemySpeed = 0;
        // Every direct child is disabled, which stops child scripts such as guns and the shield.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
