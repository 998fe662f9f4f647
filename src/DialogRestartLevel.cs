/*
 * When energy is taken before play, the level restarts directly. Otherwise one energy is spent if
 * any is left, and with none the energy shop opens instead.
 */
using UnityEngine;

using VoxelBusters.NativePlugins;

public class DialogRestartLevel : DialogBase
{
    [SerializeField] Transform jewels_pos;

    /// <summary>
    /// This empty override replaces the base StartDialog, so its start logic does not run here.
    /// </summary>
    protected override void StartDialog()
    {
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);

        switch (btn_name)
        {
            case "btn_restart":
                if (GlobalGame.take_energy_before_play_level)
                {
                    Level.Instance.Restart();
                }
                else
                {
                    if (Saver.Instance.vars.energy > 0)
                    {
                        Saver.Instance.vars.ChangeEnergy(-1);
                        Level.Instance.Restart();
                    }
                    else
                    {
                        DialogManager.Instance.ShowDialog("DialogEnergyShop");
                    }
                }
                break;
        }
    }
}
