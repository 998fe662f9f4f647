/*
 * Target picker for the item named by the static item field. Show collects every monster and web
 * on the level, places a sight button over each and pulls those objects in front of the dialog.
 * Hide removes the sights, returns the objects to the level-object layer and clears the item.
 * SelectTarget applies the item at the picked cell, removes it from the HUD and starts a
 * 0.2-second delay, after which UpdateDialog closes the dialog. Showing and hiding switch the
 * scale instantly instead of animating.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DialogSelectTarget : DialogBase
{
	/// <summary>
	/// This must be set before the dialog opens, because an empty value makes SelectTarget ignore
	/// picks.
	/// </summary>
	public static string item = string.Empty;

	[SerializeField] GameObject pref_fx_meteorit;

	[SerializeField] List<tk2dSlicedSprite> sliced_sprites = new List<tk2dSlicedSprite>();
	List<GameObject> sights = new List<GameObject>();

	List<LevelObject> targets = new List<LevelObject>();

	float close_delay;

	bool select_show;
	bool select_hide;

	float wait_timer;

	public override void Show()
	{
		base.Show();

		List<LevelObject> lo_list = Level.Instance.GetLevelObjects();
		targets.Clear();

		for(int i = 0; i < lo_list.Count; i++)
		{
			LevelObject lo = lo_list[i];
			if(lo)
			{
				if(lo.is_monster || lo.name == "Web")
				{
					targets.Add(lo);
				}
			}
		}

		for(int i = 0; i < targets.Count; i++)
		{
			Vector3 pos = targets[i].transform.position;
			pos.z = base.transform.position.z - 10f;
			
			GameObject obj = Level.Instance.CreateGameObject("FxSight", pos);
			
			ButtonSight bs = null;
			if(obj)
			{
				bs = obj.GetComponent<ButtonSight>();
			}
			
			if(bs)
			{
				bs.dialog = this;
				bs.x = targets[i].X;
				bs.y = targets[i].Y;
			}
			
			sights.Add(obj);

			pos = targets[i].transform.position;
			// Subtracting the row Y from z orders the pulled-forward objects by row; for example,
			// a dialog at z -200 and Y 3 gives z -208.
			pos.z = base.transform.position.z - 5f - targets[i].Y;
			targets[i].transform.position = pos;
		}
	}

	public override void Hide()
	{
		base.Hide();

		for(int i = 0; i < sights.Count; i++)
		{
			Destroy(sights[i]);
		}
		sights.Clear();

		for(int i = 0; i < targets.Count; i++)
		{
			Vector3 pos = targets[i].transform.position;
			pos.z = Layers.Level_Objects;
			targets[i].transform.position = pos;
		}
		targets.Clear();

		item = string.Empty;
	}

	protected override void FinishHide ()
	{
		base.FinishHide();

		// Sorting runs once hiding has finished, after Hide has reset every remaining target's z.
		Level.Instance.SortLevelObjects();
	}

	public override void ButtonPressByName(string btn_name)
	{
		if(wait_timer > 0f)
		{
			return;
		}

		base.ButtonPressByName (btn_name);

		switch(btn_name)
		{
		case "btn_close":
			Close();
			break;
		}
	}

	public void SelectTarget(int x, int y)
	{
		if(wait_timer > 0f)
		{
			return;
		}

		if(item == string.Empty)
		{
			return;
		}
		
		// The close delay blocks a second pick during the 0.2 seconds before the dialog closes.
		if(close_delay > 0f)
		{
			return;
		}
		
		switch(item)
		{
		// Any other item name skips this switch but is still removed from the HUD below.
		case "ScrollMeteorit":
			List<LevelObject> cell_objs = Level.Instance.GetLevelObjects(x, y);
			for(int i = 0; i < cell_objs.Count; i++)
			{
				LevelObject lo = cell_objs[i];
				if(lo == null)
				{
					continue;
				}

				// Burned objects are dropped from targets so that Hide does not move them back.
				targets.Remove(lo);
				lo.Burn();

				SoundManager.Instance.PlaySound("spell");
			}
			break;
		}
		
		Hud.Instance.RemoveItemByName(item, true);

		close_delay = 0.2f;
	}
	
	protected override void UpdateDialog()
	{
		base.UpdateDialog();

		wait_timer -= Time.deltaTime;

		if(close_delay > 0f)
		{
			close_delay -= Time.deltaTime;
			if(close_delay < 0f)
			{
				Close();
			}
		}
	}

	protected override void UpdateShowHide()
	{
		if(show)
		{
			transform.localScale = Vector3.one;
		}
		else if(hide)
		{
			transform.localScale = Vector3.zero;
		}
	}
}
