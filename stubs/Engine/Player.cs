// Stand-in for Unity's player statics: Time (fixed 1/30 s frames), Input (keys pressed by the
// host, settable mouse), Screen (1280x720), Application (data and save folders from the host),
// Debug (one line a message on the host's output), Resources (files under dataPath/Resources),
// SceneManager (scene loads at the end of the frame through the host's builders).
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Host.frame_time; } }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Host.keys_down.Contains(key);
		}

		public static Vector3 mousePosition { get { return Host.mouse_position; } }
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public const int width = 1280;
		public const int height = 720;
		public static bool fullScreen = true;
		static Resolution resolution = new Resolution { width = 1280, height = 720 };

		public static Resolution currentResolution { get { return resolution; } }

		public static void SetResolution(int w, int h, bool full_screen)
		{
			resolution = new Resolution { width = w, height = h };
			fullScreen = full_screen;
		}
	}

	public enum StackTraceLogType
	{
		None, ScriptOnly, Full
	}

	public static class Application
	{
		public static string dataPath { get { return Host.data_path; } }
		public static string persistentDataPath { get { return Host.save_path; } }
		public static bool isEditor { get { return false; } }
		public static StackTraceLogType stackTraceLogType;

		public static void Quit()
		{
			Host.quit_requested = true;
		}

		public static void OpenURL(string url)
		{
			Host.Log("[url] " + url);
		}

		/// <summary>Nothing is drawn, so the screenshot is only noted.</summary>
		public static void CaptureScreenshot(string path)
		{
			Host.Log("[screenshot] " + path);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Log(message == null ? "Null" : message.ToString());
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		static readonly string[] image_types = { ".png", ".jpg", ".jpeg" };

		/// <summary>Reads dataPath/Resources/name.*: images as Texture2D, other files as TextAsset.</summary>
		public static Object Load(string name)
		{
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(name.Replace('\\', '/')) ?? string.Empty);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(name) + ".*"))
			{
				byte[] data = File.ReadAllBytes(file);
				Object o;
				if (Array.IndexOf(image_types, Path.GetExtension(file).ToLowerInvariant()) >= 0)
				{
					Texture2D tex = new Texture2D(2, 2);
					tex.LoadImage(data);
					o = tex;
				}
				else
				{
					o = new TextAsset { text = System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF') };
				}
				o.name = Path.GetFileName(name);
				return o;
			}
			return null;
		}

		public static T Load<T>(string name) where T : Object
		{
			return Load(name) as T;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(string name)
		{
			Host.RequestScene(name);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = Host.active_scene };
		}
	}
}
