/*
 * Contract for logging a device's signals: its name, log location, current time stamp, and calls
 * to append samples or update.
 */
using garnolia.Utils;
using System.ComponentModel;

namespace garnolia.Interfaces;

public interface IDataLogger : INotifyPropertyChanged
{
    void AppendSamples();
    string DeviceName { get; }
    string LogPath { get; }
    string LogFilename { get; }
    List<Signal> Signals { get; }
    DateTime CurrentTimestamp { get; }
    void Update();
}
