/*
 * Ladder object that switches between a locked door sprite and a ladder sprite, with a steps-left
 * counter and star icons. Step refreshes the counter from the HUD on each level step, pops the
 * text when it changes, and turns on the first stars_left icons. CloseLadder locks the door with
 * sound, a popup and a shine pulse, and CloseLadderFast locks it silently. OpenLadder shows the
 * ladder, drops a copy of the lock that is destroyed after two seconds, and shows the counter.
 * Init must run first, since it caches the lock sprite used by the shine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ladder : LevelObject
{
	[SerializeField]
	private GameObject dark_stars;

	[SerializeField]
	private tk2dTextMesh txt_steps_left;

	[SerializeField]
	private List<GameObject> stars_step_left = new List<GameObject>();

	[SerializeField]
	private GameObject door_lock;
	private tk2dSprite door_lock_sprite;
	[SerializeField]
	private FxPopup fx_door_lock_popup;

	public override void Init()
	{
		base.Init();
		door_lock_sprite = door_lock.GetComponent<tk2dSprite>();
		door_lock.SetActive(false);
		txt_steps_left.text = string.Empty;
	}

	public override void Step()
	{
		base.Step();
		int steps_left = Hud.Instance.steps_left;
		int stars_left = Hud.Instance.stars_left;
		string text = steps_left.ToString();
		// The text is set and popped only when the number changes; zero or a negative count clears
		// it.
		if(steps_left > 0)
		{
			if(txt_steps_left.text != text)
			{
				txt_steps_left.text = text;

				if(!is_popuping_step_text)
				{
					StartCoroutine(PopupStepsText());
				}
			}
		}
		else if(steps_left <= 0)
		{
			txt_steps_left.text = string.Empty;
		}

		for(int i = 0; i < stars_step_left.Count; i++)
		{
			// Example: with 2 stars left and three icons, icons 0 and 1 show and icon 2 hides.
			stars_step_left[i].SetActive(stars_left >= (i + 1));
		}
	}

	public void OpenLadder()
	{
		sprite.SetSprite("Ladder");
		SoundManager.Instance.PlaySound("Door");
		SoundManager.Instance.PlaySound("Beads");

		//Fx
		GameObject obj = Object.Instantiate(door_lock, door_lock.transform.position, Quaternion.identity) as GameObject;
		if(obj != null)
		{
			obj.transform.SetParent(door_lock.transform.parent);
			obj.transform.localPosition = door_lock.transform.localPosition;
			obj.AddComponent<FxDrop>();
			DestroyByTimer d = obj.AddComponent<DestroyByTimer>();
			if(d != null)
				d.time = 2;
		}

		door_lock.SetActive(false);
		int steps_left = Hud.Instance.steps_left;
		txt_steps_left.text = string.Empty;
		// Unlike Step, a count of 0 is still shown here.
		if(steps_left >= 0)
		{
			txt_steps_left.text = steps_left.ToString();
			if(!is_popuping_step_text)
			{
				StartCoroutine(PopupStepsText());
			}
		}
	}

	public void CloseLadder()
	{
		SoundManager.Instance.PlaySound("close_lock");
		sprite.SetSprite("Door");
		door_lock.SetActive(true);

		fx_door_lock_popup.Play();

		StartCoroutine(DoorLockFxShinePlayOnce());
	}

	public void CloseLadderFast()
	{
		sprite.SetSprite("Door");
		door_lock.SetActive(true);
	}

	private IEnumerator DoorLockFxShinePlayOnce()
	{
		float timer = 0;
		float time = 0.7f;
		float t;
		float val;
		while(true)
		{
			timer += Time.deltaTime;
			t = timer / time;
			if(t > 1)
				t = 1;

			// Brightness goes from 0 up to 0.3 at the halfway point and back to 0 over 0.7 s; for
			// example, t = 0.25 gives 0.15.
			val = (1 - (1 + Mathf.Cos(t * Mathf.PI * 2)) / 2) * 0.3f;
			door_lock_sprite.color = new Color(val, val, val);

			yield return null;
			if(t >= 1)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Stops popups from overlapping; a change during a running popup updates the text without
	/// restarting the animation.
	/// </summary>
	private bool is_popuping_step_text = false;

	private IEnumerator PopupStepsText()
	{
		is_popuping_step_text = true;
		float timer = 0;
		float time = 0.4f;
		float t;
		float scale;
		while(timer < time)
		{
			timer += Time.deltaTime;
			t = Mathf.Min(timer / time, 1);
			// Scale swells to 1.1 at the halfway point and returns to 1 over 0.4 s.
			scale = 1 + (1 - (1 + Mathf.Cos(t * Mathf.PI * 2)) / 2) * 0.1f;
			this.txt_steps_left.transform.localScale = Vector3.one * scale;
			yield return null;
		}
		is_popuping_step_text = false;
	}
}
