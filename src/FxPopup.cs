using UnityEngine;

/// <summary>
/// Press-and-notice pulse: Play swells the object's scale by offset and brings it back to the
/// base scale over time; a looping pulse repeats until Stop. Set it up from code with Set (as
/// when added at run time) or in the inspector.
/// </summary>
public class FxPopup : MonoBehaviour
{
	[SerializeField] private bool is_loop = false;
	[SerializeField] private float time = 0.3f;
	[SerializeField] private float offset = 0.2f;
	[SerializeField] private bool play_on_start = false;

	private Vector3 base_scale = Vector3.one;
	private float timer;
	private float delay;
	private bool is_playing;

	private void Awake()
	{
		base_scale = transform.localScale;
	}

	private void Start()
	{
		if (play_on_start)
		{
			Play();
		}
	}

	public void Set(bool _is_loop, float _time, float _offset, bool _play_on_start)
	{
		is_loop = _is_loop;
		time = _time;
		offset = _offset;
		play_on_start = _play_on_start;
	}

	/// <summary>
	/// Replaces the scale taken when the component woke, e.g. for an object that was still growing
	/// in at that moment.
	/// </summary>
	public void SetBaseScale(Vector3 scale)
	{
		base_scale = scale;
	}

	public void Play()
	{
		Play(0f);
	}

	public void Play(float _delay)
	{
		delay = _delay;
		timer = 0f;
		is_playing = true;
	}

	public void Stop()
	{
		is_playing = false;
		ApplyScale(1f);
	}

	private void Update()
	{
		if (!is_playing)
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
			if (is_loop)
			{
				timer -= time;
				t -= 1f;
			}
			else
			{
				t = 1f;
				is_playing = false;
			}
		}

		// Up and back down: 0 at the start and the end of a pulse, offset in the middle.
		ApplyScale(1f + offset * Mathf.Sin(t * Mathf.PI));
	}

	/// <summary>
	/// Keeps the sign of x, since pieces face left or right by mirroring their x scale.
	/// </summary>
	private void ApplyScale(float factor)
	{
		Vector3 scale = base_scale * factor;
		if (transform.localScale.x < 0f)
		{
			scale.x = -Mathf.Abs(scale.x);
		}
		else
		{
			scale.x = Mathf.Abs(scale.x);
		}
		transform.localScale = scale;
	}
}
