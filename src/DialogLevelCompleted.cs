/*
 * Level-complete dialog. It shows the stars earned, animates only the newly won ones and adds
 * experience through the experience panel. Set must be called first to supply the old and new star
 * counts and the experience values that FinishShow uses. Reaching three stars for the first time
 * queues a chest reward. It opens after a two-second countdown or on the next button press,
 * whichever comes first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogLevelCompleted : DialogBase
{
    [SerializeField] private GameObject star1;
    [SerializeField] private GameObject star2;
    [SerializeField] private GameObject star3;
    [SerializeField] private tk2dTextMesh txt_add_exp;
    [SerializeField] private ExpPanel exp_panel;

    [SerializeField] private List<FxGetStar> fx_get_stars = new List<FxGetStar>();
    [SerializeField] private tk2dSprite glow;
    [SerializeField] private Transform jewels_pos;

    private int old_stars;
    private int stars;
    private float add_exp;
    private float glow_timer = 0;
    private bool need_open_chest = false;
    private bool chest_is_opened = false;

    /// <summary>
    /// Counts down in UpdateDialog once a chest is due, and the chest opens when it falls below
    /// zero.
    /// </summary>
    private float show_chest_delay = 2.0f;

    protected override void StartDialog()
    {
        base.StartDialog();

        // Overwritten in FinishShow with a delay based on stars.
        exp_panel.adding_delay = 1.5f;

        Variables v = Saver.Instance.vars;
    }

    public override void Show()
    {
        base.Show();

        // Music is lowered only when the level-complete sound is not already playing.
        if (SoundManager.Instance && SoundManager.Instance.playing_level_completed <= 0)
        {
            MusicManager.Instance.Silence(0.3f, 3f);
        }
    }

    protected override void FinishShow()
    {
        base.FinishShow();

        // Experience starts after the star animations, so with 3 stars it waits 2.2 s.
        exp_panel.adding_delay = 0.4f * stars + 1.0f;
        exp_panel.StartAddingExp(add_exp);

        int new_stars = 0;
        for (int inx = 0; inx < fx_get_stars.Count; inx ++)
        {
            // Only newly earned stars animate, 0.3 s apart. Stars already held were shown
            // instantly in Set, and stars not earned stay hidden.
            if (inx+1 > old_stars && inx < stars){
                fx_get_stars[inx].Show(new_stars * 0.3f);
                new_stars ++;
            }
        }

        if (SoundManager.Instance && SoundManager.Instance.playing_level_completed <= 0)
        {
            // Blocks a repeat sound for 3 s, which Show also checks before lowering the music.
            SoundManager.Instance.playing_level_completed = 3f;
            SoundManager.Instance.PlaySound("level_completed");
        }
    }
    public void Set(int _old_stars, int _stars, int _exp, int _exp_level, int _add_exp)
    {
        old_stars = _old_stars;
        stars = _stars;

        // Only a first rise to three stars earns the chest, so replaying a three-star level does
        // not.
        if (old_stars < 3 && stars >= 3)
        {
            need_open_chest = true;
        }

        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);

        if (stars >= 1) star1.SetActive(true);
        if (stars >= 2) star2.SetActive(true);
        if (stars >= 3) star3.SetActive(true);

        // Stars held before this run appear at once, without animation.
        for (int inx = 0; inx < fx_get_stars.Count && inx < old_stars; inx ++)
        {
            fx_get_stars[inx].ShowFast();
        }

        add_exp = _add_exp;

        txt_add_exp.text = "+" + add_exp.ToString();

        exp_panel.Set(_exp, _exp_level);
    }

	protected override void UpdateDialog()
	{
		base.UpdateDialog();

        glow_timer += Time.deltaTime;

        // The glow swings ±15 degrees with a period of about 12.6 s.
        glow.transform.eulerAngles = new Vector3(0, 0, Mathf.Sin(glow_timer * 0.5f) * 15);

        if (need_open_chest && !chest_is_opened && show_chest_delay > 0)
        {
            show_chest_delay -= Time.deltaTime;
            if (show_chest_delay < 0)
            {
                chest_is_opened = true;
                DialogManager.Instance.ShowDialog("DialogChestReward");
            }
        }
    }

	public override void ButtonPressByName(string btn_name)
	{
        // While a chest is due, any button press opens it and does nothing else, so the dialog
        // stays open.
        if (need_open_chest && !chest_is_opened)
        {
            chest_is_opened = true;
            DialogManager.Instance.ShowDialog("DialogChestReward");
            return;
        }
        
		base.ButtonPressByName(btn_name);

        switch (btn_name)
        {
            case "btn_restart": Level.Instance.Restart(); break;
            case "btn_levels":
            case "btn_next_level": 
                // The last level goes to the ending comics, early fast levels go straight to the
                // next one, and any other level returns to the level list. The levels and
                // next-level buttons share this path.
                if (Level.Instance.current_level_num == StorageLevels.Instance.levels.Count - 1)
                {
                    ComicsManager.is_intro = false;
                    ComicsManager.is_outro = true;
                    DialogLoading.LoadScene("Comics");
                }
                else if (Level.Instance.current_level_num < GlobalGame.fast_first_levels_count)
                {
                    Level.Instance.PlayNextLevel();
                }
                else
                {
                    Level.Instance.QuitToLevels();
                }
                break;
        }

        // Reached for every button, including ones not matched above.
        Close();
	}
}
