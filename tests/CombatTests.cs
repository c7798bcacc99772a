/*
 * Checks the player's combat in Level3 at difficulty 2. Each test either scripts input through Run
 * or spawns bullet prefabs directly with Shoot, then steps frames and reads velocities,
 * transforms, counts of spawned copies and the shared Control state. Shots and Count match a copy
 * only by its prefab name plus "(Clone)", the name Unity gives instantiated copies.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Moving, firing, the bullets and the player's shield, in Level3 (no tutorial), on normal difficulty.
public class CombatTests : GameTest
{
	/// <summary>
	/// xUnit makes a new instance for every test, so this runs before each one, and the difficulty
	/// is stored before Load so that the level loads with it.
	/// </summary>
	public CombatTests()
	{
		PlayerPrefs.SetInt("difficulty", 2);
		Load("Level3");
	}

	static GameObject Player { get { return GameObject.Find("Player"); } }

	static Bullet[] Shots(string prefab)
	{
		return UnityEngine.Object.FindObjectsOfType<Bullet>().Where(b => b.name == prefab + "(Clone)").ToArray();
	}

	static int Count(string prefab)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == prefab + "(Clone)");
	}

	static Bullet Shoot(string prefab, float x, float y, float angle = 0f)
	{
		// Skips guns, cooldowns and input. At angle 90 the force-driven test expects flight along
		// +y, so these bullets move along their rotated x axis.
		return UnityEngine.Object.Instantiate(Scenes.Prefabs[prefab], new Vector3(x, y, 0), Quaternion.Euler(0, 0, angle)).GetComponent<Bullet>();
	}

	static float Angle(Vector2 v)
	{
		// Gives degrees counterclockwise from +x: a velocity of (10, 2) gives atan2(2, 10) ≈
		// 11.31.
		return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
	}

	[Fact]
	public void MoveJoystickDragMovesAtMoveSpeedAndTurnsTheBodyThenTheGamepadMoves()
	{
		// Drags at x 76 and at 276 give -6 and +6 along x, so the two points lie on either side of
		// the stick; the body's x scale of -1 is its turn to the left.
		Run("drag Joystick 76 140", "frames 30");
		Assert.Equal(new Vector2(-6f, 0f), Player.GetComponent<Rigidbody2D>().velocity);
		Assert.True(Player.transform.position.x < -5f);
		Assert.Equal(-1f, GameObject.Find("PlayerBody").transform.localScale.x);

		// the pad is seen within about two seconds; the untouched stick leaves it the axes
		Run("up Joystick", "axis Vertical 0.5", "frames 70");
		// The axis value 0.5 times the move speed 6 gives the y speed of 3.
		Assert.Equal(new Vector2(0f, 3f), Player.GetComponent<Rigidbody2D>().velocity);
		Run("drag Joystick 276 140", "frames 2");
		Assert.Equal(new Vector2(6f, 0f), Player.GetComponent<Rigidbody2D>().velocity);
	}

	[Fact]
	public void FirePistolFiresOneBulletAndNotAgainWhileCoolingDown()
	{
		Run("press Fire", "frames 2");
		// The second press, two frames after the first, falls inside the cooldown. Ten frames on,
		// a press fires again, and gunDepreciation counts the two shots.
		Assert.Single(Shots("Bullet"));
		Run("press Fire", "frames 2");
		Assert.Single(Shots("Bullet"));
		Run("frames 10", "press Fire", "frames 1");
		Assert.Equal(2, Shots("Bullet").Length);
		Assert.Equal(2, Find<Gun>("Pistol").gunDepreciation);
	}

	[Fact]
	public void FireShotgunFansFivePelletsByBulletNumber()
	{
		Run("send AttackController ActivateGuns 1", "frames 1", "press Fire", "frames 2");
		Bullet[] pellets = Shots("ShotgunBullet").OrderBy(b => b.bulletNumber).ToArray();
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, pellets.Select(b => b.bulletNumber));
		float[] angles = pellets.Select(b => Angle(b.GetComponent<Rigidbody2D>().velocity)).ToArray();
		// These are the arctangents of 0.2, 0.1, 0, -0.1 and -0.2 in degrees, so pellet n leaves
		// at slope (3 - n) / 10; each angle is checked to one decimal place.
		float[] fan = { 11.31f, 5.71f, 0f, -5.71f, -11.31f };
		for (int i = 0; i < 5; i++)
			Assert.Equal(fan[i], angles[i], 1);
		// spawned on one spot, they pass through each other
		Run("frames 20");
		Assert.Equal(5, Shots("ShotgunBullet").Length);
	}

	[Fact]
	public void FireLightShotgunFiresPelletsTwoAndFourAndTheLaserHoldsABeamAtTheMuzzle()
	{
		Run("send AttackController ActivateGuns 3", "frames 1", "press Fire", "frames 2");
		Assert.Equal(new[] { 2, 4 }, Shots("ShotgunBullet").Select(b => b.bulletNumber).OrderBy(n => n));

		Run("send AttackController ActivateGuns 2", "frames 1", "press Fire", "frames 2");
		Bullet beam = Assert.Single(Shots("Beam"));
		// The beam hangs under the LaserGun's first child. Its x scale of 10, with nothing in the
		// way, compares with 4.5 in the wall test.
		Assert.Same(GameObject.Find("LaserGun").transform.GetChild(0), beam.transform.parent);
		Assert.Equal(10f, beam.transform.localScale.x);
	}

	// Guns 4 to 9, put in hand by the inventory, fire their own bullets at the enemy the gun turns to.
	[Theory]
	[InlineData(4, "Rocket", true)]
	[InlineData(5, "GuidedRocket", true)]
	[InlineData(6, "RailgunBullet", false)]
	[InlineData(7, "SinBullet", true)]
	[InlineData(8, "FlameBullet", false)]
	[InlineData(9, "FlacBullet", true)]
	public void FireEachLaterGunFiresItsOwnBulletAtTheEnemy(int gun, string bullet, bool alwaysHurts)
	{
		var enemy = GameObject.Find("WalkingEnemy").GetComponent<global::Enemy>();
		enemy.healthPoints = 1000;
		// The player stands six units left of WalkingEnemy at (22, 6). A shot past x 16.5, fired
		// after 10 frames of turning, shows that it left toward the enemy.
		Player.transform.position = new Vector3(16, 6, 0);
		Run("send AttackController ActivateGuns " + gun, "frames 10", "press Fire", "frames 3");
		Bullet shot = Assert.Single(Shots(bullet));
		Assert.True(shot.transform.position.x > 16.5f);
		Run("frames 40");
		// In EnemyTests, RailgunBullet and FlameBullet hit in only 5 to 16 of 30 tries, so a miss
		// is allowed for them.
		if (alwaysHurts)
			Assert.True(enemy.healthPoints < 1000);
	}

	[Fact]
	public void FireWornOutGunBreaksAndTheInventoryHandsBackGunZero()
	{
		Run("send AttackController ActivateGuns 1", "frames 1");
		// With a limit of 2 the shotgun fires twice and then breaks; two shots of five pellets
		// give the 10 ShotgunBullets counted below.
		Find<Gun>("Shotgun").gunMaxDepreciation = 2;
		Run("press Fire 30", "frames 1", "show");
		Assert.Null(GameObject.Find("Shotgun"));
		Assert.Equal(0, Find<InventoryManager>("AttackController").activeGun);
		Assert.False(Control.gunsAvailable[1]);
		Assert.Equal(10, Shots("ShotgunBullet").Length);
		Assert.Contains("\"Gun broken!\"", Log);
		Assert.NotNull(GameObject.Find("Pistol"));
	}

	[Fact]
	public void FireNearAGunOnTheGroundShowsItsDamageAndRateAndDoesNotShoot()
	{
		Player.transform.position = new Vector3(0, -12.5f, 0);
		Run("frames 2", "press Fire", "frames 2");
		// the shotgun there: (3 + 6) / 2 damage, 1 / 0.6 shots a second
		Assert.Equal("4", Find<Text>("Damage").text);
		// 1 / 0.6 ≈ 1.67 shows as 2, and (3 + 6) / 2 = 4.5 shows as 4, so the texts hold whole
		// numbers.
		Assert.Equal("2", Find<Text>("AttackRate").text);
		Assert.Empty(Shots("Bullet"));
		Assert.Empty(Shots("ShotgunBullet"));
	}

	[Theory]
	[InlineData("Bullet", 10f)]
	[InlineData("Rocket", 7.5f)]
	[InlineData("RailgunBullet", 16.67f)]
	[InlineData("FlacBullet", 7.5f)]
	public void BulletsForceDrivenTypesGetOnePushAndCoast(string prefab, float speed)
	{
		Bullet shot = Shoot(prefab, -50, 20, 90);
		Run("frames 3");
		// The velocity is sampled at 3 frames and must be exactly equal 10 frames later, so only
		// the first push acts; at 90° all of it lies along +y.
		Vector2 v = shot.GetComponent<Rigidbody2D>().velocity;
		Run("frames 10");
		Assert.Equal(v, shot.GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(0f, v.x, 2);
		Assert.Equal(speed, v.y, 2);
	}

	[Theory]
	[InlineData("SinBullet", 0.24f, 1f)]
	[InlineData("FlameBullet", 0.1f, 3.8f)]
	public void BulletsSineAndFlameFollowAWavyPathAndFlamesGrow(string prefab, float swing, float growth)
	{
		Bullet shot = Shoot(prefab, -50, 20);
		float least = 20f, most = 20f;
		for (int i = 0; i < 15; i++)
		{
			Run("frames 1");
			least = Math.Min(least, shot.transform.position.y);
			most = Math.Max(most, shot.transform.position.y);
		}
		Assert.True(shot.transform.position.x > -50f);
		Assert.InRange(least, 20f - swing - 0.001f, 20f);
		Assert.InRange(most, 20f, 20f + swing + 0.001f);
		// The path must really wave: SinBullet's y range must exceed 0.12, half its swing of 0.24,
		// while staying within 0.24 of y 20.
		Assert.True(most - least > swing / 2);
		Assert.True(shot.transform.localScale.x >= growth - 0.01f);
	}

	[Fact]
	public void BulletsBeamReachesTheFirstWallAndTheFlameLeavesResidueNotAnImpact()
	{
		var holder = new GameObject("Holder");
		holder.transform.position = new Vector3(95, 20, 0);
		Bullet beam = Shoot("Beam", 95, 20);
		beam.transform.parent = holder.transform;
		Run("frames 3");
		// A scale of 4.5, against 10 in the open, shows the beam cut short at the first wall, with
		// one BeamEnd spawned there.
		Assert.Equal(4.5f, beam.transform.localScale.x, 2);
		Assert.Equal(1, Count("BeamEnd"));

		UnityEngine.Object.Destroy(Shoot("FlameBullet", -50, 20).gameObject);
		Run("frames 1");
		Assert.Equal(1, Count("FlameResidue"));
		Assert.Equal(0, Count("BulletImpact"));
	}

	[Fact]
	public void BulletsGuidedRocketTurnsToTheNearestEnemy()
	{
		// ShootingEnemy stands at (22, -6), the nearest within 7
		Bullet rocket = Shoot("GuidedRocket", 17, -3);
		Run("frames 9");
		Assert.True(rocket.GetComponent<Rigidbody2D>().velocity.y < -0.1f);
		Assert.True(rocket.transform.right.y < 0f);

		// a target destroyed within the rocket's 0.2 s wait is let go
		UnityEngine.Object.Destroy(GameObject.Find("ShootingEnemy"));
		Run("frames 9");
		Assert.DoesNotContain("MissingReferenceException", Log);
	}

	[Fact]
	public void BulletsFlakBurstsIntoPiecesThatScatter()
	{
		UnityEngine.Object.Destroy(Shoot("FlacBullet", -50, 20).gameObject);
		Run("frames 10");
		Bullet[] pieces = Shots("FlacBulletPiece");
		Assert.Equal(4, pieces.Length);
		Assert.Equal(1, Count("Explotion"));
		Assert.All(pieces, p => Assert.NotEqual(Vector2.zero, p.GetComponent<Rigidbody2D>().velocity));
	}

	[Theory]
	[InlineData(0, 0, 0)]
	[InlineData(1, 2, 4)]
	[InlineData(2, 4, 9)]
	[InlineData(3, 6, 11)]
	public void BulletsHitPointsScaleWithTheStoredDifficulty(int difficulty, int min, int max)
	{
		// This is set after the level loaded with 2, yet the ranges follow the new value, so the
		// bullets read it after loading.
		PlayerPrefs.SetInt("difficulty", difficulty);
		Bullet[] shots = Enumerable.Range(0, 30).Select(i => Shoot("Bullet", -50, 10 + i, 90)).ToArray();
		Run("frames 1");
		Assert.All(shots, s => Assert.InRange(s.HitPoints, min, max));
		// Every value in the range must turn up among the 30 shots: at difficulty 2, all six
		// values from 4 to 9.
		Assert.Equal(max - min + 1, shots.Select(s => s.HitPoints).Distinct().Count());
	}

	[Theory]
	[InlineData(0f, 39.5f, true)]   // the north wall
	[InlineData(58.9f, 0f, true)]   // the boss's raised shield
	[InlineData(0f, -14f, false)]   // the gun on the ground: any other trigger
	public void BulletsWallsAndShieldsRemoveThemAtOnceLeavingTheImpact(float x, float y, bool atOnce)
	{
		GameObject.Find("BossSecurity").GetComponent<global::Enemy>().bossShield.SetActive(true);
		Shoot("Bullet", x, y, 90);
		Run("frames 2");
		// Wall and shield take the bullet within 2 frames. Beside the gun's trigger it survives at
		// first and must be gone within 12 more frames.
		Assert.Equal(atOnce ? 0 : 1, Shots("Bullet").Length);
		for (int i = 0; i < 12 && Shots("Bullet").Length > 0; i++)
			Run("frames 1");
		Assert.Empty(Shots("Bullet"));
		Assert.Equal(1, Count("BulletImpact"));
	}

	[Fact]
	public void ShieldOnceEarnedTheKeyMakesThePlayerInvincibleAndTheShieldTakesTheHits()
	{
		Image bar = Find<Image>("ShieldFiller");
		Run("press Shield", "frames 2");
		Assert.False(Control.playerInvincibleOn);
		Assert.Equal(0f, bar.fillAmount);

		Control.shieldButtonOn = true;
		Run("press Shield", "frames 2");
		Assert.True(Control.playerInvincibleOn);
		var shield = Find<global::Shield>("Shield");
		Assert.Equal(1f, bar.fillAmount);

		// beside the player's own trigger, moving away from it
		Bullet hit = Shoot("EnemyBullet", 0.75f, 0, 90);
		Run("frames 2");
		// The shield starts at 200, so a 6-point bullet would leave 194 and a bar of 194 / 200 =
		// 0.97, while the player's 200 stays whole.
		int left = 200 - hit.HitPoints;
		Assert.Equal(left, shield.healthPoints);
		Assert.Equal(left / 200f, bar.fillAmount, 3);
		Assert.Equal(200, Control.healthPoints);
		Assert.Equal(0, Shots("EnemyBullet").Length);
	}

	[Fact]
	public void ShieldBreaksAtTheEndOfItsHealthAndSwitchesInvincibilityAndTheButtonOff()
	{
		Control.shieldButtonOn = true;
		Run("press Shield", "frames 2");
		var shield = Find<global::Shield>("Shield");
		// Health is cut to 3 so that the one enemy bullet breaks the shield; 20 frames later the
		// shield is off and refilled to 200.
		shield.healthPoints = 3;
		Shoot("EnemyBullet", 0.75f, 0, 90);
		Run("frames 2");
		Assert.False(Control.playerInvincibleOn);
		Assert.False(Control.shieldButtonOn);
		Assert.Equal("ShieldDestroy", shield.GetComponent<Animator>().currentState);
		Assert.Equal(0f, Find<Image>("ShieldFiller").fillAmount);
		Run("frames 20");
		Assert.False(shield.gameObject.activeSelf);
		Assert.Equal(200, shield.healthPoints);
	}
}
