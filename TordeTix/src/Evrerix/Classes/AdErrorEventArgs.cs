/*
 * Event data pairing the reflected method where an error was reported with its text, both fixed at
 * construction.
 */
using System;
using System.Reflection;

namespace Evrerix.Classes
{
    public class AdErrorEventArgs : EventArgs
    {
        public MethodBase MethodBase { get; private set; }
        public string Text { get; private set; }

        public AdErrorEventArgs(MethodBase methodbase, string text)
        {
            this.MethodBase = methodbase;
            this.Text = text;
        }

        /// <summary>
        /// Gives the method's own ToString text, then a comma and the error text, for example "Void
        /// Send(System.String), timeout".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, {1}", this.MethodBase, this.Text);
        }
    }
}
