/*
 * Unsigned 32-bit value at one address, with its data type and conversion to and from text.
 */
using garnolia.Utils;

namespace garnolia.Interfaces;

public interface IU32Data
{
    DataTypes DataType { get; }
    uint Value { get; set; }
    ushort Address { get; }
    string Format(uint fromModel);
    string Format();
    uint Parse(string fromGui);
}
