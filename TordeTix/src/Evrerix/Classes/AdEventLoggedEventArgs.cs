/*
 * Event data wrapping one AdLogEvent for an event-logged notification; the value is fixed at
 * construction.
 */
using System;

namespace Evrerix.Classes
{
    public class AdEventLoggedEventArgs : EventArgs
    {
        public AdLogEvent LogEvent { get; private set; }

        public AdEventLoggedEventArgs(AdLogEvent logevent)
        {
            this.LogEvent = logevent;
        }
    }  
}
