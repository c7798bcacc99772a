/*
 * Checks enemy behaviour in Level3 at difficulty 2, reloading Level1, Level2 or Level16 where a
 * test needs their enemies. Tests place the player and enemies by hand, spawn bullets and
 * explosions directly and step frames through Engine or Run. They then read positions, velocities,
 * health on Control, enemies and shields, and camera state. Hits measures hit chance for player
 * and enemy bullets alike: it fires one bullet per two-frame step and counts the steps in which
 * the health callback fell. Tests built on it first raise that health so the target lasts all 30
 * shots.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	public EnemyTests()
	{
		PlayerPrefs.SetInt("difficulty", 2);
		Load("Level3");
	}

	static GameObject Go(string name) { return GameObject.Find(name); }

	static void Put(string name, float x, float y)
	{
		Go(name).transform.position = new Vector3(x, y, 0f);
	}

	static Bullet Shoot(string prefab, Vector3 at)
	{
		return Object.Instantiate(Scenes.Prefabs[prefab], at, Quaternion.identity).GetComponent<Bullet>();
	}

	// Fires one bullet at a time at the target and counts the hits that lowered its health.
	static int Hits(string prefab, Transform target, System.Func<int> health, int shots = 30)
	{
		int hits = 0;
		for (int i = 0; i < shots; i++)
		{
			int before = health();
			Shoot(prefab, target.position - new Vector3(0.3f, 0, 0));
			Engine.Frames(2);
			// Health is read before and after each shot's two frames, so a shot counts once
			// however much it took.
			if (health() < before)
				hits++;
		}
		return hits;
	}

	[Fact]
	public void EnemiesCloseInShootAndTheirMeleeAttackHurts()
	{
		// WalkingEnemy stands at (22, 6), so the start distance is about 8; after 90 frames it
		// must be nearer and the player hurt.
		float start = Vector3.Distance(Go("WalkingEnemy").transform.position, new Vector3(14, 6, 0));
		Put("Player", 14, 6);
		Run("frames 90");
		Assert.True(Find<Enemy>("WalkingEnemy").IsPlayerAround);
		Assert.True(Vector3.Distance(Go("WalkingEnemy").transform.position, Go("Player").transform.position) < start);
		Assert.True(Control.healthPoints < 200);

		int before = Control.healthPoints;
		Run("send WalkingEnemy Attack", "frames 1");
		Assert.True(Control.healthPoints < before);
	}

	[Theory]
	[InlineData("WalkingEnemy", true)]
	[InlineData("FollowingEnemy", true)]
	[InlineData("BossSecurity", true)]
	[InlineData("ShootingEnemy", false)]
	[InlineData("RandomEnemy", false)]
	[InlineData("RaycastEnemy", true)]
	[InlineData("BossSmall", true, "Level1")]
	[InlineData("EngineerBoss", true, "Level2")]
	public void EachEnemyTypeMovesOnceThePlayerIsWithinItsRadius(string name, bool closesIn, string level = null)
	{
		if (level != null)
			Load(level);
		Vector3 at = Go(name).transform.position;
		// The player is put 8 to the left of each enemy. Enemies that close in must then be under
		// 8 away, while the others need only move.
		Put("Player", at.x - 8, at.y);
		Engine.Frames(60);
		Vector3 now = Go(name).transform.position;
		Assert.True(Find<Enemy>(name).IsPlayerAround);
		Assert.NotEqual(at, now);
		if (closesIn)
			Assert.True(Vector3.Distance(now, Go("Player").transform.position) < 8f);
	}

	// Pushes come in time slots, also when the player is first seen a minute in, or stays by after a melee hit.
	[Theory]
	[InlineData("ShootingEnemy", 1800, false)]
	[InlineData("RandomEnemy", 0, true)]
	public void EnemiesPushOnlyInTheirTimeSlots(string name, int wait, bool touch)
	{
		Engine.Frames(wait);
		Vector3 at = Go(name).transform.position;
		Put("Player", at.x - 9, at.y);
		if (touch)
			Run("frames 10", "send " + name + " Attack", "frames 40");
		var body = Find<Rigidbody2D>(name);
		int pushes = 0;
		float speed = 0;
		for (int i = 0; i < 60; i++)
		{
			// The player is put 9 to the left on every frame, so the enemy keeps seeing it at the
			// same offset while it moves.
			Put("Player", body.transform.position.x - 9, body.transform.position.y);
			Engine.Frame();
			// A push is a rise of more than 0.01 in speed over one frame; 1 to 10 such rises in 60
			// frames means pushes come in slots, not on every frame.
			if (body.velocity.magnitude > speed + 0.01f)
				pushes++;
			speed = body.velocity.magnitude;
		}
		Assert.InRange(pushes, 1, 10);
	}

	// The path enemy walks its WayPoints while the player is within 60, and becomes a follower near.
	[Fact]
	public void ThePathEnemyWalksTheWayPointsThenFollowsThePlayer()
	{
		Put("Player", 70, -40);
		Engine.Frames(60);
		Vector3 at = Go("PathEnemy").transform.position;
		// After 60 frames the enemy is on the y = -30 stretch between x 86 and 92. Within 150 more
		// frames it has left that line and risen to between -29.5 and -22.
		Assert.Equal(-30f, at.y, 2);
		Assert.InRange(at.x, 86f, 92f);
		Engine.Frames(150);
		Assert.InRange(Go("PathEnemy").transform.position.y, -29.5f, -22f);

		Put("Player", Go("PathEnemy").transform.position.x - 6, -26);
		Engine.Frames(10);
		Assert.Equal(Enemy.EnemyType.followingEnemy, Find<Enemy>("PathEnemy").enemyType);
	}

	// Each phase of the captain's health puts another of its four guns in hand, and the last raises its shield.
	[Fact]
	public void TheCaptainChangesGunsAsItsHealthFallsAndItsShotsHurt()
	{
		Load("Level16");
		Control.healthPoints = 100000;
		Put("Player", 54, -30);
		// EnemyHit is sent the gap between the captain's health and each threshold, so its health
		// lands exactly on 2000, 1400, 700 and 150 in turn.
		foreach (var (health, gun, shot) in new[] { (2000, "BossCaptainGun", "EnemyGuidedRocket"), (1400, "CaptainFlameGun", "EnemyFlameBullet"),
			(700, "CaptainChemistryGun", "ChemistryBossBullet"), (150, "CaptainRailgun", "EnemyRailgunBullet") })
		{
			Run("send BossCaptain EnemyHit " + (Find<Enemy>("BossCaptain").healthPoints - health));
			bool fired = false;
			for (int i = 0; i < 60 && !fired; i++)
			{
				Engine.Frame();
				fired = Object.FindObjectsOfType<Bullet>().Any(b => b.name == shot + "(Clone)");
			}
			Assert.True(fired, shot);
			// Only the first EnemyGun under the attack controller is read, and it must be the gun
			// for that phase.
			Assert.Equal(gun, Go("BossCaptainAttackController").GetComponentInChildren<EnemyGun>().name);
		}
		Engine.Frames(60);
		Assert.True(Control.healthPoints < 100000);
		Assert.True(Go("CaptainShield").activeSelf);
		Assert.True(Object.FindObjectsOfType<Enemy>().Length > 7);
	}

	// The enemy faces left by its own scale and its gun flips (-1,-1): the muzzle ends on the near side.
	[Fact]
	public void ALeftwardEnemyShotLeavesFromTheSideFacingThePlayer()
	{
		// The player stands 8 to the left of ShootingEnemy at (22, -6), so the first bullet must
		// start more than 0.5 to the left of the enemy.
		Put("Player", 14, -6);
		Bullet shot = null;
		for (int i = 0; i < 60 && shot == null; i++)
		{
			Engine.Frame();
			shot = Object.FindObjectOfType<Bullet>();
		}
		Assert.True(shot.transform.position.x < Go("ShootingEnemy").transform.position.x - 0.5f);
		Engine.Frames(60);
		Assert.True(Control.healthPoints < 200);
	}

	[Fact]
	public void EnemiesFarFromThePlayerStayPut()
	{
		Engine.Frames(60);
		Assert.False(Find<Enemy>("WalkingEnemy").IsPlayerAround);
		// Assert.Equal compares through Vector3.Equals, which is exact, so the enemy may not drift
		// from (22, 6, -0.05) at all.
		Assert.Equal(new Vector3(22, 6, -0.05f), Go("WalkingEnemy").transform.position);
		Assert.Equal(200, Control.healthPoints);
	}

	[Theory]
	[InlineData("Player")]
	[InlineData("Arbine")]
	public void TheAttackTurnsToTheNearestPlayerTriggerAndHurtsIt(string target)
	{
		Put("Player", 14, 6);
		// Arbine at (20, 6) is 2 from WalkingEnemy at (22, 6), against the player's 8, so Arbine
		// becomes the nearest target.
		if (target == "Arbine")
			Put("Arbine", 20, 6);
		Engine.Frames(12);
		Assert.Same(Go(target).transform, Go("WalkingEnemyAttackController").GetComponent<EnemyAttackController>().targetPlayer);

		var arbine = Find<Companion>("Arbine");
		int player = Control.healthPoints, companion = arbine.healthPoints;
		Run("send WalkingEnemy Attack", "frames 1");
		Assert.Equal(target == "Player", Control.healthPoints < player);
		Assert.Equal(target == "Arbine", arbine.healthPoints < companion);
	}

	[Theory]
	[InlineData("EnemyBullet", 30, 30)]
	[InlineData("EnemyShotgunBullet", 30, 30)]
	[InlineData("EnemyGuidedRocket", 30, 30)]
	[InlineData("ChemistryBossBullet", 30, 30)]
	[InlineData("EnemyRailgunBullet", 5, 16)]
	[InlineData("EnemyFlameBullet", 5, 16)]
	[InlineData("EngineerBossBullet", 1, 8)]
	public void EnemyBulletsHurtThePlayerByTheirHitChance(string prefab, int min, int max)
	{
		// Health is raised so that 30 hits cannot kill the player. A range of 30 to 30 means a
		// bullet always hits, while narrower ranges allow only part of the shots to hit.
		Control.healthPoints = 100000;
		Assert.InRange(Hits(prefab, Go("Player").transform, () => Control.healthPoints), min, max);
	}

	[Theory]
	[InlineData("EngineerBossBullet")]
	[InlineData("ChemistryBossBullet")]
	public void SlowingShotsSlowThePlayerForASecond(string prefab)
	{
		var player = Find<PlayerController>("Player");
		Shoot(prefab, player.transform.position);
		Engine.Frames(2);
		// A slowing hit cuts the move speed from 6 to 1.5, a quarter, and 31 frames later it is
		// back at 6.
		Assert.Equal(1.5f, player.moveSpeed);
		Engine.Frames(31);
		Assert.Equal(6f, player.moveSpeed);
	}

	[Fact]
	public void AnEnemyBeamHurtsThePlayerOnlyOnce()
	{
		var holder = new GameObject("BeamHolder");
		// The beam is parented as a gun parents its beam. A health of 190 to 195 after 20 frames
		// means one hit of 5 to 10, not one hit per frame.
		Shoot("EnemyBeam", Vector3.zero).transform.parent = holder.transform;
		Engine.Frames(20);
		Assert.InRange(Control.healthPoints, 190, 195);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void EnemyBulletsKnockThePlayerBackButHurtNotWhileTheShieldIsUp(bool shield)
	{
		Control.playerInvincibleOn = shield;
		Engine.Frames(2);
		// The bullet starts 0.4 left of the origin, where the test expects the player. The knock
		// to positive x happens with or without the shield.
		Shoot("EnemyBullet", new Vector3(-0.4f, 0, 0));
		Engine.Frames(2);
		Assert.True(Go("Player").transform.position.x > 0f);
		Assert.Equal(shield, Control.healthPoints == 200);
	}

	[Fact]
	public void PlayerShotsKillAnEnemyAndCountItsBody()
	{
		Put("Player", 14, 6);
		Engine.Frames(10);
		// Standing near WalkingEnemy, 120 frames of fire kill it: the dead enemy is untagged, its
		// collider is off and a DeathVFX copy is spawned.
		Run("press Fire 120");
		var enemy = Find<Enemy>("WalkingEnemy");
		Assert.True(enemy.isDead);
		Assert.Equal(1, Control.killedEnemies);
		Assert.Equal("Untagged", enemy.tag);
		Assert.False(enemy.GetComponent<Collider2D>().enabled);
		Assert.NotNull(Go("DeathVFX(Clone)"));
	}

	[Theory]
	[InlineData("Bullet", 30, 30)]
	[InlineData("ShotgunBullet", 30, 30)]
	[InlineData("SinBullet", 30, 30)]
	[InlineData("FlacBulletPiece", 30, 30)]
	[InlineData("RailgunBullet", 5, 16)]
	[InlineData("FlameBullet", 5, 16)]
	public void PlayerBulletsDamageAnEnemyByTheirHitChance(string prefab, int min, int max)
	{
		var enemy = Find<Enemy>("WalkingEnemy");
		enemy.healthPoints = 100000;
		Assert.InRange(Hits(prefab, enemy.transform, () => enemy.healthPoints), min, max);
		Assert.NotEqual(Vector2.zero, enemy.GetComponent<Rigidbody2D>().velocity);
	}

	[Fact]
	public void APlayerBeamDamagesAnEnemyOnce()
	{
		var enemy = Find<Enemy>("WalkingEnemy");
		int before = enemy.healthPoints;
		var holder = new GameObject("BeamHolder");
		Shoot("Beam", enemy.transform.position).transform.parent = holder.transform;
		Engine.Frames(10);
		// A drop of only 2 to 4 in 10 frames means the beam dealt its damage once.
		Assert.InRange(before - enemy.healthPoints, 2, 4);
	}

	[Fact]
	public void AboutHalfTheKillsGivePoints()
	{
		int kills = 0, paid = 0;
		for (int i = 0; i < 30; i++)
		{
			// Thirty SpawnedEnemy copies are placed 2 apart in y, from -30 to 28, and each gets
			// one frame before the killing EnemyHit(1000).
			var enemy = Object.Instantiate(Scenes.Prefabs["SpawnedEnemy"], new Vector3(-40, -30 + 2 * i, 0), Quaternion.identity).GetComponent<Enemy>();
			Engine.Frames(1);
			int points = Control.xPoints;
			enemy.EnemyHit(1000);
			kills++;
			if (Control.xPoints > points)
				paid++;
		}
		Assert.Equal(kills, Control.killedEnemies);
		Assert.InRange(paid, 9, 21);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AnExplosionDamagesAndPushesWhatNoWallHides(bool wall)
	{
		var enemy = Find<Enemy>("WalkingEnemy");
		int before = enemy.healthPoints = 100;
		if (wall)
		{
			var w = new GameObject("TestWall");
			w.layer = LayerMask.NameToLayer("Walls");
			// A 0.2 by 3 wall on the Walls layer, 0.8 left of the enemy, lies between it and the
			// explosion 1.5 to the left.
			w.transform.position = enemy.transform.position + new Vector3(-0.8f, 0, 0);
			w.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 3f);
		}
		Object.Instantiate(Scenes.Prefabs["Explotion"], enemy.transform.position + new Vector3(-1.5f, 0, 0), Quaternion.identity);
		Engine.Frames(2);
		Assert.Equal(wall, enemy.healthPoints == before);
		// Without the wall the enemy loses health and is pushed to positive x; with the wall,
		// neither happens.
		Assert.Equal(wall, enemy.GetComponent<Rigidbody2D>().velocity.x <= 0f);
	}

	[Fact]
	public void TheBossShowsItsBarShieldsItselfAndCallsItsSpawners()
	{
		var boss = Find<Enemy>("BossSecurity");
		Put("Player", 52, 0);
		Engine.Frames(10);
		Assert.Equal("BossHealthBarIn", Find<Animator>("EnemyBossHealthBar").currentState);
		Assert.True(Go("BossShield").activeSelf);

		// the shield takes the shots until it breaks
		Shoot("Bullet", boss.transform.position + new Vector3(-1f, 0, 0));
		int health = boss.healthPoints;
		Engine.Frames(2);
		Assert.Equal(health, boss.healthPoints);
		// The bullet 1 left of the boss lowers the shield's health, not the boss's.
		// ShieldHit(1000) then breaks the shield, and the boss loses its invincibility.
		Assert.True(Find<Shield>("BossShield").healthPoints < 300);
		Find<Shield>("BossShield").ShieldHit(1000);
		Assert.False(boss.invincible);

		boss.healthPoints = 590;
		Engine.Frames(2);
		// The test takes Level3's own enemies as seven, so the two extra are the ones the spawners
		// called at 590 of 1200 health.
		Assert.Equal(2, Object.FindObjectsOfType<Enemy>().Length - 7);
		Assert.Equal("590/1200", Find<UnityEngine.UI.Text>("BossHealthText").text);
	}

	[Theory]
	[InlineData(-1f)]
	[InlineData(1f)]
	public void AKillingHitEndsThePlayerAndGameOverFollows(float facing)
	{
		Go("PlayerBody").transform.localScale = new Vector3(facing, 1, 1);
		var player = Find<PlayerController>("Player");
		// With 3 health, one melee hit from the enemy placed 1 to the right kills the player, and
		// the death effect copies the body's x scale.
		Control.healthPoints = 3;
		Put("WalkingEnemy", 1, 0);
		Run("frames 4", "send WalkingEnemy Attack", "frames 1");
		Assert.True(player.isDead);
		Assert.False(player.gameObject.activeSelf);
		Assert.False(player.GetComponent<Collider2D>().enabled);
		Assert.Equal(new Vector3(facing, 1, 1), Go("PlayerDeathVFX(Clone)").transform.localScale);
		Run("frames 100");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Go("GameOverBlackScreen").activeSelf);
	}

	[Fact]
	public void TheCameraFollowsThePlayer()
	{
		var cam = Go("Main Camera").transform;
		Run("drag Joystick 176 400", "frames 60", "up Joystick", "frames 60");
		Vector3 player = Go("Player").transform.position;
		Assert.True(player.y > 5f);
		// After the upward drag and 60 frames at rest, the camera's y must lie between 1 below the
		// player and 0.1 above.
		Assert.InRange(cam.position.y, player.y - 1f, player.y + 0.1f);
	}

	[Theory]
	[InlineData("enemy", 2f)]
	[InlineData("companion", 5f)]
	[InlineData("none", 12f)]
	public void TheCameraFollowsMoreSlowlyNearEnemiesOrACompanion(string near, float smoothing)
	{
		if (near == "enemy")
			Put("Player", 14, 6);
		if (near == "companion")
			Run("send ArbineText WaitTillSpeak Hello");
		Engine.Frames(90);
		// The smoothing must be within 0.2 above 2 near an enemy, above 5 while Arbine speaks, and
		// above 12 otherwise.
		Assert.InRange(Find<CameraControl>("Main Camera").smoothing, smoothing, smoothing + 0.2f);
	}

	[Fact]
	public void TheCameraShakesWhenThePlayerIsHit()
	{
		Engine.Frames(60);
		var cam = Go("Main Camera").transform;
		// The position is cast to Vector2 to compare x and y only, and exactly. After 60 frames
		// the camera rests at the origin, and a hit moves it off.
		Assert.Equal(Vector2.zero, (Vector2)cam.position);
		Shoot("EnemyBullet", Vector3.zero);
		Engine.Frames(3);
		Assert.NotEqual(Vector2.zero, (Vector2)cam.position);
	}
}
