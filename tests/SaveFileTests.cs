using System.IO;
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
		Control.gunsAvailable = new bool[22];
		Load("MainMenu");
		Control.Load();

		Assert.Equal(123, Control.healthPoints);
		Assert.Equal(3, Control.activatedGun);
		Assert.Equal("Level4", Control.savedLevel);
		Assert.True(Control.gunsAvailable[3]);
	}
}
