using System.Collections.Generic;
using UnityEngine;

public static class ggGameObject
{
	/// <summary>
	/// Sets renderer state on all children renderers.
	/// </summary>
	/// <param name='go'>GameObject target</param>
	/// <param name='b'>Enable/disable renderer</param>
	public static void ShowRecursively(this GameObject go, bool b)
	{
		if(go==null){
			return;
		}
		// Includes the root's own renderers; inactive children are not returned by this call.
		Renderer[] ra = go.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in ra) {
			r.enabled = b;
		}
	}
	
	/// <summary>
	/// Each shared material is listed once, in the order first met.
	/// </summary>
	public static List<Material> GetMaterialsInChildren(this GameObject go){
		List<Material> mats = new List<Material>();
		
		Renderer[] ra = go.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in ra) {
			Material mat = r.sharedMaterial;
			if(!mats.Contains(mat))mats.Add(mat);
		}
		
		return mats;
	}
	
	public static void OverrideMaterial(this GameObject go, Material mat){
		
		Renderer[] ra = go.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in ra) {
			r.sharedMaterial = mat;
		}
	}
	
	public static void OverrideMaterialIgnoreTextMesh(this GameObject go, Material mat){
		
		Renderer[] ra = go.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in ra) {
			// Renderers on objects with a TextMesh keep their material, so text keeps its font
			// material.
			TextMesh dtm = r.gameObject.GetComponent<TextMesh>();
			if(dtm!=null)continue;
			
			r.sharedMaterial = mat;
		}
	}
	
    /// <summary>
    /// Sets the activer recursively ok.
    /// </summary>
    /// <param name='rootObject'>
    /// Root object.
    /// </param>
    /// <param name='active'>
    /// Active.
    /// </param>
    public static void SetActiveRecursivelyOK(this GameObject rootObject, bool active)
    {
        // Sets the object's own flag first, then every child's, including children that are
        // already inactive.
        rootObject.SetActive(active);
 
        foreach (Transform childTransform in rootObject.transform)
        {
            SetActiveRecursivelyOK(childTransform.gameObject, active);
        }
    }
    
	/// <summary>
	/// Gets the full path.
	/// </summary>
	/// <returns>
	/// The full path.
	/// </returns>
	/// <param name='go'>
	/// Go.
	/// </param>
	public static string GetFullPath(this GameObject go)
    {
        string path = go.transform.parent != null ? ggTransform.GetFullPath(go.transform.parent) : string.Empty;
        // A root object named Root yields /Root.
        return path + "/" + go.name;
    }
}
