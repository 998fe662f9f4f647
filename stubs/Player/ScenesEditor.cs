// The host's builders of the level editor (EdManager) and the custom dungeon list (DungManager):
// the editor with its tabs, palette, 6x6 floor, tools and buttons, and the list with its slots.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class Scenes
{
	// The palette, grouped by the tabs: the items, monsters and other objects of EdManager's table.
	static readonly string[][] editor_palette =
	{
		new[] { "Boots", "AngryRock", "Torchlight", "ScrollMeteorit", "ScrollPush", "Shield", "Gold", "Hammer", "Key", "PotionLife", "ElixirLife" },
		new[] { "AngryTree", "Bat", "Skeleton", "Snake", "Spider", "BigSlime", "SmallSlime" },
		new[] { "Hero", "Ladder", "Door", "Wall", "SecretWall", "Stings", "Web", "Sentry", "Chest", "Trader", "Price" },
	};
	static readonly string[] editor_insets = { "inset_items", "inset_monsters", "inset_others" };

	static partial void AddEditor()
	{
		Host.scenes["EdManager"] = EdManagerScene;
		Host.scenes["DungManager"] = DungManagerScene;
	}

	static void EdManagerScene()
	{
		Common("music_menu");
		Build.Add<MainCamera>(Camera.main.gameObject);

		GameObject root = Build.Obj("EdManager");
		EdManager ed = root.AddComponent<EdManager>();
		// The 6x6 floor, its cells named floor_X_Y as in the level.
		GameObject floor = Build.Obj("floor", root.transform);
		for (int y = 0; y < 6; y++)
		{
			for (int x = 0; x < 6; x++)
			{
				Floor f = Build.Make<Floor>("floor_" + x + "_" + y, floor.transform, (x - 2.5f) * 100f, (2.5f - y) * 100f);
				f.x = x;
				f.y = y;
			}
		}
		Build.Set(ed, "floor", floor);

		// The tabs: each holds its palette buttons in its content, which only the selected tab shows.
		for (int i = 0; i < editor_insets.Length; i++)
		{
			GameObject tab = Build.Obj(editor_insets[i], root.transform, -560f, 250f - 80f * i);
			EdInsetButton inset = tab.AddComponent<EdInsetButton>();
			tk2dSprite sprite = tab.AddComponent<tk2dSprite>();
			sprite.SetSprite(editor_insets[i]);
			Build.Set(inset, "sprite", sprite);
			Build.Wire(inset);
			Transform content = ((GameObject)Build.Get(inset, "content")).transform;
			for (int j = 0; j < editor_palette[i].Length; j++)
			{
				string name = editor_palette[i][j];
				GameObject btn = Build.Obj(name, content, 120f + 80f * (j % 2), -60f * (j / 2));
				btn.AddComponent<Image>().sprite = Picture(name);
				Build.List(inset, "btns").Add(Build.Add<EdButton>(btn));
			}
			Build.List(ed, "insets").Add(inset);
		}

		GameObject obj = Host.Prefab("EdObject");
		Build.Set(obj.AddComponent<EdObject>(), "sprite", obj.AddComponent<tk2dSprite>());
		Build.Set(ed, "pref_ed_object", obj);
		tk2dSprite smoke = Build.Prefab<tk2dSprite>("FxSmoke");
		smoke.SetSprite("smoke");
		smoke.gameObject.AddComponent<DestroyByTimer>();
		Build.Set(ed, "fx_smoke", smoke.gameObject);
		GameObject levels = Build.Obj("levels_manager", null, 1500f, 0f);
		Build.Set(ed, "levels_manager", levels);
		Build.Wire(ed);
		foreach (string tool in new[] { "tool_arrow", "tool_create", "tool_delete" }) ((tk2dSprite)Build.Get(ed, tool)).SetSprite(tool);
		GameObject select = (GameObject)Build.Get(ed, "green_select");
		select.AddComponent<tk2dSprite>().SetSprite("green_select");
		select.SetActive(false);

		string[] buttons = { "main_home", "main_delete", "main_play", "main_save", "main_create_walls", "btn_exit" };
		for (int i = 0; i < buttons.Length; i++) Build.Make<ButtonBase>(buttons[i], root.transform, 560f, 250f - 80f * i);
		Build.Obj("btn_edit_level", levels.transform).AddComponent<ButtonBase>().SetButtonListener(ed);

		DialogManager dm = Build.Make<DialogManager>("DialogManager");
		FadeForDialog fade = Build.Prefab<FadeForDialog>("FadeForDialog");
		fade.mouse_lock.SetActive(false);
		Build.Set(dm, "pref_fade_for_dialog", fade.gameObject);
		Dialog<DialogInfo>(dm, "btn_close");
		Dialog<DialogWiki>(dm, "btn_prev", "btn_next", "btn_close");
	}

	static void DungManagerScene()
	{
		Common("music_menu");
		GameObject root = Build.Obj("DungManager");
		DungManager dm = root.AddComponent<DungManager>();
		GameObject content = Build.Obj("dung_scroll_content", root.transform);
		ScrollManager scroll = Build.Obj("scroll_manager", root.transform).AddComponent<ScrollManager>();
		Build.Set(scroll, "content", content);
		Build.Set(dm, "scroll_manager", scroll);
		Build.Set(dm, "dung_scroll_content", content);

		// The slot: the whole slot selects and scrolls; its core (name, check) shows for a level,
		// btn_add for the add slot, btn_edit once selected.
		GameObject go = Host.Prefab("DungLevelSlot");
		DungLevelSlot slot = go.AddComponent<DungLevelSlot>();
		slot.scroll_element = go.AddComponent<ScrollElement>();
		GameObject core = Build.Obj("core", go.transform);
		Build.Set(slot, "core", core);
		Build.Set(slot, "img_check", Build.Make<tk2dSprite>("img_check", core.transform, -200f, 0f));
		((tk2dSprite)Build.Get(slot, "img_check")).SetSprite("check");
		Build.Set(slot, "txt_name", Build.Make<tk2dTextMesh>("txt_name", core.transform));
		Build.Wire(slot);
		Build.Add<ButtonBase>((GameObject)Build.Get(slot, "btn_add"));
		Build.Add<ButtonBase>((GameObject)Build.Get(slot, "btn_edit")).transform.localPosition = new Vector3(200f, 0f, 0f);
		Build.Set(dm, "pref_dung_level_slot", go);
		Build.Wire(dm);
		Build.Buttons(dm, "del");
	}
}
