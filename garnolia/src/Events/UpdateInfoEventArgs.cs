/*
 * Event data carrying an UpdateInfo value, fixed at construction and read-only.
 */
using garnolia.Net;

namespace garnolia.Events;

public class UpdateInfoEventArgs : EventArgs
{
    public UpdateInfoEventArgs(UpdateInfo updatestate)
    {
        UpdateInfo = updatestate;
    }

    public UpdateInfo UpdateInfo { get; }
}
