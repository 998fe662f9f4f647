using System.Collections.Generic;
using UnityEngine;

// Отоброжение энегрии игрока и таймера, чтобы получить жизнь
public class EnergyPanel : ButtonListener
{
    [SerializeField]
    List<tk2dSprite> lifes = new List<tk2dSprite>(); // жизни
    [SerializeField]
    tk2dTextMesh txt_delay_add_energy; // время до пополнения 
    [SerializeField]
    GameObject timer_panel;

    List<FxPopup> fx_popups = new List<FxPopup>();

    float blink_time = 0.75f;
    float blink_timer; // таймер мигания энергии

    int energy = -1;
    public static EnergyPanel Instance = null;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        for (int i = 0; i < lifes.Count; i++) {
            // Each life sprite gets its own popup effect, in the same order as lifes; Draw pairs
            // them by index.
            FxPopup _fx = lifes[i].gameObject.AddComponent<FxPopup>();
            _fx.Set(false, 0.5f, 0.1f, false);
            fx_popups.Add(_fx);
        }
    }

    // Перерисовать жизни
    public void Draw()
    {
        Draw(0);
    }

    // Перерисовать жизни
    // Эффект при добавлении
	public void Draw(int add_energy)
    {
        Variables vars = Saver.Instance.vars;
        // Only lives up to the current energy are lit. The popup here plays for lit lives whose
        // one-based number is above the energy before the gain. Example: energy going from 3 to 5
        // gives add_energy 2, so lives 4 and 5 pulse.
        for (int i = 0; i < lifes.Count && i < fx_popups.Count; i++) {
            Color color = lifes[i].color;
            if (i + 1 > vars.energy) {
                color.a = 0.2f;
            } else {
                color.a = 1.0f;
                if (add_energy > 0 && add_energy <= vars.energy && i + 1 > vars.energy - add_energy) {
                    fx_popups[i].Play();
                }
            }
            lifes[i].color = color;
        }
    }

    void Update()
    {
        Variables vars = Saver.Instance.vars;
        if (energy != vars.energy) {
            // energy starts at -1, so the first frame gets a large add_energy and no life pulses.
            int add_energy = vars.energy - energy;
            energy = vars.energy;
            Draw(add_energy);
        }

        // таймер пополнения энергии (глображельный)
        if (timer_panel && txt_delay_add_energy) {
            // The refill timer shows only while a delay is running and energy is below the
            // maximum.
            if (vars.second_delay_add_energy > 0 && vars.energy < vars.max_energy) {
                timer_panel.SetActive(true);
                txt_delay_add_energy.text = "+ " + Hud.TimeToString2(vars.second_delay_add_energy);
            } else {
                timer_panel.SetActive(false);
            }
        }

        // мигания при нехватке жизней
        if (blink_timer > 0) {
            blink_timer += Time.deltaTime;
            float p = blink_timer / blink_time;
            if (p > 1) {
                p = 1;
            }
            // sin² over p in 0..1 goes through four half-periods, so each life flickers between
            // dim and lit about four times in 0.75 s. It then redraws the real state.
            float k = Mathf.Sin(p * Mathf.PI * 4);
            k *= k;
            for (int i = 0; i < lifes.Count; i++) {
                Color color = lifes[i].color;
                if (k > 0.5f) {
                    color.a = 0.2f;
                } else {
                    color.a = 1.0f;
                }
                lifes[i].color = color;
            }
            if (p >= 1) {
                blink_timer = 0;
                Draw();
            }
        }
    }

    public void BlinkLifes()
    {
        // Any positive value starts the blink; 0 means idle.
        blink_timer = 0.001f;
    }

    // Нажатие кнопок
    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        switch (btn_name) {
        case "btn_add":
            {
                DialogManager.Instance.ShowDialog("DialogEnergyShop");
            }
            break;
        }
    }
}
