// Stand-ins for Unity's WWW, WWWForm, GUI (immediate-mode text fields and buttons that the host
// fills and presses) and MovieTexture.
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string name, string value)
		{
			fields.Add(new KeyValuePair<string, string>(name, value));
		}
	}

	/// <summary>The request completes inside the constructor; yielding it resumes next frame.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		/// <summary>Host names that the requests are sent to instead, e.g. a server on this machine.</summary>
		public static readonly Dictionary<string, string> redirects = new Dictionary<string, string>();

		public string text = string.Empty;
		public string error;
		public bool isDone;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			try
			{
				Uri uri = new Uri(url);
				if (redirects.TryGetValue(uri.Host, out string target)) uri = new Uri(target.TrimEnd('/') + uri.PathAndQuery);
				HttpResponseMessage r = form == null
					? client.GetAsync(uri).Result
					: client.PostAsync(uri, new FormUrlEncodedContent(form.fields)).Result;
				text = r.Content.ReadAsStringAsync().Result;
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
			isDone = true;
		}
	}

	/// <summary>Text fields show what the host typed into them; a button is pressed once.</summary>
	public static class GUI
	{
		public static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
		public static string pressed;
		static int field;

		public static string TextField(Rect position, string text, int max_length)
		{
			int index = field++;
			if (typed.TryGetValue(index, out string t))
			{
				typed.Remove(index);
				text = t.Length > max_length ? t.Substring(0, max_length) : t;
			}
			return text;
		}

		public static bool Button(Rect position, string label)
		{
			field = 0;
			if (pressed != label) return false;
			pressed = null;
			return true;
		}
	}

	public class MovieTexture : Texture
	{
		public AudioClip audioClip;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
		}

		public void Pause()
		{
			playing = false;
		}
	}
}
