/*
 * Parameter node holding a clock value as an int array at one address, converted to and from text.
 */
using garnolia.Utils;

namespace garnolia.Interfaces;

public interface IDateTimeRtcParNode : IBaseParNode
{
    DataTypes DataType { get; }
    int[] Value { get; set; }
    ushort Address { get; }
    string Format(int[] fromModel);
    int[] Parse(string fromGui);
}
