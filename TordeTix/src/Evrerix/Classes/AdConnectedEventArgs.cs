/*
 * Event data naming the AdSerialPort that a connect event refers to; it is set only at
 * construction.
 */
using System;

namespace Evrerix.Classes
{
    public class AdConnectedEventArgs : EventArgs
    {
        public AdSerialPort Port { get; private set; }

        public AdConnectedEventArgs(AdSerialPort port)
        {
            this.Port = port;
        }
    }
}
