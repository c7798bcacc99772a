/*
 * Round-trips GlobalControl's two save files in the test's data folder: playerSettings.dat for
 * progress and gameSettings.dat for points and settings. Each test sets fields, saves, overwrites
 * memory, and then loads or resets. The asserts can therefore pass only from what the file held or
 * what the reset put back.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class SaveFileTests : GameTest
{
	[Fact]
	public void SaveWritesTheProgressAndLoadBringsItBackAfterASceneReload()
	{
		Load("MainMenu");
		Control.healthPoints = 123;
		Control.activatedGun = 3;
		Control.savedLevel = "Level4";
		Control.gunsAvailable[3] = true;
		Control.Save();
		Assert.True(File.Exists(Path.Combine(dataPath, "playerSettings.dat")));

		Control.healthPoints = 1;
		Control.activatedGun = 0;
		Control.savedLevel = "";
		// A fresh array of 22 clears every gun, so the true flag must come back from the file.
		Control.gunsAvailable = new bool[22];
		Load("MainMenu");
		Control.Load();

		Assert.Equal(123, Control.healthPoints);
		Assert.Equal(3, Control.activatedGun);
		Assert.Equal("Level4", Control.savedLevel);
		Assert.True(Control.gunsAvailable[3]);
	}

	[Fact]
	public void ResetSavedDeletesTheProgressFileAndRestoresTheStartingValues()
	{
		Load("MainMenu");
		Control.healthPoints = 20;
		Control.moveSpeed = 9;
		Control.gunsAvailable[2] = true;
		Control.companionsAvailable[1] = true;
		Control.compHealthPoints[1] = 7;
		Control.firstGameEver = false;
		Control.Save();

		// ResetSaved deletes the file and restores the starting values: 200 health, speed 6, only
		// gun 0 available, companion health 1500 and firstGameEver true.
		Control.ResetSaved();
		Assert.False(File.Exists(Path.Combine(dataPath, "playerSettings.dat")));
		Assert.Equal(200, Control.healthPoints);
		Assert.Equal(6, Control.moveSpeed);
		Assert.True(Control.gunsAvailable[0]);
		Assert.False(Control.gunsAvailable[2]);
		Assert.False(Control.companionsAvailable[1]);
		Assert.Equal(1500, Control.compHealthPoints[1]);
		Assert.True(Control.firstGameEver);
	}

	[Fact]
	public void SettingsComeBackFromTheirFileAndResetDeletesItZeroingThePoints()
	{
		Load("MainMenu");
		Control.qualityLevel = 1;
		Control.graphicsOptimized = true;
		Control.sounds = 0;
		Control.musicOff = true;
		Control.appLaunches = 4;
		Control.joystickStaysInFixedPosition = false;
		Control.SavePointsAndGameSettings();
		Control.qualityLevel = 0;
		Control.graphicsOptimized = false;
		Control.sounds = 1;
		Control.musicOff = false;
		Control.appLaunches = 0;
		Control.joystickStaysInFixedPosition = true;

		Control.LoadPointsAndGameSettings();
		Assert.Equal(1, Control.qualityLevel);
		Assert.True(Control.graphicsOptimized);
		Assert.Equal(0f, Control.sounds);
		Assert.True(Control.musicOff);
		Assert.Equal(4, Control.appLaunches);
		Assert.False(Control.joystickStaysInFixedPosition);
		// After this load xPoints reads 9999999, and the reset below zeroes it.
		Assert.Equal(9999999, Control.xPoints);

		// The settings reset deletes its file, zeroes the points and turns the fixed joystick back
		// on.
		Control.ResetSavedPointsAndGameSettings();
		Assert.False(File.Exists(Path.Combine(dataPath, "gameSettings.dat")));
		Assert.Equal(0, Control.xPoints);
		Assert.True(Control.joystickStaysInFixedPosition);
	}

	[Fact]
	public void LoadRefusesASaveFileHoldingAnotherType()
	{
		Load("MainMenu");
		// A file that holds a serialized Version instead of the save type makes Load throw
		// SerializationException.
		using (FileStream stream = File.Create(Path.Combine(dataPath, "playerSettings.dat")))
#pragma warning disable SYSLIB0011
			new BinaryFormatter().Serialize(stream, new System.Version(1, 2));
#pragma warning restore SYSLIB0011

		Assert.Throws<SerializationException>(() => Control.Load());
	}
}
