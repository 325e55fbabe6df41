/*
 * At start, copies one fog amount and one fog colour into each material in m_FoggedMaterialList.
 * Any property that a material's shader lacks is skipped silently. The shared material assets
 * themselves are changed, so every renderer using them is affected.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialManager : MonoBehaviour
{
    public List<Material> m_FoggedMaterialList = null;

    public float m_FogAmount = 1f;
    /// <summary>
    /// Color takes values from 0 to 1: 223, 244, 255 out of 255, a light blue.
    /// </summary>
    public Color m_FogColor = new Color(223 / 255f, 244 / 255f, 1f);

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < m_FoggedMaterialList.Count; ++i)
        {
            Material _m = m_FoggedMaterialList[i];

            // Property names must match the shader exactly, including case: "_FogAmount" but
            // "_fogColor".
            SetFloatProperty(ref _m, "_FogAmount", m_FogAmount);
            SetColorProperty(ref _m, "_fogColor", m_FogColor);
        }
    }

    private void SetFloatProperty(ref Material mat, string propertyName, float f)
    {
        if (mat.HasProperty(propertyName))
        {
            mat.SetFloat(propertyName, f);
        }
    }
    private void SetColorProperty(ref Material mat, string propertyName, Color c)
    {
        if (mat.HasProperty(propertyName))
        {
            mat.SetColor(propertyName, c);
        }
    }

    void OnDestroy()
    {
    }
}
