/*
 * Applies a list of render queue values to their materials once, when the component starts, so the
 * draw order of several materials can be set from a single inspector list.
 */
using UnityEngine;
using System.Collections.Generic;

// This can be used to control materials renderqueue from a single script.

[System.Serializable]
public class ggMaterialRenderQueuePair
{
    public Material mat;
    
    public int renderQueue;

    public ggMaterialRenderQueuePair()
    {
        mat = null;
        renderQueue = 3000;
    }
}

[AddComponentMenu("CyleTor/MaterialBatcher")]
public class ggMaterialManager: MonoBehaviour
{
    public List<ggMaterialRenderQueuePair> m_MaterialRenderQueueList = new List<ggMaterialRenderQueuePair>(8);

    void Start()
    {
        foreach (ggMaterialRenderQueuePair lPair in m_MaterialRenderQueueList)
        {
            // This changes the material itself, so every renderer that uses that material is
            // affected.
            lPair.mat.renderQueue = lPair.renderQueue;
        }
    }
}
