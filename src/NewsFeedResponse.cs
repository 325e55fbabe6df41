/*
 * Turns each child of the reply's data node into a News entry appended to News, and returns false
 * when the base Load fails.
 */
using System.Collections.Generic;
using BirdCage;

/// <summary>
/// News feed response.
/// </summary>
public class NewsFeedResponse : BirdCageWebResponse
{
	public List<News> News = new List<News>();
	public NewsFeedResponse()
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
			this.News.Add (new News(node));
		}
		return true;
	}
}
