/*
 * Event data carrying the Device whose change is being reported; it is set only at construction.
 */
using System;

namespace Evrerix.Classes
{
    public class AdDeviceChangedEventArgs : EventArgs
    {
        public Device Device { get; private set; }

        public AdDeviceChangedEventArgs(Device device)
        {
            this.Device = device;
        }
    }
}
