// Stand-in for the GameSparks backend SDK: there is no server here, so every request answers with an error.
using System;

namespace GameSparks
{
	// Bases of the game's own GameSparks.Platforms interfaces.
	public interface IGameSparksTimer { }
	public interface IGameSparksWebSocket { }
}

namespace GameSparks.Core
{
	// The SDK's Core namespace; the game only imports it.
	internal static class CoreNamespace { }
}

namespace GameSparks.Api.Messages
{
	// The SDK's Messages namespace; the game only imports it.
	internal static class MessagesNamespace { }
}

namespace GameSparks.Api.Responses
{
	public class AuthenticationResponse
	{
		internal AuthenticationResponse(string error) { Error = error; }

		internal string Error { get; private set; }
		public bool HasErrors { get { return Error != null; } }
	}
}

namespace GameSparks.Api.Requests
{
	using GameSparks.Api.Responses;

	public class FacebookConnectRequest
	{
		public FacebookConnectRequest SetAccessToken(string accessToken) { return this; }

		public void Send(Action<AuthenticationResponse> callback)
		{
			if (callback != null)
				callback(new AuthenticationResponse("NOTAVAILABLE: no GameSparks server"));
		}
	}
}
