/*
 * A map button for one level that shows its number, stars, lock and a pulsing highlight, and
 * starts that level when tapped. Its state is set from outside through SetCompleted, SetCurrent,
 * SetLocked or SetUnlockedCurrentLevel, each of which calls SetLock and sets the star objects. A
 * tap is dropped if it ended a scroll drag. It is then checked against energy, a pending start and
 * the lock, and finally opens the start dialog or loads the level. UpdateMe must be called every
 * frame by an owner, since it drives both the delayed start and the highlight.
 */
using UnityEngine;

public class LevelRoom : ButtonBase
{
	public int level_num = -1;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public GameObject level_lock;
    public tk2dSprite fon;
    public tk2dSprite fon_dark;

    [SerializeField]
    private tk2dTextMesh txt_level_num;
    [SerializeField]
    private GameObject stars_gray;
    [SerializeField]
    private GameObject core;
    [SerializeField]
    private FxShowPopup[] fx_show_stars;

    private bool is_locked = false;
    /// <summary>
    /// Above 0 while a start is pending; UpdateMe adds frame time until it reaches start_play_time.
    /// </summary>
    private float start_play_timer = 0;
    private float start_play_time = 0.5f;
    [HideInInspector]
    public bool is_clickable = true;

    private bool is_current = false;
    private float timer;

    private void OnMouseUpAsButton()
    {
        if (!is_clickable)
            return;

        // ничего не делаем, если ткнули скролл
        ScrollElement se = gameObject.GetComponent<ScrollElement>();
        if (se && se.scroll_manager.is_scrolling)
            return;

        Variables vars = Saver.Instance.vars;
        // With no energy and energy taken before play, the player is sent to the hero dialog with
        // food highlighted if the bag holds any of the three food items, otherwise to the energy
        // shop. These checks come before the lock check, so a locked room also opens these
        // dialogs.
        if (GlobalGame.take_energy_before_play_level && vars.energy <= 0)
        {
            if(vars.have_inventory)
            {
                if(vars.GetBagItemIndex("bag_item_food_1") >= 0 ||
                   vars.GetBagItemIndex("bag_item_food_2") >= 0 ||
                   vars.GetBagItemIndex("bag_item_food_3") >= 0)
                {
                    // если найдена вкладка "Инвентарь" и в инвентаре в сумке есть еда, то показываем эту вкладку
                    // и мигаем энергию
                    DialogHero diag = DialogManager.Instance.ShowDialog<DialogHero>("DialogHero");
                    if(diag)
                        diag.need_show_food = true;
                }
                else
                {
                    DialogManager.Instance.ShowDialog("DialogEnergyShop");
                }
            }
            else
            {
                DialogManager.Instance.ShowDialog("DialogEnergyShop");
            }
            return;
        }

        // Reached when energy is not required up front; an empty counter only blinks the lives
        // display.
        if (Saver.Instance.vars.energy <= 0)
        {
            if(EnergyPanel.Instance)
                EnergyPanel.Instance.BlinkLifes();
            return;
        }

        // если мы уже ждём перед запуском окна, то больше не нажимаемся
        if (start_play_timer > 0)
            return;

        if (is_locked)
            return;

        if(GlobalGame.show_dialog_start_level_in_global_map)
        {
            // показываем диалог начала уровня
            DialogStartLevelOnGlobalMap dlg = DialogManager.Instance.ShowDialog<DialogStartLevelOnGlobalMap>("DialogStartLevelOnGlobalMap");
            // Set is called only for an index inside levels_stars, so a room left at level_num -1
            // opens the dialog without setting it.
            if (dlg && level_num >= 0 && level_num < vars.levels_stars.Count)
                dlg.Set(level_num);
        }
        else
        {
            // сразу играем уровень
            StartPlayLevel();
        }
    }

	private void StartPlayLevel()
	{
        // Level.IsCanPlayLevelAtExpLevel can refuse, and then the tap does nothing.
        if(Level.IsCanPlayLevelAtExpLevel(level_num))
        {
            DialogLoading.PlayLevel(level_num);
        }
	}

    public void SetStarsWithEffect(int stars)
    {
        SetStars(stars);

        if(stars >= 1)
            fx_show_stars[0].Play();
        if(stars >= 2)
            fx_show_stars[1].Play();
        if(stars >= 3)
            fx_show_stars[2].Play();
    }

    private void SetStars(int stars)
    {
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);

        if (stars >= 1)
            star1.SetActive(true);
        if (stars >= 2)
            star2.SetActive(true);
        if (stars >= 3)
            star3.SetActive(true);
    }

    private void SetVisibleStars(bool visible)
    {
        star1.SetActive(visible);
        star2.SetActive(visible);
        star3.SetActive(visible);
    }

    private void SetLock(bool isLocked)
    {
        if(isLocked)
        {
            is_locked = true;
            level_lock.SetActive(true);
            fon.gameObject.SetActive(false);
            fon_dark.gameObject.SetActive(true);
            // Locked rooms show the dark background at half grey and hide the number and the grey
            // stars.
            fon_dark.color = new Color(0.5f, 0.5f, 0.5f);
            stars_gray.SetActive(false);
            txt_level_num.gameObject.SetActive(false);
        }
        else
        {
            is_locked = false;
            level_lock.SetActive(false);
            fon.gameObject.SetActive(true);
            fon_dark.gameObject.SetActive(false);
            stars_gray.SetActive(true);
            txt_level_num.gameObject.SetActive(true);
        }
    }

    public void SetLevelNum(int _level_num)
    {
        level_num = _level_num;
        // The label is one-based: level_num 0 shows "1".
        txt_level_num.text = (level_num + 1).ToString();
    }

    public void UpdateMe()
    {
        if (start_play_timer > 0)
        {
            start_play_timer += Time.deltaTime;
            if (start_play_timer >= start_play_time)
            {
                start_play_timer = 0;
                // если дождались окончания ожидания перед запуском нового диалога, 
                // то запускаем его
                StartPlayLevel();
            }
        }

        // The highlight sets fon's colour to 0.2·sin², between black and grey 0.2, and core's
        // scale between 1 and 1.2 at three times that rate; e.g. timer = π/2 gives colour 0.2.
        // timer advances even while the room is not current.
        timer += Time.deltaTime * 0.8f;
        if (is_current)
        {
            float sint = Mathf.Sin(timer);
            sint = sint * sint * 0.2f;
            float sint3 = Mathf.Sin(timer * 3);
            fon.color = new Color(sint, sint, sint);
            core.transform.localScale = Vector3.one * (1 + sint3 * sint3 * 0.2f);
        }
    }

	public void SetCompleted(int stars, bool show_stars)
	{
        SetLock(false);
        if (show_stars)
        {
            SetVisibleStars(true);
            SetStars(stars);
            stars_gray.SetActive(true);
        }
        else
        {
            SetVisibleStars(false);
        }
        // stars_gray ends up active whether or not stars are shown.
        stars_gray.SetActive(true);
        
        is_current = false;
    }

    /// <summary>
    /// Sets the opened, but not started level
    /// </summary>
    public void SetCurrent()
    {
        SetLock(false);
        SetVisibleStars(false);
        stars_gray.SetActive(false);

        is_current = true;
    }

    /// <summary>
    /// Sets locked level (not opened yet)
    /// </summary>
    public void SetLocked()
    {
        SetVisibleStars(false);
        SetLock(true);
        is_current = false;
        stars_gray.SetActive(false);
    }

    /// <summary>
    /// Sets the unlocked current level
    /// </summary>
    public void SetUnlockedCurrentLevel()
    {
        SetLock(false);
        // SetLock(false) hid the lock, so it is turned back on here before FxDrop is added to it.
        level_lock.gameObject.SetActive(true);
        level_lock.AddComponent<FxDrop>();
        SetVisibleStars(false);
        stars_gray.SetActive(false);
        is_current = true;
    }
}
