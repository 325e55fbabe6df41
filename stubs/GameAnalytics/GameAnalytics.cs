// Stand-in for the GameAnalytics SDK for the engine (GameAnalyticsSDK.GameAnalytics): records and logs each event.
// The SDK's enums (GAProgressionStatus, GAResourceFlowType) are the game's own files, in the Game assembly that this
// one cannot see, so the status and flow-type parameters take System.Enum (the game's enum values box to it).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GA_SimpleJSON
{
	// The SDK's JSON namespace; the game only imports it.
	internal static class SimpleJSONNamespace { }
}

namespace GameAnalyticsSDK
{
	public class GameAnalytics
	{
		// Each event given, as "Kind:field:field…" (for tests).
		internal static readonly List<string> Events = new List<string>();

		static void Record(string e)
		{
			Events.Add(e);
			Debug.Log("GameAnalytics event " + e);
		}

		public static void NewProgressionEvent(Enum progressionStatus, string progression01)
		{
			Record("Progression:" + progressionStatus + ":" + progression01);
		}

		public static void NewProgressionEvent(Enum progressionStatus, string progression01, string progression02)
		{
			Record("Progression:" + progressionStatus + ":" + progression01 + ":" + progression02);
		}

		public static void NewProgressionEvent(Enum progressionStatus, string progression01, string progression02, string progression03, int score)
		{
			Record("Progression:" + progressionStatus + ":" + progression01 + ":" + progression02 + ":" + progression03 + ":" + score);
		}

		public static void NewDesignEvent(string eventName)
		{
			Record("Design:" + eventName);
		}

		public static void NewResourceEvent(Enum flowType, string currency, float amount, string itemType, string itemId)
		{
			Record("Resource:" + flowType + ":" + currency + ":" + amount + ":" + itemType + ":" + itemId);
		}

		public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
			Record("Business:" + currency + ":" + amount + ":" + itemType + ":" + itemId + ":" + cartType);
		}
	}
}
