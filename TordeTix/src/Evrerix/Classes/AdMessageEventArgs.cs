/*
 * Event data pairing a Context string with a Message string; both come from the constructor and
 * cannot change afterwards.
 */
using System;

namespace Evrerix.Classes
{
    public class AdMessageEventArgs : EventArgs
    {
        public string Context { get; private set; }
        public string Message { get; private set; }

        public AdMessageEventArgs(string context, string message)
        {
            this.Context = context;
            this.Message = message;
        }
    }  
}
