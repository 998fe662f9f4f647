/*
 * A bonus slot used before a level. Set loads the owned count for a bonus id, picks its diamond
 * price and shows the slot dimmed as unused. btn_use toggles the bonus on, which takes one from
 * the shown count, or off, which gives it back; btn_add spends diamonds to put one more in the
 * bag. GetUse and GetId let the caller read the choice.
 */
using UnityEngine;

public class BonusStartLevel : ButtonListener {
	
	
	[SerializeField]tk2dSprite item;
	[SerializeField]tk2dTextMesh txt_count;
	[SerializeField]GameObject select;
	[SerializeField]FxPopup fx_count;
	
	string id = string.Empty;
	bool use = false;
	int count = 0;
	
	int price = 1;
	
	public void Set(string _id){
		Variables vars = Saver.Instance.vars;
		id = _id;
		count = vars.GetBadItemCount(id);
		txt_count.text = count.ToString();
		// Ids not listed keep the previous price, which starts at 1.
		switch(id){
		case "bonus_extra_coin":
			price = Info.bonus_extra_coin_price;
			break;
		case "bonus_extra_key":
			price = Info.bonus_extra_key_price;
			break;
		case "bonus_extra_scroll_fire":
			price = Info.bonus_extra_scroll_fire_price;
			break;
		case "bonus_extra_life":
			price = Info.bonus_extra_life;
			break;
		}
		Use(false);
		item.SetSprite(id);
	}
	
	public bool GetUse(){
		return use;
	}
	
	public string GetId(){
		return id;
	}
	
	void Use(bool _use){
		use = _use;
		Color col = item.color;
		if(use){
			col.a = 1;
		}
		else {
			col.a = .3f;
		}
		item.color = col;
	}
	
	void Add(){		
		if(Saver.Instance.vars.diamonds >= price){
			Saver.Instance.vars.diamonds -= price;
			Saver.Instance.vars.ChangeBagItem(id, 1);
			count++;
			txt_count.text = count.ToString();
			SoundManager.Instance.PlaySound("buy");
			fx_count.Play();
			StatisticManager.BuyBonus(id);
		}
		else if(GlobalGame.buying_rubies){
			DialogManager.Instance.ShowDialog("DialogDiamondShop");		
		} 
	}
	
	public override void ButtonPressByName (string btn_name)
	{
		base.ButtonPressByName (btn_name);
		switch(btn_name)
		{
		case "btn_use":
			// This count change is local to the slot; toggling does not touch the saved bag count.
			if(!use && count > 0)
			{
				Use(true);
				count--;
			}
			else if(use)
			{
				Use(false);
				count++;
			}
			txt_count.text = count.ToString();
			break;
		case "btn_add":
			Add();
			break;
		
		}
	}
}
