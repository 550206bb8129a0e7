/*
 * Event data carrying one text Message for a begin-transmit event; it can only be set through the
 * constructor.
 */
using System;

namespace Evrerix.Classes
{
    public class AdBeginTransmitEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public AdBeginTransmitEventArgs(string message)
        {
            this.Message = message;
        }
    }
}
