/*
 * Hero screen showing stats, experience and a grid of bag-item slots. Show rebuilds the slots from
 * the positions list and fills them with saved bag items in order. UpdateDialog refreshes the stat
 * texts every frame. FinishShow pops either every slot in turn or, when need_show_food is set,
 * only the first food slot. On PC builds, Awake swaps the title and hides the energy panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogHero : DialogBase
{
    public static int max_slot_count = 16;

    [SerializeField] private GameObject pref_bag_item_slot;
    [SerializeField] private GameObject title;
	[SerializeField] private GameObject title_steam;

	[SerializeField] private ExpPanel exp_panel;
    [SerializeField] private EnergyPanel energy_panel;

	[SerializeField] private tk2dTextMesh txt_exp_level;
    [SerializeField] private tk2dTextMesh txt_exp;
    [SerializeField] private tk2dTextMesh txt_intellect;
    [SerializeField] private tk2dTextMesh txt_energy;
    [SerializeField] private tk2dTextMesh txt_luck;

    [SerializeField] private List<Transform> positions = new List<Transform>();
    private List<SlotBagItem> slots = new List<SlotBagItem>();

    [HideInInspector]
    public bool need_show_food = false;

    /// <summary>
    /// Assigned in Awake and used by DialogItemInfo to refresh the slots after an item changes.
    /// </summary>
    public static DialogHero Instance;

	private void Awake()
	{
        Instance = this;
        if (GlobalGame.is_pc)
        {
            title.SetActive(false);
            title_steam.SetActive(true);
            energy_panel.gameObject.SetActive(false);
        }
	}
	public override void Show()
    {
        Variables v = Saver.Instance.vars;

        base.Show();
        InitSlots();

        int exp = v.GetExp();
        int exp_level = v.GetExpLevel();

        UpdateTexts();

        if (exp_panel) exp_panel.Set(exp, exp_level);
    }

    protected override void FinishShow()
    {
        base.FinishShow();

        if (need_show_food)
        {
            foreach (SlotBagItem item in slots)
            {
                // Stops at the first slot holding one of the three food items, so only that slot
                // pops.
                if (item.id == "bag_item_food_1" || item.id == "bag_item_food_2" || item.id == "bag_item_food_3")
                {
                    item.Popup();
                    break;
                }
            }
        }
        else
        {
            for (int inx = 0; inx < slots.Count; inx ++)
            {
                // Popups are staggered 0.025 s apart, so slot 10 starts at 0.25 s.
                slots[inx].Popup(inx * 0.025f);
            }
        }
    }

	/// <summary>
	/// Experience is worked out from stars and shown modulo max_exp. For example, if a star gave 10
	/// and max_exp were 100, 13 stars would give 130, shown as "30 / 100".
	/// </summary>
	private void UpdateTexts()
    {
        Variables v = Saver.Instance.vars;

        int stars_count = v.GetStarsCount();
        int exp = stars_count * Info.exp_at_one_star_after_compelet_level;
        int exp_level = v.GetExpLevel();

        exp %= v.max_exp;

        txt_exp_level.text = exp_level.ToString();
        txt_exp.text = exp.ToString() + " / " + v.max_exp.ToString();
        txt_intellect.text = v.intellect.ToString();
        txt_energy.text = v.energy.ToString() + " / " + v.max_energy.ToString();
        txt_luck.text = v.luck.ToString();
    }
    /// <summary>
    /// Destroys the old slots and makes one new slot per position, parented to the dialog. Slots
    /// whose prefab lacks SlotBagItem are skipped, so the slot count can be lower than the position
    /// count.
    /// </summary>
    public void InitSlots()
    {
        foreach (SlotBagItem item in slots)
        {
            Destroy(item.gameObject);
        }
        slots.Clear();

        for (int inx = 0; inx < positions.Count; inx ++)
        {
            GameObject slot_go = Instantiate(pref_bag_item_slot, positions[inx].position, Quaternion.identity) as GameObject;
            SlotBagItem slot = null;
            if (slot_go)
            {
                slot = slot_go.GetComponent<SlotBagItem>();
                slot_go.transform.SetParent(transform);
            }
            if (slot)
            {
                slots.Add(slot);
            }
        }

        UpdateSlots();
    }

    /// <summary>
    /// Clears every slot, then fills slots in bag order. Bag items beyond the slot count are not
    /// shown.
    /// </summary>
    public void UpdateSlots()
    {
        for (int inx = 0; inx < slots.Count; inx ++)
        {
            slots[inx].Clear();
        }

        Variables v = Saver.Instance.vars;

        int slot_inx = 0;
        for (int inx = 0; inx < v.bag_items.Count; inx ++)
        {
            if (slot_inx < slots.Count)
            {
                slots[slot_inx].SetBagItem(v.bag_items[inx], v.bag_counts[inx]);
                slot_inx ++;
            }
        }
    }

	public override void ButtonPressByName(string btn_name)
	{
		base.ButtonPressByName(btn_name);

		switch (btn_name)
		{
			case "btn_close": Close(); break;
		}
	}

    protected override void UpdateDialog()
    {
        base.UpdateDialog();

        UpdateTexts();
    }
}
