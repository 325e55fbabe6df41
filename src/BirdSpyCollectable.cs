using UnityEngine;

/// <summary>
/// Spy bird sitting on the treasure's swing. The train picks it up like any other collectable;
/// the pickup is recorded as a stat and the whole bird, this object's parent, goes away.
/// </summary>
public class BirdSpyCollectable : Collectable
{
	public string	m_SpyTag = string.Empty;	// stat name of this bird; empty uses the parent's name

	private bool	m_AlreadyCollected = false;

	public override void Collect(GameLogic gl)
	{
		// The guard stops a second trigger contact from recording the bird twice.
		if (m_AlreadyCollected)
			return;

		m_AlreadyCollected = true;

		GameObject bird = ggUtils.GetParent(gameObject);

		string spyTag = m_SpyTag;
		if (spyTag == string.Empty)
		{
			spyTag = (bird != null) ? bird.name : gameObject.name;
		}
		GameApplication.AddSpy(spyTag);

		// Sound, event list and the destruction of this object, as for the other pickups.
		base.Collect(gl);

		if (bird != null)
		{
			Destroy(bird);
		}
	}
}
