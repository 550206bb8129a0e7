/*
 * Event data holding the device driver an event concerns, set once in the constructor.
 */
using garnolia.Interfaces;
using garnolia.IO;

namespace garnolia.Events;

public class DeviceDriverEventArgs : EventArgs
{
    public DeviceDriverEventArgs(IDeviceDriver devicedriver)
    {
        DeviceDriver = devicedriver;
    }

    public IDeviceDriver DeviceDriver { get; }
}
