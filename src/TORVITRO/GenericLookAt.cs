/*
 * Each physics step turns this object toward the target, using its current up axis unless
 * m_UseLocalUp is cleared.
 */
using UnityEngine;

namespace TORVITRO {
	public class GenericLookAt : MonoBehaviour {
		public Transform	m_TargetTransform;
		public bool			m_UseLocalUp = true;
		
		void FixedUpdate() {
			if(m_TargetTransform == null) {
				return;
			}
			
			if(m_UseLocalUp) {
				this.transform.LookAt(m_TargetTransform, this.transform.up);
			}
			else {
				this.transform.LookAt(m_TargetTransform);
			}
		}
	}
}
