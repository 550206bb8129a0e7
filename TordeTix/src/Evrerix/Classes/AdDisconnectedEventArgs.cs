/*
 * Event data naming the AdSerialPort that a disconnect event refers to; it is set only at
 * construction.
 */
using System;

namespace Evrerix.Classes
{
    public class AdDisconnectedEventArgs : EventArgs
    {
        public AdSerialPort Port { get; private set; }

        public AdDisconnectedEventArgs(AdSerialPort port)
        {
            this.Port = port;
        }
    }
}
