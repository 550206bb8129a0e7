/*
 * Event data reporting the new connection state as a single flag.
 */
namespace garnolia.Events;

public class ConnectionChangedEventArgs : EventArgs
{
    public ConnectionChangedEventArgs(bool connected)
    {
        Connected = connected;
    }

    public bool Connected { get; }
}
