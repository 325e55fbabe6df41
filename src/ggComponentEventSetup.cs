/*
 * Calls Setup on one ggActionBase of this object, chosen by index param 0, then removes itself.
 */
using UnityEngine;

[AddComponentMenu("CyleTor/Components/EventSetup")]
public class ggComponentEventSetup : ggComponentBase
{
	public static int ParamsCount { get { return 1; } }
	public static int EventIndexParamIndex { get { return 0; } }
	public int EventIndexParam { get { return (int)m_Params[EventIndexParamIndex]; } set { m_Params[EventIndexParamIndex] = value; } }
	
	void Start()
	{
		ggActionBase[] events = gameObject.GetComponents<ggActionBase>();
		
		// The float param is truncated to an int, so 1.9 picks index 1 in GetComponents order.
		int eventIndex = EventIndexParam;
		if (eventIndex < events.Length)
		{
			events[eventIndex].Setup();
		}
		else
		{
			Debug.LogWarning("Asking to setup event " + eventIndex + " but only " + events.Length + " event(s) available !");
		}
		
		Destroy(this);
	}
}
