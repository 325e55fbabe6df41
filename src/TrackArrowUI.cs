/*
 * Sets the tint color, tint alpha or main texture on the material of this object's first child's
 * renderer; the two tint setters do nothing when that material's shader has no _TintColor
 * property.
 */
using UnityEngine;

public class TrackArrowUI : MonoBehaviour {
	
    public void SetMaterialColor(Color c)
    {
        // Reading material gives this renderer its own material copy, so the change does not reach
        // other objects sharing the original.
        Renderer theRenderer = transform.GetChild(0).renderer;
        if (theRenderer.material.HasProperty("_TintColor"))
        {
            theRenderer.material.SetColor("_TintColor", c);
        }
    }

    public void SetMaterialTexture(Texture2D tex)
    {
        Renderer theRenderer = transform.GetChild(0).renderer;
        theRenderer.material.mainTexture = tex;
    }

    public void SetMaterialAlpha(float f)
    {
        Renderer theRenderer = transform.GetChild(0).renderer;
        if (theRenderer.material.HasProperty("_TintColor"))
        {
            Color c = theRenderer.material.GetColor("_TintColor");
            theRenderer.material.SetColor("_TintColor", c.Alpha(f));
        }
        
    }
}
