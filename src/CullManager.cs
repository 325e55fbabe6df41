/*
 * Holds a list of CullRenderer components and a batch size; FixedUpdate does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CullManager : MonoBehaviour {

	public List<CullRenderer> m_CullRendererList;
	public int	m_UpdateBatchSize = 20;

	void FixedUpdate ()
	{
	}
}
