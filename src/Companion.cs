/*
 * Runs a companion that follows the player, fights alongside it and becomes an interactable dead
 * body when killed. Start places it beside the player, finds its collaborators and sets the global
 * compHealthPoints entry for its slot according to the scene, then copies that entry into
 * healthPoints. Update does its bookkeeping on every fifth frame: rigidbody freezing, player
 * detection, the one-time shield and sprite facing. FixedUpdate pushes the body toward or away
 * from the player and the enemy that CompanionAttackController targets. OnTriggerEnter2D passes
 * enemy bullets to hitCompanion, which writes the lower health back to the global array or calls
 * Die.
 */
using System;
using UnityEngine;

public class Companion : MonoBehaviour
{
    /// <summary>
    /// Chooses which localization key Start writes into the interact controller's objectName.
    /// </summary>
    public CompanionName companionName;
    /// <summary>
    /// Current health. It is loaded in Start from the global array at whichCompanion and written
    /// back after every hit that leaves it alive; the thresholds 250, 150 and 70 change the
    /// companion's behaviour.
    /// </summary>
    public int healthPoints;
    [HideInInspector]
    public bool isDead;

    Animator anim;
    /// <summary>
    /// Update does its work only on frames whose frameCount divides evenly by this value, so with 5
    /// the work runs on one frame in five.
    /// </summary>
    private int interval = 5;

    public GameObject hitPoint;
    [HideInInspector]
    public bool IsPlayerAround;
    /// <summary>
    /// Radius of the OverlapCircle test against whatIsPlayer; FixedUpdate moves the companion only
    /// while the player is inside it.
    /// </summary>
    public float detectPlayerRadius;
    public LayerMask whatIsPlayer;
    Transform playerTarget;
    Transform companionTarget;

    Transform startTransform;
    /// <summary>
    /// When true, Start moves the companion to the player's position plus a random offset; when
    /// false, the companion keeps its scene position.
    /// </summary>
    public bool notFirstMeeting = true;

    public float speed;
    [HideInInspector]
    public int hitPoints;
    PlayerController player;
    Companion companion;

    public int maxHitPoints;
    public int minHitPoints;
    /// <summary>
    /// Base distance for the movement bands in FixedUpdate; it becomes 5 for good once health drops
    /// below 250 during a fight.
    /// </summary>
    public float minDistance;

    Rigidbody2D myRB;
    [SerializeField]
    int points;
    Bullet bullet;
    CompanionAttackController companionAttackController;
    /// <summary>
    /// While false, Update freezes position and FixedUpdate applies no forces.
    /// </summary>
    public bool readyToGo = false;

    LevelManager levelManager;
    /// <summary>
    /// Slot index used for compHealthPoints and for LevelManager.DeleteCompanion; Start copies it
    /// from IteractController.whichComp.
    /// </summary>
    int whichCompanion;
    [SerializeField]
    GameObject companionBody;
    int hitChance;

    PlayerText playerText;
    public AudioClip companionDie;
    /// <summary>
    /// Random spawn offset of up to 0.5 units on x and on y around the player.
    /// </summary>
    Vector3 offset;
    IteractController iteractController;
    public GameObject bloodVFX;
    public AudioClip companionHitSound;
    public GameObject[] deathVFXs;
    /// <summary>
    /// Set the first time the shield comes up, so the shield activates at most once for each
    /// instance.
    /// </summary>
    bool shieldActive;
    /// <summary>
    /// While true, every damage branch in OnTriggerEnter2D is skipped, but bullets are still
    /// removed and knockback still applies.
    /// </summary>
    public bool compInvincible;
    public GameObject compShield;

    public enum CompanionName
    {
        Arbine,
        Rich,
        Spencer,
        Chris
    }

    // Start is called before the first frame update
    void Start()
    {
        // Keeps x and y and fixes z at -0.05.
        gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, -0.05f);
        iteractController = GetComponent<IteractController>();
        // The int Random.Range gives a sorting order from 4 to 19, so overlapping companions draw
        // in varied order. Die later drops this to 0–2 so a body draws beneath the living.
        companionBody.GetComponent<SpriteRenderer>().sortingOrder = UnityEngine.Random.Range(4, 20);
        anim = GetComponent<Animator>();
        // Speed is used as a force multiplier; for example, a global moveSpeed of 4 gives 5.
        speed = GlobalControl.control.moveSpeed * 1.25f;
        player = FindObjectOfType<PlayerController>();
        // GetComponent<Companion>() on this object returns this same component, so companionTarget
        // is this companion's own transform.
        companion = GetComponent<Companion>();
        companionTarget = companion.transform;
        playerTarget = player.transform;
        offset = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f), 0);
        if (notFirstMeeting) //kompanii mogą się zmieniać co poziom, stąd takie rozwiązanie
        {
            gameObject.transform.position = playerTarget.position + offset;
        }
        else
        {
            gameObject.transform.position = gameObject.transform.position;
        }
        myRB = GetComponent<Rigidbody2D>();
        companionAttackController = GetComponentInChildren<CompanionAttackController>();

        levelManager = FindObjectOfType<LevelManager>();
        // Must run after iteractController is assigned at the top of Start.
        whichCompanion = iteractController.whichComp;
        playerText = player.GetComponentInChildren<PlayerText>();

        //są tu ify aby na początku gry w menu nie zmniejszały HP o połowę oraz by na odpowiednim poziomie zwiększyły HP
        if (iteractController.whichComp == 0) 
        {
            // Each slot gets 50 health from its threshold scene onward (scenes 7, 11, 15 and 16
            // for slots 0–3) and 2000 before it. For example, slot 1 starts with 2000 in scene 10
            // and with 50 in scene 11. This overwrites any stored value each time Start runs.
            if(levelManager.sceneID >= 7)
                GlobalControl.control.compHealthPoints[0] = 50;
            else
                GlobalControl.control.compHealthPoints[0] = 2000;
        }
            
        if (iteractController.whichComp == 1)
        {
            if (levelManager.sceneID >= 11)
                GlobalControl.control.compHealthPoints[1] = 50;
            else
                GlobalControl.control.compHealthPoints[1] = 2000;
        }
            
        if (iteractController.whichComp == 2)
        {
            if (levelManager.sceneID >= 15)
                GlobalControl.control.compHealthPoints[2] = 50;
            else
                GlobalControl.control.compHealthPoints[2] = 2000;
        }
            
        if (iteractController.whichComp == 3)
        {
            if (levelManager.sceneID >= 16)
                GlobalControl.control.compHealthPoints[3] = 50;
            else
                GlobalControl.control.compHealthPoints[3] = 2000;
        }
            

        // Must follow the seeding above, so for slots 0–3 the starting health is always 50 or
        // 2000.
        healthPoints = GlobalControl.control.compHealthPoints[whichCompanion];

        // The localized name has its literal backslash-n sequences turned into real line breaks
        // before it becomes the interact label.
        if (companionName == CompanionName.Arbine)
            iteractController.objectName = Localization.Locale.CurrentLanguageStrings["arbine"].Replace("\\n", "" + '\n');
        if (companionName == CompanionName.Rich)
            iteractController.objectName = Localization.Locale.CurrentLanguageStrings["rich"].Replace("\\n", "" + '\n');
        if (companionName == CompanionName.Spencer)
            iteractController.objectName = Localization.Locale.CurrentLanguageStrings["spencer"].Replace("\\n", "" + '\n');
        if (companionName == CompanionName.Chris)
            iteractController.objectName = Localization.Locale.CurrentLanguageStrings["chris"].Replace("\\n", "" + '\n');
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.frameCount % interval == 0)
        {
            if (compInvincible)
            {
                if (compShield != null)
                {
                    compShield.SetActive(true);
                }
            }

            if (!readyToGo)
            {
                // While the companion is not ready, both position and rotation are frozen so it
                // stays in place.
                gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
            }
            else if (!isDead)
            {
                // The isDead guard stops this from undoing the FreezePosition that Die sets.
                gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            if (player.isDead)
            {
                anim.SetBool("isAttacking", false);
            }

            hitPoints = UnityEngine.Random.Range(minHitPoints, maxHitPoints);

            // True when any collider on the whatIsPlayer layers lies within detectPlayerRadius.
            IsPlayerAround = Physics2D.OverlapCircle(transform.position, detectPlayerRadius, whatIsPlayer) ? true : false;

            // The shield needs an enemy nearby, health below 150, an assigned shield object and no
            // earlier activation. Shield health is set to 40 only from each slot's threshold scene
            // onward; before that, the Shield keeps its own value.
            if(companionAttackController.IsEnemyAround && healthPoints < 150 && compShield != null && !shieldActive) //tarcza kompanióms, pojawia się tylko gdy jest w walce i ma poniżej 150 hp 
            {
                compShield.SetActive(true);
                compInvincible = true;
                if (iteractController.whichComp == 0)
                {
                    if (levelManager.sceneID >= 7)
                        compShield.GetComponent<Shield>().healthPoints = 40;
                }

                if (iteractController.whichComp == 1)
                {
                    if (levelManager.sceneID >= 11)
                        compShield.GetComponent<Shield>().healthPoints = 40;
                }

                if (iteractController.whichComp == 2)
                {
                    if (levelManager.sceneID >= 15)
                        compShield.GetComponent<Shield>().healthPoints = 40;
                }
                    

                if (iteractController.whichComp == 3)
                {
                    if (levelManager.sceneID >= 16)
                        compShield.GetComponent<Shield>().healthPoints = 40;
                }
                   
                // The shield sound comes from LevelManager and plays through this object's
                // AudioSource only if one exists.
                if(GetComponent<AudioSource>() != null)
                {
                    var effect = GetComponent<AudioSource>();
                    effect.clip = levelManager.shieldOnSound;
                    effect.Play();
                }
                shieldActive = true;
            }

            //logika kierunku skierowania kompanii
            if (!isDead && !companionAttackController.IsEnemyAround)
            {
                // Out of combat the companion faces the player; an x scale of -1 mirrors the body
                // sprite to face left.
                if (playerTarget.position.x > transform.position.x)
                {
                    companionBody.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    companionBody.transform.localScale = new Vector3(-1, 1, 1);

                }
            }
            else if(!isDead && companionAttackController.IsEnemyAround)
            {
                // In combat the companion faces its target enemy instead.
                if (companionAttackController.targetEnemy.position.x > transform.position.x)
                {
                    companionBody.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    companionBody.transform.localScale = new Vector3(-1, 1, 1);

                }
            }
            

        }
    }

    private void FixedUpdate()
    {
        //powrót do gracza
        if (readyToGo)
        {
            if (IsPlayerAround)
            {
                // This one distance drives every player-related band below.
                float distance = Vector2.Distance(transform.position, playerTarget.position);
                if (distance > minDistance) //jeśli odległość jest większa niż minDistance to wracaj do gracza, jeśli nie to stój
                {
                    // The force uses the raw offset, not a normalized one, so the pull grows with
                    // distance. For example, 6 units away at speed 5 gives a force of 30.
                    myRB.AddForce((playerTarget.position - transform.position) * speed);

                }

                // Together with the pull above, this sets up three bands. Closer than minDistance,
                // the companion is only pushed away. Farther than minDistance+1, it is only pulled
                // in. In between, equal and opposite forces cancel. For example, with minDistance
                // 3 and a distance of 3.5, the net force is zero.
                if (distance < minDistance + 1) //to jeśli gracz za blisko to stąp do tyłu
                {
                    myRB.AddForce((playerTarget.position - transform.position) * -1 * speed);

                }

                //powrót do sobie podobnych
                if (distance > minDistance)
                {
                    // companionTarget is this ally's own transform, so its offset is always zero.
                    // This force and the one below add nothing.
                    myRB.AddForce((companionTarget.position - transform.position) * speed);

                }

                if (distance < minDistance + 1)
                {
                    myRB.AddForce((companionTarget.position - transform.position) * -1 * speed);

                }

                //gdy napotkają wroga
                if (companionAttackController.IsEnemyAround)
                {
                    // Assumes targetEnemy is set whenever IsEnemyAround is true.
                    float distanceFromEnemy = Vector2.Distance(transform.position, companionAttackController.targetEnemy.position);

                    // Enemy bands work the same way but shifted. With minDistance 3, the companion
                    // is pulled in beyond 1 unit, pushed away under 2 units, and held between 1
                    // and 2.
                    if(distanceFromEnemy > minDistance - 2)
                    {
                        myRB.AddForce((companionAttackController.targetEnemy.position - transform.position) * speed);
                    }

                    if (distanceFromEnemy < minDistance - 1)
                    {
                        myRB.AddForce((companionAttackController.targetEnemy.position - transform.position) * -1 * speed);
                    }

                    //powrót do gracza gdy niski hp
                    if (distance > minDistance + 3)
                    {
                        // A looser player band (+3/+4) that applies while fighting, on top of the
                        // forces above.
                        myRB.AddForce((playerTarget.position - transform.position) * speed);
                    }

                    if (distance < minDistance + 4)
                    {
                        myRB.AddForce((playerTarget.position - transform.position) * -1 * speed);

                    }
                    //ucieczka gdy niski hp
                    if (healthPoints < 250)
                    {
                        // Setting minDistance to 5 lasts for the rest of this instance's life and
                        // widens every band. The flat push away from the enemy also applies every
                        // physics step while health stays below 250.
                        minDistance = 5;
                        myRB.AddForce((companionAttackController.targetEnemy.position - transform.position) * -1 * speed);
                    }

                    // Below 70 health, a further retreat force stacks on the one above whenever
                    // the enemy is close.
                    if(healthPoints < 70 && distanceFromEnemy < minDistance - 2)
                    {
                        myRB.AddForce((companionAttackController.targetEnemy.position - transform.position) * -1 * speed);
                    }

                }


            }

        }

        // Runs whether or not the companion is ready, so the animator always gets the current
        // velocity.
        anim.SetFloat("Speed", myRB.velocity.magnitude);
    }

    private void OnTriggerEnter2D(Collider2D other) //kiedy kompania dostanie w hitboxa
    {
        // Only colliders tagged EnemyBullet are handled, and each one is expected to carry a
        // Bullet component.
        if (other.tag == "EnemyBullet")
        {
            Bullet bullet = other.gameObject.GetComponent<Bullet>();

            if (bullet.bulletType == Bullet.BulletType.bullet) //dla zwykłej pistoletowej kuli
            {
                if (compInvincible == false)
                {
                    // Damage goes through hitCompanion; the floating damage text and blood effect
                    // are spawned at the companion.
                    hitCompanion(bullet.HitPoints);
                    GameObject hitPointText = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    hitPointText.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                
                // The bullet is destroyed whether or not damage was dealt.
                Destroy(other.gameObject);

            }
            else if (bullet.bulletType == Bullet.BulletType.shotgunBullet) //jak dmg od strzelbotesto
            {
                if (compInvincible == false)
                {
                    hitCompanion(bullet.HitPoints);
                    GameObject hitPointText = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    hitPointText.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
               

                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.railgunBullet || bullet.bulletType == Bullet.BulletType.flameBullet) //losowa szansa na dmg od railgun albo plomyczka
            {
                // Random.Range(1, 4) yields 1, 2 or 3, so railgun and flame bullets hit one time
                // in three.
                hitChance = UnityEngine.Random.Range(1, 4);

                if (hitChance == 2)
                {
                    if (compInvincible == false)
                    {
                        hitCompanion(bullet.HitPoints);
                        GameObject hitPointText = Instantiate(hitPoint, transform.position, transform.rotation);
                        Instantiate(bloodVFX, transform.position, transform.rotation);
                        hitPointText.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                    }
                    
                }
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.enemyBeamBullet) //beam
            {
                if (compInvincible == false)
                {
                    hitCompanion(bullet.HitPoints);
                    GameObject hitPointText = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    hitPointText.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                    // A beam is not destroyed. Disabling its collider after a hit stops it from
                    // damaging again, but while the companion is invincible the collider stays
                    // enabled.
                    bullet.GetComponent<Collider2D>().enabled = false;
                }
                
            }
            else if (bullet.bulletType == Bullet.BulletType.chemistryBossBullet) // chemia
            {
                // Chemistry bullets are also ignored while the global player-invincibility flag is
                // on.
                if (GlobalControl.control.playerInvincibleOn == false)
                {
                    if (compInvincible == false)
                    {
                        hitCompanion(bullet.HitPoints);
                        GameObject hitPointText = Instantiate(hitPoint, transform.position, transform.rotation);
                        Instantiate(bloodVFX, transform.position, transform.rotation);
                        hitPointText.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                    }
                    
                }

                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.engineerBossBullet) //diabelski ogien
            {
                if (GlobalControl.control.playerInvincibleOn == false)
                {
                    // Random.Range(1, 10) yields 1 to 9, so this fire hits one time in nine.
                    hitChance = UnityEngine.Random.Range(1, 10);

                    if (hitChance == 2)
                    {

                        if (compInvincible == false)
                        {
                            hitCompanion(bullet.HitPoints);
                            GameObject hitPointText = Instantiate(hitPoint, transform.position, transform.rotation);
                            Instantiate(bloodVFX, transform.position, transform.rotation);
                            hitPointText.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                        }
                        
                    }
                }

                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.enemyGuidedRocket) //hit by rocket
            {
                if (compInvincible == false)
                {
                    hitCompanion(bullet.HitPoints);
                    GameObject hitPointText = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    hitPointText.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }

                Destroy(other.gameObject);
            }

            // Knockback points from the bullet to the companion. With z zeroed and the vector
            // normalized, its size is always 10 times knockBackForce. It applies to every
            // EnemyBullet, including unlisted types and hits on an invincible companion.
            Vector3 knockbackMath = transform.position - other.transform.position;
            knockbackMath.z = 0;
            myRB.AddForce(knockbackMath.normalized * 10 *other.GetComponent<Bullet>().knockBackForce); //dostaje odrzut od kuli

        }
    }

    public void hitCompanion(int hitPoints) //mechanika zmniejszenia hp
    {
        //dźwiek
        if (!SoundManager.instance.companionEfxSource.isPlaying)
        {
            // The hit sound plays only when the companion effect source is idle, so rapid hits
            // don't stack sounds.
            SoundManager.instance.RandomizeCompanionSfx(companionHitSound);
        }

        // Health must stay strictly above zero. For example, with 60 health, a 60-point hit takes
        // the death branch, while a 59-point hit leaves 1.
        if (healthPoints - hitPoints > 0) //jeżeli zmniejszone hp nie jest zerem (lub mniej niżej)
        {
            healthPoints -= hitPoints;

            // Writing to the global array lets the value outlive this object.
            GlobalControl.control.compHealthPoints[whichCompanion] = healthPoints;
        }
        else if (!isDead)
        {
            // The isDead guard makes the death sequence run only once, even if more bullets
            // arrive.
            anim.SetTrigger("didDie");
            //sound
            if (GetComponent<AudioSource>() != null)
            {
                var effect = GetComponent<AudioSource>();
                effect.clip = companionDie;
                effect.Play();
            }
            if (deathVFXs != null && deathVFXs.Length > 0)
            {
                // The exclusive upper bound of Random.Range keeps the index inside deathVFXs.
                Instantiate(deathVFXs[UnityEngine.Random.Range(0, deathVFXs.Length)], transform.position, transform.rotation);
            }
            Die();
            // Runs after Die, so the companion is already marked dead when the player text reacts.
            playerText.DeadCompanion(); //tekst przy umiarszym kompanie
        }
    }

    public void Die() //ummiera kompania, zmiana na iteractObject na drop kamienia
    {
        // Turning off the root colliders stops any further trigger hits.
        foreach (Collider2D cols in GetComponents<Collider2D>())
        {
            cols.enabled = false;
        }
        gameObject.tag = "Untagged";
        companionBody.GetComponent<SpriteRenderer>().sortingOrder = UnityEngine.Random.Range(0, 3);
        gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        isDead = true;
        speed = 0;
        // Every child is deactivated first and the body is re-enabled after. Reversing this order
        // would hide the body.
        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(false);
        }
        companionBody.SetActive(true);
        // The body's own collider is turned off so the corpse blocks nothing.
        companionBody.GetComponent<Collider2D>().enabled = false;
        // Removes this slot from the level manager's tracking.
        levelManager.DeleteCompanion(whichCompanion);
        iteractController.objectName.ToString();
        iteractController.enabled = true;
        // The same interact controller is reused to turn the corpse into an interactable dead
        // body.
        iteractController.iteractObject = IteractController.IteractObject.companionDeadBody;

    }
}
