/*
 * Event data holding one AdSerialPort, set only in the constructor and read-only to handlers.
 */
using System;

namespace Evrerix.Classes
{
    public class AdTimeoutEventArgs : EventArgs
    {
        public AdSerialPort Port { get; private set; }

        public AdTimeoutEventArgs(AdSerialPort port)
        {
            this.Port = port;
        }
    }
}
