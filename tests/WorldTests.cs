/*
 * Drives loaded game scenes through the test host and checks world state after each step. The
 * host's Run takes commands such as "frames N", "press Iteract" and "send Object Message Arg".
 * Most tests load Level3 through Start, move objects by setting their positions, and interact
 * through Use, which fails unless the interaction marker appears first. Says and Shown read what
 * the player, a companion or a console displays, matching the text against the current language's
 * strings by key prefix. Static Control fields and PlayerPrefs are set before or after a load to
 * stage a case, and are read back as results.
 */
using System.IO;
using System.Linq;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The world's jobs through the host: pickups, lockers and consoles, gates, companions, dialogue, the ending.
public class WorldTests : GameTest
{
	static GameObject Player
	{
		get { return GameObject.Find("Player"); }
	}

	static PlayerText Text
	{
		get { return Find<PlayerText>("Player"); }
	}

	// Level3 (Level0's tutorial stops time), run past the pickups' 70-frame countdown.
	static void Start(string level = "Level3")
	{
		// The 80 frames run past the pickups' 70-frame countdown, so pickups respond to the first
		// press.
		Load(level, 80);
		// Reset after the load so each XP check counts from zero.
		Control.xPoints = 0;
	}

	static void Wait(float seconds)
	{
		// Falls back to 60 when no target rate is set (Unity reports -1 then). Ceiling rounds up,
		// so 1.5 s at 60 fps is 90 frames and 8.2 s is 492.
		int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
		Run("frames " + (int)System.Math.Ceiling(seconds * fps));
	}

	static void Put(string name, float x, float y)
	{
		GameObject.Find(name).transform.position = new Vector3(x, y, 0f);
	}

	// The player steps beside the object, the marker shows, then Iteract is pressed.
	static void Use(string name, int presses = 1)
	{
		Vector3 at = GameObject.Find(name).transform.position;
		// Half a unit to the right at the same height counts as beside the object.
		Put("Player", at.x + 0.5f, at.y);
		Run("frames 3");
		// Asserting the marker makes a failed approach fail here, not pass silently as an ignored
		// press.
		Assert.NotNull(GameObject.Find("Arrow(Clone)"));
		for (int i = 0; i < presses; i++)
			Run("press Iteract", "frames 3");
	}

	// The player's shown line is one of the strings whose keys start with prefix.
	static bool Says(string prefix, string who = "Player")
	{
		var go = GameObject.Find(who);
		string text = go.GetComponent<TextMesh>().text;
		// Localized strings may hold a literal backslash-n, which becomes a real newline before
		// comparing. A hidden renderer fails the check even if stale text remains.
		return go.GetComponent<MeshRenderer>().enabled && Locale.CurrentLanguageStrings.Any(p => p.Key.StartsWith(prefix) && p.Value.Replace("\\n", "\n") == text);
	}

	static bool Shown(string phraseOwner)
	{
		// Throws if the object has no direct child named Phrase, because Child then returns null.
		return Child(phraseOwner, "Phrase").GetComponent<MeshRenderer>().enabled;
	}

	static Transform Child(string parent, string name)
	{
		// Looks only at direct children, not deeper descendants; returns null when none matches.
		foreach (Transform t in GameObject.Find(parent).transform)
			if (t.name == name)
				return t;
		return null;
	}

	static Gun InHand
	{
		// The first Gun found on the player or its children is taken as the one in hand.
		get { return Player.GetComponentInChildren<Gun>(); }
	}

	[Theory]
	[InlineData("FirstAidKit", 100)]
	[InlineData("FirstAidKit", 180)]
	[InlineData("HealthExtender", 200)]
	[InlineData("XpPack", 0)]
	[InlineData("FirePower", 0)]
	[InlineData("SpeedIncreaser", 0)]
	[InlineData("GunRepair", 30)]
	[InlineData("PowerShield", 0)]
	public void PickupIsTakenOnceAndDoesItsWork(string name, int value)
	{
		Start();
		// The row's value is both health and gun wear. FirstAidKit from 100 is expected to reach
		// 150, and from 180 to stop at 200 rather than 230.
		Control.healthPoints = value;
		InHand.gunDepreciation = value;
		// Fire delay and speed are read before the pickup, so the checks compare against them.
		float rate = InHand.timeBetweenShots, speed = Control.moveSpeed;
		Use(name);
		// Gives the pickup time to apply its effect and remove itself.
		Run("frames 30");

		Assert.Null(GameObject.Find(name));
		switch (name)
		{
			case "FirstAidKit": Assert.Equal(value == 100 ? 150 : 200, Control.healthPoints); break;
			case "HealthExtender": Assert.Equal((250, 250), (Control.healthPoints, Control.maxHealthPoints)); break;
			case "XpPack": Assert.Equal(300, Control.xPoints); break;
			// Fire delay should become two thirds of its old value, compared to 4 decimal places.
			case "FirePower": Assert.Equal(rate / 1.5f, InHand.timeBetweenShots, 4); break;
			case "SpeedIncreaser": Assert.Equal(speed + 0.22f, Control.moveSpeed, 4); break;
			case "GunRepair": Assert.Equal(0, InHand.gunDepreciation); break;
			case "PowerShield": Assert.True(Control.shieldButtonOn); break;
		}
	}

	// The remarks for full health, a repaired gun, a shield and an owned gun: the pickup stays.
	[Theory]
	[InlineData("FirstAidKit", "john_healed_")]
	[InlineData("GunRepair", "john_gun_fixed_")]
	[InlineData("PowerShield", "john_has_shield_")]
	[InlineData("GunPickup", "john_hasgun_")]
	public void PickupNotNeededGetsARemarkAndStays(string name, string remark)
	{
		Start();
		// An active shield and an owned gun in slot 1 make the shield and gun pickups unneeded.
		Control.shieldButtonOn = true;
		Control.gunsAvailable[1] = true;
		Use(name);
		Run("frames 30");

		Assert.True(Says(remark));
		Assert.NotNull(GameObject.Find(name));
		// The Pistol is still in hand, so refusing the gun pickup did not switch weapons.
		Assert.Equal("Pistol", InHand.name);
	}

	// Each press takes the frame count off a countdown of 70: a press on frame 6 leaves the pickup.
	[Fact]
	public void PickupWaitsForTheFrameCountdown()
	{
		// Only 2 frames run, so the countdown is still going when the player presses.
		Load("Level3", 2);
		Control.xPoints = 0;
		Use("XpPack");
		Assert.Equal(0, Control.xPoints);
		Assert.NotNull(GameObject.Find("XpPack"));

		// After 70 more frames the countdown is over and a single press takes the pack.
		Run("frames 70", "press Iteract");
		Assert.Equal(300, Control.xPoints);
	}

	// With an enemy near, only a companion shows its marker.
	[Theory]
	[InlineData("FirstAidKit", false)]
	[InlineData("Arbine", true)]
	public void NoMarkerWhileAnEnemyIsAroundButForCompanions(string name, bool marker)
	{
		Start();
		Vector3 at = GameObject.Find(name).transform.position;
		// The enemy sits 6 units above the object. The player spends one frame 3 units above the
		// object before stepping beside it.
		Put("WalkingEnemy", at.x, at.y + 6);
		Put("Player", at.x + 0.5f, at.y + 3);
		Run("frames 1");
		Put("Player", at.x + 0.5f, at.y);
		Run("frames 3");

		Assert.Equal(marker, GameObject.Find("Arrow(Clone)") != null);
	}

	[Theory]
	[InlineData("Locker", "FirstAidKitItem(Clone)")]
	[InlineData("Box", "XpPackItem(Clone)")]
	public void LockerAndBoxOpenOnceAndDropWhatTheyHold(string name, string item)
	{
		Start();
		// The second press checks that a box or locker opens only once; Single requires exactly
		// one dropped item.
		Use(name, 2);

		Assert.True(Find<Animator>(name).GetBool("isOpened"));
		Assert.Single(Object.FindObjectsOfType<IteractController>(), c => c.name == item);
	}

	[Fact]
	public void ComputerShowsItsPhraseAndSwitchesItsObjects()
	{
		Start();
		// GameObject.Find sees only active objects, so a null here means the light starts
		// inactive.
		Assert.Null(GameObject.Find("ComputerLight"));
		Use("Computer");

		Assert.True(Shown("Computer"));
		Assert.NotNull(GameObject.Find("ComputerLight"));
		Assert.Null(GameObject.Find("ComputerBarrier"));
	}

	[Fact]
	public void GateUnlockerUnlocksEveryGateOfItsNumberAndMarksIt()
	{
		Start();
		// Locking gate 2 first shows that the unlocker leaves gates of other numbers as they were.
		Find<Gates>("ScriptDoor").gateLocked = true;
		Use("GateUnlocker");

		Assert.True(Shown("GateUnlocker"));
		// Using the unlocker removes its map marker.
		Assert.Null(GameObject.Find("ComputerMapMarker(Clone)"));
		foreach (string gate in new[] { "GateA", "GateB" })
		{
			Assert.False(Find<Gates>(gate).gateLocked);
			Assert.NotNull(Child(gate, "GateMarker(Clone)"));
		}
		Assert.True(Find<Gates>("ScriptDoor").gateLocked);
	}

	[Fact]
	public void LockedGateSaysSo()
	{
		Start();
		Use("GateA");

		Assert.True(Shown("GateA"));
		// Pressing at a locked gate shows its phrase but starts no opening.
		Assert.False(Find<Animator>("GateA").GetBool("isOpening"));
	}

	// ScriptDoor (gate 2) is unlocked; its animation events lock, unlock and close it.
	[Theory]
	[InlineData("Player")]
	[InlineData("WalkingEnemy")]
	public void UnlockedGateOpensForWhoeverComesNear(string who)
	{
		Start();
		var door = Find<Animator>("ScriptDoor");
		Assert.False(door.GetBool("isOpening"));
		Put(who, -14, 12);
		Run("frames 6");
		Assert.True(door.GetBool("isOpening"));
		Assert.True(door.GetBool("isOpened"));

		// These messages play the door's animation events by hand, in the order locking then
		// locked.
		Run("send ScriptDoor lockingDoor", "send ScriptDoor lockedDoor");
		Assert.False(door.GetBool("isOpened"));
		Assert.False(door.GetBool("isOpening"));
		// locked, the door is a wall: a shot ends at it
		Put(who, 0, 30);
		// The bullet starts 2 units below the door, turned 90 degrees about z.
		var shot = Object.Instantiate(Scenes.Prefabs["Bullet"], new Vector3(-14, 10, 0), Quaternion.Euler(0, 0, 90));
		Run("frames 8");
		// Unity's == treats a destroyed object as null, so this passes once the bullet is gone.
		Assert.True(shot == null);
		// The impact lands between y 11 and 12.6, at the door rather than beyond it.
		Assert.InRange(GameObject.Find("BulletImpact(Clone)").transform.position.y, 11f, 12.6f);
		Run("send ScriptDoor unlockedDoor");
		// Unlocking resets the door's tag and layer to the defaults, Untagged and 0.
		Assert.Equal(("Untagged", 0), (door.tag, door.gameObject.layer));
	}

	[Fact]
	public void WeaponryComputerTurnsTheGunShopButtonOn()
	{
		Start();
		Assert.Null(GameObject.Find("GunShopButton"));
		Use("WeaponryComputer");

		Assert.True(Control.weaponryOn);
		Assert.NotNull(GameObject.Find("GunShopButton"));
	}

	[Fact]
	public void RecruitedCompanionIsAvailableAndFollowsAtADistance()
	{
		Start();
		Use("Arbine");
		Assert.True(Control.companionsAvailable[0]);
		Assert.True(Says("john_comp_go_"));

		Put("Player", -18, -2);
		// Six seconds is the time allowed to close the gap; 2 to 4.5 units is the accepted
		// following distance.
		Wait(6);
		float d = Vector3.Distance(GameObject.Find("Arbine").transform.position, Player.transform.position);
		Assert.InRange(d, 2f, 4.5f);
	}

	[Fact]
	public void CompanionFightsWithItsGunAndRaisesItsShieldWhenHurt()
	{
		// Difficulty is stored before the level loads.
		PlayerPrefs.SetInt("difficulty", 2);
		Start();
		Use("Arbine");
		var enemy = Find<Enemy>("WalkingEnemy");
		int health = enemy.healthPoints;
		Put("WalkingEnemy", -6, 9);
		Wait(1.5f);

		Assert.Equal("GunRecoil", Find<Animator>("ArbineGun").currentState);
		// The enemy may already be destroyed, which Unity's == reports as null.
		Assert.True(enemy == null || enemy.healthPoints < health);
		// Setting health to 100 counts as hurt, enough for the shield to go up within 6 frames.
		Find<Companion>("Arbine").healthPoints = 100;
		Run("frames 6");
		Assert.NotNull(GameObject.Find("ArbineShield"));
		Assert.True(Find<Companion>("Arbine").compInvincible);
	}

	[Fact]
	public void DeadCompanionBecomesABodyToInspect()
	{
		Start();
		Use("Arbine");
		Put("Player", -14, 4);
		// A 5000-point hit kills the companion.
		Run("send Arbine hitCompanion 5000", "frames 3");

		var arbine = Find<Companion>("Arbine");
		Assert.True(arbine.isDead);
		Assert.False(Control.companionsAvailable[0]);
		Assert.True(Says("john_comp_died_"));
		Assert.Equal(IteractController.IteractObject.companionDeadBody, arbine.GetComponent<IteractController>().iteractObject);
		// Using the body afterwards gives a different remark from the one at the death.
		Use("Arbine");
		Assert.True(Says("john_comp_dead_"));
	}

	[Fact]
	public void NextLevelBringsTheAvailableCompanionsAlong()
	{
		Start();
		Use("Arbine");
		// Loading Level4 keeps the static companion flags set by the recruitment in Level3.
		Start("Level4");

		Assert.True(Find<Companion>("Arbine").readyToGo);
		// The companion arrives already recruited and cannot be used again.
		Assert.False(Find<IteractController>("Arbine").enabled);
		Assert.Null(GameObject.Find("Rich"));
		Wait(6);
		Assert.InRange(Vector3.Distance(GameObject.Find("Arbine").transform.position, Player.transform.position), 2f, 4.5f);
	}

	[Fact]
	public void CompanionTextSpeaksWhenTheDialogNumberIsItsOwn()
	{
		Start();
		Text.dialog = 1;
		Wait(3);
		// At 3 s the companion has not spoken; by 5 s it has, and the dialog number is back to 0.
		Assert.False(Says("comp_f_1", "ArbineText"));
		Wait(2);

		Assert.True(Says("comp_f_1", "ArbineText"));
		Assert.Equal(0, Text.dialog);
	}

	// Calm and hurt remarks come 9 s after the level starts, battle remarks 3 s after an enemy comes near.
	[Theory]
	[InlineData(200, false, "john_rd_", 9)]
	[InlineData(40, false, "john_hurt_", 9)]
	[InlineData(200, true, "john_bf_", 3)]
	public void PlayerTextRemarksComeOnTheirSchedules(int health, bool enemy, string remark, float seconds)
	{
		// Health is set between the two loads so Level3 starts with it.
		Load("MainMenu");
		Control.healthPoints = health;
		Load("Level3");
		if (enemy)
			Put("WalkingEnemy", 6, 0);
		Run("frames 1");
		// Checks half a second before the scheduled time (8.5 s or 2.5 s after the first frame),
		// then half a second after it.
		Wait(seconds - 0.5f);
		Assert.False(Text.textComponent.enabled);
		Wait(1);

		Assert.True(Says(remark));
	}

	[Fact]
	public void ScriptTriggerSpeaksOnceSetsTheDialogAndLocksItsDoor()
	{
		Start();
		Put("Player", -8, 8);
		Run("frames 3");
		// The trigger at (-8, 8) speaks, sets dialog 1 and is then gone, so it cannot fire again.
		Assert.True(Says("john_sc_36"));
		Assert.Equal(1, Text.dialog);
		Assert.Null(GameObject.Find("ScriptTrigger"));

		Put("Player", -14, 8);
		Run("frames 3");
		Assert.True(Says("john_sc_111"));
		Assert.True(Find<Gates>("ScriptDoor").gateLocked);
	}

	// The log, in Level16, stays silent while the captain lives.
	[Fact]
	public void CaptainsLogStartsTheFinalMonologueThenCredits()
	{
		Start("Level16");
		Control.weaponryOn = true;
		Put("Player", -11.5f, -14);
		// The captain is still alive here, so no marker appears and a press does nothing.
		Run("frames 3", "press Iteract", "frames 3");
		Assert.Null(GameObject.Find("Arrow(Clone)"));
		Assert.False(Shown("CaptainLog") || Says("john_sc_fin"));
		Run("send BossCaptain EnemyHit 5000", "frames 3");
		Use("CaptainLog");
		foreach (string line in new[] { "john_sc_fin_1", "john_sc_fin_2", "john_sc_fin_3", "john_sc_fin_4" })
		{
			Wait(line.EndsWith("1") ? 8.2f : 12f);
			Assert.True(Says(line));
		}
		Wait(14);
		Assert.Equal("BlackScreenFadeIn", Find<Animator>("BlackScreen").currentState);
		Wait(4);
		Assert.Equal("finalShot", SoundManager.instance.efxSource.clip.name);
		Assert.Equal("Level16", SceneManager.GetActiveScene().name);
		Wait(3);

		Assert.Equal("Credits", SceneManager.GetActiveScene().name);
		Assert.False(Control.weaponryOn);
		// By the time the credits start, the weaponry flag is reset and the settings file is
		// deleted.
		Assert.False(File.Exists(Path.Combine(dataPath, "playerSettings.dat")));
		// After 41 s the credits are still showing; within 1.5 s more the main menu is loaded.
		Wait(41);
		Assert.Equal("Credits", SceneManager.GetActiveScene().name);
		Wait(1.5f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}
}
