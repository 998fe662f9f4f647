using UnityEngine;

// Панелька с рубинами справа сверху.
// Если рубинов мало - можно добавить из диалога диамантовой шлюхи.
public class DiamondsPanel : ButtonListener
{
    [SerializeField]
    tk2dTextMesh txt_diamonds_count; // текст - количество алмазов
    [SerializeField]
    FxPopup fx_popup;
    float popup_timer; // таймер подскока
    float popup_time = 0.5f;
    float popup_base_scale = 1.0f; // базовый масштаб дубликата
    int _diamonds = -1;

    void Awake()
    {
    }

    void Start()
    {
        // With neither paid rubies nor the shop unlocked, the add buttons are removed for good.
        // Unlocking the shop later does not bring them back in this scene.
        if (!GlobalGame.buying_rubies && !Saver.Instance.vars.have_shop) {
            GameObject go = GameObject.Find("btn_add_fon");
            if (go) {
                Destroy(go);
            }
            go = GameObject.Find("btn_add_rubies");
            if (go) {
                Destroy(go);
            }
        }
    }

    // Визуальное подчеркивание при изменении количества алмазов
    public void Popup()
    {
        if (fx_popup) {
            fx_popup.Play();
        }
    }

    // изменили количество рубинов - вызываем эффект роста цифры
    void Update()
    {
        // _diamonds starts at -1, so the first frame always draws the count and plays the popup.
        int diamonds = Saver.Instance.vars.diamonds;
        if (_diamonds != diamonds) {
            Popup();
            _diamonds = diamonds;
            txt_diamonds_count.text = diamonds.ToString();
        }
    }

    // показать диалог с шлюхой
    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        switch (btn_name) {
        case "btn_add_rubies":
            {
                // Paid rubies take precedence over the shop. With neither, the press does nothing.
                if (GlobalGame.buying_rubies) {
                    DialogManager.Instance.ShowDialog("DialogDiamondShop");
                } else if (Saver.Instance.vars.have_shop) {
                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "GlobalMap") {// вызываем только с карты
                        DialogManager.Instance.ShowDialog("DialogCollections");
                    }
                }
            }
            break;
        }
    }
}
