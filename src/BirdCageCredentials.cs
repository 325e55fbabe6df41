namespace BirdCage
{
	/// <summary>
	/// The signed-in user, sent with every request; set from a login reply.
	/// </summary>
	public static class BirdCageCredentials
	{
		public static string UserID;
		public static string Token;
	}
}
