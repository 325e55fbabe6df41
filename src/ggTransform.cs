using UnityEngine;

/// <summary>
/// Transform helpers.
/// </summary>
public static class ggTransform
{
	public static void SetPosition(Transform t, Vector3 pos)
	{
		t.position = pos;
	}

	public static void SetLocalPosition(Transform t, Vector3 pos)
	{
		t.localPosition = pos;
	}

	public static void SetRotation(Transform t, Quaternion rot)
	{
		t.rotation = rot;
	}

	/// <summary>
	/// Sets the world y, keeping x and z.
	/// </summary>
	public static void SetY(this Transform t, float y)
	{
		Vector3 pos = t.position;
		pos.y = y;
		t.position = pos;
	}

	/// <summary>
	/// Moves t by dist along its own up axis.
	/// </summary>
	public static void MoveLocalUp(Transform t, float dist)
	{
		t.position = t.position + t.up * dist;
	}

	/// <summary>
	/// Depth-first search of the children (not t itself) for the first one named name; null when
	/// none.
	/// </summary>
	public static Transform FindChildRecursively(Transform t, string name)
	{
		foreach (Transform child in t)
		{
			if (child.name == name)
			{
				return child;
			}
			Transform found = FindChildRecursively(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// "/Root/.../Name" for t.
	/// </summary>
	public static string GetFullPath(Transform t)
	{
		string path = t.parent != null ? GetFullPath(t.parent) : string.Empty;
		return path + "/" + t.name;
	}

	/// <summary>
	/// Draws t's axes as gizmo lines of the given length: right in red, up in green, forward in blue.
	/// </summary>
	public static void Draw(Transform t, float size)
	{
		Vector3 pos = t.position;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(pos, pos + t.right * size);
		Gizmos.color = Color.green;
		Gizmos.DrawLine(pos, pos + t.up * size);
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(pos, pos + t.forward * size);
	}
}
