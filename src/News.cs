/*
 * Copies the feed_* fields and language of one news entry node into string fields;
 * NewsFeedResponse builds one for each data child.
 */
using BirdCage;

public class News
{
	public string title;
	public string body;
	public string description;
	public string releaseDate;
	public string language;
	public News(JNode node)
	{
		title = node.GetValue("feed_title");
		body = node.GetValue("feed_body_copy");
		description = node.GetValue("feed_description");
		releaseDate = node.GetValue("feed_release_date");
		language = node.GetValue("language");
	}
}
