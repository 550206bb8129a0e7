/*
 * Event data carrying one text Message for an end-transmit event; it can only be set through the
 * constructor.
 */
using System;

namespace Evrerix.Classes
{
    public class AdEndTransmitEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public AdEndTransmitEventArgs(string message)
        {
            this.Message = message;
        }
    }
}
