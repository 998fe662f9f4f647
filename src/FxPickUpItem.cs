using UnityEngine;

/// <summary>
/// What was just picked up, sold or opened: its sprite rises from where it was spawned and fades
/// out, then the effect removes itself.
/// </summary>
public class FxPickUpItem : MonoBehaviour
{
	public tk2dSprite sprite;

	[SerializeField] private float time = 1f;
	[SerializeField] private float height = 80f;

	private Vector3 start_pos;
	private float timer;

	private void Start()
	{
		start_pos = transform.position;
	}

	private void Update()
	{
		timer += Time.deltaTime;
		float t = timer / time;
		if (t > 1f)
		{
			t = 1f;
		}

		transform.position = start_pos + new Vector3(0f, height * Easing.EaseOutExpo(t, 0f, 1f, 1f), 0f);

		Color c = sprite.color;
		c.a = 1f - t;
		sprite.color = c;

		if (t >= 1f)
		{
			Destroy(gameObject);
		}
	}
}
