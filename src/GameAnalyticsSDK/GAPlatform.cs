namespace GameAnalyticsSDK
{
	/// <summary>
	/// The GAPlatform class contains values the GameAnalytics API uses when the developer utilizes GameAnalytics.AddNewUserEvent.  Traditionally
	/// this enum value was used in the 'Platform' parameter, which is now obsolete.
	/// </summary>
		public enum GAPlatform
		{
			/// <summary>
			/// Not Currently in use
			/// </summary>
			None = 0,

			/// <summary>
			/// GameAnalytics interprets this value as coming from a user on an iOS device (iPhone, iPod, iPad)
			/// </summary>
			iOS = 1,

			/// <summary>
			/// GameAnalytics interprets this value as coming from a user on an Android device
			/// </summary>
			Android = 2
			};

	/// <summary>
	/// The GAPlatformSignUp class contains values the GameAnalytics API uses when the developer utilizes GameAnalytics.AddNewUserEvent.  Traditionally
	/// this enum value was used in the 'Platform' parameter, which is now obsolete.
	/// </summary>
		public enum GAPlatformSignUp
		{

			/// <summary>
			/// GameAnalytics interprets this value as coming from a user on an iOS device (iPhone, iPod, iPad)
			/// </summary>
			iOS = 0,

			/// <summary>
			/// GameAnalytics interprets this value as coming from a user on an Android device
			/// </summary>
			Android = 1
		};
}
