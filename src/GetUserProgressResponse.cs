/*
 * Keeps only the first child of data as Progress. If data has no children, Progress stays null and
 * Load still returns true.
 */
using BirdCage;

/// <summary>
/// Get progress response.
/// </summary>
public class GetUserProgressResponse : BirdCageWebResponse
{
	public UserProgress Progress;
	public GetUserProgressResponse()
	{
	}

	public override bool Load(JNode res)
	{
		if(!base.Load(res))
		{
			return false;
		}

		foreach(JNode node in res.GetChildrenOf("data"))
		{
			Progress = new UserProgress(node);
			break;
		}
		return true;
	}
}
