/*
 * Item detail dialog. Set fills the name, description and image from an item id, then shows either
 * the eat-and-sell panel for food ids or the sell-only panel. Eating food raises energy, takes one
 * item from the bag and refreshes the hero dialog. Selling hands the id to a confirmation dialog
 * through static fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogItemInfo : DialogBase
{
    [SerializeField] private Text txt_name;
    [SerializeField] private Text txt_desc;
    [SerializeField] private tk2dSprite image;

    [SerializeField] private GameObject core_sell;
    [SerializeField] private GameObject core_sell_eat;

    private string id = string.Empty;

    public void Set(string _id)
    {
        id = _id;

        image.SetSprite(id);
        txt_name.text = Langs.instance.GetWord(id);
        txt_desc.text = Langs.instance.GetWord(id + "_desc");

        core_sell.SetActive(false);
        core_sell_eat.SetActive(false);
        // Any id containing "food" gets the eat option.
        if (id.IndexOf("food") >= 0) core_sell_eat.SetActive(true);
        else core_sell.SetActive(true);
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);

        Variables v = Saver.Instance.vars;

        switch (btn_name)
        {
            case "btn_eat":
                if (v.energy < v.max_energy)
                {
                    if (id.IndexOf("food") >= 0)
                    {
                        int energy = 0;
                        // Food 1, 2 and 3 restore 1, 3 and 5 energy. Other food ids restore none
                        // but still use up the item.
                        switch (id)
                        {
                            case "bag_item_food_1": energy = 1; break;
                            case "bag_item_food_2": energy = 3; break;
                            case "bag_item_food_3": energy = 5; break;
                        }
                        // Energy above the maximum is returned to the bag as food. For example,
                        // with energy 9 of 10, food 3 gives 5, so rest is 4, which returns one
                        // food 2 and one food 1. A rest of 2 returns two food 1.
                        int rest = 0;
                        if (v.energy + energy > v.max_energy)
                        {
                            rest = v.energy + energy - v.max_energy;
                        }
                        v.ChangeEnergy(energy);
                        Saver.Instance.vars.ChangeBagItem(id, -1);
                        if (DialogHero.Instance) DialogHero.Instance.UpdateSlots();

                        SoundManager.Instance.PlaySound("eat_apple");

                        if (rest > 0)
                        {
                            int count_food_2 = rest / 3;
                            int count_food_1 = rest - count_food_2 * 3;
                            if (count_food_2 > 0) Saver.Instance.vars.ChangeBagItem("bag_item_food_2", count_food_2);
                            if (count_food_1 > 0) Saver.Instance.vars.ChangeBagItem("bag_item_food_1", count_food_1);
                        }

                        // Slots are rebuilt after the leftover food is added, so the returned
                        // items appear.
                        if (DialogHero.Instance) DialogHero.Instance.InitSlots();
                    }
                }
                else
                {
                    DialogInfo dlg_info = DialogManager.Instance.ShowDialog<DialogInfo>("DialogInfo");
                    if (dlg_info) dlg_info.SetText("not_hungry");
                }

                Close();
            break;
            case "btn_sell":
                // The confirmation dialog reads the action and the id from its static type and
                // value fields.
                if (id != string.Empty)
                {
                    DialogConfirmation dlg_conf = DialogManager.Instance.ShowDialog<DialogConfirmation>("DialogConfirmation");

                    if (dlg_conf)
                    {
                        DialogConfirmation.type = "conf_sell_item";
                        DialogConfirmation.value = id;
                    }
                }
                Close();
            break;
        }
    }
}
