using UnityEngine;

public class MarketSlot : ButtonListener
{
    public string item_id;

    [SerializeField]
    private tk2dSprite item_image;
    [SerializeField]
    private tk2dTextMesh lbl_name;
    [SerializeField]
    private tk2dTextMesh lbl_desc;

    [SerializeField]
    private tk2dTextMesh txt_price;
    private int price;

	void Start ()
	{
        Set(item_id);
	}

    public void Set(string id)
    {
        item_id = id;
        item_image.SetSprite(item_id);
        lbl_name.text = Info.GetBagItemName(item_id);
        lbl_desc.text = Info.GetBagItemDesc(item_id);
        price = Info.GetBagItemPrice(item_id);
        txt_price.text = price.ToString();
    }

    private void Buy()
    {
        Variables vars = Saver.Instance.vars;

        // Ids containing "bonus" go to the HUD, limited to 3 items, or on the map, which has no
        // HUD, to the bag. Ids containing "bag_item" go to the bag. An id matching both would be
        // charged twice.
        if (item_id.IndexOf("bonus") >= 0)
        {
            if (Saver.Instance.vars.diamonds >= price && (!Hud.Instance || Hud.Items.Count < 3))
            {
                vars.diamonds -= price;
                if (Hud.Instance)
                    Hud.Instance.AddItem(item_id);
                else
                    vars.ChangeBagItem(item_id, 1);
                Level.PlaySound("Coin");
            }
        }

        if (item_id.IndexOf("bag_item") >= 0)
        {
            // The bag must have room for one more entry; HUD items take no bag room.
            if (vars.diamonds >= price &&
                vars.bag_items.Count + 1 <= DialogHero.max_slot_count)
            {
                vars.diamonds -= price;
                vars.ChangeBagItem(item_id, 1);
                Level.PlaySound("Coin");

                // One purchase advances all three buy-count quests.
                vars.QuestAddCount(Info.quest_to_buy_10_bag_items, 1);
                vars.QuestAddCount(Info.quest_to_buy_20_bag_items, 1);
                vars.QuestAddCount(Info.quest_to_buy_30_bag_items, 1);
            }
        }
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        switch (btn_name)
        {
            case "btn_buy": Buy(); break;
        }
    }
}
