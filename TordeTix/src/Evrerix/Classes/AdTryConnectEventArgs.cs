/*
 * Event data pairing an AdSerialPort with a firmware id string, both set once in the constructor.
 */
using System;

namespace Evrerix.Classes
{
    public class AdTryConnectEventArgs : EventArgs
    {
        public AdSerialPort Port { get; private set; }
        public string FwId { get; private set; }

        public AdTryConnectEventArgs(AdSerialPort port, string fwid)
        {
            this.Port = port;
            this.FwId = fwid;
        }

        public override string ToString()
        {
            // Throws if Port is null, because PortName is read without a check.
            return string.Format("Searching FirmwareId '{0}' on Port '{1}'.", this.FwId, this.Port.PortName);
        }
    }
}
