// Stand-ins for Unity's WWW, WWWForm, GUI (immediate-mode text fields and buttons that the host
// fills and presses) and MovieTexture.
using System;
using System.Collections;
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

	/// <summary>
	/// The request is made inside the constructor, but as in Unity it is done (isDone, text, error)
	/// only from the next frame on; a coroutine yielding it waits until then.
	/// </summary>
	public class WWW : IEnumerator
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		/// <summary>
		/// Where requests to a host name go instead, from the setting WWW_HOSTS ("host=http://127.0.0.1:8066
		/// other=..."), e.g. to the stand-in server on this machine.
		/// </summary>
		static readonly Dictionary<string, string> redirects = new Dictionary<string, string>();

		static WWW()
		{
			foreach (string pair in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] p = pair.Split('=', 2);
				if (p.Length == 2) redirects[p[0]] = p[1];
			}
		}

		string m_text = string.Empty, m_error;
		readonly int frame = Host.frame_count;

		public bool isDone { get { return Host.frame_count > frame; } }
		public string text { get { return isDone ? m_text : string.Empty; } }
		public string error { get { return isDone ? m_error : null; } }
		public object Current { get { return null; } }
		public bool MoveNext() { return !isDone; }
		public void Reset() { }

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
				m_text = r.Content.ReadAsStringAsync().Result;
				if (!r.IsSuccessStatusCode) m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_error = (e.InnerException ?? e).Message;
			}
		}
	}

	/// <summary>Text fields show what the host typed into them; a button is pressed once.</summary>
	public static class GUI
	{
		public static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
		public static string pressed;
		static int field, frame;

		/// <summary>The fields of a frame are numbered from 0 in the order they are drawn.</summary>
		public static string TextField(Rect position, string text, int max_length)
		{
			if (frame != Host.frame_count) field = 0;
			frame = Host.frame_count;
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
			if (pressed != label) return false;
			pressed = null;
			return true;
		}
	}

	/// <summary>A movie that plays and pauses, printing "[movie] name plays" or "paused" on each change.</summary>
	public class MovieTexture : Texture
	{
		public AudioClip audioClip;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (!playing) Host.Log("[movie] " + name + " plays");
			playing = true;
		}

		public void Pause()
		{
			if (playing) Host.Log("[movie] " + name + " paused");
			playing = false;
		}
	}
}
