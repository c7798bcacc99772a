/*
 * Places objects, sets PlayerPrefs or Control fields, advances frames and then reads component
 * fields and labels. This checks targeting, the gun in hand, the stick and the language fallback.
 * Positions are in world units, and the inventory and attack controller share one object.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's own classes (Locale, AttackController, InventoryManager, LeftJoystick, Boss)
// at work through the first commit's scripts in the host's scenes.
public class MissingClassTests : GameTest
{
	/// <summary>
	/// Sets a world position with z fixed at 0; the object must be active for Find to reach it.
	/// </summary>
	static void Place(string name, float x, float y)
	{
		GameObject.Find(name).transform.position = new Vector3(x, y, 0f);
	}

	/// <summary>
	/// The InventoryManager is read from the object named AttackController.
	/// </summary>
	static InventoryManager Inventory
	{
		get { return Find<InventoryManager>("AttackController"); }
	}

	[Fact]
	public void SetGameHardcoreShowsTheEnglishHardcoreLabel()
	{
		Load("MainMenu");
		// SetGameHardcore stores difficulty 3.
		Run("send Options SetGameHardcore", "frames 1");

		Assert.Equal("Hardcore", Find<Text>("DifficultyLabel").text);
		Assert.Equal(3, PlayerPrefs.GetInt("difficulty"));
	}

	// A language without a strings file gets English; the choice is kept as the player's language.
	[Fact]
	public void SetCurrentLanguageRefreshesAnActiveLocalizeText()
	{
		Load("MainMenu");
		var label = Find<Text>("NewGameLabel");
		label.text = "stale";

		LocalizeBase.SetCurrentLanguage(SystemLanguage.French);

		Assert.Equal("New game", label.text);
		Assert.Equal("English", Locale.CurrentLanguage);
		Assert.Equal(SystemLanguage.French, Locale.PlayerLanguage);
	}

	[Theory]
	[InlineData("WalkingEnemy", 5f, true, false)]
	[InlineData("WalkingEnemy", 15f, false, false)]
	[InlineData("BossSecurity", 5f, true, true)]
	public void AttackControllerSeesEnemiesAndBossesOnlyWithinItsRadius(string enemy, float x, bool enemyAround, bool bossAround)
	{
		Load("Level3");
		// An enemy 5 units out is seen and one 15 units out is not, so the radius lies between;
		// only a boss sets isBossAround.
		Place(enemy, x, 0f);
		Run("frames 2");

		var attack = Find<AttackController>("AttackController");
		Assert.Equal(enemyAround, attack.IsEnemyAround);
		Assert.Equal(bossAround, attack.isBossAround);
	}

	[Fact]
	public void AttackControllerTurnsTheGunTowardTheNearestEnemy()
	{
		Load("Level3");
		// With the enemy straight above at (0, 5), the controller's right axis points up after 30
		// frames.
		Place("WalkingEnemy", 0f, 5f);
		Run("frames 30");

		var attack = GameObject.Find("AttackController").transform;
		Assert.True(attack.right.y > 0.99f, "gun points up at the enemy: " + attack.right);
	}

	// Pickups answer only once the game has run past frame 70 (IteractController's countdown).
	[Fact]
	public void AGunPickedUpIsPutInHandByTheInventory()
	{
		// 80 frames passes the pickup countdown, and the player is put at y -13 beside the pickup
		// before Iteract is pressed.
		Load("Level3", 80);
		Place("Player", 0f, -13f);
		Run("frames 5", "press Iteract", "frames 30");

		// Gun index 1 is the Shotgun: it is marked available, activated and shown, while the
		// Pistol and the pickup are gone.
		Assert.Equal(1, Inventory.activeGun);
		Assert.True(Control.gunsAvailable[1]);
		Assert.Equal(1, Control.activatedGun);
		Assert.True(GameObject.Find("Shotgun").activeSelf);
		Assert.Null(GameObject.Find("Pistol"));
		Assert.Null(GameObject.Find("GunPickup"));
	}

	[Theory]
	[InlineData(0, 300f)]
	[InlineData(1, 176f)]
	public void AnUnpinnedStickComesToTheFingerAPinnedOneStaysPut(int pin, float stickX)
	{
		Load("Level3");
		// pinJoystick 0 lets the stick jump to the finger's x of 300, and 1 keeps it at its
		// default of 176.
		PlayerPrefs.SetInt("pinJoystick", pin);
		var stick = Find<LeftJoystick>("Joystick");
		stick.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(300f, 140f) });

		Assert.Equal(stickX, stick.transform.position.x);
		Assert.True(stick.touched);
	}

	[Fact]
	public void EnemyBossHealthBarShowsHealthOverBossMaxHealth()
	{
		Load("Level3");
		// Placing the boss 6 units out brings its health bar in, which shows current health over
		// the boss's max of 1200.
		Place("BossSecurity", 6f, 0f);
		Find<Enemy>("BossSecurity").healthPoints = 900;
		Run("frames 2");

		Assert.Equal("900/1200", Find<Text>("BossHealthText").text);
		Assert.Equal("BossHealthBarIn", Find<Animator>("EnemyBossHealthBar").currentState);
	}

	[Fact]
	public void ALevelStartsWithTheSavedGunInHand()
	{
		Load("MainMenu");
		// Gun 2 set before the load is the LaserGun the inventory takes in hand.
		Control.activatedGun = 2;
		Load("Level3");

		Assert.Equal(2, Inventory.activeGun);
		Assert.True(GameObject.Find("LaserGun").activeSelf);
		Assert.Null(GameObject.Find("Pistol"));
	}
}
