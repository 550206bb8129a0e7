/*
 * Like IScalarParNode, but for a pair of values at two addresses. Value0 and Value1 each have
 * their own label and display value, and the pair shares one unit, one set of limits and one
 * factor; Format and Parse convert between model value and text.
 */
using garnolia.Utils;

namespace garnolia.Interfaces;

public interface IScalarRangeParNode : IBaseParNode
{
    DataTypes DataType { get; }
    string Unit { get; set; }
    double Value0 { get; set; }
    double Value1 { get; set; }
    string Label0 { get; }
    string Label1 { get; }
    decimal DisplayValue0 { get; set; }
    decimal DisplayValue1 { get; set; }
    decimal DisplayMin { get; set; }
    decimal DisplayMax { get; set; }
    ushort Address0 { get; }
    ushort Address1 { get; }
    double Min { get; set; }
    double Max { get; set; }
    double Factor { get; set; }
    string Format(double fromModel);
    double Parse(string fromGui);
}
