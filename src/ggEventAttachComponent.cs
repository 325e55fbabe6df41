/*
 * Event that finds or adds a component named ComponentScriptName on GameObject and gives it this
 * event's Params array itself, which may be null. A disabled event or a missing name or object
 * does nothing.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")]
public class ggEventAttachComponent : ggEventBase
{
	public string ComponentScriptName;
	public float[] Params;
	public GameObject GameObject;

	public ggEventAttachComponent ()
	{
		m_Type = eType.AttachComponent;
	}
	
	/// <summary>
	/// Sizes Params only when it is null; an existing array of another length is kept, so 1 entry
	/// stays 1 when 2 are asked for.
	/// </summary>
	public void AllocateParams(int a_Count)
	{
		if(Params == null)
		{
			Params = new float[a_Count];
		}
	}
	
	private bool IsValid()
	{
		return Enabled && ComponentScriptName != null && GameObject != null;
	}
			
	public override void Apply (Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot)
	{
		if (IsValid())
		{
			MonoBehaviour newScript = GameObject.GetComponent(ComponentScriptName) as MonoBehaviour;
			if (newScript == null)
			{
				newScript = GameObject.AddComponent(ComponentScriptName) as MonoBehaviour;
			}
			
			(newScript as ggComponentBase).m_Params = Params;

			Finish();
		}
	}
	
	public override void OnDebug ()
	{
		if (IsValid())
		{
			base.OnDebug();
			UnityEngine.Debug.Log ("   - Attach Script " + ComponentScriptName + " on " + GameObject.name + " with Params = " + Params);
		}
	}
}
