/*
 * Fires the companion's gun whenever CompanionAttackController reports an enemy in range, limited
 * by a cooldown timestamp. Start takes the first child as the bullet point, copies the muzzle
 * prefab's sprite onto it and finds the controller in a parent. Fire plays the recoil animation
 * and spawns projectiles according to gunType.
 */
using UnityEngine;

public class CompanionGun : MonoBehaviour
{
    public enum GunType { gun, shotGun, laserGun };
    public GunType gunType;
    Transform bulletPoint;
    public Rigidbody2D projectileRB;
    public float timeBetweenShots;
    Animator gunAnim;
    public GameObject muzzle;
    SpriteRenderer bulletPointRenderer;
    float timestamp;
    CompanionAttackController companionAttackController;
    public AudioClip companionGunSound;
    void Start()
    {
        gunAnim = GetComponent<Animator>();
        // The first child must exist and carry a SpriteRenderer, or the following line fails.
        bulletPoint = (gameObject.transform.GetChild(0));
        bulletPointRenderer = bulletPoint.GetComponent<SpriteRenderer>();
        bulletPointRenderer.sprite = muzzle.GetComponent<SpriteRenderer>().sprite;
        companionAttackController = GetComponentInParent<CompanionAttackController>();
    }
    void Update()
    {
        if (companionAttackController.IsEnemyAround == true)
        {
            Fire();
            return;
        }
    }

    public void Fire()
    {
        // timestamp starts at 0, so the first call fires immediately.
        if (Time.time >= timestamp)
        {
            gunAnim.Play("GunRecoil");
            
            if (gunType == GunType.shotGun)
            {
                SoundManager.instance.RandomizeCompanionSfx(companionGunSound);
                // The five pellets spawn at the same position and rotation. Each Bullet gets a
                // distinct bulletNumber from 1 to 5.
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
            }

            if (gunType == GunType.gun)
            {
                SoundManager.instance.RandomizeCompanionSfx(companionGunSound);
                Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
            }

            if (gunType == GunType.laserGun)
            {
                SoundManager.instance.RandomizeCompanionSfx(companionGunSound);
                GameObject laser = Instantiate(projectileRB.gameObject, bulletPoint.position, bulletPoint.transform.rotation);
                // Parenting keeps the laser attached to the bullet point as the gun rotates.
                laser.transform.parent = bulletPoint;
            }

            // For example, a shot at time 10 with timeBetweenShots 0.5 allows the next shot at
            // 10.5 or later.
            timestamp = Time.time + timeBetweenShots;
           
        }
    
    }
}
