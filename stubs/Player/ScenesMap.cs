// The host's builder of the GlobalMap scene: the map with its rooms, pack locks and scroll, the PC
// and mobile HUDs, the dialog manager with the map's dialogs, and the common scene objects.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void AddMap()
	{
		Host.scenes["GlobalMap"] = GlobalMapScene;
	}

	static void GlobalMapScene()
	{
		Common("music_map");
		Build.Add<MainCamera>(GameObject.Find("MainCamera"));
		List<InfoLevel> infos = StorageLevels.Instance.levels;
		if (infos.Count == 0) XmlSaver.instance.LoadLevels();

		// The HUDs come first, so their panels have started before the map hides them.
		List<ButtonBase> hud_buttons = new List<ButtonBase>();
		GameObject hud_pc = MapHud("hud_global_map_pc", hud_buttons, out FxPopup fx_collections);
		GameObject hud_mobile = MapHud("hud_global_map_mobile", hud_buttons, out _);

		GameObject root = Build.Obj("GlobalMap");
		GlobalMap map = root.AddComponent<GlobalMap>();
		foreach (ButtonBase b in hud_buttons) b.SetButtonListener(map);
		GameObject content = Build.Obj("scroll_content", root.transform);
		GameObject scaling = Build.Obj("scaling_map", content.transform);
		GameObject levels = Build.Obj("levels", scaling.transform);
		GameObject positions = Build.Obj("positions", scaling.transform);
		// One marker per stored level, zigzagging upward; a pack lock sits below each pack's first room.
		float y = 0f;
		for (int i = 0; i < infos.Count; i++)
		{
			y = 100f + 130f * i;
			Build.Obj("pos_" + i, positions.transform, i % 4 == 1 ? -150f : i % 4 == 3 ? 150f : 0f, y);
			int pack = infos[i].level_pack;
			if (pack > 1 && infos[i - 1].level_pack != pack)
			{
				AreaLock area = Build.Make<AreaLock>("area_lock_" + pack, scaling.transform, 0f, y - 65f);
				area.pack_name = pack.ToString();
				Build.List(map, "area_locks").Add(area);
			}
		}
		ScrollManager scroll = Build.Obj("scroll_manager", root.transform).AddComponent<ScrollManager>();
		Build.Set(scroll, "content", content);
		scroll.max_y = 50f;
		scroll.min_y = -(y - 70f) * 1.5f;
		ScrollElement underground = Build.Obj("scroll_underground", root.transform).AddComponent<ScrollElement>();
		underground.scroll_manager = scroll;
		GameObject treasury = Build.Obj("treasury_attanthion", levels.transform);
		treasury.AddComponent<tk2dSprite>().SetSprite("treasury");
		treasury.SetActive(false);
		Build.Obj("to_be_continued", scaling.transform, 0f, y + 130f);
		Scrollbar bar = Build.Make<Scrollbar>("map_scroll_bar", root.transform, 600f, 0f);
		bar.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(-25f, 0f);
		Build.Buttons(map, "btn_play", "btn_quit");
		// Editor builds (GlobalGame.is_editor) keep this button; it opens the level editor.
		Build.Buttons(map, "btn_ed");
		root.transform.Find("btn_play").localPosition = new Vector3(0f, -300f, 0f);
		root.transform.Find("btn_quit").localPosition = new Vector3(-560f, -300f, 0f);
		foreach (var f in new (string, object)[] { ("levels", levels), ("positions", positions), ("scroll_manager", scroll),
			("treasury_attanthion", treasury), ("scroll_content", content), ("scroll_underground", underground.gameObject),
			("scaling_map", scaling), ("map_scroll_bar", bar), ("btn_play", root.transform.Find("btn_play").gameObject),
			("btn_quit", root.transform.Find("btn_quit").gameObject), ("hud_global_map_pc", hud_pc),
			("hud_global_map_mobile", hud_mobile), ("fx_popup_btn_collection", fx_collections),
			("to_be_continued", scaling.transform.Find("to_be_continued").gameObject),
			("pref_level_room", RoomPrefab()), ("pref_logo", Build.Prefab<DialogLogo>("DialogLogo").gameObject) })
		{
			Build.Set(map, f.Item1, f.Item2);
		}
		Build.Wire(map);
		map.txt_log.gameObject.SetActive(false);

		MapDialogs(infos);
	}

	/// <summary>A room: background, lock, number, three stars that pop in, and the scroll hook.</summary>
	static GameObject RoomPrefab()
	{
		LevelRoom room = Build.Prefab<LevelRoom>("LevelRoom");
		Object.DestroyImmediate(room.transform.Find("listener").gameObject);
		room.gameObject.AddComponent<ScrollElement>();
		room.fon.SetSprite("room");
		room.fon_dark.SetSprite("room_dark");
		room.level_lock.AddComponent<tk2dSprite>().SetSprite("lock");
		GameObject[] stars = { room.star1, room.star2, room.star3 };
		FxShowPopup[] fx = new FxShowPopup[3];
		for (int i = 0; i < 3; i++)
		{
			stars[i].transform.localPosition = new Vector3(30f * i - 30f, -40f, 0f);
			stars[i].AddComponent<tk2dSprite>().SetSprite("star");
			fx[i] = stars[i].AddComponent<FxShowPopup>();
		}
		Build.Set(room, "fx_show_stars", fx);
		return room.gameObject;
	}

	/// <summary>
	/// The map's HUD (built inactive; the map turns on the PC or the mobile one): panels that slide in
	/// with the buttons, the locking buttons, energy and diamonds. Its buttons talk to the map.
	/// </summary>
	static GameObject MapHud(string name, List<ButtonBase> buttons, out FxPopup fx)
	{
		GameObject root = Build.Obj(name);
		HUDGlobalMap hud = Build.Obj("HUDGlobalMap", root.transform).AddComponent<HUDGlobalMap>();
		GameObject panels = Build.Obj("moving_panels", hud.transform, -560f, 300f);
		string[] names = { "btn_hero", "btn_shop", "btn_quests" };
		for (int i = 0; i < names.Length; i++)
		{
			MovingPanel panel = Build.Make<MovingPanel>(names[i], panels.transform, 110f * i, 0f);
			Build.Set(panel, "start_pos", new Vector2(0f, 150f));
			buttons.Add(panel.gameObject.AddComponent<ButtonBase>());
		}
		MovingPanel2 menu = Slide("panel_buttons", hud.transform, 560f, 0f, new Vector2(200f, 0f));
		Transform core = ((GameObject)Build.Get(menu, "core")).transform;
		ButtonLocking[] locks = new ButtonLocking[2];
		names = new[] { "btn_inventory", "btn_collections", "btn_options", "btn_outro", "btn_chits" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject btn = Build.Obj(names[i], core, 0f, 200f - 100f * i);
			if (i < 2) locks[i] = Build.Add<ButtonLocking>(btn);
			buttons.Add(btn.AddComponent<ButtonBase>());
			hud.btn_chits = btn;
		}
		fx = locks[1].gameObject.AddComponent<FxPopup>();
		MovingPanel2 res = Slide("panel_resources", hud.transform, 0f, 320f, new Vector2(0f, 150f));
		core = ((GameObject)Build.Get(res, "core")).transform;
		Energy(Build.Make<EnergyPanel>("EnergyPanel", core, -200f, 0f));
		DiamondsPanel diamonds = Build.Make<DiamondsPanel>("DiamondsPanel", core, 200f, 0f);
		Build.Buttons(diamonds, "btn_add_rubies");
		Build.Obj("btn_add_fon", diamonds.transform);
		Build.Set(hud, "moving_panels_go", panels);
		Build.Set(hud, "moving_panels_2", new[] { menu, res });
		Build.Set(hud, "btns_locks", locks);
		hud.rubies_panel = diamonds.transform;
		Build.Wire(hud);
		((GameObject)Build.Get(hud, "treasury_arrow_up")).SetActive(false);
		((GameObject)Build.Get(hud, "treasury_arrow_down")).SetActive(false);
		root.SetActive(false);
		return root;
	}

	/// <summary>A MovingPanel2: its core slides between the "start" and "finish" children.</summary>
	static MovingPanel2 Slide(string name, Transform parent, float x, float y, Vector2 from)
	{
		MovingPanel2 panel = Build.Make<MovingPanel2>(name, parent, x, y);
		Build.Obj("start", panel.transform, from.x, from.y);
		Build.Obj("finish", panel.transform);
		return panel;
	}

	/// <summary>Five lives, the refill timer and the add button.</summary>
	static EnergyPanel Energy(EnergyPanel panel)
	{
		GameObject timer = (GameObject)Build.Get(panel, "timer_panel");
		timer.transform.localPosition = new Vector3(0f, -40f, 0f);
		((Component)Build.Get(panel, "txt_delay_add_energy")).transform.SetParent(timer.transform, false);
		for (int i = 0; i < 5; i++)
		{
			tk2dSprite life = Build.Make<tk2dSprite>("life_" + (i + 1), panel.transform, 40f * i, 0f);
			life.SetSprite("energy");
			Build.List(panel, "lifes").Add(life);
		}
		Build.Buttons(panel, "btn_add");
		return panel;
	}

	/// <summary>DialogManager with the fade prefab and the map's dialogs.</summary>
	static void MapDialogs(List<InfoLevel> infos)
	{
		DialogManager manager = Build.Make<DialogManager>("DialogManager");
		FadeForDialog fade = Build.Prefab<FadeForDialog>("FadeForDialog");
		fade.mouse_lock.SetActive(false);
		Build.Set(manager, "pref_fade_for_dialog", fade.gameObject);
		IList<GameObject> dialogs = (IList<GameObject>)Build.List(manager, "dialogs_prefabs");

		// The start dialog: title, stars, doors, the energy panel and the level's preview.
		DialogStartLevelOnGlobalMap start = Build.Prefab<DialogStartLevelOnGlobalMap>("DialogStartLevelOnGlobalMap");
		Build.Add<ButtonBase>((GameObject)Build.Get(start, "btn_play"));
		Build.Buttons(start, "btn_close");
		Transform stars = ((GameObject)Build.Get(start, "stars_panel")).transform;
		for (int i = 0; i < 3; i++) Build.List(start, "stars").Add(Build.Obj("star_" + (i + 1), stars, 60f * i - 60f, 0f));
		Build.Set(start, "pref_res_panel", Energy(Build.Prefab<EnergyPanel>("ResPanel")).gameObject);
		PreviewLevel preview = Build.Make<PreviewLevel>("preview", start.transform);
		Build.Set(preview, "floor_poses", new[] { Build.Obj("floor_0", preview.transform, -206f, -214f).transform, Build.Obj("floor_1", preview.transform, -326f, -214f).transform });
		Build.Set(preview, "prefabs", infos.SelectMany(l => l.objects).Select(o => o.object_name).Distinct().Select(n =>
		{
			GameObject p = Host.Prefab(n);
			p.AddComponent<PreviewObject>();
			p.AddComponent<tk2dSprite>().SetSprite(n);
			return p;
		}).ToArray());
		dialogs.Add(start.gameObject);

		EnergyShop(dialogs);

		Confirmation(dialogs);

		dialogs.Add(Build.Prefab<DialogLoading>("DialogLoading").gameObject);
		// The map's Start reports quests reached meanwhile (ten levels completed...) with this one.
		DialogQuestCompleted quest = Build.Prefab<DialogQuestCompleted>("DialogQuestCompleted");
		Build.Buttons(quest, "btn_close");
		dialogs.Add(quest.gameObject);
		OptionsDialogs(dialogs);
		MapBagDialogs(dialogs);
	}
}
