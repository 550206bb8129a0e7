/*
 * Parameter node that owns child nodes. Typed lookups find children by id, and GetReadSize and
 * GetWriteSize report the read and write sizes.
 */
namespace garnolia.Interfaces;

public interface IGroupNode : IBaseParNode
{
    List<IBaseParNode> Childs { get; }
    bool HasChilds { get; }
    IListParNode List(string id);
    ICheckParNode Check(string id);
    IScalarParNode Scalar(string id);
    IScalarRangeParNode ScalarRange(string id);
    ITableParNode Table(string id);
    IStringParNode String(string id);
    IIp4ParNode Ip4(string id);
    ITimestampParNode Timestamp(string id);
    IDocParNode Doc(string id);
    IGroupNode Group(string id);
    int GetReadSize();
    int GetWriteSize();
}
