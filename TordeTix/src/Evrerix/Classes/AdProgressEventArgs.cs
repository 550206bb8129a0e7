/*
 * Event data reporting progress as Current out of Total in the named Units. Values are stored as
 * passed, with no range check.
 */
using System;

namespace Evrerix.Classes
{
    public class AdProgressEventArgs : EventArgs
    {
        public int Current { get; private set; }
        public int Total { get; private set; }
        public string Units { get; private set; }

        public AdProgressEventArgs(int current, int total, string units)
        {
            this.Current = current;
            this.Total = total;
            this.Units = units;
        }
    }
}
