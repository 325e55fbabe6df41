/*
 * Each float curve computes c = e - s and returns s plus c times a shaped weight. The InOut forms
 * double t and run an In curve over the first half of the span and an Out curve over the second.
 * The Bounce In and InOut forms are built on EaseOutBounce. The Vector3 forms ask the float form
 * for a weight between 0 and 1 and scale the vector difference by it. Only LerpSafe and Spring
 * clamp t; the other curves extrapolate outside [0,1], apart from the end guards of the Expo
 * curves.
 */
using UnityEngine;

/// <summary>
/// Interpolation curves from s to e over t in [0,1]: one for each ggMoveGameObject.eInterpolationType.
/// The float forms hold the formulas; each Vector3 form applies its float curve from 0 to 1 to
/// e - s.
/// </summary>
public static class ggMath
{
	public const float PI = 3.14159265358979f;

	/// <summary>
	/// Maps t in [0,1] to a quarter turn, so the sine and cosine curves run exactly between 0 and
	/// 1.
	/// </summary>
	const float HALF_PI = PI * 0.5f;
	/// <summary>
	/// EaseInBack with this value dips below s before rising: at t = 0.5 it gives 0.25 * (2.70158 *
	/// 0.5 - 1.70158) ≈ -0.088 of the span.
	/// </summary>
	const float BACK_OVERSHOOT = 1.70158f;

	public static bool Approx(float a, float b, float eps)
	{
		// Inclusive, so a difference exactly equal to eps counts as equal.
		return Mathf.Abs(a - b) <= eps;
	}

	public static float Lerp(float s, float e, float t)
	{
		// Unclamped: s = 0, e = 10, t = 1.5 gives 15.
		return s + (e - s) * t;
	}

	public static Vector3 Lerp(Vector3 s, Vector3 e, float t)
	{
		return s + (e - s) * t;
	}

	/// <summary>
	/// Lerp with t clamped to [0,1].
	/// </summary>
	public static float LerpSafe(float s, float e, float t)
	{
		return Lerp(s, e, Mathf.Clamp01(t));
	}

	// Smoothstep: slow start and end.
	public static float Hermite(float s, float e, float t)
	{
		// At t = 0.25 the weight is 0.0625 * 2.5 = 0.15625, against 0.25 for a plain Lerp.
		return Lerp(s, e, t * t * (3.0f - 2.0f * t));
	}

	// Eases out with a quarter sine.
	public static float Sinerp(float s, float e, float t)
	{
		return Lerp(s, e, Mathf.Sin(t * HALF_PI));
	}

	// Eases in with a quarter cosine.
	public static float Coserp(float s, float e, float t)
	{
		return Lerp(s, e, 1.0f - Mathf.Cos(t * HALF_PI));
	}

	// Overshoots e and settles back on it.
	public static float Spring(float s, float e, float t)
	{
		t = Mathf.Clamp01(t);
		// At t = 0 this gives 0, and at t = 1 the sine term is multiplied by zero, so it lands
		// exactly on 1. Between the ends it goes past 1: at t = 0.6 it gives (0.985 * 0.133 + 0.6)
		// * 1.48 ≈ 1.08.
		t = (Mathf.Sin(t * PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1.0f - t, 2.2f) + t) * (1.0f + (1.2f * (1.0f - t)));
		return s + (e - s) * t;
	}

	public static float EaseInQuad(float s, float e, float t)
	{
		return (e - s) * t * t + s;
	}

	public static float EaseOutQuad(float s, float e, float t)
	{
		// Equal to t * (2 - t), so t = 0.5 already gives 0.75 of the span.
		return -(e - s) * t * (t - 2.0f) + s;
	}

	public static float EaseInOutQuad(float s, float e, float t)
	{
		float c = e - s;
		t *= 2.0f;
		if (t < 1.0f)
		{
			return c * 0.5f * t * t + s;
		}
		// The second half starts at t = 0 here and returns exactly c * 0.5 + s, so the two halves
		// meet.
		t -= 1.0f;
		return -c * 0.5f * (t * (t - 2.0f) - 1.0f) + s;
	}

	public static float EaseInCubic(float s, float e, float t)
	{
		return (e - s) * t * t * t + s;
	}

	public static float EaseOutCubic(float s, float e, float t)
	{
		// Shifting t to [-1,0] mirrors the cubic: t = 0.5 gives -0.125 + 1 = 0.875.
		t -= 1.0f;
		return (e - s) * (t * t * t + 1.0f) + s;
	}

	public static float EaseInOutCubic(float s, float e, float t)
	{
		float c = e - s;
		t *= 2.0f;
		if (t < 1.0f)
		{
			return c * 0.5f * t * t * t + s;
		}
		// t now runs from -1 to 0, so the original t = 1 gives exactly c + s.
		t -= 2.0f;
		return c * 0.5f * (t * t * t + 2.0f) + s;
	}

	public static float EaseInSine(float s, float e, float t)
	{
		float c = e - s;
		return -c * Mathf.Cos(t * HALF_PI) + c + s;
	}

	public static float EaseOutSine(float s, float e, float t)
	{
		return (e - s) * Mathf.Sin(t * HALF_PI) + s;
	}

	public static float EaseInOutSine(float s, float e, float t)
	{
		return -(e - s) * 0.5f * (Mathf.Cos(PI * t) - 1.0f) + s;
	}

	public static float EaseInExpo(float s, float e, float t)
	{
		// Without this guard t = 0 would give 2^-10 = 1/1024 of the span instead of exactly s.
		if (t <= 0.0f)
		{
			return s;
		}
		return (e - s) * Mathf.Pow(2.0f, 10.0f * (t - 1.0f)) + s;
	}

	public static float EaseOutExpo(float s, float e, float t)
	{
		// Likewise 1 - 2^-10 would stop short of e at t = 1.
		if (t >= 1.0f)
		{
			return e;
		}
		return (e - s) * (1.0f - Mathf.Pow(2.0f, -10.0f * t)) + s;
	}

	public static float EaseInOutExpo(float s, float e, float t)
	{
		if (t <= 0.0f)
		{
			return s;
		}
		if (t >= 1.0f)
		{
			return e;
		}
		float c = e - s;
		t *= 2.0f;
		if (t < 1.0f)
		{
			return c * 0.5f * Mathf.Pow(2.0f, 10.0f * (t - 1.0f)) + s;
		}
		t -= 1.0f;
		return c * 0.5f * (2.0f - Mathf.Pow(2.0f, -10.0f * t)) + s;
	}

	public static float EaseInCirc(float s, float e, float t)
	{
		// For t outside [-1,1] the square root gets a negative argument and the result is NaN.
		return -(e - s) * (Mathf.Sqrt(1.0f - t * t) - 1.0f) + s;
	}

	public static float EaseOutCirc(float s, float e, float t)
	{
		t -= 1.0f;
		return (e - s) * Mathf.Sqrt(1.0f - t * t) + s;
	}

	public static float EaseInOutCirc(float s, float e, float t)
	{
		float c = e - s;
		t *= 2.0f;
		if (t < 1.0f)
		{
			return -c * 0.5f * (Mathf.Sqrt(1.0f - t * t) - 1.0f) + s;
		}
		t -= 2.0f;
		return c * 0.5f * (Mathf.Sqrt(1.0f - t * t) + 1.0f) + s;
	}

	public static float EaseInBounce(float s, float e, float t)
	{
		float c = e - s;
		// Mirrors EaseOutBounce both in time and in value, so the bounces come at the start.
		return c - EaseOutBounce(0.0f, c, 1.0f - t) + s;
	}

	public static float EaseOutBounce(float s, float e, float t)
	{
		float c = e - s;
		// Four parabolas, each reaching exactly 1 at its ends, so every bounce lands on e. At t =
		// 1/2.75 the first gives 7.5625 / 2.75² = 1, and the second gives 0.25 + 0.75 = 1.
		if (t < 1.0f / 2.75f)
		{
			return c * (7.5625f * t * t) + s;
		}
		if (t < 2.0f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return c * (7.5625f * t * t + 0.75f) + s;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return c * (7.5625f * t * t + 0.9375f) + s;
		}
		t -= 2.625f / 2.75f;
		return c * (7.5625f * t * t + 0.984375f) + s;
	}

	public static float EaseInOutBounce(float s, float e, float t)
	{
		float c = e - s;
		if (t < 0.5f)
		{
			// Each half runs a full bounce curve at half height, and the second is lifted by c *
			// 0.5.
			return EaseInBounce(0.0f, c, t * 2.0f) * 0.5f + s;
		}
		return EaseOutBounce(0.0f, c, t * 2.0f - 1.0f) * 0.5f + c * 0.5f + s;
	}

	public static float EaseInBack(float s, float e, float t)
	{
		return (e - s) * t * t * ((BACK_OVERSHOOT + 1.0f) * t - BACK_OVERSHOOT) + s;
	}

	public static float EaseOutBack(float s, float e, float t)
	{
		t -= 1.0f;
		return (e - s) * (t * t * ((BACK_OVERSHOOT + 1.0f) * t + BACK_OVERSHOOT) + 1.0f) + s;
	}

	public static float EaseInOutBack(float s, float e, float t)
	{
		float c = e - s;
		// The overshoot used in the in-out form is about 2.595, larger than the one used by
		// EaseInBack and EaseOutBack.
		float o = BACK_OVERSHOOT * 1.525f;
		t *= 2.0f;
		if (t < 1.0f)
		{
			return c * 0.5f * (t * t * ((o + 1.0f) * t - o)) + s;
		}
		t -= 2.0f;
		return c * 0.5f * (t * t * ((o + 1.0f) * t + o) + 2.0f) + s;
	}

	/// <summary>
	/// Every component gets the same weight, so the point stays on the line from s to e. Spring and
	/// Back weights leave [0,1], so those vectors overshoot along that line.
	/// </summary>
	public static Vector3 Hermite(Vector3 s, Vector3 e, float t) { return s + (e - s) * Hermite(0.0f, 1.0f, t); }
	public static Vector3 Sinerp(Vector3 s, Vector3 e, float t) { return s + (e - s) * Sinerp(0.0f, 1.0f, t); }
	public static Vector3 Coserp(Vector3 s, Vector3 e, float t) { return s + (e - s) * Coserp(0.0f, 1.0f, t); }
	public static Vector3 Spring(Vector3 s, Vector3 e, float t) { return s + (e - s) * Spring(0.0f, 1.0f, t); }
	public static Vector3 EaseInQuad(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInQuad(0.0f, 1.0f, t); }
	public static Vector3 EaseOutQuad(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseOutQuad(0.0f, 1.0f, t); }
	public static Vector3 EaseInOutQuad(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInOutQuad(0.0f, 1.0f, t); }
	public static Vector3 EaseInCubic(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInCubic(0.0f, 1.0f, t); }
	public static Vector3 EaseOutCubic(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseOutCubic(0.0f, 1.0f, t); }
	public static Vector3 EaseInOutCubic(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInOutCubic(0.0f, 1.0f, t); }
	public static Vector3 EaseInSine(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInSine(0.0f, 1.0f, t); }
	public static Vector3 EaseOutSine(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseOutSine(0.0f, 1.0f, t); }
	public static Vector3 EaseInOutSine(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInOutSine(0.0f, 1.0f, t); }
	public static Vector3 EaseInExpo(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInExpo(0.0f, 1.0f, t); }
	public static Vector3 EaseOutExpo(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseOutExpo(0.0f, 1.0f, t); }
	public static Vector3 EaseInOutExpo(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInOutExpo(0.0f, 1.0f, t); }
	public static Vector3 EaseInCirc(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInCirc(0.0f, 1.0f, t); }
	public static Vector3 EaseOutCirc(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseOutCirc(0.0f, 1.0f, t); }
	public static Vector3 EaseInOutCirc(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInOutCirc(0.0f, 1.0f, t); }
	public static Vector3 EaseInBounce(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInBounce(0.0f, 1.0f, t); }
	public static Vector3 EaseOutBounce(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseOutBounce(0.0f, 1.0f, t); }
	public static Vector3 EaseInOutBounce(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInOutBounce(0.0f, 1.0f, t); }
	public static Vector3 EaseInBack(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInBack(0.0f, 1.0f, t); }
	public static Vector3 EaseOutBack(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseOutBack(0.0f, 1.0f, t); }
	public static Vector3 EaseInOutBack(Vector3 s, Vector3 e, float t) { return s + (e - s) * EaseInOutBack(0.0f, 1.0f, t); }
}
