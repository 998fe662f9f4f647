/*
 * Base for popup dialogs. Start zeroes the scale. Show and Hide run a short animation whose alpha
 * ramp drives an EaseOutBack scale and the optional FadeForDialog dimming and input lock. When the
 * hide finishes, the dialog and its fade object are destroyed. Subclasses hook StartDialog,
 * FinishShow and FinishHide, and UpdateDialog runs only while no show or hide is in progress.
 * Close is routed through DialogManager.
 */
using UnityEngine;

public class DialogBase : ButtonListener
{
    //parameters
    protected bool show;
    protected bool hide;

    private float base_timer;
    private float base_time;

    private float delay;

    protected bool is_showing;
    protected float alpha;

    [HideInInspector]
    public FadeForDialog fade;

    #region Start / init / set

    // Use this for initialization
    private void Start()
    {
        // The dialog starts invisible. If no show is in progress on the first idle Update, the
        // fallback below snaps it to full size.
        transform.localScale = Vector3.zero;
        StartDialog();
    }

    protected virtual void StartDialog()
    {
    }

    public void ShowWithDelay(float delay_time)
    {
        delay = delay_time;
    }

    public virtual void Show()
    {
        base_timer = 0;
        base_time = 0.3f;
        show = true;
        hide = false;

        if (fade != null)
        {
            fade.fade.SetTargetAlpha(0.75f, 5f);
            fade.mouse_lock.SetActive(true);
        }
    }

    public virtual void Hide()
    {
        base_timer = 0;
        base_time = 0.3f;
        show = false;
        hide = true;

        if (fade != null)
        {
            fade.fade.SetTargetAlpha(0, 5f);
            fade.mouse_lock.SetActive(false);
        }
    }

    protected virtual void FinishShow()
    {
    }

    protected virtual void FinishHide()
    {
    }

    #endregion


    #region Update 

    protected virtual void UpdateDialog()
    {
    }

    private void UpdateDialogBase()
    {
        if (show)
        {
            // At 1.5x speed, the nominal 0.3 s lasts 0.3/1.5 = 0.2 s of real time.
            base_timer += Time.deltaTime * 1.5f;
            alpha = base_timer / base_time;
            if (alpha >= 1)
            {
                alpha = 1;
                show = false;
                is_showing = true;
                FinishShow();
            }
        }
        else
        {
            if (hide)
            {
                base_timer += Time.deltaTime * 1.5f;
                // Alpha falls from 1 and the dialog completes only once it drops strictly below 0.
                alpha = 1f - base_timer / base_time;
                if (alpha < 0)
                {
                    alpha = 0;
                    hide = false;
                    is_showing = false;
                    FinishHide();

                    // The dimming fade belongs to this dialog, so it is destroyed with it.
                    if(fade != null)
                        Destroy(fade.gameObject);

                    Destroy(gameObject);
                }
            }
            else
            {
                // When idle with a near-zero scale, the dialog jumps to full size.
                if(transform.localScale.sqrMagnitude < 0.1f)
                    transform.localScale = Vector3.one;
            }
        }
    }

    protected virtual void UpdateShowHide()
    {
        if (show)
        {
            float scale = Easing.EaseOutBack(alpha, 0.5f, 0.5f, 1, 1);
            transform.localScale = Vector3.one * scale;
        }
        else
        {
            if (hide)
            {
                // Hide uses the same curve as show, but with alpha falling, so it plays the
                // scale-in backwards.
                float scale = Easing.EaseOutBack(alpha, 0.5f, 0.5f, 1, 1);
                transform.localScale = Vector3.one * scale;
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // While a ShowWithDelay countdown runs, no other update or animation happens. Show fires
        // on the frame the delay drops below zero.
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            if (delay < 0)
            {
                Show();
            }
            return;
        }

        UpdateDialogBase();

        if (IsNotShowAndNotHide())
        {
            UpdateDialog();
        }

        UpdateShowHide();
    }
    #endregion

    //Public methods
    public bool IsShowing()
    {
        return is_showing;
    }


    //Protected methods
    protected void Close()
    {
        // Close is ignored during a show or hide animation, so a double press cannot start a
        // second hide.
        if (hide)
            return;

        if (show)
            return;

        DialogManager.Instance.HideDialog(this);
    }

    protected bool IsNotShowAndNotHide()
    {
        return (!show && !hide);
    }

    #region Button Actions

    /// <summary>
    /// Pressing btn_close closes the dialog in any subclass that calls this base method.
    /// </summary>
    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        switch (btn_name)
        {
            case "btn_close":
                Close();
                break;
        }
    }
    #endregion
}
