// J1 start, J2 comics, J22 save and load: through the Player.
using System.IO;
using UnityEngine.StandIn;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheLogosInTurnThenLoadingThenComicsOnANewSave()
	{
		using Session s = new Session();
		// The session's data folder, where the header below is written before the start.
		string data = s.CopyData();
		// A JPEG header of 64x32 pixels: the first logo comes from it.
		File.WriteAllBytes(Path.Combine(data, "first_logo.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 17, 8, 0, 32, 0, 64, 3, 1, 0x22, 0 });
		s.Start();
		// The first logo takes its size from the header written above.
		Assert.Contains("logo_1 (0, 0) image=64x32", s.Run("wait 2.5", "show ScreenLogo"));
		string second = s.Run("wait 2.5", "show ScreenLogo");
		Assert.Contains("img_tellaria_pc", second);
		Assert.DoesNotContain("logo_1", second);
		Assert.EndsWith("LoadingLevel\n", s.Run("wait 1.8", "scene"));
		// The loading text must hold no question mark.
		Assert.Matches("txt_loading .* text=\"[^?]+\"", s.Run("show"));
		Assert.EndsWith("Comics\n", s.Run("wait 1.5", "scene"));
	}

	[Fact]
	public void ComicsPlayInTurnAndAClickOpensLevelZeroThenLaterRunsOpenTheMap()
	{
		using Session s = new Session();
		s.Start().Run("wait 8");
		Assert.Contains("comics_1", s.Run("show ComicsManager"));
		string later = s.Run("wait 5", "show ComicsManager");
		Assert.Contains("comics_2", later);
		Assert.DoesNotContain("comics_1", later);
		// A click skips the remaining comics and opens level 0.
		Assert.EndsWith("LevelPC\n", s.Run("click ComicsManager", "wait 1.5", "scene"));
		Assert.Equal(0, GlobalGame.play_level_num);
		s.Quit();

		// The second start finds showed_comics saved and goes to the map.
		s.Start().Run("wait 7");
		Assert.True(Saver.Instance.vars.showed_comics);
		Assert.Equal("GlobalMap", Host.active_scene);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void LoadingWithNoTargetOpensTheComicsUntilTheyAreSeen()
	{
		using Session s = new Session();
		s.Start().Run("wait 0.5");
		s.Quit();
		// The first run quit before the comics, so loading with no target still leads there.
		s.Start("LoadingLevel");
		Assert.EndsWith("Comics\n", s.Run("wait 2", "scene"));
	}

	[Fact]
	public void TheOutroPlaysTheFourthSceneAndCannotBeSkipped()
	{
		using Session s = new Session();
		s.Start("Comics");
		// Set after the scene starts but before its first wait.
		ComicsManager.is_outro = true;
		string shown = s.Run("wait 1", "click ComicsManager", "wait 2", "show ComicsManager");
		Assert.Contains("comics_4", shown);
		Assert.DoesNotContain("comics_1", shown);
		// The click did not skip ahead; the scene only moves on after the fourth picture ends.
		Assert.EndsWith("LevelPC\n", s.Run("wait 3", "scene"));
	}

	[Fact]
	public void TheSaveIsDesBase64TextAndABrokenOneResetsToTheLogo()
	{
		using Session s = new Session();
		s.Start().Run("wait 8");
		s.Quit();
		string text = File.ReadAllText(Path.Combine(s.save, "save.txt"));
		Assert.Matches("^[A-Za-z0-9+/]+=*$", text);

		// Encrypt is private and static, so it is found by reflection to build text that is valid
		// Base64 but not a valid save.
		var encrypt = typeof(Saver).GetMethod("Encrypt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		// Text that decrypts to no save, text that isn't Base64.
		foreach (string broken in new[] { (string)encrypt.Invoke(null, new object[] { "<broken" }), "broken save ###" })
		{
			File.WriteAllText(Path.Combine(s.save, "save.txt"), broken);
			s.Start();
			Assert.EndsWith("LoadingLevel\n", s.Run("wait 1", "scene"));
			// Each broken file sends the start back to the logo with a fresh save, so
			// showed_comics is false again.
			Assert.EndsWith("Logo\n", s.Run("wait 1.5", "scene"));
			Assert.False(Saver.Instance.vars.showed_comics);
		}
	}
}
