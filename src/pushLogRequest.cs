/*
 * Builds the push-log body: log_string is always added, while tag is added only when it is
 * non-null.
 */
using BirdCage;

/// <summary>
/// Push log request.
/// </summary>
public class pushLogRequest : BirdCageWebRequest
{
	public string Log;
	public string Tag;
	
	public pushLogRequest(string log, string tag)
	{
		Log = log;
		Tag = tag;
	}
	
	public override JNode GenerateParameters()
	{
		JNode node = base.GenerateParameters();
		node.AddField("log_string", Log);
		if(Tag != null)
		{
			node.AddField("tag", Tag);
		}
		return node;
	}
}
