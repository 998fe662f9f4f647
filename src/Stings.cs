/*
 * Spike floor tile: using it without Boots costs one life. Its resistance falls from 200 to 0
 * while Boots are carried.
 */
using UnityEngine;
public class Stings : LevelObject 
{
	[SerializeField] private GameObject skull;
	private float timer;
	
	private Vector3 skull_loc_pos = Vector3.zero;
	
	private void Start ()
	{
		timer = Random.value;
		skull.SetActive(false);	
	}	

	public override void Action ()
	{
		base.Action ();
		if (!Hud.Instance.FindItem(Item_Boots))
		{
			Hud.Instance.ChangeLife(-1);
		}
	}

	public override float GetResistance ()
	{
		if (Hud.Instance.FindItem(Item_Boots))
		{
			return 0f;
		}
		return 200;
	}
}
