/*
 * Builds the push-progress body, always adding the progress string under the progress field, with
 * no condition.
 */
using BirdCage;

/// <summary>
/// Push progress request.
/// </summary>
public class PushProgessRequest : BirdCageWebRequest
{
	public string m_progress;
	
	public PushProgessRequest(string progress)
	{
		m_progress = progress;
	}
	
	public override JNode GenerateParameters()
	{
		JNode node = base.GenerateParameters();
		node.AddField("progress", m_progress);
		return node;
	}
}
