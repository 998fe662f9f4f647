/*
 * Title-screen logo. Start drops the logo from 200 units above its placed position with an
 * exponential ease-out, and an Invoke starts a coroutine that fades the prompt text in. A press is
 * ignored while the drop runs or a fade-out is already under way. Otherwise the press starts the
 * moving panels and fades the logo, background and prompt out. When the fade ends, the daily
 * reward is allowed and the object destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class DialogLogo : MonoBehaviour
{
	[SerializeField] tk2dSprite logo;
	[SerializeField] tk2dSprite fon;
	[SerializeField] Text txt_click_to_start;

	bool show;
	bool hide;

	Vector3 start = Vector3.zero;
	Vector3 finish = Vector3.zero;

	float time = 0.5f;

	float timer;

	float fon_a;

	float show_txt_delay;
	float show_txt_alpha;

	void Start()
	{
		finish = logo.transform.localPosition;
		start = finish + new Vector3(0f, 200f);

		txt_click_to_start.text = Langs.instance.GetWord((GlobalGame.is_pc ? "click" : "tap") + "_to_start");

		show = true;
		time = 1f;
		show_txt_delay = 1f;

		Invoke("ShowText", 1f);
	}

	void OnMouseDown()
	{
		if(show)
		{
			return;
		}
		
		if(hide)
		{
			return;
		}

		hide = true;
		// Keep the background's current alpha so the fade scales down from it rather than from 1.
		fon_a = fon.color.a;

		GlobalMap.Instance.ShowMovingPanels();

		timer = 0f;
		time = 1f;
	}

	void Update()
	{
		Color c = Color.white;

		if(show)
		{
			float t = Mathf.Min((timer += Time.deltaTime) / 2f, 1f);

			logo.transform.localPosition = start + (finish - start) * Easing.EaseOutExpo(t, 0f, 1f, 1f);

			if(t >= 1f)
			{
				show = false;
			}
		}
		else if(hide)
		{
			float t = Mathf.Min(timer += Time.deltaTime / 1f, 1f);

			c = logo.color;
			c.a = 1f - t;
			logo.color = c;

			c = fon.color;
			c.a = fon_a * (1f - t);
			fon.color = c;

			show_txt_alpha = 1f - t;

			if(t >= 1f)
			{
                GlobalMap.Instance.is_can_show_daily_reward = true;
				Destroy(this.gameObject);
			}
		}

		// This increment runs every frame, so during the drop and the fade the timer grows by
		// twice the frame time. The drop (t = timer / 2) therefore completes in about one second
		// and the fade in about half a second.
		timer += Time.deltaTime;

		float sin = Mathf.Sin(timer);

		c = txt_click_to_start.color;
		// The prompt pulses between half and full of its current fade level: sin 0 gives 0.5 ×
		// show_txt_alpha, and sin ±1 gives the full value.
		c.a = (sin * sin * 0.5f + 0.5f) * show_txt_alpha;
		txt_click_to_start.color = c;
	}
	
	void ShowText()
	{
		StartCoroutine(ShowingText());
	}

	IEnumerator ShowingText()
	{
		float tmr = 0f;
		float tm = 1f;
		
		while (tmr < tm)
		{
			tmr += Time.deltaTime;
			
			float t = tmr / tm;
			if (t > 1f)
			{
				t = 1f;
			}
			
			show_txt_alpha = t;
			
			yield return null;
		}
	}
}
