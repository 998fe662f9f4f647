/*
 * A yes/no dialog whose action depends on the static type and value, which callers set before
 * opening it. type also serves as the localisation key for the description. btn_yes runs the
 * action and then closes; btn_no and btn_close just close.
 */
using UnityEngine;

public class DialogConfirmation : DialogBase
{
    /// <summary>
    /// These static fields are shared by every instance and must be set before StartDialog reads
    /// them.
    /// </summary>
    public static string type = string.Empty;
    public static string value = string.Empty;

    //links
    [SerializeField]
    private UnityEngine.UI.Text txt_desc;

    [SerializeField]
    private tk2dBaseSprite[] fons;

    protected override void StartDialog()
    {
        txt_desc.text = Langs.instance.GetWord(type);
    }

    public void SetButtonColors(Color[] colors)
    {
        // Colours apply pairwise up to the shorter of the two arrays.
        for (int i = 0; i < colors.Length && i < fons.Length; i++)
        {
            fons[i].color = colors[i];
        }
    }

    #region Buttons Actions
    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        switch (btn_name)
        {
            case "btn_yes":
                // The action runs before Close.
                Confirmed();
                Close();
                break;
            case "btn_no":
            case "btn_close":
                Close();
                break;
        }
    }
    #endregion

    private void Confirmed()
    {
        switch (type)
        {
            case "conf_delete_saves":
                Saver.Instance.vars.Clear();
                SceneTools.Instance.LoadScene("Logo");
                break;

            case "conf_restart":
                if (Level.Instance)
                {
                    Level.Instance.ConfRestart();
                }
                break;
            
            case "conf_sell_item":
                // This removes one item, pays its price in rubies and refreshes the hero dialog's
                // slots if it is open.
                Saver.Instance.vars.ChangeBagItem(value, -1);
                Saver.Instance.vars.ChangeRubies(Info.GetBagItemPrice(value));
                if (DialogHero.Instance)
                {
                    DialogHero.Instance.UpdateSlots();
                }
                break;

            case "conf_quit_from_game":
                Application.Quit();
                break;
        }
    }
}
