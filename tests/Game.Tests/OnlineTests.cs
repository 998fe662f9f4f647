// J27 online (against the stand-in server, started here on a free loopback port), J28 platform
// services, J29 intro screens, J31 AdvertisingResult, J22's player-prefs path; and their rules.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Nearby;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class OnlineTests
{
	[Fact]
	public void AccountsMadeThroughTheFormAreFetchedByTheServerSceneAndAnEmptyNameIsRefused()
	{
		// Port 0 lets the server take a free loopback port, read back from Urls; the accounts file
		// sits in a fresh temp directory, so each run starts with no accounts.
		string url = StandInServer.Start("http://127.0.0.1:0", Path.Combine(Directory.CreateTempSubdirectory("server").FullName, "accounts.txt")).Urls.First();
		// WWW_HOSTS sends both host names the game requests to that local server.
		Environment.SetEnvironmentVariable("WWW_HOSTS", "game-server.example=" + url + " www.sample.example=" + url);
		using Session s = new Session();
		s.Start("Account");
		// The answer comes a frame after the press, as the request completes.
		Assert.Equal("", s.Run("type 1 pw", "type 2 a@b.org", "press Connect"));
		// Field 0, the name, was left empty, so the request is refused.
		Assert.Equal("Error\n", s.Run("wait 0.1"));
		// Ids are handed out in order, 1 to 5, one per new name.
		for (int i = 1; i <= 5; i++) Assert.Equal("id=" + i + "\n", s.Run("type 0 player" + i, "type 2 p" + i + "@b.org", "press Connect", "wait 0.1"));
		// Reusing player2's name with another password is refused.
		Assert.Equal("Error\n", s.Run("type 0 player2", "type 1 no", "press Connect", "wait 0.1"));
		s.Start("Server");
		// The Server scene fetches the accounts and logs the last one made.
		Assert.Contains("txt_log (0, 0) text=\"player 5: player5, p5@b.org\"", s.Run("wait 0.1", "show"));
		Environment.SetEnvironmentVariable("WWW_HOSTS", null);
	}

	[Fact]
	public void ASteamBuildSetsAchievementsAndSignInReportsCompletedQuestsScoresAndEvents()
	{
		Environment.SetEnvironmentVariable("STEAM_LANGUAGE", "russian");
		using Session s = new Session();
		s.Start();
		// is_steam is set after Start but before any wait, so loading sees it and shows its text
		// in the Russian set by STEAM_LANGUAGE.
		GlobalGame.is_steam = true;
		Assert.Matches("txt_loading .* text=\".*[а-яА-Я]+.*\"", s.Run("wait 6.3", "show LoadingLevel"));
		Saver.Instance.vars.have_quests = true;
		Saver.Instance.vars.QuestAddCount(Info.quest_to_kill_10_monsters, 10);
		// Completing the quest sets the Steam achievement at once, while nothing goes to the
		// social service before it is signed in.
		Assert.Contains("[steam] achievement quest_to_kill_10_monsters set", s.Log);
		Assert.DoesNotContain("[social]", s.Log);
		// Init signs in and then reports the completed quest at 100, ahead of the score and the
		// analytics event.
		SocialStuff.Init();
		SocialStuff.ReportScore(42);
		StatisticManager.BuyBonus("bonus_extra_key");
		Assert.Contains("[social] signed in\n[social] achievement quest_to_kill_10_monsters 100\nreport achivement ok!\n[social] score XXXX 42\nreport score ok!\n[analytics] event_buy_bonus bonus=bonus_extra_key\n", s.Log);
		Environment.SetEnvironmentVariable("STEAM_LANGUAGE", null);
	}

	[Theory]
	[InlineData("german", "german", true)]
	[InlineData("klingon", "english", false)]
	[InlineData(null, "english", false)]
	public void SteamGivesTheLanguageOnlyWhenRunningWithAKnownOne(string setting, string lang, bool loaded)
	{
		Environment.SetEnvironmentVariable("STEAM_LANGUAGE", setting);
		using Session s = new Session();
		s.Start("Rogue");
		GlobalGame.is_steam = true;
		// Asking for a word makes Langs settle its language; an unknown setting falls back to
		// english with nothing loaded, though loaded_lang keeps what was asked for, and no setting
		// leaves it "".
		Langs.instance.GetWord("click_to_start");
		Assert.Equal((lang, loaded, setting ?? ""), (Langs.lang, Langs.is_loaded_lang, Langs.instance.loaded_lang));
		Environment.SetEnvironmentVariable("STEAM_LANGUAGE", null);
	}

	[Fact]
	public void SocialStuffMapsQuestNamesToAchievementsAndSkipsUnknownOnes()
	{
		using Session s = new Session();
		s.Start("Rogue");
		// GetId gives a quest's achievement index, -1 for an unknown name.
		Assert.Equal((0, 15, -1), (SocialStuff.GetId(Info.quest_to_kill_10_monsters), SocialStuff.GetId(Info.quest_to_buy_30_bag_items), SocialStuff.GetId("no_such_quest")));
		// Signing in first lets the reports log; the unknown quest adds nothing, so the log ends
		// with the 0.5 report.
		Social.localUser.Authenticate(ok => { });
		SocialStuff.ReportAchievement(Info.quest_to_get_50_gold, 0.5);
		SocialStuff.ReportAchievement("no_such_quest", 1);
		Assert.EndsWith("[social] signed in\n[social] achievement quest_to_get_50_gold 0.5\nreport achivement ok!\n", s.Log);
	}

	[Fact]
	public void AppLovinEventsGiveTheRewardReadinessAndAReloadAndAMalformedRewardThrows()
	{
		using Session s = new Session();
		s.Start().Run("wait 0.1");
		new GameObject("MyApplovin").AddComponent<MyApplovin>();
		new GameObject("DialogDiamondShop").AddComponent<DialogDiamondShop>();
		// Initialize runs once both objects exist; the rewarded ad is logged as loaded a tenth of
		// a second later.
		MyApplovin.Initialize();
		Assert.Contains("!!!Applovin: LOADEDREWARDED: True", s.Run("wait 0.1"));
		int diamonds = Saver.Instance.vars.diamonds;
		// A well-formed approval adds one diamond whatever amount it carries; one without a number
		// throws, counted in Host.exceptions.
		GameObject.Find("MyApplovin").SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO|10|diamonds");
		GameObject.Find("MyApplovin").SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO|ten");
		Assert.Equal((diamonds + 1, 1), (Saver.Instance.vars.diamonds, Host.exceptions));
		// Hiding the rewarded ad makes another load.
		GameObject.Find("MyApplovin").SendMessage("onAppLovinEventReceived", "HIDDENREWARDED");
		Assert.Contains("!!!Applovin: LOADEDREWARDED", s.Run("wait 0.1"));
	}

	[Fact]
	public void TheIntroDarkensThenLoadingShowsOnePictureAndAsksForItsTargetWhileTheMovieLogoPauses()
	{
		using Session s = new Session();
		s.Start("Intro");
		Assert.Contains("DarkScreen (0, 0) alpha=0.00", s.Run("wait 1", "show"));
		Assert.Contains("[sound] movie_logo\n", s.Log);
		// The first Space pauses the logo movie and the second resumes it.
		Assert.Equal("[movie] movie_logo paused\n[movie] movie_logo plays\n", s.Run("key Space", "key Space"));
		// 2.2 s on the screen darkens again, alpha between 0.1 and 0.9.
		Assert.Matches("DarkScreen .* alpha=0.[1-9]", s.Run("wait 2.2", "show DarkScreen"));
		// The loading scene asks for MainMenu, which cannot be loaded here, and shows exactly one
		// loading_ picture.
		Assert.Contains("Scene 'MainMenu' couldn't be loaded", s.Run("wait 1"));
		Assert.Single(s.Run("scene", "show Loading").Split('\n'), l => l.Contains("image=loading_"));
	}

	[Fact]
	public void AdvertisingResultSucceedsOnlyOnSuccess()
	{
		Assert.True(new AdvertisingResult(ResponseStatus.Success, "hall").Succeeded);
		// SuccessWithStale counts as failure.
		Assert.False(new AdvertisingResult(ResponseStatus.SuccessWithStale, "hall").Succeeded);
	}

	[Fact]
	public void AnIosBuildSavesToPlayerPrefsAndASteamBuildWithoutASaveFileLoadsThem()
	{
		using Session s = new Session();
		s.Start();
		GlobalGame.is_ios = true;
		s.Run("wait 8");
		s.Quit();
		// An iOS build writes no save.txt; prefs.txt holds tab-separated fields, each after the
		// first being Base64 of UTF-8 text, and the first of those holds showed_comics.
		Assert.False(File.Exists(Path.Combine(s.save, "save.txt")));
		Assert.Contains("<showed_comics>true</showed_comics>", File.ReadAllText(Path.Combine(s.save, "prefs.txt")).Split('\t').Skip(1).Select(b => System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(b))).First());
		s.Start();
		// A Steam build with no save file falls back to those player prefs.
		GlobalGame.is_steam = true;
		s.Run("wait 7");
		Assert.True(Saver.Instance.vars.showed_comics);
	}
}
