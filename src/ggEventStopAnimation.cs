/*
 * An event that stops one clip on a target's Animation component, then calls Finish; it does
 * nothing unless enabled with the clip, target and component all present.
 */
using UnityEngine;
using System;

/// <summary>
/// Event: Stop Animation.
/// </summary>
[Serializable]
[AddComponentMenu("")]
public class ggEventStopAnimation : ggEventBase
{
		public AnimationClip 	AnimationClip;
		public GameObject 	GameObject;
	
		/// <summary>
		/// Super of Stop Animation.
		/// </summary>
		public ggEventStopAnimation()
		{
				m_Type = ggEventBase.eType.StopAnimation;
		}

		private bool IsValid()
		{
				return (Enabled && AnimationClip != null && GameObject != null && GameObject.animation != null);
		}
		
		public override void Apply(Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot)
		{
				if(IsValid()){
						// The state is found by the clip's name rather than by the clip object.
						GameObject.animation.Stop(AnimationClip.name);
						Finish();
				}
		}

		public override void OnDebug()
		{
				if(IsValid()){
						base.OnDebug();
						Debug.Log ("   - Stop Animation " + AnimationClip.name + " on " + GameObject.name);
				}
		}
	
};
