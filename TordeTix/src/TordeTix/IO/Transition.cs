/*
 * Pairs the source and target device manager states of a state change and carries that pair in
 * event arguments. Only a pair with both states null is rejected.
 */
using System;

namespace TordeTix.IO
{
    public class Transition
    {
        public DevManState From;
        public DevManState To;

        public Transition(DevManState from, DevManState to)
        {
            if ((from == null) && (to == null)) throw new ArgumentNullException("Transition cannot have both 'from' and 'to' states as null.");
            From = from;
            To = to;
        }
    }
    public class TransitionEventArgs(Transition transition) : EventArgs
    {
        public Transition Transition { get; } = transition;
    }
}
