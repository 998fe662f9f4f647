/*
 * Diamond shop dialog with a watch-an-ad button that starts greyed out and inactive each time the
 * dialog opens. It turns on only when something outside calls CanShowAd through the static
 * instance. AddRubies credits the current reward to the saved diamond count and saves.
 */
using UnityEngine;

public class DialogDiamondShop : DialogBase
{
    [SerializeField] private GameObject img_btn_show_ad_fon_normal;
    [SerializeField] private GameObject img_btn_show_ad_fon_grey;
    [SerializeField] private GameObject img_btn_show_ad_icon_panel;

    [HideInInspector]
    public tk2dTextMesh txt_reward;
    [HideInInspector]
    public int reward = 1;

    [HideInInspector]
    public bool can_show_ad = false;

    /// <summary>
    /// Set in Awake so outside code can reach the live dialog. A later Awake replaces it.
    /// </summary>
    public static DialogDiamondShop instance = null;
	private void Awake()
	{
        instance = this;
	}

	public override void Show()
    {
        base.Show();
        DeactiveButtonShowAd();

        MyApplovin.OnOpenPurchaseWindow();
    }
    protected override void FinishShow()
    {
        base.FinishShow();
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);

        switch (btn_name)
        {
            case "btn_show_ad":
                // Presses are ignored while the button is greyed out, that is, until CanShowAd has
                // run.
                if (can_show_ad) ShowAd();
            break;
            case "btn_close": Close(); break;
        }
    }

    private void ShowAd()
    {
        MyApplovin.OnShowAdsButtonPressed();
    }
    /// <summary>
    /// Also updates the label, so txt_reward must be assigned before this is called.
    /// </summary>
    public void SetReward(int _reward)
    {
        reward = _reward;
        txt_reward.text = reward.ToString();
    }
    public void CanShowAd()
    {
        can_show_ad = true;

        img_btn_show_ad_fon_normal.SetActive(true);
        img_btn_show_ad_fon_grey.SetActive(false);
        img_btn_show_ad_icon_panel.SetActive(true);
    }
    public void DeactiveButtonShowAd()
    {
        can_show_ad = false;

        img_btn_show_ad_fon_normal.SetActive(false);
        img_btn_show_ad_fon_grey.SetActive(true);
        img_btn_show_ad_icon_panel.SetActive(false);
    }

	public void AddRubies()
	{
        Saver.Instance.vars.diamonds += reward;
        Saver.Instance.Save();

        SoundManager.Instance.PlaySound("buy");
    }
}
