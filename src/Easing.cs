using UnityEngine;

/// <summary>
/// Robert Penner's easing equations: t is the time passed, b the start value, c the change and d
/// the duration, so t = 0 gives b and t = d gives b + c.
/// </summary>
public class Easing
{
	public static float easeInCubic(float t, float b, float c, float d)
	{
		t /= d;
		return c * t * t * t + b;
	}

	public static float easeOutCubic(float t, float b, float c, float d)
	{
		t = t / d - 1f;
		return c * (t * t * t + 1f) + b;
	}

	public static float easeOutQuart(float t, float b, float c, float d)
	{
		t = t / d - 1f;
		return -c * (t * t * t * t - 1f) + b;
	}

	public static float easeInOutQuad(float t, float b, float c, float d)
	{
		t /= d / 2f;
		if (t < 1f)
		{
			return c / 2f * t * t + b;
		}
		t -= 1f;
		return -c / 2f * (t * (t - 2f) - 1f) + b;
	}

	public static float EaseInExpo(float t, float b, float c, float d)
	{
		if (t == 0f)
		{
			return b;
		}
		return c * Mathf.Pow(2f, 10f * (t / d - 1f)) + b;
	}

	public static float EaseOutExpo(float t, float b, float c, float d)
	{
		if (t == d)
		{
			return b + c;
		}
		return c * (-Mathf.Pow(2f, -10f * t / d) + 1f) + b;
	}

	/// <summary>
	/// s is the overshoot: the larger it is, the further the value goes past b + c before it
	/// settles.
	/// </summary>
	public static float EaseOutBack(float t, float b, float c, float d, float s)
	{
		t = t / d - 1f;
		return c * (t * t * ((s + 1f) * t + s) + 1f) + b;
	}

	/// <summary>
	/// a is the amplitude of the swing and p its period; an amplitude below |c| is raised to c.
	/// </summary>
	public static float EaseOutElastic(float t, float b, float c, float d, float a, float p)
	{
		if (t == 0f)
		{
			return b;
		}
		t /= d;
		if (t == 1f)
		{
			return b + c;
		}
		float s;
		if (a < Mathf.Abs(c))
		{
			a = c;
			s = p / 4f;
		}
		else
		{
			s = p / (2f * Mathf.PI) * Mathf.Asin(c / a);
		}
		return a * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * d - s) * (2f * Mathf.PI) / p) + c + b;
	}
}
