// Stand-in for the Prime31 Google Play Game Services plugin (PlayGameServices): local sign-in state and unlocked achievements.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class PlayGameServices
	{
		static bool s_SignedIn;

		// The achievements unlocked so far (for tests).
		internal static readonly List<string> UnlockedAchievements = new List<string>();

		public static bool isSignedIn() { return s_SignedIn; }

		public static void authenticate() { s_SignedIn = true; }

		public static void signOut() { s_SignedIn = false; }

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			if (!s_SignedIn)
				return;
			if (!UnlockedAchievements.Contains(achievementId))
				UnlockedAchievements.Add(achievementId);
		}

		public static void showAchievements() { Debug.Log("PlayGameServices: achievements (" + UnlockedAchievements.Count + " unlocked)"); }

		// Back to the start state: signed out, nothing unlocked.
		internal static void ResetState()
		{
			s_SignedIn = false;
			UnlockedAchievements.Clear();
		}
	}
}
