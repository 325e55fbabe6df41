/*
 * Exposes a public list of GUITexture previews and has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class PiecePreview : MonoBehaviour 
{
	#region MEMBERS
	public List<GUITexture> m_PreviewList = null;
	#endregion
}
