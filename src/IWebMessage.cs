namespace BirdCage
{
	/// <summary>
	/// Raised when a message's reply has been read; error is null on success.
	/// </summary>
	public delegate void WebMessageHandler(IWebMessage message, string error);

	/// <summary>
	/// A message to the backend, whatever its request and response types.
	/// </summary>
	public interface IWebMessage
	{
		WebResult Result { get; }
		event WebMessageHandler OnResponseRecieved;
		void Execute();
	}
}
