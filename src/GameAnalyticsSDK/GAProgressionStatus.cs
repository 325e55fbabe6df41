namespace GameAnalyticsSDK
{
		/// <summary>
		/// The GAProgressionStatus class contains values that are used in A GameAnalytics.AddProgressionEvent() call to 
		/// let the SDK know how to interpret the progression event data
		/// </summary>
		public enum GAProgressionStatus
		{
		Undefined = 0,

		/// <summary>
		/// GameAnalytics interprets this value to mean that a player is beginning a progession to a Progression01 world, and an optional Progression02 map, and Progression03 string.  
		/// An example might mean the player (or AI) has just begun to play on a map (specified by the player) that is a point to point race (specified by Progression02), and his time will be tracked.
		/// </summary>
		Start = 1,

		/// <summary>
		/// GameAnalytics interprets this value to mean that a player has completed a progession, such as level of an action game, and optionally a map/level name, and an optional 3rd level identifier.
		/// </summary>
		Complete = 2,

		/// <summary>
		/// GameAnalytics interprets this value to mean that the user did not sucessfully complete the progression event (never received a succcess message, died, quit, crashed, or some other reason)
		/// </summary>
		Fail = 3,
	};
		
}
