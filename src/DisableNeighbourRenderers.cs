using UnityEngine;

// disables all renderers of all child gameObjects of the parent gameObject
// (except self!)
public class DisableNeighbourRenderers : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		// With no parent nothing is touched.
		GameObject parentgo = ggUtils.GetParent(gameObject);
		if (parentgo == null)
		{
			return;
		}
		Transform parentTransform = parentgo.transform;
		for(int i=0; i < parentTransform.childCount; i++)
		{
			Transform childTransform = parentTransform.GetChild(i);
			// skip self!
			if (childTransform.gameObject == gameObject)
			{
				continue;
			}
			Renderer[] renderers = childTransform.gameObject.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in renderers)
			{
				CullRenderer cr = r.gameObject.GetComponent<CullRenderer>();
				if (cr != null)
				{
					// CullRenderer components are removed right away so they cannot enable these
					// renderers again.
					DestroyImmediate(cr);
				}
			}
			ggUtils.EnableRenderers(childTransform.gameObject, false);
		}
	}
}
