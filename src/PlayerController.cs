/*
 * Drives the player character of a 2D game: each physics step it reads either the on-screen
 * joystick or a connected gamepad, sets the body's velocity and facing, and passes the speed to
 * the animator. Enemy bullets entering its trigger are sorted by type into damage, hit rolls and
 * short slowdowns, and then push the player away. Damage goes through hitPlayer, which lowers the
 * health held in GlobalControl.control, refreshes the LevelManager health text and calls Die once
 * health reaches zero or below. Start looks up the joystick, level manager, camera and components
 * that the later calls rely on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Hidden from the Inspector because Start copies it from GlobalControl.control; slowing
	/// bullets drop it to 1.5 and SlowingDownPlayer restores it.
	/// </summary>
	[HideInInspector]
	public float moveSpeed;
	Rigidbody2D myRigidBody;

	public GameObject dustHolder;
	public GameObject dustVFX;

	public GameObject playerText;

	[SerializeField] GameObject playerBody ;
	Animator myAnim;
	[HideInInspector] public bool isDead;
	public GameObject hitPoint;
	public GameObject PlayerDeathVFX;
	[HideInInspector]public bool canShoot;
	LevelManager levelManager;
	CameraControl cameraControl;
	public GameObject firstAidPoint;
	public GameObject  gunFixedVFX;
	public GameObject  gunBrokeText;
	/// <summary>
	/// Rolled afresh for each chance-based bullet; only a roll of 2 lands a hit.
	/// </summary>
	int hitChance;
	/// <summary>
	/// Stays true until the first Die call spawns the death effects, so they appear at most once.
	/// </summary>
	bool createdInstance = true;
	public GameObject shield;
	public AudioClip pickUpSound;
	public AudioClip healSound;
	public AudioClip companionCall;
	public bool finalMonolog = false;
	public AudioClip speechSound;
	public AudioClip playerHitSound;
	/// <summary>
	/// Passed to CameraControl.ScreenShake on every hit.
	/// </summary>
	float shakeAmount = 0.4f;

	Vector3 leftJoystickInput;

	public LeftJoystick leftJoystick;
	public GameObject bloodVFX;

	// Use this for initialization
	void Start () {
		finalMonolog = false;
		leftJoystick = FindObjectOfType<LeftJoystick>();
		moveSpeed = GlobalControl.control.moveSpeed;
		levelManager = FindObjectOfType<LevelManager> ();
		myRigidBody = GetComponent<Rigidbody2D> ();
		myAnim = GetComponent<Animator> ();
		canShoot = true;
		cameraControl = FindObjectOfType<CameraControl> ();
	}
		
	/// <summary>
	/// Seconds since the last gamepad poll, so joystick names are checked only every 2 seconds;
	/// gamePadConnected starts false, so the on-screen joystick drives movement until the first
	/// poll.
	/// </summary>
	float tempTime = 0;
	bool gamePadConnected;
	void FixedUpdate () {
		
		tempTime += Time.deltaTime;
		if (tempTime > 2f) {
			tempTime = 0;
			string[] names = Input.GetJoystickNames();
			if (names.Length > 0) {
				// Each entry overwrites the flag, so the result follows the last name in the list;
				// an empty list leaves the previous value in place.
				for (int y = 0; y < names.Length; ++y) {
					if (!string.IsNullOrEmpty (names[y])) {
						gamePadConnected = true;
					} else
						gamePadConnected = false;
				}
			}
		}
		if (GlobalControl.control.playerInvincibleOn) {
			if(shield!=null)
			shield.SetActive (true);
		}
		float moveHorizontal = 0;
		float moveVertical = 0;

		leftJoystickInput = leftJoystick.GetInputDirection ();

		// The on-screen joystick wins whenever it is touched, even with a gamepad present.
		if (!gamePadConnected || leftJoystick.touched) {
			moveHorizontal = leftJoystickInput.x;
			moveVertical = leftJoystickInput.y;
		} else {
			moveHorizontal = Input.GetAxisRaw ("Horizontal");
			moveVertical = Input.GetAxisRaw ("Vertical");
		}
			
		// Zero horizontal input changes neither scale, so the body keeps facing its last
		// direction.
		if (moveHorizontal > 0) {
			playerBody.transform.localScale = new Vector3 (1f,1f, 1f);		}
		if (moveHorizontal < 0) {
			playerBody.transform.localScale = new Vector3 (-1f,1f, 1f);
		}
			
		// For example, input (0.5, -1) at moveSpeed 4 gives velocity (2, -4) and an animator Speed
		// of about 4.47.
		myRigidBody.velocity = new Vector3 (moveHorizontal * moveSpeed, moveVertical * moveSpeed);
		myAnim.SetFloat ("Speed", myRigidBody.velocity.magnitude);
	}
		
	public void Dust()
	{
		Instantiate (dustVFX, dustHolder.transform.position, dustHolder.transform.rotation);
	}

	public void hitPlayer(int hitPoints)
	{
		cameraControl.ScreenShake (shakeAmount);
		levelManager.healthBar.GetComponent<Animator> ().Play ("HealthBarHitAnim");

		// Skips the hit sound while the previous one still plays, so rapid hits don't restart it.
		if (!SoundManager.instance.playerEfxSource2.isPlaying)
			SoundManager.instance.RandomizePlayerSfx2 (playerHitSound);


		// Both branches subtract the damage and show the text as current/max; only a result of
		// zero or below calls Die, e.g. 10 health and 10 damage gives 0 and the player dies.
		// Health can end below zero, and the text then shows that negative value.
		if ((GlobalControl.control.healthPoints-hitPoints) > 0)
		{
			GlobalControl.control.healthPoints -= hitPoints;
			levelManager.healthText.text = GlobalControl.control.healthPoints.ToString() + "/" + GlobalControl.control.maxHealthPoints.ToString();
		}
		else if ((GlobalControl.control.healthPoints - hitPoints) <= 0)
		{
			GlobalControl.control.healthPoints -= hitPoints;
			levelManager.healthText.text = GlobalControl.control.healthPoints.ToString() + "/" + GlobalControl.control.maxHealthPoints.ToString();
			Die();
		}

	}

	public GameObject[] deathVFXs;

	public void Die()
	{
		
		levelManager.healthBar.GetComponent<Animator>().Play ("PlayerDead");
		isDead = true;
		// Disabling every 2D collider stops further triggers from reaching this player.
		foreach (var item in GetComponents<Collider2D>()) {
			item.enabled = false;
		}

		if (createdInstance) {
			GameObject go = Instantiate (PlayerDeathVFX, transform.position, transform.rotation);

			if(deathVFXs!=null && deathVFXs.Length > 0)
				Instantiate (deathVFXs [Random.Range (0, deathVFXs.Length)], transform.position, transform.rotation);

			// The death effect copies the body's facing only when its scale is exactly (1,1,1) or
			// (-1,1,1), the two values FixedUpdate sets.
			if (playerBody.transform.localScale == new Vector3 (-1f, 1f, 1f))
				go.transform.localScale = new Vector3 (-1f, 1f, 1f);
			else if (playerBody.transform.localScale == new Vector3 (1f, 1f, 1f))
				go.transform.localScale = new Vector3 (1f, 1f, 1f);

			createdInstance = false;
		}
			

		isDead = true;
		// Deactivating the object stops FixedUpdate and any running SlowingDownPlayer coroutine.
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Restores the normal speed one second after a slowing bullet; several slowing hits each start
	/// their own copy, and the first to finish restores the speed.
	/// </summary>
	IEnumerator SlowingDownPlayer(){
		yield return new WaitForSeconds(1f);
		moveSpeed = GlobalControl.control.moveSpeed;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "GateMarker" && other.GetComponent<Animator>()) {
			other.GetComponent<Animator>().SetBool ("isEnd", true);

		}
		// Each branch below except the beam destroys the bullet whether or not it hurt the player;
		// invincibility only blocks the damage.
		if (other.tag == "EnemyBullet")
		{
			Bullet bullet = other.gameObject.GetComponent<Bullet>();
			//base enemy bullet
			if (bullet.bulletType == Bullet.BulletType.bullet)
			{
				if (!GlobalControl.control.playerInvincibleOn) {

					hitPlayer (bullet.HitPoints);
					GameObject go = Instantiate (hitPoint, transform.position, transform.rotation);
					Instantiate (bloodVFX, transform.position, transform.rotation);
					go.GetComponentInChildren<TextMesh> ().text = "-" + bullet.hitPoints.ToString ();
				
				}
				Destroy (other.gameObject);
			}
			//Downtown Shotgun
			else if (bullet.bulletType == Bullet.BulletType.shotgunBullet)
			{
				if (!GlobalControl.control.playerInvincibleOn) {

					hitPlayer (bullet.HitPoints);
					GameObject go = Instantiate (hitPoint, transform.position, transform.rotation);
					Instantiate (bloodVFX, transform.position, transform.rotation);
					go.GetComponentInChildren<TextMesh> ().text = "-" + bullet.hitPoints.ToString ();
				
				}
				Destroy (other.gameObject);
			}
			//Middle Town sniper
			else if (bullet.bulletType == Bullet.BulletType.railgunBullet)
			{
				//Hit Chance
				hitChance = Random.Range (1, 4);
				if (hitChance == 2) {
					if (!GlobalControl.control.playerInvincibleOn) {

						hitPlayer (bullet.HitPoints);
						GameObject go = Instantiate (hitPoint, transform.position, transform.rotation);
						Instantiate (bloodVFX, transform.position, transform.rotation);
						go.GetComponentInChildren<TextMesh> ().text = "-" + bullet.hitPoints.ToString ();
				
					}
				}
				Destroy (other.gameObject);
			}
			//Slow bullet
			else if (bullet.bulletType == Bullet.BulletType.engineerBossBullet)
			{
				if (!GlobalControl.control.playerInvincibleOn) {
					
					// The slowdown applies on every contact while not invincible, even when the
					// hit roll below misses.
					moveSpeed = 1.5f;
					// StartCoroutine fails on an inactive object, which this check avoids.
					if (gameObject.activeSelf)
						StartCoroutine ("SlowingDownPlayer");
					
					//Hit Chance
					hitChance = Random.Range (1, 10);
					if (hitChance == 2) {

						hitPlayer (bullet.HitPoints);
						GameObject go = Instantiate (hitPoint, transform.position, transform.rotation);
						Instantiate (bloodVFX, transform.position, transform.rotation);
						go.GetComponentInChildren<TextMesh> ().text = "-" + bullet.hitPoints.ToString ();
					}
				}
				Destroy (other.gameObject);
			}
			//Big boss bullet
			else if (bullet.bulletType == Bullet.BulletType.railgunBullet || bullet.bulletType == Bullet.BulletType.flameBullet)
			{
				//Hit Chance
				hitChance = Random.Range (1, 4);
				if (hitChance == 2) {
					if (!GlobalControl.control.playerInvincibleOn) {

						hitPlayer (bullet.HitPoints);
						GameObject go = Instantiate (hitPoint, transform.position, transform.rotation);
						Instantiate (bloodVFX, transform.position, transform.rotation);
						go.GetComponentInChildren<TextMesh> ().text = "-" + bullet.hitPoints.ToString ();
				
					}
				}
				Destroy (other.gameObject);
			}
			//Engineer Boss Beam
			else if (bullet.bulletType == Bullet.BulletType.enemyBeamBullet)
			{
				if (!GlobalControl.control.playerInvincibleOn) {
					
					hitPlayer (bullet.HitPoints);
					GameObject go = Instantiate (hitPoint, transform.position, transform.rotation);
					Instantiate (bloodVFX, transform.position, transform.rotation);
					go.GetComponentInChildren<TextMesh> ().text = "-" + bullet.hitPoints.ToString ();
					// The beam is not destroyed; turning off its collider keeps it from striking
					// again, while an invincible player leaves it enabled.
					other.GetComponent<Collider2D> ().enabled = false;
				}

			}

			//RUNNER
			else if (bullet.bulletType == Bullet.BulletType.enemyGuidedRocket)
			{
				if (!GlobalControl.control.playerInvincibleOn) {

					hitPlayer (bullet.HitPoints);
					GameObject go = Instantiate (hitPoint, transform.position, transform.rotation);
					Instantiate (bloodVFX, transform.position, transform.rotation);
					go.GetComponentInChildren<TextMesh> ().text = "-" + bullet.hitPoints.ToString ();
				}
				Destroy (other.gameObject);
			}

			//CHEMISTRY BOSS
			else if (bullet.bulletType == Bullet.BulletType.chemistryBossBullet)
			{
				if (!GlobalControl.control.playerInvincibleOn) {
					//slowing down the player
					moveSpeed = 1.5f;
					if (gameObject.activeSelf)
						StartCoroutine ("SlowingDownPlayer");
					
					hitPlayer (bullet.HitPoints);
					GameObject go = Instantiate (hitPoint, transform.position, transform.rotation);
					Instantiate (bloodVFX, transform.position, transform.rotation);
					go.GetComponentInChildren<TextMesh> ().text = "-" + bullet.hitPoints.ToString ();
				}
				Destroy (other.gameObject);
			}

			// Knockback runs for every enemy bullet, invincible or not. The direction points from
			// the bullet to the player, with z cleared before normalizing so depth doesn't shrink
			// the push; the force is 10 times the bullet's knockBackForce. Destroy takes effect
			// only after this frame's callbacks, so the bullet's component can still be read here.
			Vector3 directionFromBullet = (this.transform.position - other.transform.position);
			directionFromBullet.z = 0;
			myRigidBody.AddForce(directionFromBullet.normalized * 10f * other.GetComponent<Bullet>().knockBackForce);
		}
	}










}
