namespace BirdCage
{
	/// <summary>
	/// Base of the user replies: the first "data" element is the user, with its session token.
	/// </summary>
	public class UserResponse : BirdCageWebResponse
	{
		public UserInfo User;

		public UserResponse()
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
				User = new UserInfo(node);
				break;
			}
			return User != null;
		}
	}
}
