/*
 * Builds and runs the level map scene. Start adapts the walls, scale and buttons to PC or mobile
 * and turns the scene's marker children into the static poses list. Init then places one LevelRoom
 * per pose and level from the saved stars and scrolls to the current level. When
 * level_completed_num is set, CreateLevelRooms starts a timed Invoke chain: ShowLevelCompeted
 * animates the stars, ShowUnlockCurrentLevel opens the next room, UnlockLevelCompleted clears the
 * index and ShowDialogStartLevel may offer the next level. Update keeps the scrollbar in step with
 * the content, times the daily reward and tutorial dialogs, and toggles the collection button
 * effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class GlobalMap : ButtonListener {
	/// <summary>
	/// Instance is set in Awake so other scripts can reach the one map in the scene.
	/// </summary>
	static public GlobalMap Instance = null;
	
	[SerializeField]
	private GameObject levels;
	[SerializeField]
	private GameObject positions;
	[SerializeField]
	private GameObject pref_level_room;
	[SerializeField]
	private GameObject pref_logo;
	[SerializeField]
	private List<AreaLock> area_locks = new List<AreaLock>();
	/// <summary>
	/// Rooms are kept in level order, so rooms[i] is level i; CreateLevelRooms fills the list and
	/// only ClearLevelRooms destroys its entries.
	/// </summary>
	private List<LevelRoom> rooms = new List<LevelRoom>();
	[SerializeField]
	private ScrollManager scroll_manager;
	[SerializeField]
	private GameObject treasury_attanthion;
	[SerializeField]
	private GameObject scroll_content;
	[SerializeField]
	private GameObject scroll_underground;
	[SerializeField]
	private GameObject to_be_continued;
	[SerializeField]
	private FxPopup fx_popup_btn_collection;

	[SerializeField]
	private GameObject wall_left;
	[SerializeField]
	private GameObject wall_right;
	[SerializeField]
	private GameObject right_normal;
	[SerializeField]
	private GameObject right_steam;
	[SerializeField]
	private GameObject left_normal;
	[SerializeField]
	private GameObject left_steam;

	[SerializeField]
	private GameObject scaling_map;

	[SerializeField]
	tk2dTextMesh txt_demo;

	[SerializeField]
	private GameObject btn_quit;
	[SerializeField]
	private GameObject btn_play;

	[SerializeField]
	private Scrollbar map_scroll_bar;

	[SerializeField]
	GameObject hud_global_map_pc;
	[SerializeField]
	GameObject hud_global_map_mobile;

	[HideInInspector]
	public bool is_can_show_daily_reward;

	/// <summary>
	/// Static, so the daily reward is offered at most once per run, even when the map scene loads
	/// again.
	/// </summary>
	static public bool is_showed_daily_reward = false;

	/// <summary>
	/// Static; it is true only until the first Init shows the logo, so later map loads show the HUD
	/// panels right away.
	/// </summary>
	static public bool need_show_logo = true;
	/// <summary>
	/// Holds a tutorial id to show; Update shows it after one second and then clears it.
	/// </summary>
	static public string show_tutor_type = string.Empty;
	float tut_timer = 0;
	static public float music_place_time = 0;
	
	// Table the level to be immediately shown (if level_completed_num != -1)
	// If level_completed_num >= 0, a level is specified, is defined on a map as completed here, and then opened next after it
	static public int level_completed_num = -1;
	
	float show_daily_reward_timer = 0;
	float show_daily_reward_time = 1;

	/// <summary>
	/// The level the map scrolls to and the Play button starts; CreateLevelRooms clamps it to the
	/// last playable level.
	/// </summary>
	int current_uncompleted_level_num;

	public string log = string.Empty;
	public tk2dTextMesh txt_log;
	string steam_test_on = string.Empty;

	static public string need_show_dialog_quest_completed_id = string.Empty;
	
	bool have_matched_collection = false;

	static Dictionary<string,int> cg = null;

	/// <summary>
	/// Static local positions read from the positions markers; their count caps how many rooms are
	/// built.
	/// </summary>
	static List<Vector3> poses = new List<Vector3>();
	
	void Awake() {
		Instance = this;
		hud_global_map_pc.SetActive(GlobalGame.is_pc);
		hud_global_map_mobile.SetActive(GlobalGame.is_mobile);
	}
	
	// Use this for initialization
	void Start() {
		// Only for starting the game from this location (for corrrect scaling of hud)
		HUDGlobalMap.instance.FastHideMovingPanels();

		if (GlobalGame.is_pc) {
			Camera cam = MainCamera.Instance;
			// Screen points 20 pixels past each side are converted to world x, so the walls sit
			// just outside the view.
			Vector3 left_edge = cam.ScreenToWorldPoint(new Vector3(-20, 0));
			Vector3 right_edge = cam.ScreenToWorldPoint(new Vector3(Screen.width+20, 0));
			
			Vector3 pos = wall_left.transform.position;
			pos.x = left_edge.x;
			wall_left.transform.position = pos;
			
			pos = wall_right.transform.position;
			pos.x = right_edge.x;
			wall_right.transform.position = pos;
			
			scaling_map.transform.localScale = Vector3.one*1.5f;
			
			left_normal.SetActive(false);
			right_normal.SetActive(false);
			left_steam.SetActive(true);
			right_steam.SetActive(true);
			
			btn_quit.SetActive(true);
			btn_play.SetActive(true);
			// The achievement quests are checked only on PC.
			CheckAchievments();
		} else {
			left_normal.SetActive(true);
			right_normal.SetActive(true);
			left_steam.SetActive(false);
			right_steam.SetActive(false);
			
			btn_quit.SetActive(false);
			btn_play.SetActive(false);
		}
		if (!GlobalGame.is_editor) {
			GameObject go_ed = GameObject.Find ("btn_ed");
			if (go_ed)
				go_ed.SetActive(false);
		}
		
		XmlSaver.instance.LoadLevels ();
		
		// The list is refilled from the marker children, which are destroyed after they are read,
		// so this must run before Init builds the rooms.
		poses.Clear();
		if (poses.Count <= 0) {
			for (int i = 0; i < positions.transform.childCount; ++i) {
				GameObject marker = positions.transform.GetChild(i).gameObject;
				poses.Add(marker.transform.localPosition);
				Destroy(marker);
			}
		}

		if (GlobalGame.is_demo) {
			txt_demo.text = "Demo is finished";
		}
		
		HUDGlobalMap.instance.btn_chits.SetActive (GlobalGame.is_test);
		
		Init ();
	}
	
	// Инициализация под сенсорные устройства
	public void InitMobileStuff() {
	}

	// Основное заполнение глобальной карты
	public void Init() {
		
		if (!UnityEngine.Application.isEditor) {
			InitMobileStuff();
		}
		
		Variables vars = Saver.Instance.vars;

		InitPackLocks ();
		
		// The logo is created only on the first load, and the panels are left hidden; on later
		// loads they are hidden and shown again at once.
		if (need_show_logo) {
			GameObject.Instantiate(pref_logo, new Vector3(0, 0, -500), Quaternion.identity);
			
			need_show_logo = false;
			
			FastHideMovingPanels();
		} else {
			FastHideMovingPanels ();
			ShowMovingPanels();
		}
		
		// This is true when every stored level has at least one star, and also when the list is
		// empty.
		bool can_to_be_continued = true;
		for (int i = 0; i < vars.levels_stars.Count; ++i) {
			if (vars.levels_stars[i] <= 0) {
				can_to_be_continued = false;
				break;
			}
		}
		to_be_continued.SetActive(can_to_be_continued);
		
		// Rooms are rebuilt from scratch each time, because CreateLevelRooms only builds when the
		// list is empty.
		ClearLevelRooms();
		CreateLevelRooms ();
		
		// The treasury marker is placed only after the rooms exist, because it reads their
		// positions.
		if (GlobalGame.open_treasury_on_global_map && vars.treasury_levels_completed >= Info.treasury_need_levels) {
			OpenTreasuryLevel ();
		}
		
		// The pending quest id is consumed, so its dialog appears only once.
		if (need_show_dialog_quest_completed_id != string.Empty) {
			QuestCompleted (need_show_dialog_quest_completed_id);
			need_show_dialog_quest_completed_id = string.Empty;
		}
		
	}

	// Только для прыгающего старта, для правильного маштабирования hud
	public void FastHideMovingPanels() {
		HUDGlobalMap.instance.FastHideMovingPanels ();

		// The scrollbar is pushed to x = 100 here, and ShowMovingPanels brings it back to x = -25.
		RectTransform rt = map_scroll_bar.GetComponent<RectTransform>();
		rt.anchoredPosition = new Vector2(100, rt.anchoredPosition.y);
	}
	
	public void ShowMovingPanels() {
		HUDGlobalMap.instance.ShowMovingPanels ();
		
		RectTransform rt = map_scroll_bar.GetComponent<RectTransform>();
		rt.anchoredPosition = new Vector2(-25, rt.anchoredPosition.y);
	}

	public GameObject GetTreasuryAttanthion() {
		return treasury_attanthion;		
	}
	
	public void QuestCompleted(string id) {
		if (id == string.Empty) return;
		
		DialogQuestCompleted dialogQuestCompleted = DialogManager.Instance.ShowDialog<DialogQuestCompleted>("DialogQuestCompleted");
		if (dialogQuestCompleted) dialogQuestCompleted.Set(id);

	}

	void ShowDailyReward() {
		if (GlobalGame.buying_rubies == false) {
			return;
		}

		Variables vars = Saver.Instance.vars;
		
		
		// On the first eligible call in a run, today is compared with the stored day, and the
		// dialog opens only on a new day.
		if (!is_showed_daily_reward && vars.showing_daily_bonus) {
			is_showed_daily_reward = true;
			int day = Variables.GetCurrentDay ();
			int last_day = vars.reward_last_day;
			if (day != last_day) {
				// A visit on the next day advances the combo and wraps it after 4, so a combo of 4
				// becomes 5 and then 0; a longer gap resets it to 0.
				if (day == last_day + 1) {
					++vars.reward_days_combo;
					if (vars.reward_days_combo > 4) {
						vars.reward_days_combo = 0;
					}
					vars.reward_last_day = day;
					DialogManager.Instance.ShowDialog("DialogDailyReward");
				} else {
					vars.reward_days_combo = 0;
					vars.reward_last_day = day;
					DialogManager.Instance.ShowDialog("DialogDailyReward");
				}
			}
		} else {
			// Otherwise the save flag is switched on, so a later call can show the reward.
			vars.showing_daily_bonus = true;
		}
	}

	public void InitPackLocks() {
		foreach (AreaLock lock_it in area_locks) {
			lock_it.Init();
		}
	}
	
	public void ClearLevelRooms() {
		for (int i = 0; i < rooms.Count; ++i) {
			Destroy(rooms[i].gameObject);
		}
		rooms.Clear();
	}

	public void CreateLevelRooms() {
		Variables vars = Saver.Instance.vars;
		
		// Reset first, so a call with rooms already built scrolls to level 0 unless
		// level_completed_num is set.
		current_uncompleted_level_num = 0;
		if (rooms.Count <= 0) {
			int last_playable_level_num = Level.GetLastPlayableLevelNum ();
			int last_completed_level_num = Level.GetLastCompletedLevelNum ();
			
			current_uncompleted_level_num = Level.GetFirstUncompletedLevelNum ();
			// Example: if the first uncompleted level is 12 and the last playable level is 9, the
			// current level becomes 9.
			if (current_uncompleted_level_num > last_playable_level_num) {
				current_uncompleted_level_num = last_playable_level_num;
			}
			
			// A completed index more than one behind the current level is dropped, so no animation
			// runs for it.
			if (level_completed_num != -1 && level_completed_num < current_uncompleted_level_num-1) {
				level_completed_num = -1;
			}

			int cnt = StorageLevels.Instance.levels.Count;
			
			// Builds min(poses.Count, level count) rooms, each at its marker position under the
			// levels object.
			for (int i = 0; i < poses.Count && i < cnt; ++i) {
				GameObject lvl = (GameObject)GameObject.Instantiate (pref_level_room, levels.transform.position+poses[i], Quaternion.identity);
				if (lvl == null) {
					continue;
				}

				lvl.transform.SetParent (levels.transform);
				lvl.transform.localPosition = poses[i];
				LevelRoom lvl_room = lvl.GetComponent<LevelRoom> ();
				
				// Each room scrolls with the shared scroll manager.
				ScrollElement scrollel = lvl_room.GetComponent<ScrollElement>();
				if (scrollel) {
					scrollel.scroll_manager = scroll_manager;
				}
				
				lvl_room.SetLevelNum(i);
				
				int pack = StorageLevels.Instance.levels[i].level_pack;

				// Levels past the end of the saved star list count as zero stars.
				int stars = 0;
				if (i < vars.levels_stars.Count) {
					stars = vars.levels_stars[i];
				}

				// The test unlock flag draws every room as completed with its stars.
				if (!vars.test_is_unlock_levels) {
					if (stars > 0) {
						// The just-completed level is drawn with false and left unclickable;
						// ShowLevelCompeted adds its stars later, and UnlockLevelCompleted turns
						// clicks back on.
						if (i == level_completed_num) {
							lvl_room.SetCompleted(stars, false);
							lvl_room.is_clickable = false;
						} else {
							lvl_room.SetCompleted (stars, true);
						}
					} else {
						// Levels not allowed at the player's exp level stay locked, even when they
						// are the current one.
						if (!Level.IsCanPlayLevelAtExpLevel(i)) {
							lvl_room.SetLocked ();
						} else if(i == current_uncompleted_level_num) {
							// While a completion animation is pending, the next level stays locked
							// until ShowUnlockCurrentLevel opens it.
							if (level_completed_num == -1)
								lvl_room.SetCurrent();
							else
								lvl_room.SetLocked();
							
							current_uncompleted_level_num = i;
						} else {
							lvl_room.SetLocked ();
						}
					}
				} else {
					lvl_room.SetCompleted (stars, true);
				}

				rooms.Add (lvl_room);
			}
		}
		
		
		// Scrolls to the just-completed level if there is one, otherwise to the current level.
		int pos_index = level_completed_num;
		if (pos_index == -1) pos_index = current_uncompleted_level_num;
		
		// GetLevelRoomYByNum negates the room's local y. Example: y = 400 gives -400 + 70 = -330,
		// which is kept; y = -20 gives 90, which is clamped to -50. On PC, -330 becomes -495, and
		// levels 0 and 1 always use 50.
		float new_pos = GetLevelRoomYByNum(pos_index)+70;
		if (new_pos > -50) new_pos = -50;
		
		if (GlobalGame.is_pc) {
			new_pos *= 1.5f;
			if (pos_index <= 1) new_pos = 50;
		}
		
		if (!GlobalGame.is_pc) scroll_manager.min_y = -12363;
				
		scroll_manager.SetContentPos(new_pos);
		
		// The update is forced, because the scroll manager is not scrolling yet.
		UpdateMapScrollbar(true);
		
		if (level_completed_num >= 0) {
			// Starts the timed animation chain.
			Invoke("ShowLevelCompeted", 0.5f); 	
		}
	}

	void ShowLevelCompeted() {
		// Returns when the completed index has no built room.
		if (level_completed_num >= rooms.Count) return;
		
		rooms[level_completed_num].SetStarsWithEffect(Saver.Instance.vars.levels_stars[level_completed_num]);
		
		int next_level_num = level_completed_num+1;
		
		// Clicks come back on the completed room after the unlock, or at the same time when no
		// room unlocks.
		Invoke("UnlockLevelCompleted", 2.5f);
		
		// The next room gets the unlock animation 1.5 seconds later only if it is in the saved
		// star list and has no stars yet; the map scrolls to it in either case while it is playable.
		if (Level.IsCanPlayLevelAtExpLevel(next_level_num) && next_level_num < rooms.Count) {
			if (next_level_num < Saver.Instance.vars.levels_stars.Count && Saver.Instance.vars.levels_stars[next_level_num] <= 0) {
				Invoke("ShowUnlockCurrentLevel", 1.5f);
			}
			float new_value = GetLevelRoomYByNum(level_completed_num+1)+70;
			if (new_value > -50) new_value = -50;

			if (GlobalGame.is_pc) {
				new_value *= 1.5f;
			}
			
			scroll_manager.MoveTo(new_value);		
		}
	}
	
	void ShowUnlockCurrentLevel() {
		// Reads level_completed_num before UnlockLevelCompleted clears it one second later.
		int level_num = level_completed_num+1;
		
		// Any of these checks can stop the unlock, for example when the completed level was the
		// last room.
		if (level_num >= rooms.Count) return;
		if (level_num >= Saver.Instance.vars.levels_stars.Count) return;
		if (!Level.IsCanPlayLevelAtExpLevel(level_num)) return;
		
		LevelRoom room = rooms[level_num];
		room.SetUnlockedCurrentLevel();
		SoundManager.Instance.PlaySound("Door");
		SoundManager.Instance.PlaySound("Beads");
		
		// After two seconds, ShowDialogStartLevel may offer the level that the Play button would
		// start.
		if (GlobalGame.show_dialog_start_level_in_global_map) {
			Invoke("ShowDialogStartLevel", 2f); 
		}
	}
	
	void UnlockLevelCompleted() {
		// Turns clicks back on for the completed room and clears the index, so later Init calls
		// run no animation.
		if (level_completed_num >= 0 && level_completed_num < rooms.Count) {
			LevelRoom lvl_room = rooms[level_completed_num];
			if (lvl_room) {
				lvl_room.is_clickable = true;
			}
			
			level_completed_num = -1;
		}
	}
	
	void ShowDialogStartLevel() {
		Variables vars = Saver.Instance.vars;
		
		DialogStartLevelOnGlobalMap dialog = DialogManager.Instance.ShowDialog<DialogStartLevelOnGlobalMap>("DialogStartLevelOnGlobalMap");
		
		int level_num = current_uncompleted_level_num;
		// The dialog is filled only when the current level lies inside the saved star list.
		if (dialog && level_num >= 0 && level_num < vars.levels_stars.Count) {
			dialog.Set(level_num);
		}	
	}
	
	/// <summary>
	/// Returns the negated local y of a room, or 0 for an index with no room, such as -1.
	/// </summary>
	float GetLevelRoomYByNum(int level_num) {
		if (level_num >= 0 && level_num < rooms.Count) {
			LevelRoom lvl = rooms[level_num];
			return -lvl.transform.localPosition.y;
		}
		
		return 0;
	}

	public override void ButtonPressByName(string btn_name)
	{
		// The base handling runs first for every button.
		base.ButtonPressByName (btn_name);

		Variables vars = Saver.Instance.vars;
		
		switch (btn_name)
		{
		case "btn_back":
			DialogLoading.ShowScreen("ScreenMainMenu");
			
			break;
		case "btn_inventory":
			// Inventory, quests and collections open only once their feature flag is set, and
			// collections depend on have_shop.
			if (vars.have_inventory) {
				DialogManager.Instance.ShowDialog("DialogHero");
			}
			break;
		case "btn_shop":
			DialogManager.Instance.ShowDialog("DialogShop");
			break;
		case "btn_chits":
			DialogManager.Instance.ShowDialog("DialogChits");
			break;
		case "btn_quests":
			if (vars.have_quests)
				DialogManager.Instance.ShowDialog("DialogQuests");
			break;
		case "btn_options":
			DialogManager.Instance.ShowDialog("DialogOptions");
			break;
		case "btn_collections":
			if (vars.have_shop) {
				DialogManager.Instance.ShowDialog("DialogCollections");
			}
			break;

		case "btn_ed":
			SceneTools.Instance.LoadScene("EdManager");
			break;

		case "btn_quit":
			Quit();
			
			break;
		case "btn_play":
			Play();
			
			break;
		case "btn_cm":
			UnityEngine.Application.OpenURL("http://games.example/other-games/");
			break;
		case "btn_outro":
			ComicsManager.is_intro = false;
			ComicsManager.is_outro = true;
			SceneTools.Instance.LoadScene("Comics");
			break;
		}
	}

	void Quit() {
		DialogConfirmation dialog = DialogManager.Instance.ShowDialog<DialogConfirmation>("DialogConfirmation");
		if (dialog) {			
			// Each colour stays white if its hex string fails to parse; the pair goes to the
			// dialog's buttons in this order.
			Color col_grn = Color.white;
			ColorUtility.TryParseHtmlString ("#08FF00FF", out col_grn);

			Color col_red = Color.white;
			ColorUtility.TryParseHtmlString ("#FF1600FF", out col_red);

			Color[] colors = { col_grn, col_red };
			
			dialog.SetButtonColors(colors);
			// The static type tells the confirmation dialog which action to run.
			DialogConfirmation.type = "conf_quit_from_game";
		}	
	}
	
	void Play() {
		// Starts the current level only when the exp level allows it.
		if (current_uncompleted_level_num != -1 && Level.IsCanPlayLevelAtExpLevel(current_uncompleted_level_num)) {
			DialogLoading.PlayLevel(current_uncompleted_level_num);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The scrollbar is hidden whenever any dialog is open.
		map_scroll_bar.gameObject.SetActive(!DialogManager.Instance.IsShowingDialog());
		
		UpdateMapScrollbar();
		
		if (GlobalGame.is_pc) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				// Escape opens one quit confirmation, and a second press while it is showing does
				// nothing.
				if (!DialogManager.Instance.FindShowingDialog("DialogConfirmation")) {
					Quit();
				}
			}
		}
		
		// Each room gets UpdateMe from here every frame.
		foreach (LevelRoom room in rooms) {
			room.UpdateMe();
		}
		
		
		if (GlobalGame.is_test) {
			UpdateTest();
		}
		
		// The daily reward waits until the timer passes show_daily_reward_time, then runs once and
		// is disabled.
		if (is_can_show_daily_reward) {
			show_daily_reward_timer += Time.deltaTime;
			
			if (show_daily_reward_timer > show_daily_reward_time) {
				ShowDailyReward();
				
				show_daily_reward_time = 0;
				is_can_show_daily_reward = false;
			}
		}

		// A requested tutorial opens once tut_timer reaches one second.
		if (show_tutor_type != string.Empty) {
			tut_timer += Time.deltaTime;

			if (tut_timer >= 1.0f) {
				ShowDialogTutotialHelp(show_tutor_type);
				show_tutor_type = string.Empty;
				tut_timer = 0;
			}
		}
		
		// View an icon of a button of collections
		bool has_matched_collection = false;
		// A collection is buyable when the bag holds at least the required count of every price
		// id; for example, needing 3 of an item and holding 2 fails. One buyable collection is
		// enough.
		List<InfoCollection> colls = Saver.Instance.vars.collections;
		for (int i = 0; i < colls.Count; ++i) {
			bool is_can_buy = true;
			for (int n=0; n<colls[i].prices_ids.Count; ++n) {
				int bag_count = Saver.Instance.vars.GetBadItemCount(colls[i].prices_ids[n]);
				int item_cnt = colls[i].prices_counts[n];
				if (bag_count < item_cnt) { 
					is_can_buy = false;
					break;
				}
			}
			
			if (is_can_buy) {
				has_matched_collection = true;
				break;
			}
		}
		// The effect is started or stopped only when the state changes, not on every frame.
		if (this.have_matched_collection != has_matched_collection) {
			this.have_matched_collection = has_matched_collection;
			if (this.have_matched_collection) {
				fx_popup_btn_collection.Play();
			} else {
				fx_popup_btn_collection.Stop();
			}
		}
		// END View an icon of a button of collections
	}
	
	void ShowDialogTutotialHelp(string tutor_type) {
		// The dialog is fetched as DialogBase and is only set up when it carries
		// DialogTutorialHelp.
		DialogBase db = DialogManager.Instance.ShowDialog("DialogTutorialHelp", false);
		DialogTutorialHelp dlg = null;
		if (db) dlg = db.GetComponent<DialogTutorialHelp>();
		if (dlg) {
			dlg.Set(tutor_type);
		}
	} 
	
	public void OpenTreasuryLevel() {
		Variables vars = Saver.Instance.vars;
		List<int> treasury_candidates = new List<int>();
		List<InfoLevel> stored_levels = StorageLevels.Instance.levels;
		// Collects levels from index 10 upward that have no level_help text, and stops at the
		// first level without stars.
		for (int i = 10; i < vars.levels_stars.Count && i < stored_levels.Count; ++i) {
			if (vars.levels_stars[i] <= 0) {
				break;
			}
			if (stored_levels[i].level_help == string.Empty) {
				treasury_candidates.Add(i);
			}
		}
		
		int treasury_level_num = -1;
		if (treasury_candidates.Count > 0) {
			// Random.Range with int arguments excludes the upper bound, so any of the collected
			// levels can be picked.
			treasury_level_num = treasury_candidates[UnityEngine.Random.Range(0, treasury_candidates.Count)];
		}
		
		
		if (treasury_level_num >= 0 && treasury_level_num < rooms.Count) {
			// The marker goes 5 units nearer on z than the room, and the chosen level is saved;
			// when there is no candidate, nothing changes.
			Vector3 new_pos = rooms[treasury_level_num].transform.position;
			new_pos.z -= 5;
			treasury_attanthion.transform.position = new_pos;
			treasury_attanthion.SetActive(true);
			
			vars.treasury_level_num = treasury_level_num;
		}	
	}

	public bool CheckUnlockPack(int pack) {
		int exp_level = Saver.Instance.vars.GetExpLevel();
		// Returns true when the exp level reaches the level the pack requires.
		if (exp_level >= Info.GetNeedExpLevelForPack(pack)) {
			return true;
		}
		
		return false;
	}
	
	void CheckAchievments()
	{
		List<string> ids = new List<string> 
		{
			Info.quest_to_complete_10_levels,
			Info.quest_to_complete_50_levels,
			Info.quest_to_complete_100_levels,
			Info.quest_to_get_10_exp_level,
			Info.quest_to_get_20_exp_level,
			Info.quest_to_get_30_exp_level,
		};

		Variables vars = Saver.Instance.vars;

		foreach (string id in ids)
		{
			// Passes zero for each listed quest id.
			vars.QuestAddCount(id, 0);
		}
	}
	
	void UpdateTest() {
		
		Variables vars = Saver.Instance.vars;
		
		// These test keys run only when GlobalGame.is_test is set.
		if (Input.GetKeyDown (KeyCode.R)) {
			ShowDialogTutotialHelp ("tutor_inventory");
		}
		if (Input.GetKeyDown (KeyCode.T)) {
			ShowDialogTutotialHelp ("tutor_collections");
		}
		if (Input.GetKeyDown (KeyCode.Y)) {
			ShowDialogTutotialHelp ("tutor_quests");
		}
		// Tab shows the treasury tutorial here and, unless U is also pressed, the daily reward
		// dialog further down.
		if (Input.GetKeyDown (KeyCode.Tab)) {
			ShowDialogTutotialHelp("tutor_treasury");
		}
		if (Input.GetKeyDown(KeyCode.S)) {
			Application.OpenURL("http://google.com");
		}
		if (Input.GetKeyDown(KeyCode.RightArrow)) {
			vars.ChangeEnergy (1);
		}
		if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			vars.ChangeEnergy (-1);
		}
		if (Input.GetKeyDown(KeyCode.UpArrow)) {
			vars.ChangeBagItem ("bag_item_food_3", 1);
			if (DialogHero.Instance) {
				DialogHero.Instance.InitSlots();
			}
		}
		if (Input.GetKeyDown(KeyCode.DownArrow)) {
			vars.ChangeBagItem ("bag_item_food_2", 1);
		}
		if (Input.GetKeyDown(KeyCode.L)) {
			txt_log.gameObject.SetActive(!txt_log.gameObject.activeSelf);
		}
		// U turns on every feature flag and bonus and shows the HUD panels.
		if (Input.GetKeyDown(KeyCode.U)) {
			vars.have_inventory = true;
			vars.have_shop = true;
			vars.have_quests = true;
			vars.have_jewels = true;
			vars.have_treasury = true;

			vars.have_bonus_extra_coin = true;
			vars.have_bonus_extra_scroll_fire = true;
			vars.have_bonus_extra_key = true;
			vars.have_bonus_extra_steps = true;
			vars.have_bonus_extra_life = true;
			
			HUDGlobalMap.instance.ShowMovingPanels();
		} else if (Input.GetKeyDown(KeyCode.Tab)) {
			DialogManager.Instance.ShowDialog("DialogDailyReward");
		}
		
		// Gives 1, 2 or 3 stars to the first level with zero stars, recomputes exp, then rebuilds
		// the rooms and the pack locks.
		if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Alpha3)) {
			int found_level_num = -1;
			for (int i = 0; i < vars.levels_stars.Count; ++i) {
				if (vars.levels_stars[i] == 0) {
					found_level_num = i;
					break;
				}
			}
			
			if (found_level_num >= 0) {
				
				int st = 0;
				if (Input.GetKeyDown(KeyCode.Alpha1)) st = 1;
				if (Input.GetKeyDown(KeyCode.Alpha2)) st = 2;
				if (Input.GetKeyDown(KeyCode.Alpha3)) st = 3;
				
				vars.levels_stars[found_level_num] = st;
				vars.exp = vars.GetExp();
				vars.exp_level = vars.GetExpLevel();
				
				ClearLevelRooms();
				CreateLevelRooms();
				
				InitPackLocks();
			}
			
			
		}
		else if (Input.GetKeyDown(KeyCode.Alpha0)) {
			// Alpha0 clears the stars of the level just before the first zero-star level. Exp
			// becomes the star count times 10, split by max_exp: 25 stars give 250, which with
			// max_exp 100 is exp level 2 with 50 exp.
			int found_level_num = -1;
			for (int i = 0; i < vars.levels_stars.Count; ++i) {
				if (vars.levels_stars[i] == 0) {
					found_level_num = i;
					break;
				}
			}
			
			if (found_level_num > 0) {
				found_level_num--;
				
				if (found_level_num >= 0 && found_level_num < vars.levels_stars.Count) {
					int st = vars.levels_stars[found_level_num];
					vars.levels_stars[found_level_num] = 0;
					vars.exp = vars.GetStarsCount()*Info.exp_at_one_star_after_compelet_level;
					vars.exp_level = vars.exp/vars.max_exp;
					vars.exp = vars.exp%vars.max_exp;
					
					ClearLevelRooms();
					CreateLevelRooms();
					
					InitPackLocks();
				}
			}
		}
	}

	void UpdateMapScrollbar() {
		UpdateMapScrollbar(false);
	}

	void UpdateMapScrollbar(bool force) {
		// Without force, it only updates while the content is scrolling.
		if (!scroll_manager.is_scrolling && !force) return;
		
		// Maps the content y to 0..1 between max_y and max_y + min_y. Example: with max_y 0 and
		// min_y -1000, a y of -500 gives 0.5.
		map_scroll_bar.value = (scroll_content.transform.position.y-scroll_manager.max_y)/scroll_manager.min_y;
	}
	
	public void ChangeMapScrollbar() {
		Vector3 new_pos = scroll_content.transform.position;
		// This is the inverse of UpdateMapScrollbar: with max_y 0 and min_y -1000, a value of 0.5
		// puts the content at y = -500.
		new_pos.y = scroll_manager.max_y + map_scroll_bar.value * scroll_manager.min_y;
		scroll_content.transform.position = new_pos;
	}
	
	public void SetShowingMapScrollbar() {
	}
}
