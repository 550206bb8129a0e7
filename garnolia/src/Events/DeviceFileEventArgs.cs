/*
 * Event data holding a device file reference, fixed at construction.
 */
using garnolia.Interfaces;

namespace garnolia.Events;

public class DeviceFileEventArgs : EventArgs
{
    public DeviceFileEventArgs(IDeviceFile devicefile)
    {
        DeviceFile = devicefile;
    }

    public IDeviceFile DeviceFile { get; }
}
