/*
 * Event that attaches or reuses a condition component, hands it Params, reads GetReturnValue at
 * once and applies TrueConditionEventList or FalseConditionEventList to match. The component is
 * then destroyed, even if it was on the object before.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")]
public class ggEventAttachCondition : ggEventBase
{
	public string ComponentScriptName;
	public float[] Params;
	public GameObject GameObject;
	public ggEventListHolder TrueConditionEventList;
	public ggEventListHolder FalseConditionEventList;

	public ggEventAttachCondition ()
	{
		m_Type = eType.AttachCondition;
	}
	
	/// <summary>
	/// Creates Params with a_Count entries only when none exist yet.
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
			// The result is read right after Params is set, within this same call; for example, a
			// velocity condition with 5 in Params tests the speed at this moment.
			if ((newScript as ggComponentBase).GetReturnValue() == true)
			{
				if (TrueConditionEventList != null)
				{
					TrueConditionEventList.Apply(a_Position, a_Rotation, a_IgnorePosRot);
				}
			}
			else
			{
				if (FalseConditionEventList != null)
				{
					FalseConditionEventList.Apply(a_Position, a_Rotation, a_IgnorePosRot);
				}
			}
			// A missing list for the chosen branch is just skipped; the destroy and Finish still
			// follow.
			Destroy(newScript);
			
			Finish();
		}
	}
	
	public override void OnDebug ()
	{
		if (IsValid())
		{
			base.OnDebug();
			UnityEngine.Debug.Log ("   - Attach Conditional Script " + ComponentScriptName + " on " + GameObject.name + " with Params = " + Params);
			UnityEngine.Debug.Log ("   - TrueConditionEventList " + ((TrueConditionEventList != null) ? TrueConditionEventList.UserName : string.Empty));
			UnityEngine.Debug.Log ("   - FalseConditionEventList " + ((FalseConditionEventList != null) ? FalseConditionEventList.UserName : string.Empty));
		}
	}
}
