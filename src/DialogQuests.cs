/*
 * Quest list dialog. Show starts a coroutine that creates one slot per saved quest, one slot per
 * frame. Each slot is parented under the scroll content and given a scroll element tied to the
 * scroll manager, and the scroll limit is set once all slots exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogQuests : DialogBase
{
	[SerializeField] GameObject pref_slot_quest;
	[SerializeField] GameObject content;
	[SerializeField] ScrollManager scroll_manager;
	[SerializeField] float slot_h;

	public override void Show()
	{
		base.Show();

		StartCoroutine(CreatingSlots());
	}

	IEnumerator CreatingSlots()
	{
		Variables v = Saver.Instance.vars;

		for(int i = 0; i < v.quests_id.Count; i++)
		{
			string id = v.quests_id[i];
			// Slots start at y 135 and step down by slot_h; with slot_h 107 the third slot sits at
			// -79.
			Vector3 pos = new Vector3(0f, 135f + i * -slot_h);
			CreateSlot(id, pos);

			yield return null;
		}

		// The limit uses a fixed 107 per quest, independent of slot_h.
		scroll_manager.max_y = v.quests_id.Count * 107f;
	}

	void CreateSlot(string slot_id, Vector3 pos)
	{
		GameObject obj = Instantiate(pref_slot_quest, pos, Quaternion.identity) as GameObject;
		SlotQuest sq = null;

		if(obj)
		{
			sq = obj.GetComponent<SlotQuest>();
		}

		if(sq)
		{
			sq.Set(slot_id);
			sq.transform.parent = content.transform;
			sq.transform.localPosition = pos;
			sq.transform.localScale = Vector3.one;

			ScrollElement sel = obj.AddComponent<ScrollElement>();
			if(sel)
			{
				sel.scroll_manager = scroll_manager;
			}
		}
	}

	public override void ButtonPressByName(string btn_name)
	{
		base.ButtonPressByName (btn_name);

		switch(btn_name)
		{
		case "btn_close":
			Close();
			break;
		}
	}
}
