using System.Collections.Generic;

namespace BirdCage
{
	/// <summary>
	/// Entry point of the backend client. Each service is made from the current BirdCageURL when it
	/// is asked for, so a changed URL reaches the next request. The URL is the base the endpoint
	/// names are appended to, so it ends with '/'.
	/// </summary>
	public static class BirdCageService
	{
		public static string BirdCageURL;
		public static string GameID;

		public static GameStatService GameStat
		{
			get { return new GameStatService(BirdCageURL); }
		}

		public static NewsService News
		{
			get { return new NewsService(BirdCageURL); }
		}

		public static ProgressService Progress
		{
			get { return new ProgressService(BirdCageURL); }
		}

		public static LogService Log
		{
			get { return new LogService(BirdCageURL); }
		}

		public static UserService User
		{
			get { return new UserService(BirdCageURL); }
		}

		public static ContentService Content
		{
			get { return new ContentService(BirdCageURL); }
		}

		public static CurrencyService Currency
		{
			get { return new CurrencyService(BirdCageURL); }
		}

		public static ScoreService Score
		{
			get { return new ScoreService(BirdCageURL); }
		}

		/// <summary>
		/// One UserInfo per id given, by user id, Facebook id or user name; null lists add nothing.
		/// </summary>
		public static List<UserInfo> CompileUserList(List<string> userIDs, List<string> facebookIDs, List<string> userNames)
		{
			List<UserInfo> users = new List<UserInfo>();
			if(userIDs != null)
			{
				foreach(string id in userIDs)
				{
					UserInfo user = new UserInfo();
					user.UserID = id;
					users.Add(user);
				}
			}
			if(facebookIDs != null)
			{
				foreach(string id in facebookIDs)
				{
					UserInfo user = new UserInfo();
					user.FacebookID = id;
					users.Add(user);
				}
			}
			if(userNames != null)
			{
				foreach(string name in userNames)
				{
					UserInfo user = new UserInfo();
					user.UserName = name;
					users.Add(user);
				}
			}
			return users;
		}
	}
}
