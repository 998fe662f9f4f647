// The level scene (LevelPC and LevelMobile, one builder): the Level with its 6x6 floor, the Hud,
// the dialogs a level shows and every prefab the level code creates by name.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class Scenes
{
	static readonly string[] level_items = { "Boots", "AngryRock", "Torchlight", "ScrollMeteorit", "ScrollPush", "Shield", "Gold", "Hammer", "Key", "PotionLife", "ElixirLife", "ExtraLife", "Diamond",
		// The market's bonuses: used from the inventory they drop on the hero's cell like any item.
		"bonus_extra_coin", "bonus_extra_key", "bonus_extra_scroll_fire", "bonus_extra_life" };
	static readonly string[] level_monsters = { "AngryTree", "Bat", "Skeleton", "Snake", "Spider", "BigSlime", "SmallSlime" };
	static readonly string[] level_others = { "Door", "Wall", "SecretWall", "BrokenWall", "Sentry", "Chest", "Trader", "Price", "DecorTorch" };
	// The remains a monster leaves (Bones has its own class): as InventoryItem leaves all of them
	// out of its pushes, none stops a push.
	static readonly string[] level_remains = { "Blood", "SlimeBlood", "Cinder" };
	// Short effects that remove themselves after a second; markers stay until the level is cleared.
	static readonly string[] level_effects = { "Steps", "FxMove", "FxMoveRed", "FxFlame", "FxSlash", "FxPoison", "FxRespawn", "FxStars", "FxBrokeWallSmoke" };
	static readonly string[] level_markers = { "Image", "TutorialArrow", "sharp_star_2" };

	static partial void AddLevel()
	{
		Host.scenes["LevelPC"] = LevelScene;
		Host.scenes["LevelMobile"] = LevelScene;
	}

	static void LevelScene()
	{
		Common("music_level");
		Build.Add<MainCamera>(Camera.main.gameObject);

		Level level = Build.Make<Level>("Level");
		level.prefabs = new List<GameObject>();
		// Floor cells are named floor_X_Y: X the column from the left, Y the row from the top.
		Transform floor = ((GameObject)Build.Get(level, "floor")).transform;
		for (int y = 0; y < 6; y++)
		{
			for (int x = 0; x < 6; x++)
			{
				Floor f = Build.Make<Floor>("floor_" + x + "_" + y, floor, (x - 2.5f) * 100f, (2.5f - y) * 100f);
				f.x = x;
				f.y = y;
			}
		}
		((Component)Build.Get(level, "circle_fade_on_level")).gameObject.SetActive(false);
		((Component)Build.Get(level, "message_on_level")).transform.localScale = Vector3.zero;
		// The editor's play-test returns to the editor through this button (shown only then).
		Build.Add<ButtonBase>((GameObject)Build.Get(level, "btn_editor"));

		// The treasury panel is a template in the scene; its quit button talks to the level.
		GameObject treasury = Host.Prefab("TreasuryPanel");
		Build.Make<tk2dSprite>("jewel", treasury.transform).SetSprite("jewel_1");
		Build.Obj("btn_quit_treasury", treasury.transform).AddComponent<ButtonBase>().SetButtonListener(level);
		Build.Set(level, "pref_treasury_panel", treasury);

		LevelPrefabs(level.prefabs);

		Hud hud = Build.Make<Hud>("Hud");
		for (int i = 0; i < 3; i++) Build.List(hud, "step_stars").Add(Build.Make<tk2dSprite>("step_star_" + (i + 1), hud.transform, i * 50f).gameObject);
		ResElement res = Build.Prefab<ResElement>("ResElement");
		foreach (string panel in new[] { "hud_res_panel_normal", "hud_res_panel_steam" })
		{
			string[] types = { "Life", "Shield", "Coin" };
			string[] fields = { "res_lifes", "res_shields", "res_coins" };
			for (int i = 0; i < 3; i++)
			{
				object manager = Build.Get(Build.Get(hud, panel), fields[i]);
				Build.Set(manager, "pref_res_manager", res.gameObject);
				Build.Set(manager, "type", types[i]);
			}
		}

		DialogManager dm = Build.Make<DialogManager>("DialogManager");
		FadeForDialog fade = Build.Prefab<FadeForDialog>("FadeForDialog");
		fade.mouse_lock.SetActive(false);
		Build.Set(dm, "pref_fade_for_dialog", fade.gameObject);
		Dialog<DialogLoading>(dm);
		Dialog<DialogUseBonus>(dm);
		Dialog<DialogLevelUp>(dm);
		Dialog<DialogQuestCompleted>(dm, "btn_close");
		// The wiki's play button (shown at a level's start) closes it, which goes on to play.
		Build.Make<ButtonBase>("btn_close", ((GameObject)Build.Get(Dialog<DialogWiki>(dm, "btn_prev", "btn_next", "btn_close"), "btn_play")).transform);
		Dialog<DialogGameOver>(dm, "btn_levels");
		Dialog<DialogSelectTarget>(dm, "btn_close");
		Build.Add<ButtonBase>((GameObject)Build.Get(Dialog<DialogChestReward>(dm), "btn_open"));
		DialogLevelCompleted done = Dialog<DialogLevelCompleted>(dm, "btn_restart", "btn_next_level", "btn_levels");
		foreach (string star in new[] { "star1", "star2", "star3" })
		{
			Build.List(done, "fx_get_stars").Add(Build.Add<FxGetStar>((GameObject)Build.Get(done, star)));
		}
		DialogStartLevel start = Dialog<DialogStartLevel>(dm, "btn_play", "btn_quit");
		for (int i = 0; i < 3; i++) Build.List(start, "stars").Add(Build.Obj("star_" + (i + 1), start.transform));
		BonusStartLevel bonus = Build.Prefab<BonusStartLevel>("BonusStartLevel");
		Build.Buttons(bonus, "btn_use", "btn_add");
		Build.Set(start, "pref_bonus_start_level", bonus.gameObject);
		LevelMenus(level, hud, dm);
	}

	static T Dialog<T>(DialogManager dm, params string[] buttons) where T : DialogBase
	{
		return Dialog<T>((IList<GameObject>)Build.List(dm, "dialogs_prefabs"), buttons);
	}

	static T LevelPrefab<T>(List<GameObject> prefabs, string name) where T : Component
	{
		T c = Build.Prefab<T>(name);
		prefabs.Add(c.gameObject);
		if (c is LevelObject) ((tk2dSprite)Build.Get(c, "sprite")).SetSprite(name);
		else if (c is tk2dSprite s) s.SetSprite(name);
		return c;
	}

	/// <summary>A prefab for every name the level code creates: level objects, effects, helpers.</summary>
	static void LevelPrefabs(List<GameObject> prefabs)
	{
		foreach (string name in level_items) LevelPrefab<Item>(prefabs, name).can_be_pushed = true;
		foreach (string name in level_monsters)
		{
			Monster m = LevelPrefab<Monster>(prefabs, name);
			m.can_be_pushed = m.block_for_pushing = true;
		}
		foreach (string name in level_others) LevelPrefab<LevelObject>(prefabs, name).block_for_pushing = true;
		foreach (string name in level_remains) LevelPrefab<LevelObject>(prefabs, name);
		LevelPrefab<Hero>(prefabs, "Hero");
		LevelPrefab<Jewel>(prefabs, "Jewel").can_be_pushed = true;
		LevelPrefab<Web>(prefabs, "Web");
		LevelPrefab<Stings>(prefabs, "Stings");
		LevelPrefab<Bones>(prefabs, "Bones");
		LevelPrefab<Cross>(prefabs, "Cross");
		LevelPrefab<TutorJewel>(prefabs, "TutorJewel");
		Ladder ladder = LevelPrefab<Ladder>(prefabs, "Ladder");
		ladder.block_for_pushing = true;
		((GameObject)Build.Get(ladder, "door_lock")).AddComponent<tk2dSprite>().SetSprite("lock");
		for (int i = 0; i < 3; i++) Build.List(ladder, "stars_step_left").Add(Build.Obj("star_" + (i + 1), ladder.transform));

		foreach (string name in level_effects) Build.Add<DestroyByTimer>(LevelPrefab<tk2dSprite>(prefabs, name).gameObject);
		foreach (string name in level_markers) LevelPrefab<tk2dSprite>(prefabs, name);
		Build.Add<DestroyByTimer>(LevelPrefab<FxDrop>(prefabs, "FxDropItem").gameObject);
		LevelPrefab<FxPickUpItem>(prefabs, "FxPickUpItem");
		LevelPrefab<HelpNeedHover>(prefabs, "HelpNeedHover");
		LevelPrefab<InventoryItem>(prefabs, "InventoryItem");
		LevelPrefab<ButtonSight>(prefabs, "FxSight");
		ImagesChanger pieces = LevelPrefab<ImagesChanger>(prefabs, "FxWallBroken");
		Build.Add<DestroyByTimer>(pieces.gameObject);
		for (int i = 0; i < 3; i++) Build.List(pieces, "images").Add(Build.Make<tk2dSprite>("piece_" + (i + 1), pieces.transform, i * 20f - 20f));
		// The resource panels of the dialogs; the diamonds count is the text the game-over dialog
		// pulses when diamonds are short.
		foreach (string name in new[] { "ResPanel", "ResPanelDiamondsOnly" })
		{
			DiamondsPanel panel = LevelPrefab<DiamondsPanel>(prefabs, name);
			((Component)Build.Get(panel, "txt_diamonds_count")).name = "txt_energy";
			Build.Add<CameraAnchor>(panel.gameObject);
		}
	}
}
