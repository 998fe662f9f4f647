/*
 * A dialog listing collections. Each collection is a jewel price (prices_ids with matching
 * prices_counts) for a good, kept in the saved variables. Show builds a SlotCollection for each
 * stored collection and tops the stored list up to four. It then stacks the slots vertically by
 * slot_h and moves the rubies panel in front; FinishHide restores the panel. The static
 * CreateCollection scales prices with collection_num. The static GetJewelForPutDown picks a jewel
 * to drop, which DialogChestReward also uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogCollections : DialogBase
{
    //links
    [SerializeField]
    private GameObject pref_slot_collection;
    [SerializeField]
    private GameObject content;
    [SerializeField]
    private ScrollManager scroll_manager;

    [SerializeField]
    private float slot_h;

    [SerializeField]
    private GameObject btns_test;

    private List<SlotCollection> slots = new List<SlotCollection>();

    /// <summary>
    /// This saves the rubies panel position before Show moves it, so FinishHide can put it back.
    /// </summary>
    private Vector3 rubies_panel_base_pos = Vector3.zero;

    #region Start / init / set


    #endregion

    #region Show / Hide

    public override void Show()
    {
        base.Show();

        CreateSlotCollections();

        btns_test.SetActive(GlobalGame.is_test);

        rubies_panel_base_pos = HUDGlobalMap.instance.rubies_panel.localPosition;
        HUDGlobalMap.instance.rubies_panel.localPosition = new Vector3(0, 0, transform.position.z - 10);
    }

    public override void Hide()
    {
        base.Hide();
    }

    protected override void FinishHide()
    {
        base.FinishHide();

        HUDGlobalMap.instance.rubies_panel.localPosition = rubies_panel_base_pos;
    }
    #endregion

    #region Update 
    #endregion

    #region Public methods

    private InfoCollection AddCollection()
    {
        // collection_num is bumped after creation, so the first collection is built with num 0,
        // and each later one raises the price tier of the next.
        Variables v = Saver.Instance.vars;
        InfoCollection collection = CreateCollection();
        v.collections.Add(collection);
        v.collection_num++;
        return collection;
    }

    /// <summary>
    /// Keeps exactly max_collections collections: makes slots only for collections that have none, then
    /// tops the list back up to four.
    /// </summary>
    private void CreateSlotCollections()
    {
        int max_collections = 4;
        Variables v = Saver.Instance.vars;

        // An empty save gets four collections; the loop below then makes their slots.
        if (v.collections.Count <= 0)
        {
            for (int i = 0; i < max_collections; i++)
            {
                AddCollection();
            }
        }

        for (int i = 0; i < v.collections.Count; i++)
        {
            if (i < slots.Count)
                continue; //колекция уже создана

            // Slot y is 135 - i*slot_h; with slot_h 70 that gives 135, 65, -5, -75.
            Vector3 pos = new Vector3(0, 135f + (i * -slot_h), 0);
            CreateSlotCollection(v.collections[i], pos);
        }

        // This is zero or negative when four or more collections exist, so nothing new is added.
        // New slots pop in after a 1 s delay.
        int new_coll_count = max_collections - v.collections.Count;

        for (int i = 0; i < new_coll_count; i++)
        {
            InfoCollection collection = AddCollection();
            Vector3 pos = new Vector3(0, 135f + (i * -slot_h), 0);
            CreateSlotCollection(collection, pos, true);
        }

        // The scroll limit grows by 70 per collection; four collections give 4*70-300 = -20.
        scroll_manager.max_y = v.collections.Count * 70 - 300;
        UpdateSlotsPositions();
    }

    public void UpdateSlotsPositions()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            SlotCollection slot = slots[i];
            slot.SetMoveTarget(new Vector3(0, 135f + (i * -slot_h), 0));
        }
    }

    public void DeleteSlot(SlotCollection slot)
    {
        // The slot is removed here. CreateSlotCollections then adds slots for stored collections
        // beyond slots.Count and tops the stored list up to four.
        Destroy(slot.gameObject);
        slots.Remove(slot);

        CreateSlotCollections();
        UpdateSlotsPositions();
    }
    
    private void CreateSlotCollection(InfoCollection collection, Vector3 pos)
    {
        CreateSlotCollection(collection, pos, false);
    }
    
    private void CreateSlotCollection(InfoCollection collection, Vector3 pos, bool with_delay)
    {
        GameObject go = Instantiate(pref_slot_collection, pos, Quaternion.identity) as GameObject;

        SlotCollection slot = null;
        if (go)
            slot = go.GetComponent<SlotCollection>();

        if (slot)
        {
            slot.SetCollection(collection, this);

            // The slot is parented first so that pos is applied as a local position inside
            // content.
            slot.transform.parent = content.transform;
            slot.transform.localPosition = pos;

            if (with_delay)
            {
                slot.PopupWithDelay(1f);
            }
            else
            {
                slot.Popup();
            }

            slots.Add(slot);
            
            // Slots that can scroll are linked to this dialog's scroll manager.
            ScrollElement scroll_element = go.GetComponent<ScrollElement>();

            if (scroll_element)
            {
                scroll_element.scroll_manager = scroll_manager;
            }

            UpdateSlotsPositions();
        }
    }

    private static string GetGood()
    {
        List<string> list = Info.GetGoodsNames();
        if (list.Count > 0)
        {
            return list[Random.Range(0, list.Count)];
        }

        // If Info lists no goods, the good falls back to food_1.
        return "bag_item_food_1";
    }

    public static InfoCollection CreateCollection()
    {
        int collection_num = Saver.Instance.vars.collection_num;

        InfoCollection ic = new InfoCollection();

        if (collection_num <= 0)
        {
            ic.prices_ids.Add("jewel_1");
            ic.prices_counts.Add(1);
            ic.good_id = GetGood();
            ic.good_count = 1;
            return ic;
        }

        // Exclusive upper end, so random is collection_num-3..collection_num-1, raised to at least 1.
        int random = Random.Range(collection_num - 3, collection_num);

        // random 1..10 gives 1 jewel type, 11..20 gives 2 and 21 or more gives 3; the total is
        // capped at 30.
        int step = 10;
        if (random < 1)
            random = 1;

        List<int> price_counts = new List<int>();

        int jewels_count = 1;
        if (random > step * 1)
            jewels_count = 2;
        if (random > step * 2)
            jewels_count = 3;
        if (random > step * 3)
            random = step * 3;

        for (int i = 0; i < jewels_count; i++)
        {
            // Each share is random divided by jewels_count using integer division. For example,
            // random 23 with 3 jewels gives 7, 7, 7.
            price_counts.Add((random / jewels_count));
        }

        // Up to 9 random moves shift one unit between entries, keeping the total and never taking
        // an entry below 1. A move where r1 equals r2 changes nothing.
        int steps_colors = Random.Range(0, 10);
        for (int i = 0; i < steps_colors; i++)
        {
            int r1 = Random.Range(0, price_counts.Count);
            int r2 = Random.Range(0, price_counts.Count);

            if (price_counts[r1] > 1)
            {
                price_counts[r1] -= 1;
                price_counts[r2] += 1;
            }
        }

        List<string> jewels_names = Info.GetJewelsNames();
        foreach (var item in price_counts)
        {
            string name = jewels_names[Random.Range(0, jewels_names.Count)];
            ic.prices_ids.Add(name);
            ic.prices_counts.Add(item);
            // Removing the used name means a collection never asks for the same jewel type twice.
            jewels_names.Remove(name);
        }

        // Only good_id is chosen here; good_count keeps InfoCollection's default.
        ic.good_id = Info.GetRandomByList(Info.GetGoodsNames());

        return ic;
    }

    private void AddJewel()
    {
        Variables v = Saver.Instance.vars;
        string jewel = GetJewelForPutDown();
        v.ChangeBagItem(jewel, 1);
        UpdateSlots();
    }

    public void UpdateSlots()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            slots[i].UpdateCollection();
        }
    }

    private void ClearJewels()
    {
        Variables v = Saver.Instance.vars;
        List<string> jewels = Info.GetJewelsNames();
        for (int i = 0; i < jewels.Count; i++)
        {
            // Subtracting the full bag count brings each jewel to zero.
            v.ChangeBagItem(jewels[i], -v.GetBadItemCount(jewels[i]));
        }
        UpdateSlots();
    }

    private void ClearSlots()
    {
        for (int i = slots.Count - 1; i >= 0; i--)
        {
            Destroy(slots[i].gameObject);
        }
        slots.Clear();

        Variables v = Saver.Instance.vars;
        v.collections.Clear();
        // collection_num is reset so the next collections start at the cheapest price tier again.
        v.collection_num = 0;
    }

    #endregion

    #region Buttons Actions

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        switch (btn_name)
        {
            case "btn_close":
                Close();
                break;
            case "btn_add_jewel":
                AddJewel();
                break;
            case "btn_clear_jewels":
                ClearJewels();
                break;
            case "btn_cleat_slots":
                ClearSlots();
                break;
        }
    }
    #endregion

    public static string GetJewelForPutDown()
    {
        string jewel = "jewel_1";

        // There is a 35% chance to drop a jewel the player already holds enough of. Otherwise, the
        // drop comes from jewels still short of a price.
        bool is_free = (Random.value * 100f) < 35f;
        List<string> can_put = new List<string>();
        List<string> cant_put = new List<string>();

        Variables v = Saver.Instance.vars;
        for (int i = 0; i < v.collections.Count; i++)
        {
            InfoCollection ic = v.collections[i];
            for (int j = 0; j < ic.prices_ids.Count; j++)
            {
                string type = ic.prices_ids[j];
                int count = ic.prices_counts[j];

                // Every price entry is checked. A jewel used in several collections appears
                // several times, which raises its chance of being picked.
                int count_bag = v.GetBadItemCount(type);
                if (count_bag >= count)
                {
                    can_put.Add(type);
                }
                else
                {
                    cant_put.Add(type);
                }
            }
        }

        // If the roll is free but nothing is already affordable, the pick falls through to the
        // short list.
        if (is_free && can_put.Count > 0)
        {
            jewel = can_put[Random.Range(0, can_put.Count)];
        }
        else
        {
            if (cant_put.Count > 0)
            {
                jewel = cant_put[Random.Range(0, cant_put.Count)];
            }
        }

        // This returns jewel_1 when both lists are empty, for example when there are no
        // collections.
        return jewel;
    }


}
