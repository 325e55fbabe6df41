using System.Collections.Generic;
using BirdCage;
/// <summary>
/// Service that handles "news" messages
/// </summary>
public class NewsService
{
	public string URLBase;

	public NewsService(string urlBase)
	{
		URLBase = urlBase;
	}


	/// <summary>
	/// Gets the news.
	/// </summary>
	/// <returns>The message.</returns>
	/// <param name="gameID">Game ID.</param>
	/// <param name="language">Language.</param>
	public BirdCageMessage<NewsFeedRequest, NewsFeedResponse> GetNews(string gameID, string language)
	{
		// Wraps single values in one-element lists; a null argument still yields a list of count 1
		// containing null.
		var languages = new List<string>();
		var gameIDs = new List<string>();
		languages.Add(language);
		gameIDs.Add(gameID);
		return GetNews(gameIDs, languages);
	}

	/// <summary>
	/// Gets the news.
	/// </summary>
	/// <returns>The message.</returns>
	/// <param name="gameIDs">List of game ids </param>
	/// <param name="languages">List of languages. </param>
	public BirdCageMessage<NewsFeedRequest, NewsFeedResponse> GetNews(List<string> gameIDs, List<string> languages)
	{
		// Lists are held by reference, so changing them before parameters are generated changes
		// the request.
		NewsFeedRequest req = new NewsFeedRequest(gameIDs, languages);
		return new BirdCageMessage<NewsFeedRequest, NewsFeedResponse>(
			req, 
			new NewsFeedResponse(),
			URLBase + "newsfeed", 
			WebMethod.GET);
	}
}
