using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// A set of terrain pieces
/// </summary>
public class TerrainPieceSet : MonoBehaviour
{
   /// <summary>
   /// The initial capacity is 4, but the list grows if more pieces are added.
   /// </summary>
   public List<TerrainPiece> m_Set = new List<TerrainPiece>(4);
}
