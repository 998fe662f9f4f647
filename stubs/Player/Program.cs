// The host's part (stands in for the Unity player): builds the start scene from the game's own
// classes, runs frames and takes typed commands from standard input (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Player
{
	public static int Main(string[] args)
	{
		string scene = "Logo";
		string data = null;
		string save = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--scene": scene = args[i + 1]; break;
				case "--data": data = args[i + 1]; break;
				case "--save": save = args[i + 1]; break;
				case "--set": SetFlag(args[i + 1]); break;
				default: Console.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		Start(scene, data, save);
		string line;
		while (!Host.quit_requested && (line = Console.ReadLine()) != null)
		{
			Run(line);
		}
		Host.ApplicationQuit();
		return 0;
	}

	/// <summary>NAME=VALUE: a build setting of GlobalGame (a static field), as another build would have it.</summary>
	static void SetFlag(string setting)
	{
		string[] kv = setting.Split('=', 2);
		System.Reflection.FieldInfo f = typeof(GlobalGame).GetField(kv[0]);
		if (f == null || kv.Length < 2) Console.WriteLine("unknown setting " + setting);
		else f.SetValue(null, Convert.ChangeType(kv[1], f.FieldType, CultureInfo.InvariantCulture));
	}

	/// <summary>The repo's src/ folder, found upward from the program's folder.</summary>
	public static string DefaultData()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
		{
			if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) return Path.Combine(d.FullName, "src");
		}
		return Path.Combine(Directory.GetCurrentDirectory(), "src");
	}

	public static void Start(string scene, string data, string save)
	{
		Host.Reset();
		Host.data_path = Path.GetFullPath(data ?? DefaultData());
		Host.save_path = Path.GetFullPath(save ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dungeon_puzzle"));
		Directory.CreateDirectory(Host.save_path);
		Scenes.Register();
		Host.OpenScene(scene);
	}

	/// <summary>Runs one command line; see README.md for the commands.</summary>
	public static void Run(string line)
	{
		string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return;
		string arg = parts.Length > 1 ? parts[1] : null;
		switch (parts[0])
		{
			case "wait":
				if (parts.Length == 2 && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) Host.Wait(s);
				else Console.WriteLine("usage: wait SECONDS");
				return;
			case "click":
				if (Target(arg, out GameObject go))
				{
					Press(go);
					Release(go, true);
				}
				return;
			case "hold":
				if (parts.Length == 3 && Target(arg, out go) && float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out s))
				{
					Press(go);
					int locks = MouseLocks();
					bool hovered = true;
					for (int i = Mathf.RoundToInt(s / Host.frame_time); i > 0 && !Host.quit_requested; i--)
					{
						// A dialog opened meanwhile lies over the object (its fade's mouse lock takes
						// the mouse): the object gets OnMouseExit, then no more OnMouseOver.
						if (hovered && MouseLocks() > locks)
						{
							hovered = false;
							Host.Mouse(go, "OnMouseExit");
						}
						if (hovered) Host.Mouse(go, "OnMouseOver");
						Host.Mouse(go, "OnMouseDrag");
						Host.Frame();
					}
					Release(go, hovered && MouseLocks() <= locks);
				}
				return;
			case "drag":
				if (parts.Length == 3 && Target(arg, out go) && Target(parts[2], out GameObject over))
				{
					Press(go);
					Host.Mouse(go, "OnMouseDrag", "OnMouseExit");
					Host.SetMouse(ScreenPoint(over));
					// The target gets OnMouseOver with no OnMouseEnter before it, unlike Unity,
					// which sends OnMouseEnter on the frame the pointer first goes over a
					// collider.
					Host.Mouse(over, "OnMouseOver");
					Host.Frame();
					Release(go, false);
				}
				return;
			case "key":
				if (Enum.TryParse(arg, out KeyCode key))
				{
					Host.PressKey(key);
					Host.Frame();
				}
				else Console.WriteLine("unknown key: " + arg);
				return;
			case "type":
				string[] typed = line.Trim().Split(' ', 3);
				if (int.TryParse(arg, out int field))
				{
					GUI.typed[field] = typed.Length > 2 ? typed[2] : string.Empty;
					Host.Frame();
				}
				else Console.WriteLine("usage: type FIELD [TEXT]");
				return;
			case "press":
				GUI.pressed = arg == null ? null : line.Trim().Substring(6);
				Host.Frame();
				return;
			case "show":
				Show(arg);
				return;
			case "scene":
				Console.WriteLine(Host.active_scene);
				return;
			case "quit":
				Host.quit_requested = true;
				return;
		}
		Console.WriteLine("unknown command: " + parts[0]);
	}

	static bool Target(string name, out GameObject go)
	{
		int hash = name == null ? -1 : name.LastIndexOf('#');
		go = name == null ? null : hash > 0 && int.TryParse(name.Substring(hash + 1), out int n) ? Nth(name.Substring(0, hash), ref n) : GameObject.Find(name);
		if (go == null) Console.WriteLine("no active object named " + name);
		return go != null;
	}

	/// <summary>The n-th (from 0) active object of the name, in the order `show` prints them.</summary>
	static GameObject Nth(string name, ref int n)
	{
		foreach (GameObject root in Host.Roots())
		{
			GameObject found = Nth(root, name, ref n);
			if (found != null) return found;
		}
		return null;
	}

	static GameObject Nth(GameObject go, string name, ref int n)
	{
		if (!go.activeInHierarchy) return null;
		if (go.name == name && n-- == 0) return go;
		foreach (Transform child in go.transform)
		{
			GameObject found = Nth(child.gameObject, name, ref n);
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>How many dialogs' mouse locks are shown: each lies over the screen and takes the mouse.</summary>
	static int MouseLocks()
	{
		int n = 0;
		foreach (GameObject root in Host.Roots()) n += MouseLocks(root);
		return n;
	}

	static int MouseLocks(GameObject go)
	{
		if (!go.activeInHierarchy) return 0;
		int n = go.GetComponent<FadeForDialog>()?.mouse_lock.activeSelf == true ? 1 : 0;
		foreach (Transform child in go.transform) n += MouseLocks(child.gameObject);
		return n;
	}

	static Vector3 ScreenPoint(GameObject go)
	{
		Camera cam = Camera.main;
		return cam == null ? go.transform.position : cam.WorldToScreenPoint(go.transform.position);
	}

	static void Press(GameObject go)
	{
		Host.SetMouse(ScreenPoint(go));
		// The object gets OnMouseOver and OnMouseDown with no OnMouseEnter before them, unlike
		// Unity, which sends OnMouseEnter first when the pointer comes over a collider.
		Host.Mouse(go, "OnMouseOver", "OnMouseDown");
		Host.Frame();
	}

	static void Release(GameObject go, bool over)
	{
		if (over) Host.Mouse(go, "OnMouseUp", "OnMouseUpAsButton", "OnMouseExit");
		else Host.Mouse(go, "OnMouseUp");
		Host.Frame();
	}

	static void Show(string name)
	{
		if (name == null)
		{
			foreach (GameObject root in Host.Roots()) Print(root, 0);
			return;
		}
		if (Target(name, out GameObject go)) Print(go, 0);
	}

	static void Print(GameObject go, int depth)
	{
		if (!go.activeInHierarchy) return;
		Vector3 p = go.transform.position;
		StringBuilder line = new StringBuilder();
		line.Append(' ', depth * 2).Append(go.name).AppendFormat(CultureInfo.InvariantCulture, " ({0:0.#}, {1:0.#})", p.x, p.y);
		Describe(go, line);
		Console.WriteLine(line);
		foreach (Transform child in go.transform) Print(child.gameObject, depth + 1);
	}

	/// <summary>What the object shows: its sprite, its text, its alpha when not 1.</summary>
	static void Describe(GameObject go, StringBuilder line)
	{
		Color? color = null;
		tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
		if (sprite != null)
		{
			line.Append(" sprite=").Append(sprite.sprite_name);
			color = sprite.color;
		}
		Image image = go.GetComponent<Image>();
		if (image != null)
		{
			Sprite sp = image.sprite;
			line.Append(" image=").Append(sp == null ? "none" : sp.name != string.Empty ? sp.name : sp.texture.width + "x" + sp.texture.height);
			color = image.color;
		}
		SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
		if (renderer != null && renderer.sprite != null)
		{
			line.Append(" sprite=").Append(renderer.sprite.name);
			color = renderer.color;
		}
		Scrollbar bar = go.GetComponent<Scrollbar>();
		if (bar != null) line.AppendFormat(CultureInfo.InvariantCulture, " value={0:0.00}", bar.value);
		string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text ?? go.GetComponent<tk2dTextMesh>()?.text;
		if (text != null)
		{
			line.Append(" text=\"").Append(text.Replace("\n", "\\n")).Append('"');
			color = go.GetComponent<Text>()?.color ?? go.GetComponent<TextMesh>()?.color ?? go.GetComponent<tk2dTextMesh>().color;
		}
		color ??= go.GetComponent<Renderer>()?.material.color;
		if (color.HasValue && Mathf.Abs(color.Value.a - 1f) > 0.005f)
		{
			line.AppendFormat(CultureInfo.InvariantCulture, " alpha={0:0.00}", color.Value.a);
		}
	}
}
