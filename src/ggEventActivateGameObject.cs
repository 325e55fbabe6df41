/*
 * Event that activates its target game object through ggGameObject.SetActiveRecursivelyOK. A
 * missing target or a disabled event does nothing and does not use up a play-once event.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")]
public class ggEventActivateGameObject : ggEventBase
{
	public GameObject GameObject;
	
	public ggEventActivateGameObject ()
	{
		m_Type = eType.ActivateGameObject;
	}

	private bool IsValid()
	{
		return Enabled && GameObject != null;
	}
	
	public override void Apply(Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot)
	{
		if (IsValid())
		{
			ggGameObject.SetActiveRecursivelyOK(GameObject, true);
			Finish();
		}
	}

	public override void OnDebug ()
	{
		if (IsValid())
		{
			base.OnDebug();
			UnityEngine.Debug.Log("   - Activate Game Object " + GameObject.name);
		}
	}
}
