using UnityEngine;

public static class ggVector
{
	public static float GetDistanceTo(Vector3 a, Vector3 b)
	{
		return Vector3.Distance(a, b);
	}

	/// <summary>
	/// Clamps each axis to [-1, 1], so a difference of grid directions stays a direction; e.g.
	/// (2,0,0) gives (1,0,0) and (1,0,1) is kept.
	/// </summary>
	public static Vector3 Clamp(Vector3 v)
	{
		return new Vector3(Mathf.Clamp(v.x, -1.0f, 1.0f), Mathf.Clamp(v.y, -1.0f, 1.0f), Mathf.Clamp(v.z, -1.0f, 1.0f));
	}
}
