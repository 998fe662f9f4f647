// Stand-ins for the platform services the scripts call: Steamworks (SteamUserStats, SteamApps)
// with the SteamManager helper, AppLovin, Unity Analytics, Social (UnityEngine.SocialPlatforms),
// GooglePlayGames' ResponseStatus and Misc, the VoxelBusters.NativePlugins namespace, and
// SPlayerPrefs. They keep their state on this machine and print what they are told.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>Steam's helper: initialized when Steam runs, as the setting STEAM_LANGUAGE (the client's language) says.</summary>
public class SteamManager : MonoBehaviour
{
	public static bool Initialized { get { return Environment.GetEnvironmentVariable("STEAM_LANGUAGE") != null; } }
}

namespace Steamworks
{
	public static class SteamApps
	{
		public static string GetCurrentGameLanguage()
		{
			return Environment.GetEnvironmentVariable("STEAM_LANGUAGE") ?? string.Empty;
		}
	}

	/// <summary>Achievements change while Steam runs; StoreStats prints those changed since the last store.</summary>
	public static class SteamUserStats
	{
		static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
		static readonly HashSet<string> changed = new HashSet<string>();

		public static bool GetAchievement(string name, out bool achieved)
		{
			achievements.TryGetValue(name, out achieved);
			return SteamManager.Initialized;
		}

		public static bool SetAchievement(string name)
		{
			return Change(name, true);
		}

		public static bool ClearAchievement(string name)
		{
			return Change(name, false);
		}

		static bool Change(string name, bool value)
		{
			if (!SteamManager.Initialized) return false;
			achievements[name] = value;
			changed.Add(name);
			return true;
		}

		public static bool StoreStats()
		{
			foreach (string a in changed) Host.Log("[steam] achievement " + a + " " + (achievements[a] ? "set" : "cleared"));
			changed.Clear();
			return SteamManager.Initialized;
		}
	}
}

/// <summary>
/// A plain ad network on this machine: a rewarded ad loads at once and, watched, approves a reward.
/// Its events reach the listener object in the next frame, as the SDK's callbacks do.
/// </summary>
public static class AppLovin
{
	static string listener = string.Empty;
	static bool ready;
	static readonly Queue<string> events = new Queue<string>();
	static Events sender;

	class Events : MonoBehaviour
	{
		void Update()
		{
			for (int n = events.Count; n > 0; n--)
			{
				GameObject go = GameObject.Find(listener);
				string ev = events.Dequeue();
				if (go != null) go.SendMessage("onAppLovinEventReceived", ev);
			}
		}
	}

	public static void InitializeSdk()
	{
	}

	public static void SetUnityAdListener(string game_object_name)
	{
		listener = game_object_name;
	}

	static void Send(string ev)
	{
		if (sender == null)
		{
			sender = new GameObject("AppLovin").AddComponent<Events>();
			UnityEngine.Object.DontDestroyOnLoad(sender);
		}
		events.Enqueue(ev);
	}

	public static void LoadRewardedInterstitial()
	{
		ready = true;
		Send("LOADEDREWARDED");
	}

	public static bool IsIncentInterstitialReady()
	{
		return ready;
	}

	public static void ShowRewardedInterstitial()
	{
		if (!ready) return;
		ready = false;
		Send("REWARDAPPROVEDINFO|10|diamonds");
		Send("HIDDENREWARDED");
	}
}

/// <summary>Player prefs kept in a file "prefs.txt" in the save folder, one key a line.</summary>
public static class SPlayerPrefs
{
	static Dictionary<string, string> values;

	static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

	static Dictionary<string, string> Values()
	{
		if (values != null) return values;
		values = new Dictionary<string, string>();
		if (File.Exists(FilePath))
		{
			foreach (string line in System.IO.File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(line.Substring(tab + 1)));
			}
		}
		return values;
	}

	public static void SetString(string key, string value)
	{
		Values()[key] = value;
	}

	public static string GetString(string key)
	{
		return Values().TryGetValue(key, out string v) ? v : string.Empty;
	}

	public static bool HasKey(string key)
	{
		return Values().ContainsKey(key);
	}

	public static void Save()
	{
		List<string> lines = new List<string>();
		foreach (var kv in Values()) lines.Add(kv.Key + "\t" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(kv.Value)));
		Directory.CreateDirectory(Application.persistentDataPath);
		System.IO.File.WriteAllLines(FilePath, lines);
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string name, IDictionary<string, object> data)
		{
			List<string> parts = new List<string>();
			if (data != null) foreach (var kv in data) parts.Add(kv.Key + "=" + kv.Value);
			Host.Log("[analytics] " + name + " " + string.Join(" ", parts));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	/// <summary>The sign-in service: this machine's user signs in, and reports are printed.</summary>
	public static class Social
	{
		class LocalUser : SocialPlatforms.ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Host.Log("[social] signed in");
				callback(true);
			}
		}

		static readonly LocalUser user = new LocalUser();

		public static SocialPlatforms.ILocalUser localUser { get { return user; } }

		/// <summary>Recorded (printed) only for a signed-in user; the callback says whether it was.</summary>
		public static void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if (user.authenticated) Host.Log("[social] achievement " + id + " " + progress);
			callback(user.authenticated);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated) Host.Log("[social] score " + board + " " + score);
			callback(user.authenticated);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
		Success = 1,
		SuccessWithStale = 2
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Misc
	{
		public static T CheckNotNull<T>(T value)
		{
			if (value == null) throw new ArgumentNullException();
			return value;
		}
	}
}

namespace VoxelBusters.NativePlugins
{
	/// <summary>Only the namespace is used (by a using directive).</summary>
	static class Namespace
	{
	}
}
