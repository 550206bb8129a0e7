/*
 * Event data carrying one text Message for redirected output; it can only be set through the
 * constructor.
 */
using System;

namespace Evrerix.Classes
{
    public class AdRedirectOutputEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public AdRedirectOutputEventArgs(string message)
        {
            this.Message = message;
        }
    }
}
