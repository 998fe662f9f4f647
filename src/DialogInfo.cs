/*
 * Shows a localized message chosen by text id.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogInfo : DialogBase
{
    [SerializeField] private Text txt_info;

    public void SetText(string text_id)
    {
        txt_info.text = Langs.instance.GetWord(text_id);
    }
}
