/*
 * Event that finds a component by m_MetaComponentScriptName on m_Gameobject, adding it if absent,
 * and hands it this event's params. The validity check tests that name, not m_ScriptName.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")]
public class ggEventActivateScript : ggEventBase
{
	public string m_ScriptName;
	public string m_MetaComponentScriptName;
	public float[] m_Params;
	public GameObject m_Gameobject;

	public ggEventActivateScript ()
	{
		m_Type = eType.ActivateScript;
	}
	
	public void AllocateParams()
	{
		// A null or empty array becomes one zero entry; a longer array is kept as is.
		if(m_Params == null || m_Params.Length == 0)
		{
			m_Params = new float[1];
			m_Params[0] = 0;
		}
	}
	
	private bool IsValid()
	{
		return Enabled && m_MetaComponentScriptName != null && m_Gameobject != null;
	}
	
	public override void Apply (Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot)
	{
		if (IsValid())
		{
			// An existing component is reused, and its params are replaced by this same array
			// rather than a copy, so edits on either side are shared; an empty array is handed
			// over as null.
			MonoBehaviour newScript = m_Gameobject.GetComponent(m_MetaComponentScriptName) as MonoBehaviour;
			if (newScript == null)
			{
				newScript = m_Gameobject.AddComponent(m_MetaComponentScriptName) as MonoBehaviour;
			}

			(newScript as ggComponentBase).m_Params = (m_Params != null && m_Params.Length > 0) ? m_Params : null;

			Finish();
		}
	}
	
	public override void OnDebug ()
	{
		if (IsValid())
		{
			base.OnDebug();
			if (m_Params != null && m_Params.Length > 0)
			{
				UnityEngine.Debug.Log("   - Activate Script " + m_MetaComponentScriptName + "[" + (int)m_Params[0] + "] on " + m_Gameobject.name);
			}
			else
			{
				UnityEngine.Debug.Log("   - Activate Script " + m_MetaComponentScriptName + "with no params on " + m_Gameobject.name);
			}
		}
	}
}
