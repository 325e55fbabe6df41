/*
 * Makes sure the GameObject carries the component named by m_MetaComponentScriptName, adding it
 * when absent, and hands it this event's m_Params. m_ScriptName only appears in the debug log.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventInactivateScript : ggEventBase
{
   public string m_ScriptName;
   public string m_MetaComponentScriptName;    // This allows us to specify gg_Toggle rather than gg_Toggle0, gg_Toggle1 etc
   public float[] m_Params;
   public GameObject m_Gameobject;

   public ggEventInactivateScript()
   {
      m_Type = eType.InactivateScript;
   }

    /// <summary>
    /// Gives a missing parameter array one element set to 0; an existing array, even an empty one,
    /// is kept.
    /// </summary>
    public void AllocateParams()
    {
        if (m_Params == null)
        {
            m_Params = new float[1];
            m_Params[0] = 0;
        }
    }

   bool IsValid()
   {
      return Enabled && m_MetaComponentScriptName != null && m_Gameobject != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      // The lookup is by type name, and a component of that name that is not a ggComponentBase
      // counts as absent.
      ggComponentBase s  = m_Gameobject.GetComponent( m_MetaComponentScriptName ) as ggComponentBase;

      if( s == null)
      {
         s = m_Gameobject.AddComponent( m_MetaComponentScriptName ) as ggComponentBase;
      }


      s.m_Params = m_Params;

      Finish();
   }

   public override void OnDebug()
   {
      if (!IsValid())
      return;

      base.OnDebug();
      Debug.Log("   - Inactivate Script " + m_ScriptName + "["+(int)m_Params[0]+"]" + " on " + m_Gameobject.name );
   }

}
