/*
 * Event data carrying one text Message for an abort-transmit event; it can only be set through the
 * constructor.
 */
using System;

namespace Evrerix.Classes
{
    public class AdAbortTransmitEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public AdAbortTransmitEventArgs(string message)
        {
            this.Message = message;
        }
    }
}
