// J1 start, J2 comics, J22 save and load, J23 languages, J30 level data: through the Player.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.StandIn;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheLogosInTurnThenLoadingThenComicsOnANewSave()
	{
		using Session s = new Session();
		string data = s.CopyData();
		// A JPEG header of 64x32 pixels: the first logo comes from it.
		File.WriteAllBytes(Path.Combine(data, "first_logo.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 17, 8, 0, 32, 0, 64, 3, 1, 0x22, 0 });
		s.Start();
		Assert.Contains("logo_1 (0, 0) image=64x32", s.Run("wait 2.5", "show ScreenLogo"));
		string second = s.Run("wait 2.5", "show ScreenLogo");
		Assert.Contains("img_tellaria_pc", second);
		Assert.DoesNotContain("logo_1", second);
		Assert.EndsWith("LoadingLevel\n", s.Run("wait 1.8", "scene"));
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
		Assert.EndsWith("LevelPC\n", s.Run("click ComicsManager", "wait 1.5", "scene"));
		Assert.Equal(0, GlobalGame.play_level_num);
		s.Quit();

		s.Start().Run("wait 7");
		Assert.True(Saver.Instance.vars.showed_comics);
		Assert.Equal("GlobalMap", Host.active_scene);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TheOutroPlaysTheFourthSceneAndCannotBeSkipped()
	{
		using Session s = new Session();
		s.Start("Comics");
		ComicsManager.is_outro = true;
		string shown = s.Run("wait 1", "click ComicsManager", "wait 2", "show ComicsManager");
		Assert.Contains("comics_4", shown);
		Assert.DoesNotContain("comics_1", shown);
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

		var encrypt = typeof(Saver).GetMethod("Encrypt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		// Text that decrypts to no save, text that isn't Base64.
		foreach (string broken in new[] { (string)encrypt.Invoke(null, new object[] { "<broken" }), "broken save ###" })
		{
			File.WriteAllText(Path.Combine(s.save, "save.txt"), broken);
			s.Start();
			Assert.EndsWith("LoadingLevel\n", s.Run("wait 1", "scene"));
			Assert.EndsWith("Logo\n", s.Run("wait 1.5", "scene"));
			Assert.False(Saver.Instance.vars.showed_comics);
		}
	}

	[Fact]
	public void TheLanguageOfParametersGivesRussianTextsAndAnUnknownIdIsMarked()
	{
		using Session s = new Session();
		string data = s.CopyData();
		string par = Path.Combine(data, "parameters.xml");
		File.WriteAllText(par, Regex.Replace(File.ReadAllText(par), "<language value=\"[a-z]+\"", "<language value=\"russian\""));
		s.Start().Run("wait 4.5");
		Assert.Matches("txt_loading .* text=\".*[а-яА-Я]+.*\"", s.Run("show LoadingLevel"));
		Assert.Equal("? no_such_id ?", Langs.instance.GetWord("no_such_id"));
	}

	[Fact]
	public void LevelsComeFromTheResourcesInPackOrderEachWithOneHeroAndLadder()
	{
		using Session s = new Session();
		s.Start().Run("wait 0.1");
		var levels = StorageLevels.Instance.levels;
		Assert.True(levels.Count(l => l.level_pack == 1) >= 20);
		Assert.Equal(new[] { 1, 2 }, levels.Select(l => l.level_pack).Distinct());
		Assert.All(levels, l => Assert.Single(l.objects, o => o.object_name == LevelObject.Other_Hero));
		Assert.All(levels, l => Assert.Single(l.objects, o => o.object_name == LevelObject.Other_Ladder));
	}
}
