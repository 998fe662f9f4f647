using UnityEngine;

// Отображает панельку опыта левого верхнего угла.
// Рисует шкалу, отображает цифры, когда нарабатывается опыт показывает анимацию
// Когда уровень заканчивается создаёт эффект тряски и вырывается на передний план
public class ExpPanel : MonoBehaviour
{
    [SerializeField]
    tk2dTextMesh txt_exp; // текущее значение опыта "0 / 192"
    [SerializeField]
    tk2dTextMesh txt_exp_lvl; // текущий уровень
    [SerializeField]
    tk2dSlicedSprite bar_exp; // спрайт полосы опыта
    [SerializeField]
    tk2dSlicedSprite bar_dark_exp;
    [SerializeField]
    GameObject exp_lvl; // значёк уровня
    [SerializeField]
    Transform start_add_exp;
    [SerializeField]
    Transform finish_add_exp;

    float exp = 0; // опыт текущего уровня
    float max_exp = 0; // сколько опыта нужно для следующего уровня
    int lvl_exp = 0; // номер уровня
    float add_exp; // добавляемый опыт

    float adding_timer; // таймер добавления опыта
    float adding_value; // сколько добавляем
    float adding_memory; // количество опыта, если опыта хватит на уровень вверх, тогда запоминаем остаток.
    float adding_time = 0.2f; // время добавления 1 ед опыта
    float adding_start_exp; // значение exp перед добавлением
    [HideInInspector]
    public float adding_delay; // задержка перед началом добавления (на случай нескольких панелек)

    float level_up_timer; // таймер эффекта роста цифры
    float level_up_time = 0.5f;

    float add_exp_time = 1; // время плавания зелёных циферок "0 / 192"

	void Start()
    {
	}
	
	void Update()
    {
        UpdateAddingExp();
        UpdateLevelUp();
        UpdateAddExpTxt();
    }

    // Быстро устанавливаем текущее состояние опыта
    public void Set(int _exp, int _exp_level)
    {
        exp = _exp;
        max_exp = Saver.Instance.vars.max_exp;
        lvl_exp = _exp_level;
        // Assumes max_exp is not zero; otherwise the ratio is NaN or infinite.
        DrawExpBar(exp / max_exp);
    }

    // Начать добавлять опыт
    public void StartAddingExp(float _adding_value)
    {
        adding_memory = 0;
        // Only the part that fits this level animates now; the overflow is kept and replayed after
        // the level-up. Example: exp 180 of 192 plus 30 animates 12 and keeps 18.
        if (exp + _adding_value > max_exp) {
            adding_memory = exp + _adding_value - max_exp;
            _adding_value -= adding_memory;
        }
        adding_start_exp = exp;
        adding_value = _adding_value;
        adding_timer = 0;
        if (adding_value <= 0) {
            StopAddingExp();
        }
    }

    // Остановится добавлять опыт
    void StopAddingExp()
    {
        // Reaching max_exp resets exp to 0, raises the level, plays stars and opens the level-up
        // dialog.
        if (exp >= max_exp) {
            exp = 0;
            lvl_exp++;
            level_up_timer = 0.001f;
            Vector3 pos = exp_lvl.transform.position;
            pos.z--;
            Level.Instance.CreateGameObject("FxStars", pos);

            DialogBase _dialog = DialogManager.Instance.ShowDialog("DialogLevelUp");
            DialogLevelUp _dialog_levelup = null;
            if (_dialog) {
                _dialog_levelup = _dialog.GetComponent<DialogLevelUp>();
            }
            if (_dialog_levelup) {
                _dialog_levelup.Set(lvl_exp);
            }
        }
        adding_value = 0;
        if (adding_memory > 0) {
            // Carries the overflow into the new level. This recurses again if the overflow still
            // exceeds max_exp.
            StartAddingExp(adding_memory);
        }
    }

    // Обновить спрайт
    void DrawExpBar(float k)
    {
        Vector2 sz = bar_exp.dimensions;
        // Bar width runs from 20 px when empty to 303 px when full.
        sz.x = 20 + 283 * k;
        bar_exp.dimensions = sz;
        txt_exp.text = Mathf.Floor(exp).ToString() + " / " + max_exp.ToString();
        txt_exp_lvl.text = lvl_exp.ToString();
    }

    // Обновить спрайт для плавного добавления опыта
    void UpdateAddingExp()
    {
        // Update calls both this method and UpdateAddExpTxt; only this one counts the delay down.
        if (adding_delay > 0) {
            adding_delay -= Time.deltaTime;
            return;
        }

        if (adding_value > 0) {
            // The timer step is divided by the amount, so larger gains fill more slowly. For
            // example, 10 points take about 0.2 s and 20 points about 0.4 s.
            adding_timer += Time.deltaTime / adding_value * 10;
            float p = adding_timer / adding_time;
            if (p > 1) {
                p = 1;
            }
            exp = adding_start_exp + adding_value * Easing.easeOutCubic(p, 0, 1, 1);
            if (p >= 1) {
                StopAddingExp();
            }
        }
        DrawExpBar(exp / max_exp);
    }

    // Обновление цифры при переходе уровня - эффект роста
    void UpdateLevelUp()
    {
        if (level_up_timer > 0) {
            level_up_timer += Time.deltaTime;
            float p = level_up_timer / level_up_time;
            if (p > 1) {
                p = 1;
            }
            // Level icon scales from 2 up to 2.5 and back over 0.5 s.
            exp_lvl.transform.localScale = Vector3.one * 2 + Vector3.one * Mathf.Sin(p * Mathf.PI) * 0.5f;
            if (p >= 1) {
                level_up_timer = 0;
            }
        }
    }

    // Обновление зелёных цифр показывающих количество получеченного опыта "0 / 192"
    void UpdateAddExpTxt()
    {
        if (adding_delay > 0) {
            return;
        }
    }
}
