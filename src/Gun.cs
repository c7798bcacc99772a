/*
 * Drives one player weapon. At start it derives display stats from its projectile prefab and picks
 * a localized name from gunNumber, and while the fire input is held each frame calls Fire. Fire
 * enforces a cooldown, plays the recoil animation, spawns projectiles according to gunType and
 * counts wear. When wear reaches gunMaxDepreciation, the gun tells the inventory, disables itself
 * and shows a break message. It fires only while it has a parent transform and the player's
 * canShoot is set, and initializeGun copies its sprite to the inventory image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class Gun : MonoBehaviour
{

	public enum GunType
	{
		gun,
		shotGun,
		laserGun,
		lightShotGun
	}

	public GunType gunType;
	
	/// <summary>
	/// Set in Start to the gun's first child, whose sprite is replaced with the muzzle sprite;
	/// every projectile spawns at its position and rotation.
	/// </summary>
	[HideInInspector]
	public Transform bulletPoint;		//the initial point where a bullet will spawn

	public Rigidbody2D projectileRB;
	
	private Animator gunAnim;
	public GameObject muzzle;
	private SpriteRenderer bulletPointRenderer;
	public GunIventoryImage gunInventoryImage;
	
	private PlayerController player;

	/// <summary>
	/// bulletDamage and attackRate are display values derived in Start; Fire does not use them.
	/// </summary>
	[HideInInspector]
	public int bulletDamage;
	[HideInInspector]
	public float attackRate;

	/// <summary>
	/// The earliest Time.time at which the next shot is allowed.
	/// </summary>
	private float timestamp;
	public float timeBetweenShots;

    public string gunName;
    public int gunPrice;
    public AudioClip gunSound;

    public int gunMaxDepreciation;
    /// <summary>
    /// Counts shots since the last reset and is compared with gunMaxDepreciation after each shot.
    /// </summary>
    public int gunDepreciation;
    public int gunNumber;

    private InventoryManager inventory;
	
	void Start ()
	{
		// The integer average of the projectile's hit range, rounded down: min 3 and max 6 give 9
		// / 2 = 4.
		bulletDamage = (projectileRB.GetComponent<Bullet>().minHitPoints + projectileRB.GetComponent<Bullet>().maxHitPoints)/2;
		// Shots per second rounded to a whole number: timeBetweenShots 0.3 gives 1 / 0.3 ≈ 3.33,
		// shown as 3.
		attackRate = Mathf.RoundToInt (1f/timeBetweenShots);

		gunAnim = GetComponent<Animator>();
		// Requires the bullet point to be the gun's first child and to have a SpriteRenderer.
		bulletPoint = gameObject.transform.GetChild(0);
		bulletPointRenderer = bulletPoint.GetComponent<SpriteRenderer>();
		bulletPointRenderer.sprite = muzzle.GetComponent<SpriteRenderer>().sprite;
		
		// Requires a PlayerController to exist in the scene when this gun starts.
		player = FindObjectOfType<PlayerController>(); 
        inventory = player.GetComponentInChildren<InventoryManager>();

        // gunNumber n selects the key "gun_" followed by n + 1, for n from 0 to 21; any other
        // number leaves gunName as set in the Inspector. A literal backslash-n pair in the text
        // becomes a real line break.
        if(gunNumber == 0){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_1"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 1){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_2"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 2){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_3"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 3){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_4"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 4){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_5"].Replace("\\n", "" + '\n');
		}

		if(gunNumber == 5){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_6"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 6){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_7"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 7){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_8"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 8){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_9"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 9){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_10"].Replace("\\n", "" + '\n');
		}

		if(gunNumber == 10){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_11"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 11){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_12"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 12){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_13"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 13){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_14"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 14){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_15"].Replace("\\n", "" + '\n');
		}

		if(gunNumber == 15){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_16"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 16){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_17"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 17){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_18"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 18){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_19"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 19){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_20"].Replace("\\n", "" + '\n');
		}

		if(gunNumber == 20){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_21"].Replace("\\n", "" + '\n');
		}
		if(gunNumber == 21){
			gunName = Localization.Locale.CurrentLanguageStrings["gun_22"].Replace("\\n", "" + '\n');
		}


	}
	
	void Update ()
	{	
		//PC Controls
		if (Input.GetButtonDown("Fire")||CrossPlatformInputManager.GetButtonDown("Fire"))
		{
            Fire();
		}
       
        if (Input.GetButton("Fire")||CrossPlatformInputManager.GetButton("Fire"))
            {
                Fire();
            }


	}

	public void Fire()
	{
        //if pleyer can shoot (firing too often is restricted) and player has a gun (in case player picks up non gun object like weapon upgrade instead of a gun)
        if(Time.time >= timestamp && player.canShoot && transform.parent != null )
		{
			// The recoil animation plays on every shot, whatever the gun type.
			gunAnim.Play("GunRecoil");

			// Five copies spawn at the same point and rotation with bulletNumber 1 to 5, and
			// together they add only one unit of wear.
			if (gunType == GunType.shotGun)
			{
                SoundManager.instance.RandomizePlayerSfx(gunSound);
                Rigidbody2D newBullet = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                newBullet.GetComponent<Bullet>().bulletNumber = 1;

                Rigidbody2D newBullet2 = Instantiate(projectileRB,bulletPoint.transform.position, bulletPoint.transform.rotation);
                newBullet2.GetComponent<Bullet>().bulletNumber = 2;
				
				Rigidbody2D newBullet3 = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                newBullet3.GetComponent<Bullet>().bulletNumber = 3;

                Rigidbody2D newBullet4 = Instantiate(projectileRB,bulletPoint.transform.position, bulletPoint.transform.rotation);
                newBullet4.GetComponent<Bullet>().bulletNumber = 4;

                Rigidbody2D newBullet5 = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                newBullet5.GetComponent<Bullet>().bulletNumber = 5;

                // Wear rises by one per shot: with gunMaxDepreciation 3 and a count starting at 0,
                // the third shot breaks the gun. On a break the inventory is told first, then the
                // object is disabled, the counter returns to 0 so a reactivated gun starts fresh,
                // and the break text spawns at the player.
                gunDepreciation += 1;
                if(gunDepreciation == gunMaxDepreciation) { 
                    player.GetComponentInChildren<InventoryManager>().DeactivateBrokenGun(gunNumber);
                    gameObject.SetActive(false); 
                    gunDepreciation = 0;
                    Instantiate (player.gunBrokeText, player.transform.position, player.transform.rotation);
                }			
			}
			// Two copies get bulletNumber 2 and 4, the same numbers as the second and fourth
			// shotgun bullets.
			if (gunType == GunType.lightShotGun)
			{
                SoundManager.instance.RandomizePlayerSfx(gunSound);
                Rigidbody2D newBullet2 = Instantiate(projectileRB,bulletPoint.transform.position, bulletPoint.transform.rotation);
                newBullet2.GetComponent<Bullet>().bulletNumber = 2;

                Rigidbody2D newBullet4 = Instantiate(projectileRB,bulletPoint.transform.position, bulletPoint.transform.rotation);
                newBullet4.GetComponent<Bullet>().bulletNumber = 4;
				
                gunDepreciation += 1;
                if(gunDepreciation == gunMaxDepreciation) { 
                    player.GetComponentInChildren<InventoryManager>().DeactivateBrokenGun(gunNumber);
                    gameObject.SetActive(false); 
                    gunDepreciation = 0;
                    Instantiate (player.gunBrokeText, player.transform.position, player.transform.rotation);
                }			
			}
			if (gunType == GunType.gun)
			{
                SoundManager.instance.RandomizePlayerSfx(gunSound);
                // A single copy with no bulletNumber set, so it keeps the prefab's value.
                Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                
                gunDepreciation += 1;
                if(gunDepreciation == gunMaxDepreciation) { 
                    player.GetComponentInChildren<InventoryManager>().DeactivateBrokenGun(gunNumber);
                    gameObject.SetActive(false); 
                    gunDepreciation = 0;
                    Instantiate (player.gunBrokeText, player.transform.position, player.transform.rotation);
                }
			}
			if (gunType == GunType.laserGun)
			{
                SoundManager.instance.RandomizePlayerSfx(gunSound);
                // The laser is cloned as a GameObject and parented to the bullet point, so it
                // follows the gun as it moves and turns after firing.
                GameObject laserBeam = Instantiate (projectileRB.gameObject, bulletPoint.transform.position, bulletPoint.transform.rotation);
                laserBeam.transform.parent = bulletPoint.transform;//laserBeam will always shoot from bulletPoint

                gunDepreciation += 1;
                if(gunDepreciation == gunMaxDepreciation) { 
                    player.GetComponentInChildren<InventoryManager>().DeactivateBrokenGun(gunNumber);
                    gameObject.SetActive(false); 
                    gunDepreciation = 0;
                    Instantiate (player.gunBrokeText, player.transform.position, player.transform.rotation);
                }			
			}
			// Set after any shot, even one that just broke the gun, so the next shot waits
			// timeBetweenShots seconds.
			timestamp = Time.time + timeBetweenShots;
		}
	}
	//gun initialization 
	public void initializeGun()
	{
		// Takes the first GunIventoryImage found in the scene and gives its Image this gun's
		// sprite; if none is found, nothing changes.
		gunInventoryImage = FindObjectOfType<GunIventoryImage>();
		if(gunInventoryImage != null)
		{
			gunInventoryImage.GetComponent<Image>().sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
		}
	}
}
