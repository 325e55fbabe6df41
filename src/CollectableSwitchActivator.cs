/*
 * After the base collect, switches each listed target through its TrackSwitcher or
 * SwitchableBridgeTrack component.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectableSwitchActivator : Collectable
{
	public SwitchTarget.SwitchType	m_SwitchType;
	public List<SwitchTarget> m_SwitchTargetList;

	public override void Collect(GameLogic gl)
	{
		base.Collect(gl);

		bool b = true;
		foreach(SwitchTarget st in m_SwitchTargetList)
		{
			if (st == null)
			{
				continue;
			}
			GameObject	go = st.gameObject;
			TrackSwitcher ts = go.GetComponent<TrackSwitcher>();
			if (ts != null)
			{
				ts.Switch(gl, b);
			}
			SwitchableBridgeTrack bridge = go.GetComponent<SwitchableBridgeTrack>();
			if (bridge != null)
			{
				bridge.Switch(gl, b);
			}
			// Only the first non-null target gets true and all later ones get false, because null
			// entries are skipped before b changes.
			b=false;
		}
	}
}
