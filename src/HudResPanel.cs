using UnityEngine;

// Панель ресурсов в левом верхнем углу в игре (жизни, щиты, монетки)
// Вызывается из Hud.cs
public class HudResPanel : MonoBehaviour
{
    [SerializeField]
    ResManager res_lifes; // менеджер показа жизней
    [SerializeField]
    ResManager res_shields;
    [SerializeField]
    ResManager res_coins;
    [SerializeField]
	tk2dTextMesh txt_coins; // количество монет
    [SerializeField]
	GameObject coins_count;

	void Start()
    {
		coins_count.SetActive (false);
	}

    // Произвести инициализацию показа ресурсов (не делать анимацию)
    public void Init()
    {
        res_lifes.SetCountWithoutEffect(Hud.Life);
    }

    // Перерисовать все ресурсы
    public void Draw()
    {
        if (Hud.is_poisoned) {
            res_lifes.SetImage("LifePoisoned");
        } else {
            res_lifes.SetImage("Life");
        }
        res_lifes.SetCount(Hud.Life);
        res_shields.SetCount(Hud.Shield);
		int coins = Hud.Gold;
		// Below 5 coins the coin sprites show the real count. From 5 up, a single coin icon is
		// shown with the number next to it.
		if (coins >= 5) {//показывалка монет скрыта, пока их мало
			txt_coins.text = coins.ToString ();
			coins_count.SetActive(true);
			coins = 1;
		} else {// скрываем
			coins_count.SetActive(false);
		}
		res_coins.SetCount(coins);
    }
}
