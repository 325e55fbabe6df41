/*
 * Declares a class with only a public parameterless constructor.
 */
using UnityEngine;

public class ggEditorUtility
{
		public ggEditorUtility ()
		{
		}
	
	
}
