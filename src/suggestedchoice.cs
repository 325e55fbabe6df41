/*
 * Holds a suggested choice's type, prefab and two textures, and returns the locked texture once
 * SetIsLocked has been called.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Suggested choice
/// </summary>
public class SuggestedChoice : MonoBehaviour
{
   public enum eType
   {
      Specialist        = 0,
      /// <summary>
      /// Worker shares the value 0 with Specialist, so the two compare equal.
      /// </summary>
      Worker            = Specialist,
      Train             = 1
   }

   public eType       m_Type;
   public GameObject  m_Prefab;
   public Texture2D   m_Texture;
   public Texture2D   m_LockedTexture;

   bool m_IsLocked;

   public Texture2D GetTexture()
   {
      return m_IsLocked ? m_LockedTexture : m_Texture;
   }

   public void SetIsLocked()
   {
      m_IsLocked = true;
   }

   public bool GetIsLocked()
   {
      return m_IsLocked;
   }
}
