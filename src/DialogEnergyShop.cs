/*
 * Energy shop dialog that trades diamonds for energy through three fixed slots. On open it
 * staggers the slot popups and redraws the energy panel. When the player runs short of diamonds it
 * sends them to the diamond shop, but only if ruby buying is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogEnergyShop : DialogBase
{
    [SerializeField] private EnergyPanel energy_panel;
    [SerializeField] private List<FxPopup> fx_popups = new List<FxPopup>();

    protected override void FinishShow()
    {
        base.FinishShow();

        for (int inx = 0; inx < fx_popups.Count; inx ++)
        {
            // Popups start 0.1 s apart, so the third begins at 0.2 s.
            fx_popups[inx].Play(0.1f * inx);
        }

        energy_panel.Draw();
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);

        switch (btn_name)
        {
            case "btn_slot_1": BuyEnergy(1, 1); break;
            case "btn_slot_2": BuyEnergy(2, 3); break;
            case "btn_slot_3": BuyEnergy(3, 5); break;
            case "btn_diamond_shop": 
                if (GlobalGame.buying_rubies) DialogManager.Instance.ShowDialog("DialogDiamondShop"); 
            break;
            case "btn_close": Close(); break;
        }
    }
    /// <summary>
    /// The slots cost 1, 2 and 3 diamonds and give 1, 3 and 5 energy. Nothing is charged when
    /// energy is already full. The dialog closes by name one second after energy reaches the
    /// maximum.
    /// </summary>
    private void BuyEnergy(int price, int add)
    {
        Variables v = Saver.Instance.vars;

        if (v.diamonds >= price)
        {
            if (v.energy < v.max_energy)
            {
                SoundManager.Instance.PlaySound("buy");
                SoundManager.Instance.PlaySound("eat_apple");

                v.diamonds -= price;
                v.ChangeEnergy(add);

                if (v.energy >= v.max_energy) Invoke("Close", 1f);
            }
            else
            {
                v.ChangeEnergy(0);
                Invoke("Close", 1f);
            }
        }
        else
        {
            if (GlobalGame.buying_rubies) DialogManager.Instance.ShowDialog("DialogDiamondShop");
        }
    }
}
