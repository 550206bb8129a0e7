/*
 * States and kinds of long-running device and download processes, and event data reporting one of
 * them. The args carry a message, the process type and state, and a total size, all fixed in the
 * constructor.
 */
namespace garnolia.Events;

public enum ProcessState
{
    Started,
    Canceled,
    Failed,
    Finished,
}

public enum ProcessType
{
    ReadDevice,
    WriteDevice,
    FirmwareUpdate,
    DownloadFromInternet,
    ScanDevices,
    LogDeviceSignals,
}

public class ProcessEventArgs : EventArgs
{
    public ProcessEventArgs(string message, ProcessType @event, ProcessState state, int totalSize)
    {
        Message = message;
        ProcessType = @event;
        ProcessState = state;
        TotalSize = totalSize;
    }

    public string Message { get; }

    public ProcessType ProcessType { get; }

    public ProcessState ProcessState { get; }

    public int TotalSize { get; }
}
