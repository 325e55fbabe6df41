using UnityEngine;

namespace GameAnalyticsSDK
{
	/// <summary>
	/// The GAGender class contains values for different player genders. This is used in the GameAnalytics.AddDesignEvent() method.
	/// </summary>
		public enum GAGender
		{
			/// <summary>
			/// GameAnalytics uses this value to indicate that the gender on the player is Male
			/// </summary>
			Male = 1,

			/// <summary>
			/// GameAnalytics uses this value to indicate that the gender on the player is Female
			/// </summary>
			Female = 2,
		}
	}
