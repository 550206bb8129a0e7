/*
 * Event data with a fixed message and a settable Response flag for handlers.
 */
namespace garnolia.Events;

public class MessageEventArgs : EventArgs
{
    public MessageEventArgs(string message)
    {
        Message = message;
    }

    public bool Response { get; set; }

    public string Message { get; }
}
