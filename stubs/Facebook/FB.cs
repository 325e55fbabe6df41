// Stand-in for the Facebook SDK for the engine (FB, FBResult): a plain local sign-in, as the Play Games stand-in is.
// Login logs in (with an access token made for that login) until Logout; Feed, while logged in, posts and answers
// with an id made for that post, else with an error. Nothing reaches Facebook.
using System;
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
	static string s_AccessToken = "";

	public static bool IsLoggedIn { get { return s_AccessToken != ""; } }
	public static string AccessToken { get { return s_AccessToken; } }

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		s_AccessToken = Guid.NewGuid().ToString("N");
		Debug.Log("FB.Login: logged in (" + scope + ")");
		if (callback != null)
			callback(new FBResult("{\"access_token\":\"" + s_AccessToken + "\"}", null));
	}

	public static void Logout()
	{
		s_AccessToken = "";
	}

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
		FBResult result = IsLoggedIn
			? new FBResult("{\"id\":\"" + Guid.NewGuid().ToString("N") + "\"}", null)
			: new FBResult("", "Feed: not logged in");
		Debug.Log("FB.Feed: " + link + " " + (result.Error ?? result.Text));
		if (callback != null)
			callback(result);
	}
}
