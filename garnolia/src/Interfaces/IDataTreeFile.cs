/*
 * Contract for a parameter file with revisions, a script and load hook, a change flag and saving.
 * Typed lookups return nodes of its parameter tree by id. It matches IDeviceFile, without
 * variants, firmware links or the extra trees.
 */
using System.ComponentModel;

namespace garnolia.Interfaces;

public interface IDataTreeFile : INotifyPropertyChanged
{
    List<IRevision> Revisions { get; }
    string FileName { get; set; }
    string Label { get; }
    string Text { get; }
    IGroupNode? ParameterTree { get; }
    string Script { get; }
    string OnLoad { get; }
    bool Changed { get; set; }
    void Save(string file);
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
