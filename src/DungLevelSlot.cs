/*
 * A scroll-list row that stands for either a saved dungeon level or the trailing "add" entry.
 * Clicks select it through DungManager. Its buttons open the level editor or ask the manager for a
 * new level. Every frame it eases toward the move_target that the manager assigns.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DungLevelSlot : ButtonListener {

	[SerializeField] private tk2dTextMesh txt_name;
	[SerializeField] private tk2dBaseSprite img_check;
	[SerializeField] private GameObject core;
	[SerializeField] private GameObject btn_add;
	[SerializeField] private GameObject btn_edit;

	public ScrollElement scroll_element;
	public InfoDungLevel level;
	public bool selected;
	public bool add_slot;

	public Vector3 move_target = Vector3.zero;

	private string dung_level_objs = string.Empty;

	private void Start() {
		// Every slot starts unchecked with its edit button hidden until DungManager selects it.
		Unselect();
	}

	public void Set(InfoDungLevel _level) {
		level = _level;
		txt_name.text = level.name;
		dung_level_objs = level.objects;
		core.SetActive(true);
		btn_add.gameObject.SetActive(false);
	}

	public void SetAddSlot() {
		core.SetActive(false);
		btn_add.gameObject.SetActive(true);
		add_slot = true;
	}

	private void OnMouseDown() {
		DungManager.instance.Select(this);
	}

	public override void ButtonPressByName(string btn_name) {
		base.ButtonPressByName(btn_name);
		switch(btn_name) {
		case "btn_edit":	Edit();				break;
		case "btn_add":		AddDungLevel();		break;
		}
	}

	/// <summary>
	/// The level's index in the saved list is handed to the editor through a static field before
	/// the scene loads; an index of -1, meaning the level was not found, does nothing.
	/// </summary>
	private void Edit() {
		int level_num = DungManager.GetDungLevelNum(level);
		if(level_num>=0) {
			EdManager.edit_dung_level_num = level_num;
			SceneManager.LoadScene("EdManager");
		}
	}

	private void AddDungLevel() {
		DungManager.instance.AddDungLevel();
	}

	public void Select() {
		Color color = img_check.color;
		color.a = 1f;
		img_check.color = color;

		btn_edit.SetActive(true);

		selected = true;
	}

	public void Unselect() {
		Color color = img_check.color;
		color.a = 0f;
		img_check.color = color;

		btn_edit.SetActive(false);

		selected = false;
	}

	private void Update() {
		// Each frame covers 10·Δt of the remaining gap. At 60 fps that is about one sixth, so the
		// slot slows as it nears its target.
		transform.localPosition += (move_target - transform.localPosition) * Time.deltaTime * 10f;
	}
}
