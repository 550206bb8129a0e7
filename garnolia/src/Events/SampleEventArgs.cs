/*
 * Event data carrying the time stamp of a sample, set in the constructor.
 */
using garnolia.Utils;

namespace garnolia.Events;

public class SampleEventArgs : EventArgs
{
    public SampleEventArgs(DateTime timeStamp)
    {
        TimeStamp = timeStamp;
    }

    public DateTime TimeStamp { get; }

    public Signal? Signal { get; }
}
