/*
 * Extends the GameSparks socket interface with Trigger methods for close, open, error and message,
 * and adds a socket id.
 */
namespace GameSparks.Platforms
{
public interface IControlledWebSocket : IGameSparksWebSocket
{
    void TriggerOnClose();
    void TriggerOnOpen();
    void TriggerOnError(string message);
    void TriggerOnMessage(string message);
    int SocketId { get; }
}
}
