using UnityEngine;

/// <summary>
/// A star of the level-completed dialog. It stays hidden until shown: Show stamps it onto its
/// place from three times its size after a delay, ShowFast puts it there at once (for stars the
/// level already had).
/// </summary>
public class FxGetStar : MonoBehaviour
{
	[SerializeField] private float time = 0.4f;

	private Vector3 base_scale = Vector3.one;
	private float timer;
	private float delay;
	private bool is_showing;

	private void Awake()
	{
		base_scale = transform.localScale;
		transform.localScale = Vector3.zero;
	}

	public void Show(float _delay)
	{
		delay = _delay;
		timer = 0f;
		is_showing = true;
	}

	public void ShowFast()
	{
		is_showing = false;
		transform.localScale = base_scale;
	}

	private void Update()
	{
		if (!is_showing)
		{
			return;
		}

		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			return;
		}

		timer += Time.deltaTime;
		float t = timer / time;
		if (t >= 1f)
		{
			t = 1f;
			is_showing = false;
		}
		// Shrinks from 3x to 1x, fastest at the end, so the star lands with a hit.
		transform.localScale = base_scale * Easing.easeInCubic(t, 3f, -2f, 1f);
	}
}
