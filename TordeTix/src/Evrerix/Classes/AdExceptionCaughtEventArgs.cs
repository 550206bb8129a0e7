/*
 * Event data wrapping a caught Exception so handlers can inspect it; the value is fixed at
 * construction.
 */
using System;

namespace Evrerix.Classes
{
    public class AdExceptionCaughtEventArgs : EventArgs
    {
        public Exception Exception { get; private set; }

        public AdExceptionCaughtEventArgs(Exception exception)
        {
            this.Exception = exception;
        }
    }  
}
