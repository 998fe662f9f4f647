using UnityEngine;

/// <summary>
/// Shows an object with a pop: Play grows it from nothing to its base scale, overshooting a
/// little before it settles.
/// </summary>
public class FxShowPopup : MonoBehaviour
{
	[SerializeField] private float time = 0.5f;

	private Vector3 base_scale = Vector3.one;
	private float timer;
	private bool is_playing;

	private void Awake()
	{
		base_scale = transform.localScale;
	}

	public void Play()
	{
		timer = 0f;
		is_playing = true;
		transform.localScale = Vector3.zero;
	}

	private void Update()
	{
		if (!is_playing)
		{
			return;
		}

		timer += Time.deltaTime;
		float t = timer / time;
		if (t >= 1f)
		{
			t = 1f;
			is_playing = false;
		}
		transform.localScale = base_scale * Easing.EaseOutBack(t, 0f, 1f, 1f, 2.5f);
	}
}
