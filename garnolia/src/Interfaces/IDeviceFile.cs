/*
 * Contract for a loaded device description. It holds revisions, script hooks, a syntax version,
 * the selected variant with its info, a serial settings id and firmware links, plus four node
 * trees for parameters, signals, docs and functions. Typed lookups return nodes by id as
 * IGroupNode does. Changed and Synchronized are settable flags, and Export and Import take a file
 * path.
 */
using System.ComponentModel;

namespace garnolia.Interfaces;

public interface IDeviceFile : INotifyPropertyChanged
{
    List<IRevision> Revisions { get; }
    string FileName { get; set; }
    string Label { get; }
    string Text { get; }
    string Script { get; }
    string OnLoad { get; }
    bool Changed { get; set; }
    int SyntaxVersion { get; }
    string VariantId { get; set; }
    IVariantInfo VariantInfo { get; }
    string SerialSettingId { get; }
    List<Uri> FirmwareUri { get; }
    IGroupNode? ParameterTree { get; }    // parameter-baum
    IGroupNode? SignalTree { get; }       // signal-baum
    IGroupNode? DocTree { get; }          // Doku-Baum
    IGroupNode? FunctionTree { get; }     // Funktions-baum
    bool Synchronized { get; set; }
    void Export(string file);
    void Import(string file);
    string ToString();
    IListParNode List(string id);
    ICheckParNode Check(string id);
    IScalarParNode Scalar(string id);
    IScalarRangeParNode ScalarRange(string id);
    ITableParNode Table(string id);
    IStringParNode String(string id);
    IIp4ParNode Ip4(string id);
    ITimestampParNode Timestamp(string id);
    IGroupNode Group(string id);
    void UpdateDependencies();
}
