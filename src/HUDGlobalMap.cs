/*
 * Runs the global-map menu in the top-right corner. Start hides the food panel unless both
 * use_food and buying_rubies are set, shows the publisher button only on mobile Android, and shows
 * the cheat button only in test builds. Each frame points an arrow toward the treasury marker when
 * it is more than 400 units above or below the camera. ShowMovingPanels gathers the MovingPanel
 * children once, unlocks features from the saved exp level, and shows the panels with a 0.1 s
 * stagger. It then handles the MovingPanel2 array and its lock buttons the same way. The FastHide
 * methods hide both sets at once.
 */
using UnityEngine;
using System.Collections.Generic;

// Отображается на глобальной карте в правом верхнем углу
// Игровое меню (герой, инвентарь, магазин и т.д.)
public class HUDGlobalMap : MonoBehaviour
{
    public tk2dTextMesh txt_test; // Текст со статусом проверки совместимости версии
    public GameObject btn_chits;
    public Transform rubies_panel;

    static public HUDGlobalMap instance = null;
    [SerializeField]
    GameObject moving_panels_go;
    [SerializeField]
    GameObject food_panel;
    [SerializeField]
    MovingPanel2[] moving_panels_2;
    [SerializeField]
    ButtonLocking[] btns_locks;

    [SerializeField]
    GameObject treasury_arrow_up;
    [SerializeField]
    GameObject treasury_arrow_down;
    [SerializeField]
    GameObject btn_mobile_publisher;

    List<MovingPanel> moving_panels = new List<MovingPanel>();

	void Awake()
    {
		instance = this;
	}

    void Start()
    {
        if (food_panel != null) {
            if (!GlobalGame.use_food || !GlobalGame.buying_rubies) {
                food_panel.SetActive(false);
            }
        }
        if (btn_mobile_publisher) {
            btn_mobile_publisher.SetActive(GlobalGame.is_mobile && GlobalGame.is_android);
        }
        btn_chits.SetActive(GlobalGame.is_test);
    }

	void Update()
    {
        UpdateTreasury();
    }

    // Если сокровище не видно на экране - рисуем стрелку в ту сторону куда нужно идти
    void UpdateTreasury()
    {
        GameObject treasury_attantion = GlobalMap.Instance.GetTreasuryAttanthion();
        // While the marker is inactive, the arrows keep whatever state they had last.
        if (!treasury_attantion.activeSelf) {
            return;
        }
        int ok_dist = 400;
        // A positive d means the marker is above the camera. Example: marker y 900, camera y 300
        // gives d = 600 > 400, so only the up arrow shows.
        float d = treasury_attantion.transform.position.y - MainCamera.Instance.transform.position.y;
        if (d < -ok_dist) {
            treasury_arrow_up.SetActive(false);
            treasury_arrow_down.SetActive(true);
        } else if (d > ok_dist) {
            treasury_arrow_up.SetActive(true);
            treasury_arrow_down.SetActive(false);
        } else if (Mathf.Abs(d) < ok_dist) {
            treasury_arrow_up.SetActive(false);
            treasury_arrow_down.SetActive(false);
        }   
    }

    // Показать панельки
    public void ShowMovingPanels()
    {
        // Panels are collected lazily. If moving_panels_go has no MovingPanel children, the list
        // stays empty and collection runs again on each call.
        if (moving_panels.Count <= 0) {// если ещё не собрали панельки - соберём
            InitMovingPanels();
        }
        if (moving_panels.Count > 0) {// если панели уже собраны
            Variables vars = Saver.Instance.vars;
            // Exp level 2 unlocks inventory, 3 the shop and 4 quests. These flags are written into
            // the saved vars and are only ever set to true here.
            if (vars.exp_level >= 2) vars.have_inventory = true;
            if (vars.exp_level >= 3) vars.have_shop = true;
            if (vars.exp_level >= 4) vars.have_quests = true;
            // n counts every panel, shown or not, so each keeps its slot delay. If btn_hero at
            // index 0 is skipped, btn_shop at index 1 still waits 0.1 s.
            int n = 0;
            foreach (MovingPanel panel in moving_panels) {
                switch (panel.name) {
                case "btn_hero":
                    {
                        if (vars.have_inventory) {
                            panel.Show(n * 0.1f);
                        }
                    }
                    break;
                case "btn_shop":
                    {
                        if (vars.have_shop) {
                            panel.Show(n * 0.1f);
                        }
                    }
                    break;
                case "btn_quests":
                    {
                        if (vars.have_quests) {
                            panel.Show(n * 0.1f);
                        }
                    }
                    break;
                // Panels with any other name are always shown.
                default:
                    panel.Show(n * 0.1f);
                    break;
                }
                n++;
            }
        }
        // ShowMovingPanels2 repeats the same level thresholds, so calling it alone also applies
        // the unlocks.
        ShowMovingPanels2();
    }

    // Спрятать построенные панельки
    public void FastHideMovingPanels()
    {
        // This also collects the panels, so hiding works even before the first show.
        if (moving_panels.Count <= 0) {// если ещё не собрали панельки - соберём
            InitMovingPanels();
        }
        if (moving_panels.Count > 0) {// если панели уже собраны
            foreach (MovingPanel panel in moving_panels) {
                panel.FastHide();
            }
        }
        FastHideMovingPanels2();
    }

	// Собираем панельки в кучу
	void InitMovingPanels()
    {
		if (moving_panels_go) {
			for (int i = 0; i < moving_panels_go.transform.childCount; i++) {
				GameObject child = moving_panels_go.transform.GetChild (i).gameObject;
				MovingPanel panel = null;
				if (child) {
					panel = child.GetComponent<MovingPanel> ();
				}
				if (panel) {
					moving_panels.Add (panel);
				}
			}
		}
	}

    // Показать панельки
    public void ShowMovingPanels2()
    {
        // не найдены панельки
        if (moving_panels_2.Length <= 0) {
            return;
        }

        // Анлочим кнопки которые надо анлочить
        Variables vars = Saver.Instance.vars;
        if (vars.exp_level >= 2) vars.have_inventory = true;
        if (vars.exp_level >= 3) vars.have_shop = true;
        if (vars.exp_level >= 4) vars.have_quests = true;
        // btn_collections is tied to have_shop. Lock buttons with other names are left as they
        // are.
        foreach (ButtonLocking btn_lock in btns_locks) {
            switch (btn_lock.name) {
            case "btn_inventory":
                if (vars.have_inventory) {
                    btn_lock.Unlock();
                }
                break;
            case "btn_collections":
                if (vars.have_shop) {
                    btn_lock.Unlock();
                }
                break;
            case "btn_quests":
                if (vars.have_quests) {
                    btn_lock.Unlock();
                }
                break;
            }
        }

        // Показываем панельки
        int n = 0;
        // Delays follow array order: 0, 0.1, 0.2 s and so on.
        foreach (MovingPanel2 panel in moving_panels_2) {
            panel.Show(n * 0.1f);
            n++;
        }
    }

    // Спрятать построенные панельки
    public void FastHideMovingPanels2()
    {
        if (moving_panels_2.Length <= 0) {
            return;
        }
        foreach (MovingPanel2 panel in moving_panels_2) {
            panel.FastHide();
        }
    }
}
