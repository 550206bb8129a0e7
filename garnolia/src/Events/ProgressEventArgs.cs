/*
 * Event data holding a ProgressData object, set once in the constructor.
 */
namespace garnolia.Events;

public class ProgressEventArgs : EventArgs
{
    public ProgressEventArgs(ProgressData progress)
    {
        Progress = progress;
    }

    public ProgressData Progress { get; }
}
