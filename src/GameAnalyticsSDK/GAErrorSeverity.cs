namespace GameAnalyticsSDK
{
	/// <summary>
	/// The GAErrorSeverity enum holds values that are used in the GameAnalytics.NewErrorEvent() method to categorize error warnings.
	/// </summary>
		public enum GAErrorSeverity
		{
		/// <summary>
		/// GameAnalytics uses this value to categorize an error as a Debug type
		/// </summary>
		Debug = 1,

		/// <summary>
		/// GameAnalytics uses this value to categorize an error as an Informational type
		/// </summary>
		Info = 2,

		/// <summary>
		/// GameAnalytics uses this value to categorize an error as a Warning
		/// </summary>
		Warning = 3,

		/// <summary>
		/// GameAnalytics uses this value to categorize an error as an the programming Error type (note that this is a value of the enum, and is unrelated to the system Error value
		/// </summary>
		Error = 4,

		/// <summary>
		/// GameAnalytics uses this value to categorize an error as a Critical error type
		/// </summary>
		Critical = 5,
	}
}
