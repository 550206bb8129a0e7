/*
 * Event data carrying one string, Changed, set at construction.
 */
namespace garnolia.Events;

public class OpenEventArgs : EventArgs
{
    public OpenEventArgs(string changed)
    {
        Changed = changed;
    }

    public string Changed { get; }
}
