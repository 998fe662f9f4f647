using UnityEngine;

/// <summary>
/// Drops an object: it hops up a little to a random side, falls under gravity and fades out over
/// time. It can be added at run time by AddComponent (a lock that falls off): the sprite is then
/// the one on the object, and an object with none only falls. Removing the object is left to
/// others (DestroyByTimer).
/// </summary>
public class FxDrop : MonoBehaviour
{
	public tk2dSprite sprite;

	private float time = 1f;
	private float gravity = 1200f;
	private Vector3 velocity;
	private float timer;

	private void Awake()
	{
		if (sprite == null)
		{
			sprite = GetComponent<tk2dSprite>();
		}
		velocity = new Vector3(Random.Range(-60f, 60f), 250f, 0f);
	}

	private void Update()
	{
		if (timer >= time)
		{
			return;
		}

		timer += Time.deltaTime;
		float t = timer / time;
		if (t > 1f)
		{
			t = 1f;
		}

		velocity.y -= gravity * Time.deltaTime;
		transform.position += velocity * Time.deltaTime;

		if (sprite)
		{
			Color c = sprite.color;
			c.a = 1f - t;
			sprite.color = c;
		}
	}
}
