using System.Collections.Generic;

namespace BirdCage
{
	/// <summary>
	/// Service that handles "score" messages: one value per user and key.
	/// </summary>
	public class ScoreService
	{
		public string URLBase;

		public ScoreService(string urlBase)
		{
			URLBase = urlBase;
		}

		/// <summary>
		/// Gets the scores of the users listed (every player of the game when the list is null or
		/// empty), of one key when key is not null, last set between fromDate and toDate when those
		/// are not null (server timestamps, e.g. "2024-01-31T12:00:00Z"). Sorted by value, highest
		/// first when highestFirst; offset skips that many, limit keeps that many when above 0.
		/// </summary>
		public BirdCageMessage<GetScoresRequest, GetScoresResponse> GetScores(List<UserInfo> users, string key, string fromDate, string toDate, int offset, int limit, bool highestFirst)
		{
			return new BirdCageMessage<GetScoresRequest, GetScoresResponse>(
				new GetScoresRequest(users, key, fromDate, toDate, offset, limit, highestFirst),
				new GetScoresResponse(),
				URLBase + "getscores",
				WebMethod.GET);
		}

		/// <summary>
		/// Sets the user's score under key (a null key is the empty key); metadata is kept with it.
		/// </summary>
		public BirdCageMessage<PushScoreRequest, BirdCageWebResponse> PushScore(int value, string key, string metadata)
		{
			return new BirdCageMessage<PushScoreRequest, BirdCageWebResponse>(
				new PushScoreRequest(value, key, metadata),
				new BirdCageWebResponse(),
				URLBase + "pushscore",
				WebMethod.POST);
		}
	}
}
