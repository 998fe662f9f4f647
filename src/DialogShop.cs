/*
 * Fills a scrolling shop list. When the dialog starts it removes the old slots, then creates one
 * slot per goods name from Info, stacking them downward from y 135 in steps of slot_h. Each slot
 * gets a ScrollElement linked to the shared scroll_manager, whose limit is set from the item
 * count.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogShop : DialogBase {
	//------------------------------------------------------------------------
	//Vars
	//------------------------------------------------------------------------
	[SerializeField] GameObject pref_market_slot;
	[SerializeField] GameObject content;
	[SerializeField] ScrollManager scroll_manager;
	[SerializeField] float slot_h;

	//------------------------------------------------------------------------
	//Update
	//------------------------------------------------------------------------
	protected override void StartDialog()
	{
		// Destroy takes effect at the end of the frame, so childCount and the child indices stay
		// stable while this loop runs.
		for(int i=0; i<content.transform.childCount; i++)
		{
			GameObject slot = content.transform.GetChild(i).gameObject;
			Destroy(slot);
		}
		List<string> list = Info.GetGoodsNames();
		for(int i=0; i<list.Count; i++)
		{
			// With slot_h 70, slot 0 sits at y 135 and slot 2 at y -5.
			Vector3 pos = new Vector3(0.0f,135.0f + i*-slot_h, 0.0f);
			CreateSlot(list[i],pos);
		}
		// The scroll limit grows by 70 per item: five goods give max_y 350.
		scroll_manager.max_y = list.Count*70;
	}
	void CreateSlot(string slot_id, Vector3 pos)
	{
		GameObject new_slot = Instantiate(pref_market_slot, pos, Quaternion.identity) as GameObject;
		MarketSlot mrkt_slot = null;
		if(new_slot)
		{
			mrkt_slot = new_slot.GetComponent<MarketSlot>();
		}
		if(mrkt_slot)
		{
			mrkt_slot.Set(slot_id);
			// Assigning parent keeps the world position, so localPosition is set again to place
			// the slot inside content.
			mrkt_slot.transform.parent = content.transform;
			mrkt_slot.transform.localPosition = pos;
			ScrollElement scroll_elem = new_slot.AddComponent<ScrollElement>();
			if(scroll_elem)
			{
				scroll_elem.scroll_manager = scroll_manager;
			}
		}
	}
	//------------------------------------------------------------------------
	//Buttons
	//------------------------------------------------------------------------
	public override void ButtonPressByName(string btn_name)
	{
		base.ButtonPressByName(btn_name);
		switch(btn_name)
		{
			case "btn_close":
				Close();
				break;
		};
	}
}
