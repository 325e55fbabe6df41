/*
 * Extension methods returning a copy of a color with red or alpha replaced.
 */
using UnityEngine;

public static class ggColor
{
		public static Color Red (this Color c, float f)
		{
				return new Color(f,c.g,c.b,c.a);
		}
		public static Color Alpha (this Color c, float f)
		{
				return new Color(c.r,c.g,c.b,f);
		}
};
