using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Localization;
using Xunit;

// The console host, driven as a player types at it, read from what it prints.
public class HostTests : GameTest
{
	static void Session(params string[] lines)
	{
		Host.Run(new StringReader(string.Join("\n", lines)));
	}

	// The x of the last `show` line of the object, and its velocity's x.
	(float x, float vx) Last(string name)
	{
		MatchCollection ms = Regex.Matches(Log, "  " + Regex.Escape(name) + @" \((-?[\d.]+), -?[\d.]+\)[^\n]* v\((-?[\d.]+), ");
		Assert.NotEmpty(ms);
		GroupCollection g = ms[ms.Count - 1].Groups;
		return (float.Parse(g[1].Value, CultureInfo.InvariantCulture), float.Parse(g[2].Value, CultureInfo.InvariantCulture));
	}

	[Fact]
	public void ANewGameShowsLevel0ThenTheStickMovesThePlayerAndFireShootsABulletThatFlies()
	{
		Session("send MenuScreen StartNewGame", "frames 60", "show", "frames 10", "send TutorialHolder finishTutorial",
			"drag Joystick 300 150", "frames 30", "press Fire 5", "show");
		string first = Log.Substring(0, Log.LastIndexOf("scene "));
		Assert.Contains("scene Level0 2 timeScale 1", first);
		Assert.Contains("LevelName (640, 510) \"" + Locale.CurrentLanguageStrings["levelname1"] + "\"", first);
		Assert.Matches("PointsText \\([^)]*\\) \"\\d+\"", first);
		Assert.Contains("HealthText (200, 660) \"200/200\"", first);
		Assert.Contains("Player (0, 0) v(0, 0)", first);

		var player = Last("Player");
		Assert.True(player.x > 5f && player.vx > 5f, "player moves right: " + player);
		var bullet = Last("Bullet(Clone)");
		Assert.True(bullet.x > player.x && bullet.vx > 5f, "bullet flies ahead: " + bullet);
	}

	// A mistyped line prints one line and the host goes on to the next command.
	[Theory]
	[InlineData("fly", "unknown command: fly")]
	[InlineData("frames x", "bad number: frames x")]
	[InlineData("drag Joystick", "missing argument: drag Joystick")]
	[InlineData("send Nobody Quit", "no active object Nobody")]
	[InlineData("send MenuScreen Fly", "MenuScreen has no Fly()")]
	public void AMistakePrintsOneLineAndTheHostGoesOn(string mistake, string answer)
	{
		Session(mistake, "show");
		Assert.Contains(answer + "\n", Log.Replace("\r", ""));
		Assert.Contains("scene MainMenu 0 timeScale 1", Log);
	}
}
