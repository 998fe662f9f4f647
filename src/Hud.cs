/*
 * A scene HUD singleton that also holds the run's gameplay state in static fields: life, gold,
 * shield, the poison flag and the inventory list. Items are created under the inventory object,
 * kept in Items, laid out in a row and counted for Shield after each add or remove. Life and gold
 * changes spawn drop effects, play sounds and redraw the resource panels. Start picks the PC or
 * mobile panels from GlobalGame.is_pc, and Init resets the statics for a new run, because static
 * values outlive the scene. Step counts down the remaining moves and the star rating.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hud : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Because it is static, other code, including this class's own RemoveItemByName,
    /// reaches the HUD without a reference.
    /// </summary>
    public static Hud Instance;
	
	public GameObject btn_step_back;
	
	[SerializeField]tk2dTextMesh txt_steps;
	
	[SerializeField]GameObject inventory;
	[SerializeField]GameObject sell_panel;
	[SerializeField]FxEasingScale sell_title_fx_easing_scales;
	[SerializeField]tk2dSprite spr_fade;
	
	[SerializeField]GameObject bottom_core;
	
	public static bool haveSword = false;
	
	[SerializeField]List<GameObject> step_stars = new List<GameObject>();
	/// <summary>
	/// Set from outside and updated by Step.
	/// </summary>
	[HideInInspector]public int steps_left = 0;
	[HideInInspector]public int stars_left = 3;
	
	public static List<InventoryItem> Items = new List<InventoryItem>();	

    public static int MaxLife = 3;
    /// <summary>
    /// Life starts at MaxLife when the class first loads; Init resets both to 3.
    /// </summary>
    public static int Life = MaxLife;
	
	public static int Gold = 0;
	public static int Shield = 0;
	
	public static bool is_poisoned = false;
	
	public static string MouseOverObject = string.Empty;
	
	[SerializeField]GameObject steam;
	[SerializeField]HudResPanel hud_res_panel_normal;
	[SerializeField]HudResPanel hud_res_panel_steam;
	[SerializeField]GameObject down_button_normal;
	[SerializeField]GameObject down_button_steam;
	[SerializeField]GameObject inventory_fon_steam;
	
	[SerializeField]GameObject[] gradients;
	
    void Awake()
    {        
        Instance = this;        
    }
	
	// Use this for initialization
	void Start (){
		sell_title_fx_easing_scales.FastVisible(false);
		// The mobile panel and button show when not on PC and the Steam ones show on PC; each null
		// check lets a scene leave either out.
		if (hud_res_panel_normal != null) hud_res_panel_normal.gameObject.SetActive(!GlobalGame.is_pc);
		if (hud_res_panel_steam != null) hud_res_panel_steam.gameObject.SetActive(GlobalGame.is_pc);
		
		if (steam != null) steam.SetActive(GlobalGame.is_pc);
		
		if (down_button_normal != null) down_button_normal.gameObject.SetActive(!GlobalGame.is_pc);
		if (down_button_steam != null) down_button_steam.gameObject.SetActive(GlobalGame.is_pc);
	}
	
	public void Init()
	{		
		ClearInventory();
		Gold = 0;		
        MaxLife = 3;
        Life = MaxLife;
		Shield = 0;
		is_poisoned = false;
		// Only panels left active by Start are initialised.
		if (hud_res_panel_normal.gameObject.activeSelf) hud_res_panel_normal.Init();
		if (hud_res_panel_steam != null) {
			if (hud_res_panel_steam.gameObject.activeSelf) hud_res_panel_steam.Init();
		}
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, so childCount does not shrink during the loop
	/// and every child is visited.
	/// </summary>
	public void RemoveAllChilds(GameObject p)
	{
        for(int i=0; i<p.transform.childCount; i++)
        {
            Transform t = p.transform.GetChild(i);
			GameObject.Destroy(t.gameObject);
        }
	}
	
	public void Draw(){
		if (hud_res_panel_normal.gameObject.activeSelf) hud_res_panel_normal.Draw();
		if (hud_res_panel_steam != null) {
			if (hud_res_panel_steam.gameObject.activeSelf) hud_res_panel_steam.Draw();
		}
	}

    public bool FindItem(string _name)
    {		
		return GetItem(_name) != null;
    }	

    public InventoryItem GetItem(string _name)
    {		
        // A linear search by GameObject name where the first match wins; items sharing a name are
        // all kept, and the earliest is returned.
        for (int i = 0; i < Items.Count; i++)
        {
            if (_name == Items[i].name)
                return Items[i];
        }
        return null;
    }

    public GameObject AddItem(string _name)
    {        
		if(inventory)
        {            
			GameObject go = Level.Instance.CreateGameObject("InventoryItem", Vector3.zero);
			
			InventoryItem ii = null;
			if(go)
			{
				ii = go.GetComponent<InventoryItem>();
				if(ii)
				{
					ii.sprite.SetSprite(_name);
				}
				
				go.transform.SetParent(inventory.transform);
				// GetItem, RemoveItemByName and UpdateShield all match on this name, so it must
				// equal the sprite id passed in.
				go.name = _name;
				
				Items.Add(ii);
			}			

            UpdateItemsPositions();
			
			UpdateShield();
			
            return go;
        }
        return null;
    }		

    public void RemoveItem(InventoryItem item, bool isEffect)
    {
        for (int i = 0; i < Items.Count; i++)
        {			
			if (item == Items[i])
            {
				if(isEffect)
				{
					string item_name = Items [i].name;
					// A PotionLife that drops with an effect is shown with its empty sprite.
					if (item_name == "PotionLife") 
						item_name = "PotionLifeEmpty";
					
					// The effect spawns 30 units above the hero on the effects layer.
					Vector3 fx_pos = Hero.Instance.transform.position;
					fx_pos.y += 30;
					fx_pos.z = Layers.Level_Effects;
					
					GameObject fx_go = Level.Instance.CreateGameObject("FxDropItem", fx_pos);
					FxDrop fx_drop = null;
					if(fx_go)
					{
						fx_drop = fx_go.GetComponent<FxDrop>();
						fx_go.name = fx_go.name + " Droped";
					}
                        
					if(fx_drop)
					{
						fx_drop.sprite.SetSprite(item_name);
					}
				}
                
                // Only the first matching entry is removed; the layout and shield refresh below
                // run even when nothing matched.
                Destroy(Items[i].gameObject);
				Items.RemoveAt(i);
                break;
            }
        }
        Hud.Instance.UpdateItemsPositions();
		Hud.Instance.UpdateShield();
    }
	
	public void RemoveItemByName(string item_name, bool isEffect)
	{
		for (int i = 0; i < Items.Count; i++)
        {			
			if (Items [i].name == item_name)
            {
				Hud.Instance.RemoveItem(Items[i], isEffect);
                break;
            }
		}
	}

    void UpdateItemsPositions()
    {		 
 		if(inventory)
        {
            int i;
	        for (i = 0; i < Items.Count; i++)
	        {
	            // Items sit 100 units apart, starting one slot left of the origin, so indices 0, 1
	            // and 2 go to x = -100, 0 and 100.
	            float x = (i-1)*100;
	            float y = 0;
	            float z = -50;
	            Items[i].transform.localPosition = new Vector3(x,y,z);
	        }	
        }
    }

    public void DropItem(InventoryItem item)
    {
        Hero hero = Hero.Instance;
        if (hero == null)
            return;

        RemoveItem(item, false);
		// item.name can still be read because Destroy takes effect at the end of the frame; the
		// item reappears as a level object at hero.X, hero.Y.
		Level.Instance.CreateLevelObject(item.name, hero.X, hero.Y);
        Level.PlaySound("Drop");
        Hud.Instance.UpdateItemsPositions();
    }
    public void ClearInventory()
    {		
        // Walks backwards and skips entries already destroyed before clearing the list.
        for (int i = Items.Count - 1; i >= 0; i--)
            if (Items[i])
				Destroy(Items[i].gameObject);
        Items.Clear();
    }
	
	//Gameplay related scripts from here
	
	public void ChangeLife(int life){
        // Healing is capped at MaxLife; Life is clamped at 0 only further down, once it drops to
        // zero or below.
        Life += life;
        if (Life > MaxLife)
            Life = MaxLife;
        if (life < 0) {
            Level.PlaySound("Kick");
	        // One life_small drop effect per point lost, so life = -2 spawns two.
	        for (int i = 0; i < -life; i++) {
	            Vector3 fx_pos = Hero.Instance.transform.position;
				fx_pos.y += 30;
				fx_pos.z = Layers.Level_Effects;
				
				GameObject fx_go = Level.Instance.CreateGameObject("FxDropItem", fx_pos);
				FxDrop fx_drop = null;
				if(fx_go)
				{
					fx_drop = fx_go.GetComponent<FxDrop>();
				}
                    
				if(fx_drop)
				{
					fx_drop.sprite.SetSprite("life_small");
				}
	        }
        }
        if (life > 0) {
            Level.PlaySound("Bubble");
            if (Hero.Instance)
                Hero.Instance.StartHealing();
        }
        if (Life <= 0)
		{			
			Life = 0;
			// A PotionLife in the inventory gets one chance to heal; the game ends if there is
			// none or if Life is still 0 or less after its Use.
			bool have_healing = false;
			InventoryItem item = GetItem("PotionLife");
			if (item != null){
				item.Use();
				have_healing = true;
			}			
			if (!have_healing || Life <= 0) Level.Instance.StartGameOver("lifes");
		}
		Draw(); 
	}
	
	public void ChangeGold(int gold){
		Gold += gold;
		// Gold never goes below 0, but the loss effects below use the requested amount, so losing
		// 5 while holding 3 still spawns five effects.
		if (Gold < 0) Gold = 0;
		Draw();
		if (gold < 0) {
			Level.PlaySound("Drop");
			Level.PlaySound("Coin2");
	        for (int i = 0; i < -gold; i++) {
	            Vector3 fx_pos = Hero.Instance.transform.position;
				fx_pos.y += 30;
				fx_pos.z = Layers.Level_Effects;
				
				GameObject fx_go = Level.Instance.CreateGameObject("FxDropItem", fx_pos);
				FxDrop fx_drop = null;
				if(fx_go)
				{
					fx_drop = fx_go.GetComponent<FxDrop>();
				}
                    
				if(fx_drop)
				{
					fx_drop.sprite.SetSprite("Gold");
				}
	        }
        }
		if (gold > 0) Level.PlaySound("Coin");
		Variables vars = Saver.Instance.vars;
		if(gold > 0)
		{
			// All three gold quests get the same increase, and only gains count.
			vars.QuestAddCount(Info.quest_to_get_10_gold, gold);
			vars.QuestAddCount(Info.quest_to_get_50_gold, gold);
			vars.QuestAddCount(Info.quest_to_get_100_gold, gold);
		}
	}
	
	 void Update ()
    {
		if (Level.Instance == null)
			return;
		
		// Runs every frame, dimming the screen with the fade sprite at half alpha while any dialog
		// is open and clearing it otherwise.
		Color new_color = spr_fade.color;
		if (DialogManager.Instance.IsShowingDialog()){
			new_color.a = 0.5f;
		}
		else new_color.a = 0;
		spr_fade.color = new_color;
    }

    void ChangeStepsLeft()
    {		
		// A negative count is left as it is and not lowered further.
		if (steps_left < 0) return;
        steps_left--;
        // Stars are recalculated only while moves remain: going from 6 to 5 gives 1 star, 11 to 10
        // gives 2 and 12 to 11 gives 3; reaching 0 keeps the previous rating.
        if (steps_left > 0) {
			if (steps_left >= 0 && steps_left <= 5) stars_left = 1;
			else if (steps_left <= 10) stars_left = 2;
			else stars_left = 3; 
		}
    }

    public void Step()
    {		
        ChangeStepsLeft();		
		txt_steps.text = steps_left.ToString();
		int _stars_left = stars_left;		
        for (int i = 0; i < step_stars.Count; i++)
        {            
            // Star i is shown when the rating is at least i+1, so a rating of 2 lights the first
            // two stars.
            step_stars[i].SetActive(_stars_left >= i + 1);
        }
    }
	
	public void UpdateTextStep(){
		txt_steps.text = steps_left.ToString();
	}
	
	private void UpdateShield()
	{
		// Shield equals the number of inventory items named Shield.
		Shield = 0;
		for(int i = 0; i < Items.Count; i++)
		{
			if(Items[i].name == "Shield")
			{
				Shield++;
			}
		}
		Draw();
	}

    /// <summary>
    /// Shows at most two nonzero units, largest first. With no days the text starts with a space,
    /// and 0 seconds gives an empty string. Example: 3725 splits into 1 hour, 2 minutes and 5
    /// seconds and returns " 1 hour 2 min".
    /// </summary>
    public static string TimeToString(float time)
    {
        int full_sec = (int)time;
        int days = full_sec / (24 * 60*60);
        full_sec -= days * 60*60*24;
        int hours = full_sec / (60 * 60);
        full_sec -= hours * 60 * 60;
        int minuts = full_sec / 60;
        full_sec -= minuts * 60;
        string text = string.Empty;        
        int n = 0;
        if (days > 0)
        {
            text += days + " day";
            n++;
        }
        if (hours > 0)
        {
            text += " " + hours + " hour";
            n++;
        }
        if (minuts > 0 && n < 2)
        {
            text += " " + minuts + " min";
            n++;
        }
        if (full_sec > 0 && n < 2)
            text += " " + full_sec + " sec";
        return text;
    }
	
	/// <summary>
	/// Formats as mm:ss with zero padding and drops days and hours, so 125 and 3725 both give
	/// "02:05".
	/// </summary>
	public static string TimeToString2(float time)
    {
        int full_sec = (int)time;
        int days = full_sec / (24 * 60*60);
        full_sec -= days * 60*60*24;
        int hours = full_sec / (60 * 60);
        full_sec -= hours * 60 * 60;
        int minuts = full_sec / 60;
        full_sec -= minuts * 60;
		
		string minuts_string = minuts.ToString();
		string seconds_string = full_sec.ToString();
		
		if (minuts_string.Length == 1) minuts_string = "0" + minuts_string;
		if (seconds_string.Length == 1) seconds_string = "0" + seconds_string;
		
        return minuts_string + ":" + seconds_string;
    }
	
	public void SetVisibleSellPanel(bool visible){
		// Shows or hides the sell title and every item's price together.
		if (visible) sell_title_fx_easing_scales.Show();
		else sell_title_fx_easing_scales.Hide();
		foreach(InventoryItem item in Items){
			item.SetVisiblePrice(visible);
		}
	}
	
	public void ShowDialogTutorialHelpWithDelay(){
		// Invoke finds the method by its name, so renaming ShowDialogTutorialHelp breaks this
		// delayed call.
		this.Invoke("ShowDialogTutorialHelp", 1.5f);	
	}
	public void ShowDialogTutorialHelp(){
		DialogBase go_dialog = DialogManager.Instance.ShowDialog("DialogTutorialHelp");
		DialogTutorialHelp dialog = null;
		if(go_dialog)
		{
			dialog = go_dialog.GetComponent<DialogTutorialHelp>();
		}
		
		if(dialog)
		{
            dialog.Set("tut_jewel");
		}
	}
}
