/*
 * Links the player's Facebook session to GameSparks and reports whether that worked.
 */
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class GamesparksManager
{
	public static bool IsEnabled()
	{
		return true;
	}

	public static void Init()
	{
		// Sends the current Facebook access token; the callback only logs success or failure.
		new GameSparks.Api.Requests.FacebookConnectRequest().SetAccessToken(FB.AccessToken).Send((response) => {
			
			if(response.HasErrors)
			{
				Debug.Log("Something wrong when connecting GameSparks to FB");
			}
			else
			{
				Debug.Log("GameSparks nicely connected to FB!");
			}
		});
	}
}
