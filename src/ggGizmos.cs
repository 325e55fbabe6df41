/*
 * Declares a Gizmos extension taking a Transform and size; it draws nothing.
 */
using UnityEngine;

public static class ggGizmos
{
	public static void DrawTransform (this Gizmos g, Transform t, float size)
	{
		
	}
}
