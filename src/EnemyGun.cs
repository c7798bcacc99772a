/*
 * Fires enemy projectiles on request, limited by a cooldown. Each allowed Fire call plays a recoil
 * animation, spawns projectiles from the gun's first child transform according to the gun type,
 * and tries to play the shot sound on the first idle one of four enemy effect sources in
 * SoundManager. Start must run before Fire, because it resolves that child and copies the muzzle
 * sprite onto it.
 */
using UnityEngine;

public class EnemyGun : MonoBehaviour
{
    //for firing

    public GunType gunType;

    [HideInInspector]
    public Transform bulletPoint;

    public Rigidbody2D projectileRB;

    public float timeBetweenShots;
    private Animator gunAnim;

    public GameObject muzzle;

    private SpriteRenderer bulletPointRenderer;

    /// <summary>
    /// Earliest Time.time at which the next shot is allowed. It starts at zero, so the first call
    /// can fire immediately.
    /// </summary>
    private float timestamp;

    public AudioClip enemyGunSound;
    // Start is called before the first frame update
    void Start()
    {
        gunAnim = GetComponent<Animator>();
        // Assumes the gun's first child is the spawn point, so reordering the children changes
        // where shots come from.
        bulletPoint = gameObject.transform.GetChild(0);
        bulletPointRenderer = bulletPoint.GetComponent<SpriteRenderer>();
        bulletPointRenderer.sprite = muzzle.GetComponent<SpriteRenderer>().sprite;
    }

    public void Fire()
    {
        // Cooldown check: with timeBetweenShots at 0.5, a shot at 10.0 blocks further calls until
        // 10.5. A gun with no parent never fires.
        if (Time.time >= timestamp && transform.parent != null)
        {
            gunAnim.Play("GunRecoil");
            // The three type checks are separate ifs, but a gun holds one type, so at most one
            // branch runs per shot.
            if (gunType == GunType.shotGun)
            {
                // The five clones share the same position and rotation. The bulletNumber of 1 to 5
                // given to each Bullet is the only thing that tells them apart.
                Rigidbody2D firstClone = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                firstClone.GetComponent<Bullet>().bulletNumber = 1;

                Rigidbody2D secondClone = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                secondClone.GetComponent<Bullet>().bulletNumber = 2;

                Rigidbody2D thirdClone = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                thirdClone.GetComponent<Bullet>().bulletNumber = 3;

                Rigidbody2D fourthClone = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                fourthClone.GetComponent<Bullet>().bulletNumber = 4;

                Rigidbody2D fifthClone = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                fifthClone.GetComponent<Bullet>().bulletNumber = 5;

                // Picks the first enemy effect source that is not already playing. When all four
                // are busy, the shot is silent.
                if (SoundManager.instance.enemyEfxSource.isPlaying == false)
                {
                    SoundManager.instance.RandomizeEnemySfx(enemyGunSound);
                }
                else if (SoundManager.instance.enemyEfxSource2.isPlaying == false)
                {
                    SoundManager.instance.RandomizeEnemySfx2(enemyGunSound);
                }
                else if (SoundManager.instance.enemyEfxSource3.isPlaying == false)
                {
                    SoundManager.instance.RandomizeEnemySfx3(enemyGunSound);
                }
                else if (SoundManager.instance.enemyEfxSource4.isPlaying == false)
                {
                    SoundManager.instance.RandomizeEnemySfx4(enemyGunSound);
                }


            }
            if (gunType == GunType.gun)
            {
                Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                if (SoundManager.instance.enemyEfxSource.isPlaying == false)
                {
                    SoundManager.instance.RandomizeEnemySfx(enemyGunSound);
                }
                else if (SoundManager.instance.enemyEfxSource2.isPlaying == false)
                {
                    SoundManager.instance.RandomizeEnemySfx2(enemyGunSound);
                }
                else if (SoundManager.instance.enemyEfxSource3.isPlaying == false)
                {
                    SoundManager.instance.RandomizeEnemySfx3(enemyGunSound);
                }
                else if (SoundManager.instance.enemyEfxSource4.isPlaying == false)
                {
                    SoundManager.instance.RandomizeEnemySfx4(enemyGunSound);
                }
            }

            if (gunType == GunType.laserGun)
            {
                GameObject clone = Instantiate(projectileRB.gameObject, bulletPoint.transform.position, bulletPoint.transform.rotation);
                // Parenting the laser clone to the spawn point makes it follow the gun's movement
                // and rotation.
                clone.transform.parent = bulletPoint;
                if (SoundManager.instance.enemyEfxSource.isPlaying == false)
                {
                    SoundManager.instance.RandomizeEnemySfx(enemyGunSound);
                }
                else if (SoundManager.instance.enemyEfxSource2.isPlaying == false)
                {
                    SoundManager.instance.RandomizeEnemySfx2(enemyGunSound);
                }
                else if (SoundManager.instance.enemyEfxSource3.isPlaying == false)
                {
                    SoundManager.instance.RandomizeEnemySfx3(enemyGunSound);
                }
                else if (SoundManager.instance.enemyEfxSource4.isPlaying == false)
                {
                    SoundManager.instance.RandomizeEnemySfx4(enemyGunSound);
                }
            }
            // The cooldown restarts only after a shot, so blocked calls do not push the next shot
            // further back.
            timestamp = Time.time + timeBetweenShots;
        }
    }

    public enum GunType
    {
        gun,
        shotGun,
        laserGun
    }
}
