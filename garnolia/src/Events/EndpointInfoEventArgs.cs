/*
 * Event data carrying an endpoint as a plain object; handlers must cast it.
 */
namespace garnolia.Events;

public class EndpointInfoEventArgs : EventArgs
{
    public EndpointInfoEventArgs(object endpoint)
    {
        Endpoint = endpoint;
    }

    public object Endpoint { get; }
}
