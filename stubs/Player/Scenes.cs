// The host's scene builders: each scene is made from the game's own classes, wired as a scene file
// would be, holding only what the scene's scripts look up, instantiate or wait for.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The names of the sounds the scripts play; each gets a blank placeholder clip.</summary>
	public static readonly string[] sounds =
	{
		"8bitLevelUp", "8bitPickUp", "Beads", "Bottle", "Bubble", "CloseBook", "Coin", "Coin2", "Door", "Drop",
		"Kick", "OpenDoor", "PickUp2", "Sword", "Swing", "TurnPage", "UseItem", "boots_step_1", "boots_step_2",
		"buy", "click", "close_lock", "eat_apple", "flame", "game_over", "hover", "kick_rock", "level_completed",
		"quest_completed", "respawn", "spell", "unlock"
	};

	public static readonly string[] musics = { "music_menu", "music_map", "music_level" };

	public static void Register()
	{
		Host.scenes["Logo"] = Logo;
		Host.scenes["LoadingLevel"] = LoadingLevel;
		Host.scenes["Comics"] = Comics;
		AddLevel();
		AddMap();
		AddEditor();
		AddRogue();
		AddOnline();
	}

	// Each scene issue adds its builders in a file of its own.
	static partial void AddLevel();
	static partial void AddMap();
	static partial void AddEditor();
	static partial void AddRogue();
	static partial void AddOnline();

	/// <summary>The camera, SceneTools with its fade, and the sound and music managers.</summary>
	public static SceneTools Common(string music)
	{
		Camera cam = Build.Make<Camera>("MainCamera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);

		SceneTools tools = Build.Make<SceneTools>("SceneTools");
		((GameObject)Build.Get(tools, "lock_mouse")).SetActive(false);

		SoundManager sound = Build.Make<SoundManager>("SoundManager");
		foreach (string name in sounds) Build.List(sound, "sounds").Add(Build.Clip(name));
		foreach (string name in musics) Build.List(sound, "musics").Add(Build.Clip(name));

		GameObject music_go = Build.Obj("MusicManager");
		music_go.AddComponent<AudioSource>().clip = Build.Clip(music);
		Build.Add<MusicManager>(music_go);
		return tools;
	}

	/// <summary>A dialog prefab named after its class, with its buttons, added to the manager's dialogs.</summary>
	static T Dialog<T>(IList<GameObject> dialogs, params string[] buttons) where T : DialogBase
	{
		return NamedDialog<T>(dialogs, typeof(T).Name, buttons);
	}

	/// <summary>
	/// A dialog prefab with T wired and its buttons (a wired field object of that name becomes the
	/// button), added to the manager's dialogs.
	/// </summary>
	static T NamedDialog<T>(IList<GameObject> dialogs, string name, params string[] buttons) where T : DialogBase
	{
		T dialog = Build.Prefab<T>(name);
		foreach (string b in buttons)
		{
			Transform field = dialog.transform.Find(b);
			if (field != null) Build.Add<ButtonBase>(field.gameObject);
			else Build.Buttons(dialog, b);
		}
		dialogs.Add(dialog.gameObject);
		return dialog;
	}

	static Sprite Picture(string name)
	{
		return new Sprite { name = name };
	}

	static Image Image(string name, Transform parent, string sprite, bool active)
	{
		Image img = Build.Make<Image>(name, parent);
		img.sprite = Picture(sprite);
		img.gameObject.SetActive(active);
		return img;
	}

	static void Logo()
	{
		Common("music_menu");
		ScreenLogo logo = Build.Make<ScreenLogo>("ScreenLogo");
		((Image)Build.Get(logo, "fade")).color = Color.black;
		Build.Set(Build.Get(logo, "img_cm"), "sprite", Picture("logo_cm"));
		foreach (string field in new[] { "img_cm", "img_tellaria_pc", "img_tellaria_mobile" })
		{
			Image img = (Image)Build.Get(logo, field);
			img.sprite = Picture(field.Substring(4));
			img.gameObject.SetActive(false);
		}
		Logotip[] logotips = new Logotip[2];
		for (int i = 0; i < 2; i++)
		{
			logotips[i].fon = Image("fon_" + (i + 1), logo.transform, "fon", false);
			logotips[i].logo = Image("logo_" + (i + 1), logo.transform, "logo_" + (i + 1), false);
		}
		Build.Set(logo, "logotips", logotips);
	}

	static void LoadingLevel()
	{
		Build.Make<Camera>("MainCamera").tag = "MainCamera";
		Build.Make<LoadingLevel>("LoadingLevel");
	}

	static void Comics()
	{
		Common("music_menu");
		ComicsManager manager = Build.Make<ComicsManager>("ComicsManager");
		((tk2dBaseSprite)Build.Get(manager, "img_fade")).color = Color.black;
		for (int i = 1; i <= 4; i++)
		{
			GameObject go = Build.Obj("comics_" + i, manager.transform);
			Build.Add<ComicsScene>(go);
			Build.Make<tk2dSprite>("picture", go.transform).SetSprite("comics_" + i);
			AnimationClip clip = new AnimationClip { name = "comics_" + i };
			clip.AddEvent(new AnimationEvent { time = 0f, functionName = "HideFade" });
			clip.AddEvent(new AnimationEvent { time = 4f, functionName = "ShowFade" });
			clip.AddEvent(new AnimationEvent { time = 5f, functionName = "StopAnimation" });
			go.AddComponent<Animation>().clip = clip;
			go.SetActive(false);
			Build.List(manager, "comics_scenes_st").Add(go.GetComponent<ComicsScene>());
			if (i <= 3) Build.List(manager, "comics_scenes").Add(go.GetComponent<ComicsScene>());
		}
	}
}
