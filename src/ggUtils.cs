using UnityEngine;

/// <summary>
/// GameObject helpers. The collider and layer walks go through the transforms, so inactive
/// children are included; the renderer helpers are ggGameObject's, which skip them.
/// </summary>
public static class ggUtils
{
	/// <summary>
	/// The parent's GameObject, or null for a root object.
	/// </summary>
	public static GameObject GetParent(this GameObject go)
	{
		Transform parent = go.transform.parent;
		if (parent == null)
		{
			return null;
		}
		return parent.gameObject;
	}

	/// <summary>
	/// GetComponent that logs an error when the component is missing.
	/// </summary>
	public static T GetSafeComponent<T>(this GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		if (component == null)
		{
			Debug.LogError("Expected to find a component of type " + typeof(T) + " on " + go.name + " but found none");
		}
		return component;
	}

	public static void EnableRenderers(GameObject go, bool b)
	{
		ggGameObject.ShowRecursively(go, b);
	}

	public static void EnableColliders(GameObject go, bool b)
	{
		foreach (Collider c in go.GetComponents<Collider>())
		{
			c.enabled = b;
		}
		foreach (Transform child in go.transform)
		{
			EnableColliders(child.gameObject, b);
		}
	}

	/// <summary>
	/// Sets the layer of go only.
	/// </summary>
	public static void SetLayer(GameObject go, int layer)
	{
		SetLayer(go, layer, false);
	}

	public static void SetLayer(GameObject go, int layer, bool recursive)
	{
		go.layer = layer;
		if (!recursive)
		{
			return;
		}
		foreach (Transform child in go.transform)
		{
			SetLayer(child.gameObject, layer, true);
		}
	}

	public static void SetMaterialRenderers(GameObject go, Material mat)
	{
		ggGameObject.OverrideMaterial(go, mat);
	}
}
