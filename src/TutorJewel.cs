/*
 * Tutorial jewel: after Init it is renamed "jewel_1", and that name becomes the pickup effect's
 * sprite. When the hero can act on it, it plays the pickup, schedules the tutorial dialog,
 * unregisters and destroys itself.
 */
using UnityEngine;

public class TutorJewel : LevelObject
{
	public override void Init ()
	{
		base.Init ();
		name = "jewel_1";
	}

	public override void Action ()
	{
		base.Action ();
		if (Hero.Instance.CheckActionPos(X, Y) == true)
		{
			Vector3 pos = this.transform.position;
			pos.y += 50.0f;
			pos.z = Layers.Level_Effects;
			GameObject go = Level.Instance.CreateGameObject("FxPickUpItem", pos);
			FxPickUpItem fxPuItem = null;
			if (go)
			{
				fxPuItem = go.GetComponent<FxPickUpItem>();
			}
			if (fxPuItem)
			{
				fxPuItem.sprite.SetSprite(name);
			}

			name += " Deleted";

			Level.PlaySound ("UseItem");

			Hud.Instance.ShowDialogTutorialHelpWithDelay ();
			Level.Instance.DeleteLevelObject(this);
			Destroy(this.gameObject);
		}
	}
}
