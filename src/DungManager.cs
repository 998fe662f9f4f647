/*
 * Keeps the dungeon-level list UI in step with the saved dungeon levels. Start creates one slot
 * per saved level plus a final add slot. Adding, deleting and selecting go through the static
 * instance, and each layout change recomputes slot targets 130 units apart and saves. The file
 * also declares cl, which holds a random id and logs it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungManager : ButtonListener {

	[SerializeField] private GameObject pref_dung_level_slot; 
	[SerializeField] private GameObject slots_panel;
	[SerializeField] private ScrollManager scroll_manager;
	[SerializeField] private GameObject dung_scroll_content;
	[SerializeField] private GameObject raid_scroll_content;

	private List<DungLevelSlot> slots = new List<DungLevelSlot>();

	public static DungManager instance = null;

	List<cl> cls = new List<cl>();

	private void Awake() {
		instance = this;

		// Creates ten cl objects and logs each random id.
		for(int i=0; i<10; i++) {
			cls.Add(new cl());
		}

		cls.ForEach(x=>{
			x.PrintId();
		});
	}

	private void Start () {
		Saver.Instance.Load();
		Variables vars = Saver.Instance.vars;
		foreach(InfoDungLevel level in vars.dung_levels) {
			CreateDungLevelSlot(level);
		}
		CreateDungLevelSlot(null);
	}

	/// <summary>
	/// The new slot is appended to the end of the list, then swapped with the add slot before it,
	/// so the add slot stays last.
	/// </summary>
	public void AddDungLevel() {
		Variables vars = Saver.Instance.vars;
		InfoDungLevel new_level = new InfoDungLevel();
		vars.dung_levels.Add(new_level);
		CreateDungLevelSlot(new_level);
		// Example: [A, add] becomes [A, add, N] after the create call, and this swap then turns it
		// into [A, N, add].
		slots.Reverse(slots.Count - 2, 2);
		UpdateMoveTargetsSlots();
		Saver.Instance.Save();
	}

	public void DeleteSelectedDungLevel() {
		Variables vars = Saver.Instance.vars;
		foreach(DungLevelSlot slot in slots) {
			if(slot.selected && !slot.add_slot) {
				vars.dung_levels.Remove(slot.level);
				slots.Remove(slot);
				Destroy(slot.gameObject);
				// Leaving the loop at once is required because the list was just changed during
				// its own foreach.
				break;
			}
		}
		UpdateMoveTargetsSlots();
	}

	private void CreateDungLevelSlot(InfoDungLevel level) {
		// The slot spawns at its final row, so it does not slide in from elsewhere.
		Vector3 pos = new Vector3(0f, -(float)slots.Count*130, 0f);

		GameObject new_go = Instantiate(pref_dung_level_slot, pos, Quaternion.identity) as GameObject;
		DungLevelSlot new_slot = null;
		if(new_go) {
			new_slot = new_go.GetComponent<DungLevelSlot>();
		}

		if(new_slot) {
			new_slot.transform.SetParent(dung_scroll_content.transform);
			new_slot.transform.localPosition = pos;
			new_slot.scroll_element.scroll_manager = scroll_manager;

			if(level==null) {
				new_slot.SetAddSlot();
			} else {
				new_slot.Set(level);
			}

			slots.Add(new_slot);
			UpdateMoveTargetsSlots();
		}
	}

	private void UpdateMoveTargetsSlots() {
		for(int i=0; i<slots.Count; i++) {
			slots[i].move_target = new Vector3(0f, -i*130, 0f);
		}
		// Example: 6 slots give 780, so scrolling allows 140. At 640 or less, max_y is left as it
		// was.
		float all_height = 130 * slots.Count;
		if(all_height>640f) {
			scroll_manager.max_y = all_height - 640f;
		}
		Saver.Instance.Save();
	}

	public void Select(DungLevelSlot selected_slot) {
		foreach(DungLevelSlot slot in slots) {
			if(selected_slot==slot) {
				slot.Select();
			} else {
				slot.Unselect();
			}
		}
	}
	
	private void Update () {
	}

	/// <summary>
	/// Matches by reference and returns -1 when the level is not in the saved list.
	/// </summary>
	public static int GetDungLevelNum(InfoDungLevel level) {
		Variables vars = Saver.Instance.vars;
		for(int i=0; i<vars.dung_levels.Count; i++) {
			if(vars.dung_levels[i]==level) {
				return i;
			}
		}
		return -1;
	}

	public override void ButtonPressByName(string btn_name) {
		base.ButtonPressByName(btn_name);
		switch(btn_name) {
		case "del":		DeleteSelectedDungLevel();		break;
		}
	}
}

public class cl {

	private int id;

	public cl() {
		// Unity's integer Random.Range excludes its upper bound, so id is between 1 and 99.
		id = Random.Range(1, 100);
	}

	public void PrintId() {
		Debug.Log(id);
	}
}
