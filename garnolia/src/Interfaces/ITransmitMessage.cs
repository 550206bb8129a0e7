/*
 * Events a long-running process raises: state changes, progress updates, and info, warning and
 * error messages.
 */
using garnolia.Events;

namespace garnolia.Interfaces;

public interface ITransmitMessage
{
    event EventHandler<ProcessEventArgs> ProcessStateChanged;
    event EventHandler<ProgressEventArgs> ProgressChanged;
    event EventHandler<MessageEventArgs> Info;
    event EventHandler<MessageEventArgs> Warning;
    event EventHandler<MessageEventArgs> Error;
}
