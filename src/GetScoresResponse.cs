/*
 * Reads a scores reply: once the base reply loads, each element of its data array becomes one
 * UserScore.
 */
using System.Collections.Generic;

namespace BirdCage
{
	/// <summary>
	/// Get scores response.
	/// </summary>
	public class GetScoresResponse : BirdCageWebResponse
	{
		public List<UserScore> Scores = new List<UserScore>();

		public GetScoresResponse()
		{
		}

		public override bool Load(JNode res)
		{
			if(!base.Load(res))
			{
				return false;
			}
			// No data array, no scores.
			foreach(JNode node in res.GetChildrenOf("data"))
			{
				Scores.Add(new UserScore(node));
			}
			return true;
		}
	}
}
