using System.Collections.Generic;
using UnityEngine;

// Отображает и управляет вещами в инвентаре.
// Класс инициализируется из кода Hud.cs 
public class InventoryItem : MonoBehaviour
{
    float show_delay = 0.5f; // задержка перед появлением
    float show_timer;
    float show_time = 1;
    public tk2dSprite sprite; 
    Vector2 targetPos; // позиция в которую тяжится объект
    [SerializeField]
    GameObject price; // цена вещи
    [SerializeField]
    FxEasingScale price_fx_easing_scale;
    [SerializeField]
    GameObject cross; // рисует крест, когда вещь нельзя продать

    public InventoryItem() {
    }

    // Используем объект
    // В соответствии от имени объекта активируем его способность.
	public void Use()
    {
        switch (name)
        {
        case LevelObject.Item_AngryRock:
            break;
        case LevelObject.Item_ScrollPush: // свёрток разлёта
            {
                // Pushes in all four directions from the hero's cell before the scroll is removed
                // and objects are re-sorted.
                Push(1, 0);
                Push(0, 1);
                Push(-1, 0);
                Push(0, -1);
                Hud.Instance.RemoveItem(this, true);
                Level.Instance.SortLevelObjects();
                SoundManager.Instance.PlaySound("spell"); 
            }
            break;
        case LevelObject.Item_PotionLife: // эликсир здоровья
            {
                // A small potion while poisoned cures the poison instead of healing.
                if (!Hud.is_poisoned) {
                    Hud.Instance.ChangeLife(1);
                } else {
                    Hud.is_poisoned = false;
                    Hud.Instance.Draw();
                }
                Hud.Instance.RemoveItem(this, true);
                Level.PlaySound("Bottle");
            }
            break;
        case LevelObject.Item_ElixirLife: // большой эликсир здоровья
            {
                // A large elixir always cures poison and heals 2.
                Hud.is_poisoned = false;
                Hud.Instance.ChangeLife(2);
                Hud.Instance.RemoveItem(this, true);
                Level.PlaySound("Bottle");
            }
            break;
        case LevelObject.Item_ScrollMeteorit: // открыть диалог с выбором цели
            {
                DialogSelectTarget.item = name;
				DialogManager.Instance.ShowDialog ("DialogSelectTarget");
            }
            break;
        // Items not listed are dropped at the hero's position.
        default: // если предмет не именно - просто активируем его действие в точке где находится герой
            {
                Hero.Instance.SetActionPos(-1, -1);
                Hud.Instance.DropItem(this);
            }
            break;
        }
    }

    // Получить все объекты, но исключить кровь и останки
    List<LevelObject> GetLevelObjects(int x, int y)
    {
        List<LevelObject> objs = Level.Instance.GetLevelObjects(x, y);
        // Walks backwards so RemoveAt does not skip the next element.
        for (int i = objs.Count - 1; i >= 0; i--) { // исключаем кровь и останки
            if (objs[i].name == LevelObject.Other_Blood || objs[i].name == LevelObject.Other_SlimeBlood || objs[i].name == LevelObject.Other_Cinder || objs[i].name == LevelObject.Other_Bones) {
                objs.RemoveAt(i);
            }
        }
        return objs;
    }

    // Проверка блока в клетке (стабые объекты отсутсвуют)
    bool FindBlock(int x, int y)
    {
        if (!Level.Instance.InLevel(x, y)) {
            return false;
        }
        List<LevelObject> objs = Level.Instance.GetLevelObjects(x, y);
        for (int i = 0; i < objs.Count; i++) {
            if (objs[i].IsBlock()) {
                return true;
            }
        }
        return false;
    }

    // Найти объекты для отталкивания
    bool FindBlockForPush(int x, int y, bool is_scan_cell)
    {
        // Cells outside the level count as blocked, so pushing stops at the edge.
        if (!Level.Instance.InLevel(x, y)) {
            return true;
        }
        List<LevelObject> objs = Level.Instance.GetLevelObjects(x, y);
        for (int i = 0; i < objs.Count; i++) {
            LevelObject lo = objs[i];
            if (lo.IsBlock()) {
                return true;
            }
            // is_scan_cell true checks the cell being scanned: objects that block pushing but can
            // be pushed themselves do not stop the scan. is_scan_cell false checks the landing
            // cell, where any push blocker stops the push.
            if (is_scan_cell && lo.block_for_pushing && !lo.can_be_pushed) {
                return true;
            }
            if (!is_scan_cell && lo.block_for_pushing) {
                return true;
            }
        }
        return false;
    }

    // Найти объекты для отталкивания
    List<LevelObject> FindObjectsForPush(int x, int y)
    {
        List<LevelObject> pushable_objs = new List<LevelObject>();
        if (!Level.Instance.InLevel(x, y)) {
            return pushable_objs;
        }
        List<LevelObject> objs = GetLevelObjects(x, y);
        foreach (LevelObject lo in objs) {
            if (lo.can_be_pushed) {
                pushable_objs.Add(lo);
            }
        }
        return pushable_objs;
    }

    // Отбросить в указанном направлении недвижимые объекты
    void Push(int dx, int dy)
    {
        int ox = Hero.Instance.X;
        int oy = Hero.Instance.Y;
        int maxd = Mathf.Max(Level.Instance.width, Level.Instance.height);
        // Only the first cell holding pushable objects is affected; they move one cell further
        // unless the landing cell is blocked.
        for (int i = 1; i < maxd; i++) {
            int x = ox + dx * i;
            int y = oy + dy * i;
            if (FindBlockForPush(x, y, true)) {
                break;
            }
            List<LevelObject> objs = FindObjectsForPush(x, y);
            if (objs.Count <= 0) {
                continue;
            }
            int x2 = ox + dx * (i + 1);
            int y2 = oy + dy * (i + 1);
            if (FindBlockForPush(x2, y2, false)) {
                break;
            }
            foreach (LevelObject obj in objs) {
                obj.Push(x2, y2);
            }
            break;
        }
    }

    // Продаём предмет
    void Sale()
    {
        // This item cannot be sold; its cross marker is shown in Start.
        if (name == LevelObject.Item_AngryRock) {
            return;
        }
        // Any other item sells for 1 gold.
        Hud.Instance.ChangeGold(1);
        Vector3 pos = transform.position + new Vector3(0, 40, -200);
        GameObject fx_go = Level.Instance.CreateGameObject("FxPickUpItem", pos);
        FxPickUpItem fx = null;
        if (fx_go) {
            fx = fx_go.GetComponent<FxPickUpItem>();
        }
        if (fx) {
            fx.sprite.SetSprite("Gold");
        }
        Hud.Instance.RemoveItem(this, false);
    }

	void Start ()
        {
        // Item starts at zero scale and springs in after show_delay.
        show_timer = 0.001f;
        transform.localScale = Vector3.zero;
        cross.SetActive(name == LevelObject.Item_AngryRock);
    }

    // Нажатие объектами мыши
    void OnMouseUpAsButton()
    {
        // Clicks are ignored until the appearance delay has run out.
        if (show_delay > 0) {
            return;
        }
        // Standing on a trader turns a click into a sale instead of a use.
        if (Level.Instance.FindLevelObject(Hero.Instance.X, Hero.Instance.Y, "Trader")) {
            Sale();
        } else {
            Use();
        }
    }

    // перетаскивание объекта мышью
    void OnMouseDrag()
    {
    }

    // Касание мыши над объектом
    void OnMouseOver()
    {
    }

    // Мышь покинула объект
    void OnMouseExit()
    {
    }

    // Включить/выключить цену объекта
    public void SetVisiblePrice(bool visible)
    {
        if (visible) {
            price_fx_easing_scale.Show();
        } else {
            price_fx_easing_scale.Hide();
        }
    }

	void Update ()
    {
        if(show_delay > 0){
            show_delay -= Time.deltaTime;
            return;
        }
        if (show_timer > 0) {
            show_timer += Time.deltaTime;
            float p = show_timer / show_time;
            if (p > 1) {
                p = 1;
            }
            transform.localScale = Vector3.one * Easing.EaseOutElastic(p, 0, 1, 1, 1, 1);
            if (p >= 1) {
                show_timer = 0;
            }

            // The sprite flashes bright and dark again over the first 0.4 s of the elastic growth.
            float p2 = show_timer / 0.4f;
            if (p2 > 1) {
                p2 = 1;
            }
            float k = Mathf.Sin(p2 * Mathf.PI) * 0.35f;
            sprite.color = new Color(k, k, k);
        }
    }
}
