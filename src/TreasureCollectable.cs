/*
 * Collectable holder for a Treasure: the first Collect call hands it to GameLogic.CollectTreasure
 * and plays the collect events at its position. Later calls, such as from repeated trigger hits,
 * do nothing.
 */
using UnityEngine;

public class TreasureCollectable : Collectable 
{
	public Treasure m_Treasure;

	private bool m_AlreadyCollected = false;

	public void Collect (GameLogic gl)
	{
		if (m_AlreadyCollected)
			return;

        m_AlreadyCollected = true;

		gl.CollectTreasure (this, m_Treasure);

        if (m_EventListToPlayOnCollect)
        {
            m_EventListToPlayOnCollect.Apply(transform.position, transform.rotation, true);
        }
    }
}
