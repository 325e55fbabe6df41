/*
 * Builds the parameters of a score query on top of the base credentials: users, score key, date
 * range, paging and sort order, with most fields sent only when they are set.
 */
using System.Collections.Generic;

namespace BirdCage
{
	/// <summary>
	/// Get scores request.
	/// </summary>
	public class GetScoresRequest : BirdCageWebRequest
	{
		public List<UserInfo> Users;
		public string Key;
		public string FromDate;
		public string ToDate;
		public int Offset;
		public int Limit;
		public bool HighestFirst;

		public GetScoresRequest(List<UserInfo> users, string key, string fromDate, string toDate, int offset, int limit, bool highestFirst)
		{
			Users = users;
			Key = key;
			FromDate = fromDate;
			ToDate = toDate;
			Offset = offset;
			Limit = limit;
			HighestFirst = highestFirst;
		}

		public override JNode GenerateParameters()
		{
			JNode node = base.GenerateParameters();
			// Each user goes into the id list of the id it has; an empty list is not sent.
			List<JNode> userIDs = new List<JNode>();
			List<JNode> facebookIDs = new List<JNode>();
			List<JNode> userNames = new List<JNode>();
			if(Users != null)
			{
				foreach(UserInfo user in Users)
				{
					// The three checks are independent, so a user that carries both a UserID and a
					// FacebookID is listed under both user_ids and fb_ids.
					if(user.UserID != null)
					{
						userIDs.Add(new JNode(user.UserID));
					}
					if(user.FacebookID != null)
					{
						facebookIDs.Add(new JNode(user.FacebookID));
					}
					if(user.UserName != null)
					{
						userNames.Add(new JNode(user.UserName));
					}
				}
			}
			if(userIDs.Count > 0)
			{
				node.AddField("user_ids", userIDs);
			}
			if(facebookIDs.Count > 0)
			{
				node.AddField("fb_ids", facebookIDs);
			}
			if(userNames.Count > 0)
			{
				node.AddField("user_names", userNames);
			}
			// Only null strings are left out; an empty string is still sent.
			if(Key != null)
			{
				node.AddField("key", Key);
			}
			if(FromDate != null)
			{
				node.AddField("from_date", FromDate);
			}
			if(ToDate != null)
			{
				node.AddField("to_date", ToDate);
			}
			// An offset or limit of zero or less is not sent; BirdcageManager.GetScoreForLevel
			// passes 0 and 0, so neither goes out.
			if(Offset > 0)
			{
				node.AddField("offset", Offset);
			}
			if(Limit > 0)
			{
				node.AddField("limit", Limit);
			}
			// highest_first is always sent, as 1 or 0.
			node.AddField("highest_first", HighestFirst ? 1 : 0);
			return node;
		}
	}
}
