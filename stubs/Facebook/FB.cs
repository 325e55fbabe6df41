// Stand-in for the Facebook SDK for the engine (FB, FBResult): never logged in; a feed post reports a cancel.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	// The SDK's namespace; the game only imports it.
	internal static class FacebookNamespace { }
}

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text, string error) { Text = text; Error = error; }

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	public static bool IsLoggedIn { get { return false; } }
	public static string AccessToken { get { return ""; } }

	// Login is refused: the callback reports an error and IsLoggedIn stays false.
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Debug.Log("FB.Login refused: no Facebook here");
		if (callback != null)
			callback(new FBResult("", "Login refused: no Facebook here"));
	}

	public static void Logout() { }

	// The dialog "was closed" at once: the callback gets the cancel reply.
	public static void Feed(
		string toId = "",
		string link = "",
		string linkName = "",
		string linkCaption = "",
		string linkDescription = "",
		string picture = "",
		string mediaSource = "",
		string actionName = "",
		string actionLink = "",
		string reference = "",
		Dictionary<string, string[]> properties = null,
		FacebookDelegate callback = null)
	{
		Debug.Log("FB.Feed: " + link + " canceled");
		if (callback != null)
			callback(new FBResult("{\"canceled\":true}", null));
	}
}
