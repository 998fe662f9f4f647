/*
 * Shows whether a level pack area is open. Init reads pack_name as the pack number, gets the
 * required experience level from Info and shows it, then locks or unlocks by comparing that level
 * with the saved one. Locking shows the lock object and star and makes the door sprite opaque;
 * unlocking hides them and makes the door fully transparent. HideLock fades the door out over one
 * second instead.
 */
using UnityEngine;
using System.Collections;

public class AreaLock : MonoBehaviour {
		
	[SerializeField]GameObject lock_obj;
	[SerializeField]GameObject need_exp_level;
	[SerializeField]tk2dSprite door;
	[SerializeField]tk2dTextMesh txt_need_exp_level;
	[SerializeField]GameObject exp_level_star;
	
	public string pack_name = string.Empty;	
	
	int need_exp_level_for_unlock = 1;
	
	public void Init(){
		// pack_name must hold an integer, because int.Parse throws on anything else.
		int pack_num = int.Parse(pack_name);
		need_exp_level_for_unlock = Info.GetNeedExpLevelForPack(pack_num);
		txt_need_exp_level.text = need_exp_level_for_unlock.ToString();
		if(GlobalGame.is_demo)
		{
			Lock();
			return;
		}
		
		Variables vars = Saver.Instance.vars;
		// Pack numbers past the saved lock_packs list return early and leave the visuals as the
		// scene set them.
		if(pack_num - 1 >= vars.lock_packs.Count)
		{
			return;
		}
		if(vars.GetExpLevel() >= need_exp_level_for_unlock) Unlock();
		else Lock();
	}
	
	void Lock(){
		lock_obj.gameObject.SetActive(true);
		Color new_color = door.color;
		new_color.a = 1;
		door.color = new_color;		
		exp_level_star.SetActive(true);
	}
	
	void Unlock(){
		lock_obj.gameObject.SetActive(false);
		Color new_color = door.color;
		new_color.a = 0;
		door.color = new_color;
		exp_level_star.SetActive(false);
	}
	
	IEnumerator HideLock(){		
		float hide_timer = 0,
		      hide_time = 1,
		      t = 0;
		while(true){
			hide_timer += Time.deltaTime;
			t = hide_timer / hide_time;
			// t is clamped so the alpha ends at exactly 0; for example, at 0.5 s the alpha is 0.5.
			if(t > 1) t = 1;
			Color col = door.color;
			col.a = 1 - t;
			door.color = col;
			yield return null;
			if (t >= 1) break;
		}
		exp_level_star.SetActive(false);
	}
}
