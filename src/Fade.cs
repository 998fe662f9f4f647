using System;
using UnityEngine;

/// <summary>
/// Full-screen fade sprite. Its alpha moves toward a target each frame: SetWork runs from one
/// alpha to another in a given time, SetTargetAlpha moves at a given speed (alpha per second).
/// Reaching alpha 0 raises OnFinishShowFade (the scene is shown), reaching 1 raises
/// OnFinishHideFade (the scene is hidden).
/// </summary>
public class Fade : MonoBehaviour
{
	public event Action OnFinishShowFade;
	public event Action OnFinishHideFade;

	[SerializeField] private tk2dBaseSprite sprite;

	private float alpha = 0f;
	private float target_alpha = 0f;
	private float speed;
	private bool is_working;

	private void Awake()
	{
		SetAlpha(alpha);
	}

	public void SetWork(float from, float to, float time)
	{
		SetAlpha(from);
		SetTargetAlpha(to, Mathf.Abs(to - from) / time);
	}

	public void SetTargetAlpha(float _alpha, float _speed)
	{
		target_alpha = _alpha;
		speed = _speed;
		is_working = true;
	}

	private void Update()
	{
		if (!is_working)
		{
			return;
		}

		float step = speed * Time.deltaTime;
		if (alpha < target_alpha)
		{
			SetAlpha(Mathf.Min(alpha + step, target_alpha));
		}
		else
		{
			SetAlpha(Mathf.Max(alpha - step, target_alpha));
		}

		if (alpha == target_alpha)
		{
			is_working = false;
			if (alpha <= 0f && OnFinishShowFade != null)
			{
				OnFinishShowFade();
			}
			else if (alpha >= 1f && OnFinishHideFade != null)
			{
				OnFinishHideFade();
			}
		}
	}

	private void SetAlpha(float _alpha)
	{
		alpha = _alpha;
		Color c = sprite.color;
		c.a = alpha;
		sprite.color = c;
	}
}
