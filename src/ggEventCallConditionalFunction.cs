/*
 * Event that finds or adds a component named ComponentScript, reads its GetReturnValue, and
 * applies TrueConditionEventList or FalseConditionEventList. The component is destroyed
 * afterwards, even if it was there before. Unlike the attach variant, no params are handed over.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")]
public class ggEventCallConditionalFunction : ggEventBase
{
	public GameObject GameObject;
	public string ComponentScript = string.Empty;
	public bool InvertCondition;
	public ggEventListHolder TrueConditionEventList;
	public ggEventListHolder FalseConditionEventList;

	public ggEventCallConditionalFunction ()
	{
		m_Type = eType.CallConditionalFunction;
	}

	private bool IsValid()
	{
		return Enabled && ComponentScript != string.Empty && GameObject != null;
	}
	
	public override void Apply (Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot)
	{
		if (IsValid())
		{
			MonoBehaviour newScript = GameObject.GetComponent(ComponentScript) as MonoBehaviour;
			if (newScript == null)
			{
				newScript = GameObject.AddComponent(ComponentScript) as MonoBehaviour;
			}
			
			// A result equal to !InvertCondition picks the true list; for example, with
			// InvertCondition set and a false result, TrueConditionEventList runs.
			if ((newScript as ggComponentBase).GetReturnValue() == !InvertCondition)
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
			// Destroying after the branch means the lists run while the component is still
			// attached.
			Destroy(newScript);
			
			Finish();
		}
	}
	
	public override void OnDebug ()
	{
		if (IsValid())
		{
			base.OnDebug();
			UnityEngine.Debug.Log ("   - Call Conditional Function via script " + ComponentScript + " on " + GameObject.name + " InvertCondition = " + InvertCondition);
			UnityEngine.Debug.Log ("   - TrueConditionEventList " + ((TrueConditionEventList != null) ? TrueConditionEventList.UserName : string.Empty));
			UnityEngine.Debug.Log ("   - FalseConditionEventList " + ((FalseConditionEventList != null) ? FalseConditionEventList.UserName : string.Empty));
		}
	}
}
