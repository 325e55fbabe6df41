/*
 * Marks a red or yellow switch target and, on Start, forbids track on the TerrainPiece of its
 * parent object, logging an error and stopping if either is absent.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Switch target
/// </summary>
public class SwitchTarget : MonoBehaviour
{
   public enum SwitchType
   {
      Red,
      Yellow
   }

   public SwitchType m_SwitchType;

   private void Start()
   {
      GameObject p = ggUtils.GetParent(gameObject);
      if (p == null)
      {
         Debug.LogError("SwitchTarget with no parent.. something's wrong!");
         return;
      }
      TerrainPiece piece = p.GetComponent<TerrainPiece>();
      if (piece == null)
      {
         Debug.LogError("SwitchTarget with no TerrainPiece on parent.. something's wrong!");
         return;
      }
      // Track placement checks read this flag through CanHaveTrack.
      piece.m_CanHaveTrack = false;
   }
}
