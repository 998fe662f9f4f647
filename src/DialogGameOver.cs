/*
 * Game-over dialog. It resets its layout, picks a restart button by energy mode and offers one
 * paid bonus that matches the recorded game-over reason. After the opening animation it attaches a
 * resource panel. The bonus buttons spend diamonds and resume the level through Level.Return. When
 * diamonds are short, they send the player to the diamond shop, if ruby buying is enabled, and
 * pulse the energy text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogGameOver : DialogBase
{
    [SerializeField] private Transform res_pos;
    [SerializeField] private GameObject jewels;
    [SerializeField] private GameObject buttons;
    [SerializeField] private GameObject core;
    [SerializeField] private tk2dSlicedSprite fon;

    [SerializeField] private ButtonBase btn_steps;
    [SerializeField] private ButtonBase btn_respawn;
    [SerializeField] private ButtonBase btn_restart;
    [SerializeField] private ButtonBase btn_restart_without_price;

    [SerializeField] private tk2dBaseSprite fon_btn_steps;
    [SerializeField] private tk2dBaseSprite fon_btn_respawn;

    [SerializeField] private Text txt_reason;
    [SerializeField] private tk2dSprite image_reason;

    [SerializeField] private tk2dTextMesh txt_price_respawn;
    [SerializeField] private tk2dTextMesh txt_price_steps;

    private GameObject res_panel;

    /// <summary>
    /// Fills the bonus price labels from Info.
    /// </summary>
    protected override void StartDialog()
    {
        txt_price_respawn.text = Info.bonus_extra_respawn_price.ToString();
        txt_price_steps.text = Info.bonus_extra_steps_price.ToString();
    }

    public override void Show()
    {
        base.Show();

        Variables v = Saver.Instance.vars;

        // When energy was already charged before the level, the restart offered is the one with no
        // price.
        if (GlobalGame.take_energy_before_play_level)
        {
            btn_restart.gameObject.SetActive(false);
            btn_restart_without_price.gameObject.SetActive(true);
        }
        else
        {
            btn_restart.gameObject.SetActive(true);
            btn_restart_without_price.gameObject.SetActive(false);
        }

        // Fixed layout values, reapplied on every show.
        Vector3 lpos = buttons.transform.localPosition;
        lpos.y = 133;
        buttons.transform.localPosition = lpos;

        Vector2 fon_dim = fon.dimensions;
        fon_dim.y = 506;
        fon.dimensions = fon_dim;

        lpos = fon.transform.localPosition;
        lpos.y = 34;
        fon.transform.localPosition = lpos;

        lpos = core.transform.localPosition;
        lpos.y = -50;
        core.transform.localPosition = lpos;

        jewels.gameObject.SetActive(false);

        // Both bonus buttons are hidden, then only the one matching the reason is shown. Any other
        // reason leaves both hidden. The reason is cleared so the next show does not reuse it, and
        // with an empty reason the buttons keep their earlier state.
        if (Level.Instance.game_over_reason != string.Empty)
        {
            btn_steps.gameObject.SetActive(false);
            btn_respawn.gameObject.SetActive(false);
            switch (Level.Instance.game_over_reason)
            {
                case "steps":
                    image_reason.SetSprite("Door");
                    image_reason.transform.localScale = Vector3.one * 1.2f;

                    txt_reason.text = Langs.instance.GetWord("game_over_reason_steps");

                    btn_steps.gameObject.SetActive(true);
                break;
                case "lifes":
                    image_reason.SetSprite("Cross");
                    txt_reason.text = Langs.instance.GetWord("game_over_reason_lifes");

                    btn_respawn.gameObject.SetActive(true);
                break;
            }
            Level.Instance.game_over_reason = string.Empty;
        }

        if (Saver.Instance.vars.diamonds <= 0)
        {
            fon_btn_steps.color = new Color(1, 1, 1);
            fon_btn_respawn.color = new Color(1, 1, 1);
        }
    }
    protected override void FinishShow()
    {
        base.FinishShow();
        ShowResPanel();
    }

    public override void Hide()
    {
        base.Hide();
        if (res_panel) res_panel.SetActive(false);
    }

    /// <summary>
    /// The panel type depends on whether food is in use. It is parented to the dialog at res_pos,
    /// and Hide only deactivates it.
    /// </summary>
    private void ShowResPanel()
    {
        if (GlobalGame.use_food) res_panel = Level.Instance.CreateGameObject("ResPanel", res_pos.localPosition);
        else res_panel = Level.Instance.CreateGameObject("ResPanelDiamondsOnly", res_pos.localPosition);
        if (res_panel)
        {
            res_panel.transform.SetParent(gameObject.transform);
            res_panel.transform.localPosition = res_pos.localPosition;
        }
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);

        switch (btn_name)
        {
            case "btn_levels": 
                // Leaving costs one energy only when food is used and energy was not taken before
                // play.
                if (GlobalGame.use_food && !GlobalGame.take_energy_before_play_level) 
                    Saver.Instance.vars.ChangeEnergy(-1);

                Level.Instance.QuitToLevels();
            break;
            case "btn_restart":                
                // With food in use, a restart needs at least one energy, and it spends it. Without
                // energy the energy shop opens.
                if (GlobalGame.use_food)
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
                else
                {
                    Level.Instance.Restart();
                }
                
            break;
            case "btn_restart_without_price":
                Level.Instance.Restart();
            break;
            case "btn_steps":
                // Diamonds are deducted before the bonus is logged and the level resumes with that
                // bonus id.
                int price = Info.bonus_extra_steps_price;
                if (Saver.Instance.vars.diamonds >= price)
                {
                    Saver.Instance.vars.diamonds -= price;

                    StatisticManager.BuyBonus("bonus_extra_steps");

                    Level.Instance.Return("bonus_extra_steps");
                }
                else
                {
                    if (GlobalGame.buying_rubies) DialogManager.Instance.ShowDialog("DialogDiamondShop");
                    StartCoroutine(PopupResPanel());
                }
            break;
            case "btn_respawn":
                price = Info.bonus_extra_respawn_price;
                if (Saver.Instance.vars.diamonds >= price)
                {
                    Saver.Instance.vars.diamonds -= price;

                    StatisticManager.BuyBonus("bonus_extra_respawn");

                    Level.Instance.Return("bonus_extra_respawn");
                }
                else
                {
                    if (GlobalGame.buying_rubies) DialogManager.Instance.ShowDialog("DialogDiamondShop"); 
                    StartCoroutine(PopupResPanel());
                }
            break;
        }
    }

    /// <summary>
    /// Pulses the txt_energy text for 0.25 s. sin(t·π) rises from 0 to 1 and back, so at the
    /// midpoint the scale reaches 1.5 and the color turns red, and both return near black and 1 at
    /// the end.
    /// </summary>
    private System.Collections.IEnumerator PopupResPanel()
    {
        float timer = 0f;
        float time = 0.25f;

        GameObject go = GameObject.Find("txt_energy");
        tk2dTextMesh txt_energy = go.GetComponent<tk2dTextMesh>();

        while (timer < time)
        {
            timer += Time.deltaTime;
            float t = Mathf.Min(timer / time, 1f);

            float sin = Mathf.Sin(t * Mathf.PI);

            if (txt_energy != null)
            {
                txt_energy.transform.localScale = Vector3.one * (1 + 0.5f * sin);
                txt_energy.color = Color.Lerp(Color.black, Color.red, sin);
            }

            yield return null;
        }
    }

}
