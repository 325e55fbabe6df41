using UnityEngine;

/// <summary>
/// An empty menu path keeps this base class out of the component menu.
/// </summary>
[AddComponentMenu("")]
public class ggActionBase : MonoBehaviour {
	public ggEventListHolder	m_EventListHolder;
	public bool					m_Debug;
	
	// will be redefined by the derived action to setup their events on start
	public virtual void Setup () {

	}
}
