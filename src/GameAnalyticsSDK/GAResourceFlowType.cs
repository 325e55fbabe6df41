namespace GameAnalyticsSDK
{
		/// <summary>
		/// The GAResourceFlowType enum holds two values that are used when GameAnalytics.AddResouceEvent() is called to indicate 
		/// if the resource event is a source of the resource (such as when the player is earning a resource) or if it is a sink (such as the player is spending a resource)
		/// </summary>
		public enum GAResourceFlowType
		{
		/// <summary>
		/// GameAnalytics interprets this value as such:  This resource event is a source of the resource (such as when the player is earning a resource)
		/// </summary>
		Source = 1,

		/// <summary>
		/// GameAnalytics interprets this value as such:  This resource event is a sink of the resource (such as when the player is spending a resource)
		/// </summary>
		Sink = 2,
		};
	}
