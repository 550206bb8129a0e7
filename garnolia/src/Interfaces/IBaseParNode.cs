/*
 * Common contract for parameter nodes: id, label and text, enable, read, write and log flags, byte
 * sizes, variant filtering, help and doc text, with property-change notification.
 */
namespace garnolia.Interfaces;

public interface IBaseParNode : System.ComponentModel.INotifyPropertyChanged
{
    string OnChange { get; } // script-Aufruf
    string Id { get; }
    string Label { get; }
    string Text { get; set; }
    bool Enable { get; set; }
    bool Read { get; set; }
    bool Write { get; }
    bool LogEnable { get; set; }
    int TotalByteSize { get; }
    int ReadByteSize { get; }
    int WriteByteSize { get; }
    string[] Variants { get; }
    bool IsInVariants();
    IDeviceFile DeviceFile { get; }
    string GetHelp();
    string GetDoc();
}
