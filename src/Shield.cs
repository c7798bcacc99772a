/*
 * Tracks a shield's hit points and reacts to bullets entering its trigger collider. Start records
 * the inspector healthPoints so DisableShield can refill them later. OnTriggerEnter2D decides by
 * bullet type whether damage always applies or only on a random roll. It spawns a floating label
 * from hitPoint and usually destroys the bullet. ShieldHit subtracts damage; when the shield would
 * drop to zero or below, it plays the destroy animation instead. It then clears invincibility on
 * whichever Enemy, PlayerController or Companion owns it and starts DisableShield. DisableShield
 * hides the object after half a second and refills its health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shield : MonoBehaviour
{
    public int healthPoints;
    /// <summary>
    /// Copy of the inspector value taken in Start; DisableShield restores healthPoints from it so a
    /// re-enabled shield starts full.
    /// </summary>
    private int startHealthPoints;
    private Animator anim;
    public GameObject hitPoint;

    /// <summary>
    /// Result of the latest random roll, shared by all the chance-based branches and read only
    /// right after it is set.
    /// </summary>
    private int hitChance;


    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        startHealthPoints = healthPoints;
    }

    /// <summary>
    /// Damage that leaves 1 or more points is subtracted; damage that would leave 0 or less breaks
    /// the shield without subtracting. E.g. 30 health and 30 damage: 30 - 30 = 0 is not &gt; 0, so
    /// the shield breaks, while 31 health would keep 1 point.
    /// </summary>
    public void ShieldHit(int hitPoints)
    {
        if (healthPoints - hitPoints > 0)
        {
            healthPoints -= hitPoints;
        }
        else
        {
            anim.Play("ShieldDestroy");
            // GetComponentInParent searches this object and its ancestors, and the three owner
            // checks are independent, so every matching owner has its flag cleared.
            if(GetComponentInParent<Enemy>() != null)
            {
                GetComponentInParent<Enemy>().invincible = false;
            }
            
            if(GetComponentInParent<PlayerController>() != null)
            {
                // A player's shield state lives in the global GlobalControl object rather than on
                // the controller itself.
                GlobalControl.control.playerInvincibleOn = false;
                GlobalControl.control.shieldButtonOn = false;
            }

            if (GetComponentInParent<Companion>() != null)
            {
                GetComponentInParent<Companion>().compInvincible = false;
            }
            
            // Unity cannot start a coroutine on an inactive object, so the disable is only
            // scheduled while the shield is active.
            if(gameObject.activeSelf == true)
            {
                StartCoroutine("DisableShield");
            }
            
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Each branch handles a set of BulletType values; a tagged bullet whose type matches no
        // branch passes through untouched.
        if (other.tag == "Bullet")
        {
            Bullet enemyBullet = other.gameObject.GetComponent<Bullet>();
            // Plain, sine and shotgun bullets always deal damage and are consumed.
            if (enemyBullet.bulletType == Bullet.BulletType.bullet || enemyBullet.bulletType == Bullet.BulletType.sinBullet ||
                enemyBullet.bulletType == Bullet.BulletType.shotgunBullet)
            {
                ShieldHit(enemyBullet.HitPoints);
                GameObject hitPointObject = Instantiate(hitPoint, transform.position, transform.rotation);
                // The spawned label shows the damage as a negative number; e.g. a 25-point bullet
                // shows "-25".
                hitPointObject.GetComponentInChildren<TextMesh>().text = "-" + enemyBullet.hitPoints.ToString();
                Destroy(other.gameObject);
            }
            else if(enemyBullet.bulletType == Bullet.BulletType.railgunBullet || enemyBullet.bulletType == Bullet.BulletType.flameBullet)
            {
                // The integer Random.Range(1, 4) yields 1, 2 or 3, so only a roll of 2 deals
                // damage, a one-in-three chance; the bullet is destroyed either way.
                hitChance = Random.Range(1, 4);
                if (hitChance == 2)
                {
                    ShieldHit(enemyBullet.HitPoints);
                    GameObject hitPointObject = Instantiate(hitPoint, transform.position, transform.rotation);
                    hitPointObject.GetComponentInChildren<TextMesh>().text = "-" + enemyBullet.hitPoints.ToString();
                }
                Destroy(other.gameObject);
            }
            else if (enemyBullet.bulletType == Bullet.BulletType.beamBullet)
            {
                ShieldHit(enemyBullet.HitPoints);
                GameObject hitPointObject = Instantiate(hitPoint, transform.position, transform.rotation);
                hitPointObject.GetComponentInChildren<TextMesh>().text = "-" + enemyBullet.hitPoints.ToString();
                // Beam bullets are not destroyed; disabling their collider stops further trigger
                // contacts from the same beam.
                other.GetComponent<Bullet>().GetComponent<Collider2D>().enabled = false;
            }
            else if (enemyBullet.bulletType == Bullet.BulletType.rocket || enemyBullet.bulletType == Bullet.BulletType.guidedRocket)
            {
                // Rockets are absorbed: they are destroyed without damaging the shield.
                Destroy(other.gameObject);
            }
            else if(enemyBullet.bulletType == Bullet.BulletType.flacBulletPiece)
            {
                ShieldHit(enemyBullet.HitPoints);
                GameObject hitPointObject = Instantiate(hitPoint, transform.position, transform.rotation);
                hitPointObject.GetComponentInChildren<TextMesh>().text = "-" + enemyBullet.hitPoints.ToString();
                Destroy(other.gameObject);
            }

        }

        // A collider has a single tag, so at most one of the two tag blocks runs per contact.
        if (other.tag == "EnemyBullet")
        {
            Bullet bullet = other.gameObject.GetComponent<Bullet>();
            if (bullet.bulletType == Bullet.BulletType.bullet)
            {
                ShieldHit(bullet.HitPoints);
                GameObject hitPointObject = Instantiate(hitPoint, transform.position, transform.rotation);
                hitPointObject.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.shotgunBullet)
            {
                ShieldHit(bullet.HitPoints);
                GameObject hitPointObject = Instantiate(hitPoint, transform.position, transform.rotation);
                hitPointObject.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.railgunBullet)
            {
                hitChance = Random.Range(1, 4);
                if (hitChance == 2)
                {
                    ShieldHit(bullet.HitPoints);
                    GameObject hitPointObject = Instantiate(hitPoint, transform.position, transform.rotation);
                    hitPointObject.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.engineerBossBullet)
            {
                // Range(1, 10) yields 1 through 9, so damage lands on one roll in nine; the bullet
                // is destroyed regardless.
                hitChance = Random.Range(1, 10);
                if (hitChance == 2)
                {
                    ShieldHit(bullet.HitPoints);
                    GameObject hitPointObject = Instantiate(hitPoint, transform.position, transform.rotation);
                    hitPointObject.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.railgunBullet || bullet.bulletType == Bullet.BulletType.flameBullet)
            {
                hitChance = Random.Range(1, 4);
                if (hitChance == 2)
                {
                    ShieldHit(bullet.HitPoints);
                    GameObject hitPointObject = Instantiate(hitPoint, transform.position, transform.rotation);
                    hitPointObject.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.enemyBeamBullet)
            {
                ShieldHit(bullet.HitPoints);
                GameObject hitPointObject = Instantiate(hitPoint, transform.position, transform.rotation);
                hitPointObject.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                other.GetComponent<Bullet>().GetComponent<Collider2D>().enabled = false;
            }
            else if (bullet.bulletType == Bullet.BulletType.enemyGuidedRocket)
            {
                // Enemy guided rockets always deal damage, unlike the rocket types in the
                // Bullet-tagged block above.
                ShieldHit(bullet.HitPoints);
                GameObject hitPointObject = Instantiate(hitPoint, transform.position, transform.rotation);
                hitPointObject.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.chemistryBossBullet)
            {
                ShieldHit(bullet.HitPoints);
                GameObject hitPointObject = Instantiate(hitPoint, transform.position, transform.rotation);
                hitPointObject.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                Destroy(other.gameObject);
            }
        }
    }

    /// <summary>
    /// The half-second wait keeps the object, and its ShieldDestroy animation, active before it is
    /// hidden.
    /// </summary>
    public IEnumerator DisableShield()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);

        // This line still runs after deactivation, because the coroutine only stops at its next
        // yield, and there is none after it.
        healthPoints = startHealthPoints;
    }
}
