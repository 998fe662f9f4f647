using UnityEngine;

/// <summary>
/// Shows and hides an object by easing its scale between zero and the scale it woke with.
/// FastVisible jumps to either end without the animation.
/// </summary>
public class FxEasingScale : MonoBehaviour
{
	[SerializeField] private float time = 0.3f;

	private Vector3 base_scale = Vector3.one;
	private float factor = 1f;
	private float start_factor;
	private float finish_factor;
	private float timer;
	private bool is_moving;

	private void Awake()
	{
		base_scale = transform.localScale;
	}

	public void Show()
	{
		MoveTo(1f);
	}

	public void Hide()
	{
		MoveTo(0f);
	}

	public void FastVisible(bool visible)
	{
		is_moving = false;
		SetFactor(visible ? 1f : 0f);
	}

	private void MoveTo(float _finish_factor)
	{
		start_factor = factor;
		finish_factor = _finish_factor;
		timer = 0f;
		is_moving = true;
	}

	private void Update()
	{
		if (!is_moving)
		{
			return;
		}

		timer += Time.deltaTime;
		float t = timer / time;
		if (t >= 1f)
		{
			t = 1f;
			is_moving = false;
		}
		SetFactor(Easing.EaseOutExpo(t, start_factor, finish_factor - start_factor, 1f));
	}

	private void SetFactor(float _factor)
	{
		factor = _factor;
		transform.localScale = base_scale * factor;
	}
}
