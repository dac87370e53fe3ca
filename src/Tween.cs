using UnityEngine;

/// <summary>
/// Easing equations: t is the time so far, b the start value, c the change and d the duration.
/// </summary>
public static class Tween
{
	public static float SineEaseOut(float t, float b, float c, float d)
	{
		return c * Mathf.Sin(t / d * (Mathf.PI / 2)) + b;
	}
}
