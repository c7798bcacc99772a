/*
 * Drives level scenes through host commands and the shared GlobalControl, then checks animator
 * states, time scale, HUD texts and scene changes. Each test loads a level with Load, sets Control
 * fields or PlayerPrefs directly, advances frames with Run, and reads back through State, Active,
 * Scene and Text. Frame counts act as timers: a check before a count expects the old state and one
 * after it expects the new, so changing a delay in the scripts moves these numbers. A timeScale of
 * 0 marks a screen that stops play, and 1 marks play running.
 */
using System.IO;
using System.Reflection;
using Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>
	/// Reads the current state name of the Animator on the named object, which must be active
	/// because GameObject.Find skips inactive objects.
	/// </summary>
	static string State(string name)
	{
		return Find<Animator>(name).currentState;
	}

	/// <summary>
	/// False both when no object has the name and when it exists but is inactive, since
	/// GameObject.Find skips inactive objects.
	/// </summary>
	static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}

	static string Scene()
	{
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>
	/// Turns each literal backslash-n pair in the stored string into a real newline, so a two-line
	/// label compares equal to its key's text.
	/// </summary>
	static string Text(string key)
	{
		return Locale.CurrentLanguageStrings[key].Replace("\\n", "\n");
	}

	[Fact]
	public void LevelStartSavesSetsUpEnemiesCompanionsAndKeepsTheHudCurrent()
	{
		// MainMenu is loaded first so that Control exists before its fields and the difficulty are
		// set; companion 1 set here is expected to show up as Rich in Level16.
		Load("MainMenu");
		Control.companionsAvailable[1] = true;
		PlayerPrefs.SetInt("difficulty", 3);
		Load("Level16");
		// Clearing savedLevel and then calling Load shows that the level's start wrote Level16 to
		// the progress file; without the clear, the assert would pass on the in-memory value.
		Control.savedLevel = "";
		Control.Load();
		Assert.Equal("Level16", Control.savedLevel);
		// Level16 shows key levelname17 because level names are keyed one above the scene number,
		// as Level0 uses levelname1 below.
		Assert.Equal(Text("levelname17"), Find<Text>("LevelName").text);
		Assert.InRange(Find<Enemy>("WalkingEnemy").healthPoints, 80, 99);
		Assert.Equal(2000, Find<Enemy>("BossCaptain").healthPoints);
		Assert.True(Active("Rich"));

		// 39 of 200 is low enough for the health text to turn red. After 25 frames the HUD bars
		// have moved in, and the text and colour are read.
		Control.healthPoints = 39;
		Run("frames 25");
		Assert.Equal("InGamBtnTopMoveDown", State("InGameButtonsTop"));
		Assert.Equal("InGamBtnBottomMoveUp", State("InGameButtonsBottom"));
		Assert.Equal("39/200", Find<Text>("HealthText").text);
		Assert.Equal(Color.red, Find<Text>("HealthText").color);
		Assert.Equal(Control.xPoints.ToString(), Find<Text>("PointsText").text);
		// At 215 frames in all after the load, the level name banner is gone.
		Run("frames 190");
		Assert.False(Active("LevelName"));
	}

	// Level0 draws 12 for each enemy; the difficulty takes 5, keeps it or adds 10 (unset keeps it).
	[Theory]
	[InlineData(0, 12)]
	[InlineData(1, 7)]
	[InlineData(2, 12)]
	[InlineData(3, 22)]
	public void FirstLevelEnemyHealthFollowsTheDifficulty(int difficulty, int health)
	{
		if (difficulty > 0)
			PlayerPrefs.SetInt("difficulty", difficulty);
		Load("Level0");
		Assert.Equal(Text("levelname1"), Find<Text>("LevelName").text);
		Assert.Equal(health, Find<Enemy>("ShootingEnemy").healthPoints);
	}

	// The slip mended: with the weaponry on, an enemy near hides the gun shop button.
	[Theory]
	[InlineData(true, true, "MinimapClose", "GunShopButtonHide")]
	[InlineData(true, false, "MinimapPopUp", "GunShopButtonShow")]
	[InlineData(false, true, "MinimapClose", null)]
	public void MinimapAndGunShopButtonFollowEnemiesAndWeaponry(bool weaponry, bool enemyNear, string minimap, string gunShop)
	{
		// Position (4, 0, 0) puts the WalkingEnemy near the player. With weaponry off, the
		// GunShopButton is not active at all, so a null gunShop means Active is false and no state
		// is read.
		Load("Level3");
		Control.weaponryOn = weaponry;
		if (enemyNear)
			GameObject.Find("WalkingEnemy").transform.position = new Vector3(4, 0, 0);
		Run("frames 2");
		Assert.Equal(minimap, State("Minimap"));
		Assert.Equal(gunShop != null, Active("GunShopButton"));
		if (gunShop != null)
			Assert.Equal(gunShop, State("GunShopButton"));
	}

	[Fact]
	public void TutorialStopsTimeAtTheFirstLevelUntilFinished()
	{
		// At 50 frames the tutorial has not yet stopped time; by 70 it has, and it hides the pause
		// button while shown.
		Load("Level0");
		Run("frames 50");
		Assert.Equal(1f, Time.timeScale);
		Run("frames 20");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("TutorialHolder"));
		Assert.False(Active("PauseButton"));

		// finishTutorial restores time within one frame and brings the pause and fire buttons
		// back.
		Run("send TutorialHolder finishTutorial", "frames 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Active("TutorialHolder"));
		Assert.True(Active("PauseButton"));
		Assert.True(Active("FireButton"));
		Assert.False(Object.FindObjectOfType<Tutorial>().tutorialScreenActive);
	}

	// Each time the pause bar opens, its first button is selected for a gamepad.
	[Fact]
	public void PauseBarSelectsItsFirstButtonWhenItOpens()
	{
		Load("Level3");
		// Nothing is selected before the first open, so any selection seen afterwards comes from
		// opening the bar.
		Assert.Null(EventSystem.current.currentSelectedGameObject);
		Run("press Pause", "show");
		Assert.Contains("  ResumeButton (640, 510) selected\n", Log.Replace("\r", ""));
		// Clearing the selection and then closing and reopening the bar checks that the first
		// button is selected on every open; the waits let the close and open settle.
		EventSystem.current.SetSelectedGameObject(null, null);
		Run("frames 1", "press Pause", "frames 20", "press Pause");
		Assert.Equal("ResumeButton", EventSystem.current.currentSelectedGameObject.name);
	}

	[Fact]
	public void PauseOptionsAndTheQuestionToMenu()
	{
		Load("Level3");
		Run("press Pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("PauseBtnMoveDown", State("PauseButtons"));
		// Options toggles: the first call shows the panel and the second hides it.
		Run("send PauseScreen Options");
		Assert.Equal("OptionsAppear", State("Options"));
		Run("send PauseScreen Options");
		Assert.Equal("OptionsDisappear", State("Options"));
		// A second Pause press resumes play, and a PauseGame followed by ResumeGame must also end
		// with time running.
		Run("frames 1", "press Pause");
		Assert.Equal(1f, Time.timeScale);
		Run("send PauseScreen PauseGame", "send PauseScreen ResumeGame");
		Assert.Equal(1f, Time.timeScale);

		// MainMenu on the pause screen only opens the question; NotToMenu hides it and leaves the
		// pause buttons down.
		Run("send PauseScreen PauseGame", "send PauseScreen MainMenu");
		Assert.Equal("PauseBtnMoveDown", State("QuestionToMenu"));
		Run("send PauseScreen NotToMenu");
		Assert.Equal("PauseBtnMoveUp", State("QuestionToMenu"));
		Assert.Equal("PauseBtnMoveDown", State("PauseButtons"));
		// qualityLevel is set before YesToMenu and zeroed after it, so reading 1 back from the
		// settings file shows that leaving for the menu saves the settings.
		Control.qualityLevel = 1;
		Run("send PauseScreen MainMenu", "send PauseScreen YesToMenu");
		Run("frames 2");
		Assert.Equal("MainMenu", Scene());
		Control.qualityLevel = 0;
		Control.LoadPointsAndGameSettings();
		Assert.Equal(1, Control.qualityLevel);
	}

	[Theory]
	[InlineData("gameOver")]
	[InlineData("tutorial")]
	[InlineData("gunShop")]
	[InlineData("healBar")]
	public void PauseKeyIsRefusedOverAnotherScreen(string screen)
	{
		// The tutorial screen is up only in Level0 after about 70 frames, and the gun shop case
		// sets its flag directly instead of opening the shop.
		Load(screen == "tutorial" ? "Level0" : "Level3");
		if (screen == "gameOver")
			Run("send GameOverScreen GameOver");
		else if (screen == "tutorial")
			Run("frames 70");
		else if (screen == "gunShop")
			Find<GunShopScreen>("GunShopScreen").gunShopBarShowed = true;
		else
			Run("press Heal");
		// With any of these screens up, Pause must neither show its buttons nor set
		// pausedScreenActive.
		Run("press Pause");
		Assert.False(Active("PauseButtons"));
		Assert.False(Find<PauseScreen>("PauseScreen").pausedScreenActive);
	}

	[Fact]
	public void HealWithPointsOrAnAdThenGoBack()
	{
		Load("Level3");
		// Worked case: with 100 health and 350 points, one HealWithPoints gives 300 health and 150
		// points, so it trades 200 points for 200 health. The second call, with only 150 points,
		// is refused, health stays and the description shows no_points.
		Control.maxHealthPoints = 1000;
		Control.healthPoints = 100;
		Control.xPoints = 350;
		Run("press Heal");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("PauseBtnMoveDown", State("HealBar"));

		Run("send PauseScreen HealWithPoints");
		Assert.Equal(300, Control.healthPoints);
		Assert.Equal(150, Control.xPoints);
		Run("send PauseScreen HealWithPoints");
		Assert.Equal(300, Control.healthPoints);
		Assert.Equal(Text("no_points"), Find<Text>("ButtonDescription").text);

		// The ad heal from 900 ends at 1000, the maximum set above.
		Control.healthPoints = 900;
		Run("send PauseScreen WatchAd");
		Assert.Equal(1000, Control.healthPoints);
		Assert.Contains("The ad was successfully shown.", Log);

		// Going back resumes time, moves the bar up and hides the description.
		Run("send PauseScreen GoBackFromHeal");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("PauseBtnMoveUp", State("HealBar"));
		Assert.False(Active("ButtonDescription"));
	}

	[Fact]
	public void HealKeyIsRefusedWhilePaused()
	{
		// This is the reverse of the pause-over-screen case: while paused, Heal is refused and the
		// pause buttons stay down.
		Load("Level3");
		Run("press Pause", "press Heal");
		Assert.False(Active("HealBar"));
		Assert.Equal("PauseBtnMoveDown", State("PauseButtons"));
	}

	[Theory]
	[InlineData("RateUsMenu", "RateUsBar", "RateUsNow", true)]
	[InlineData("RateUsMenu", "RateUsBar", "RateUsLater", false)]
	[InlineData("KickstarterPopUp", "KickstarterPopUp", "Follow", true)]
	[InlineData("KickstarterPopUp", "KickstarterPopUp", "NotNow", false)]
	public void RateUsAndPopUpPauseThenSaveAndLoadTheNextLevel(string open, string bar, string answer, bool opensAddress)
	{
		// Each open pauses the game. Both answers then save the settings and move on to Level4,
		// but only RateUsNow and Follow print an OpenURL line.
		Load("Level3");
		Run("send PauseScreen " + open);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("PauseBtnMoveDown", State(bar));

		// The settings file is deleted first so that its existence afterwards can only come from
		// the answer.
		string settings = Path.Combine(dataPath, "gameSettings.dat");
		File.Delete(settings);
		Run("send PauseScreen " + answer);
		Assert.Equal(opensAddress, Log.Contains("OpenURL: "));
		Assert.True(File.Exists(settings));
		// The scene is still Level3 after 85 frames and Level4 by 95, so the next level loads
		// within that window.
		Run("frames 85");
		Assert.Equal("Level3", Scene());
		Run("frames 10");
		Assert.Equal("Level4", Scene());
	}

	[Fact]
	public void CustomizedControlsAreSavedForTheNextLevelAndReset()
	{
		// Outside customize mode, a dragged fire button returns to its default (1104, 140) on
		// release.
		Load("Level3");
		Run("drag FireButton 900 300", "up FireButton");
		Assert.Equal(new Vector3(1104, 140, 0), GameObject.Find("FireButton").transform.position);

		// In customize mode the drag sticks and SaveUI resumes time. The new place carries into
		// Level4 until ResetUI puts the default back.
		Run("send PauseScreen PauseGame", "send PauseScreen Options", "frames 1", "send Options CustomizeControls",
			"drag FireButton 900 300", "up FireButton", "send PauseScreen SaveUI");
		Assert.Equal(1f, Time.timeScale);
		Load("Level4");
		Assert.Equal(new Vector3(900, 300, 0), GameObject.Find("FireButton").transform.position);

		Run("send PauseScreen ResetUI");
		Assert.Equal(new Vector3(1104, 140, 0), GameObject.Find("FireButton").transform.position);
	}

	[Fact]
	public void RemoveControlsHidesTheStickAndFireAndLockPinsTheStick()
	{
		Load("Level3");
		// RemoveControls toggles: the first call scales the stick to zero and disables the fire
		// image, and the second call restores both.
		Run("send PauseScreen RemoveControls");
		Assert.Equal(Vector3.zero, GameObject.Find("Joystick").transform.localScale);
		Assert.False(Find<Image>("FireButton").enabled);
		Run("send PauseScreen RemoveControls");
		Assert.Equal(new Vector3(1, 1, 1), GameObject.Find("Joystick").transform.localScale);
		Assert.True(Find<Image>("FireButton").enabled);

		// a finger down away from the stick: pinned, it stays
		Run("send PauseScreen LockJoystick");
		Assert.Equal(Text("joystickPined"), Find<Text>("PinJoystickText").text);
		// The pointer lands at (400, 300), away from the stick's default (176, 140), and a pinned
		// stick keeps its place; the unpinned case in MissingClassTests moves it to the finger
		// instead.
		Find<LeftJoystick>("Joystick").OnPointerDown(new PointerEventData(EventSystem.current) { position = new Vector2(400, 300) });
		Assert.Equal(new Vector3(176, 140, 0), GameObject.Find("Joystick").transform.position);
	}

	[Fact]
	public void GameOverComesAfterDeathAndReviveCostsPoints()
	{
		Load("Level3");
		// 500 damage from 200 health kills the player. Time still runs 55 frames later, and by 95
		// it has stopped with the game over buttons down.
		Run("send Player hitPlayer 500", "frames 55");
		Assert.Equal(1f, Time.timeScale);
		Run("frames 40");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("PauseBtnMoveDown", State("GameOverButtons"));
		// no wait for GameOver piles up while the player stays dead
		var coroutines = (System.Collections.IList)typeof(Engine).GetField("coroutines", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		int waiting = coroutines.Count;
		Run("frames 30");
		Assert.Equal(waiting, coroutines.Count);

		// Revive costs 200 points. With 150, it is refused with the buyDenied clip and time stays
		// stopped; with 250, it leaves 50 points and refills health to 200.
		Control.xPoints = 150;
		Run("send GameOverScreen Revive", "frames 2");
		Assert.Equal("buyDenied", Find<AudioSource>("GameOverScreen").clip.name);
		Assert.Equal(0f, Time.timeScale);

		Control.xPoints = 250;
		Run("send GameOverScreen Revive");
		Assert.Equal(50, Control.xPoints);
		Assert.Equal(200, Control.healthPoints);
		Run("frames 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Active("Player"));
	}

	[Theory]
	[InlineData("RestartLevel", "Level3", 200)]
	[InlineData("ReviveWithAd", "Level3", 200)]
	[InlineData("MainMenu", "MainMenu", -300)]
	public void GameOverButtonsLoadTheirScene(string button, string scene, int health)
	{
		// With points zeroed, RestartLevel and ReviveWithAd still reload Level3 at 200 health,
		// while MainMenu keeps the -300 that 500 damage left from 200.
		Load("Level3");
		Run("send Player hitPlayer 500", "frames 100");
		Control.xPoints = 0;
		Run("send GameOverScreen " + button, "frames 2");
		Assert.Equal(scene, Scene());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(health, Control.healthPoints);
	}

	[Fact]
	public void ShareWritesAScreenshotAndPutsThePauseScreenBack()
	{
		Load("Level3");
		// The enabled flags of the overlay's images are recorded before sharing and must match
		// afterwards. Since at least one flag is off, sharing must put the hidden parts back as
		// they were.
		Run("send PauseScreen PauseGame", "frames 1");
		Image[] images = GameObject.Find("PauseBlackScreen").GetComponentsInChildren<Image>();
		bool[] shown = System.Array.ConvertAll(images, i => i.enabled);
		Run("send ShareButton ClickShare", "frames 1");
		// The path comes from the text after "Share file:" in the log. The file must sit in the
		// temporary cache folder and begin with the fixed four-byte header.
		string file = Log.Split("Share file: ")[1].Split('\n')[0].Trim();
		Assert.Equal(Application.temporaryCachePath, Path.GetDirectoryName(file));
		Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, File.ReadAllBytes(file)[..4]);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(shown, System.Array.ConvertAll(images, i => i.enabled));
		Assert.Contains(false, shown);
	}

	[Theory]
	[InlineData("Player")]
	[InlineData("ArbineText")]
	public void SkipButtonSitsOverAPlayerOrCompanionLineAndSkipHidesIt(string speaker)
	{
		Load("Level3");
		MeshRenderer line = Find<MeshRenderer>(speaker);
		// ArbineText needs a spoken event to show a line, while the Player's line starts by
		// itself.
		if (speaker == "ArbineText")
			Run("send ArbineText speakOnEvent Over here.", "frames 1");
		// Waits in 10-frame steps, up to 600 frames, for the line's renderer to turn on.
		for (int i = 0; i < 60 && !line.enabled; i++)
			Run("frames 10");
		Assert.True(line.enabled);
		// The skip button must sit at the screen projection of the speaker's first child.
		Vector3 anchor = GameObject.Find(speaker).transform.GetChild(0).position;
		Assert.Equal(Camera.main.WorldToScreenPoint(anchor), GameObject.Find("TextSkipButton").transform.position);

		// SkipPlayerText hides both the line and the skip button within one frame.
		Run("send LevelManager SkipPlayerText", "frames 1");
		Assert.False(line.enabled);
		Assert.False(Active("TextSkipButton"));
	}
}
