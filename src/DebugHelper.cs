using UnityEngine;

/// <summary>
/// Debug output helpers.
/// </summary>
public static class DebugHelper
{
	public static void PrintError(string msg)
	{
		Debug.LogError(msg);
	}
}
