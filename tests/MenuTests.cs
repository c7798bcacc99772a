/*
 * Exercises the main menu: its bar animations, new game and continue, options, language and the
 * fake store, through messages sent to MenuScreen, Options and Purchaser. Results are read from
 * Animator states, the active scene, Control, PlayerPrefs and files in the test's data folder.
 * Restart stands for quitting and launching again: the engine resets, but the data folder and
 * PlayerPrefs stay, so anything saved before it must come back after it.
 */
using System.IO;
using Localization;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	static string State(string name)
	{
		return Find<Animator>(name).currentState;
	}

	static string Scene
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	// The program ends and starts again on the same data folder, at the menu with its bars in.
	static void Restart()
	{
		// Scenes must be registered again after Engine.Reset, and the 30 frames let the menu bars
		// finish moving in before their states are read.
		Engine.Reset();
		Scenes.Register();
		Load("MainMenu", 30);
	}

	[Fact]
	public void NewGameWithNoSaveFilesShowsTheStartBarAndLoadsLevel0()
	{
		// With no save files, the start bar comes down and the continue bar does not exist;
		// starting a new game clears firstGameEver.
		Load("MainMenu", 30);
		Assert.Equal("PauseBtnMoveDown", State("ButtonsBarStart"));
		Assert.Null(GameObject.Find("ButtonsBarContinue"));

		Run("send MenuScreen StartNewGame", "frames 2");
		Assert.Equal("Level0", Scene);
		Assert.False(Control.firstGameEver);
	}

	[Fact]
	public void NewGameWithSaveFilesAsksFirstNoGoesBackAndYesResetsThenLoadsLevel0HalfASecondLater()
	{
		// Saving both files and then restarting makes the menu see saved progress and show the
		// continue bar.
		Load("MainMenu");
		Control.Save();
		Control.SavePointsAndGameSettings();
		Restart();
		Assert.Equal("PauseBtnMoveDown", State("ButtonsBarContinue"));
		Control.healthPoints = 50;

		// With a save present, StartNewGame asks first: the continue bar goes up and the reset
		// window comes down, and No reverses both.
		Run("send MenuScreen StartNewGame", "frames 1");
		Assert.Equal("PauseBtnMoveUp", State("ButtonsBarContinue"));
		Assert.Equal("PauseBtnMoveDown", State("ResetWindow"));
		Run("send MenuScreen No", "frames 1");
		Assert.Equal("PauseBtnMoveDown", State("ButtonsBarContinue"));
		Assert.Equal("PauseBtnMoveUp", State("ResetWindow"));

		// Yes applies the reset only with the scene change. After 24 frames the menu and the 50
		// health remain; by 36 frames Level0 has loaded with health back at 200.
		Run("send MenuScreen StartNewGame", "send MenuScreen Yes", "frames 24");
		Assert.Equal("MainMenu", Scene);
		Assert.Equal(50, Control.healthPoints);
		Run("frames 12");
		Assert.Equal("Level0", Scene);
		Assert.Equal(200, Control.healthPoints);
		Assert.False(Control.firstGameEver);
	}

	[Fact]
	public void ContinueLoadsTheSavedProgressAndItsLevel()
	{
		Load("MainMenu");
		// Level4 and 250 go into the file and memory is then changed, so landing in Level4 with
		// 250 shows that ResumeGame read the file.
		Control.savedLevel = "Level4";
		Control.maxHealthPoints = 250;
		Control.Save();
		Control.savedLevel = "";
		Control.maxHealthPoints = 200;

		Run("send MenuScreen ResumeGame", "frames 2");
		Assert.Equal("Level4", Scene);
		Assert.Equal(250, Control.maxHealthPoints);
	}

	[Fact]
	public void ContinueWithNoSaveFileStaysInTheMenu()
	{
		Load("MainMenu");
		// With no progress file, ResumeGame logs the failure and stays in the menu, leaving
		// savedLevel empty.
		Run("send MenuScreen ResumeGame", "frames 2");
		Assert.Equal("MainMenu", Scene);
		Assert.Equal("", Control.savedLevel);
		Assert.Contains("couldn't be loaded", Log);
	}

	[Fact]
	public void MenuButtonsMoveTheBarsAndExitEndsTheProgram()
	{
		Load("MainMenu", 30);
		// Options toggles its panel, and each other bar button moves one bar up and another down.
		Run("send MenuScreen Options");
		Assert.Equal("OptionsMenuAppear", State("Options"));
		Run("send MenuScreen Options");
		Assert.Equal("OptionsMenuDisappear", State("Options"));

		Run("send MenuScreen Shop");
		Assert.Equal("PauseBtnMoveUp", State("ButtonsBarStart"));
		Assert.Equal("PauseBtnMoveDown", State("ShopBar"));
		Run("send MenuScreen DonateMenu");
		Assert.Equal("PauseBtnMoveUp", State("ShopBar"));
		Assert.Equal("PauseBtnMoveDown", State("DonateBar"));
		Run("send MenuScreen BackToShop");
		Assert.Equal("PauseBtnMoveUp", State("DonateBar"));
		Assert.Equal("PauseBtnMoveDown", State("ShopBar"));
		Run("send MenuScreen BackFromShop");
		Assert.Equal("PauseBtnMoveUp", State("ShopBar"));
		Assert.Equal("PauseBtnMoveDown", State("ButtonsBarStart"));

		// ExitGame requests the quit and writes the settings file.
		Run("send MenuScreen ExitGame", "frames 1");
		Assert.True(Engine.QuitRequested);
		Assert.True(File.Exists(Path.Combine(dataPath, "gameSettings.dat")));
	}

	[Fact]
	public void OptimizeGraphicsSwitchesTheQualityLevelAndDescribesIt()
	{
		Load("MainMenu");
		// OptimizeGraphics toggles between quality level 1, shown as low, and 0, shown as high,
		// and updates the description.
		Run("send Options OptimizeGraphics", "frames 1");
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Equal("Graphics: low", Find<Text>("ButtonDescription").text);
		Run("send Options OptimizeGraphics", "frames 1");
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal("Graphics: high", Find<Text>("ButtonDescription").text);
	}

	[Fact]
	public void SoundAndMusicSwitchesReachTheListenerAndMusicAndComeBackFromTheSettingsFile()
	{
		Load("MainMenu");
		// Both switches toggle: this pair turns sound and music off, and the same pair at the end
		// turns them back on.
		Run("send Options SwichOffSounds", "send Options SwichOffMusic", "frames 1");
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(Control.levelMusic.enabled);

		// A level's start writes the settings and reads them back.
		Load("Level3");
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(Control.levelMusic.enabled);

		// Back from a pause the file wins over what is in memory.
		Control.sounds = 1f;
		Control.music = true;
		Run("send GlobalControl OnApplicationPause false", "frames 1");
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(Control.levelMusic.enabled);
		Assert.True(Control.soundsOff && Control.musicOff);

		Run("send PauseScreen PauseGame", "send PauseScreen Options", "frames 1", "send Options SwichOffSounds", "send Options SwichOffMusic", "frames 1");
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(Control.levelMusic.enabled);
	}

	[Fact]
	public void DifficultyIsStoredShownAndLastsAfterARestart()
	{
		Load("MainMenu");
		// With nothing stored, the difficulty reads 2 and shows Normal; SetGameEasy stores 1 in
		// PlayerPrefs, which outlasts Restart.
		Assert.Equal(2, PlayerPrefs.GetInt("difficulty"));
		Assert.Equal("Normal", Find<Text>("DifficultyLabel").text);

		Run("send Options SetGameEasy");
		Assert.Equal(1, PlayerPrefs.GetInt("difficulty"));
		Assert.Equal("Easy", Find<Text>("DifficultyLabel").text);

		Restart();
		Assert.Equal(1, PlayerPrefs.GetInt("difficulty"));
		Assert.Equal("Easy", Find<Text>("DifficultyLabel").text);
	}

	[Fact]
	public void LanguagesAndBackToMenuMoveTheBars()
	{
		Load("MainMenu", 30);
		Run("send Options Languages");
		Assert.Equal("PauseBtnMoveUp", State("ButtonsBarStart"));
		Assert.Equal("PauseBtnMoveDown", State("LanguageBar"));

		// BackToMenu also leaves the difficulty bar up.
		Run("send Options BackToMenu");
		Assert.Equal("PauseBtnMoveDown", State("ButtonsBarStart"));
		Assert.Equal("PauseBtnMoveUp", State("LanguageBar"));
		Assert.Equal("PauseBtnMoveUp", State("DifficultyBar"));
	}

	[Fact]
	public void SetCurrentLanguageRefreshesActiveTextsWhileAMeshTextTakesItInItsStart()
	{
		Load("MainMenu");
		// DonateMenu brings the WatchAdLabel into view, and the new TextMesh gets its text from
		// LocalizeMeshText's start one frame later.
		Run("send MenuScreen DonateMenu", "frames 1");
		var label = Find<Text>("WatchAdLabel");
		var sign = new GameObject("Sign");
		var mesh = sign.AddComponent<TextMesh>();
		mesh.text = "-";
		sign.AddComponent<LocalizeMeshText>().localizationKey = "watchad";
		Run("frames 1");
		Assert.Equal("Watch ad", mesh.text);

		// Both texts are blanked, then SetCurrentLanguage refreshes the active Text but not the
		// mesh text, which translates only at its start.
		label.text = "-";
		mesh.text = "-";
		Run("send WatchAdLabel SetCurrentLanguage English");
		Assert.Equal("Watch ad", label.text);
		Assert.Equal("-", mesh.text);
		Assert.Equal(SystemLanguage.English, Locale.PlayerLanguage);
	}

	[Fact]
	public void StoreConnectsAtStartAndUnpaidPurchasesFailWithoutPointsAndRestoreIsRefused()
	{
		Load("MainMenu");
		// The store connects at scene start and fills both prices from FakeStore.
		var purchaser = Find<Purchaser>("Purchaser");
		Assert.Equal(FakeStore.Price, purchaser.Price2);
		Assert.Equal(FakeStore.Price, purchaser.Price4);

		// Without PayNext, each buy fails and adds no points; the three failure lines name
		// products 2nd, 3rd and 5th.
		Run("send Purchaser Buy2ndPoints", "send Purchaser Buy3rdPoints", "send Purchaser Buy4thPoints", "frames 1");
		Assert.Equal(0, Control.xPoints);
		foreach (string product in new[] { "2nd", "3rd", "5th" })
			Assert.Contains("OnPurchaseFailed: FAIL. Product: 'product_" + product + "_points'", Log);

		// Restore is refused, and the log line names Application.platform.
		Run("send Purchaser RestorePurchases");
		Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform, Log);
	}

	[Theory]
	[InlineData("Buy2ndPoints", 2000)]
	[InlineData("Buy3rdPoints", 5000)]
	[InlineData("Buy4thPoints", 15000)]
	public void APaidPurchaseAddsItsPoints(string buy, int points)
	{
		Load("MainMenu");
		int before = Control.xPoints;
		// PayNext lets the next purchase pass, which adds 2000, 5000 or 15000 points for the three
		// buys.
		FakeStore.PayNext = true;
		Run("send Purchaser " + buy, "frames 1");
		Assert.Equal(before + points, Control.xPoints);
		Assert.Contains("ProcessPurchase: PASS", Log);
	}
}
