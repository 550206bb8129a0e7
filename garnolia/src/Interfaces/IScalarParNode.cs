/*
 * Numeric parameter node at one address, with a raw Value, limits and a scale Factor, plus decimal
 * display values for editors. Format and Parse convert between model value and text.
 */
using garnolia.Utils;

namespace garnolia.Interfaces;

public interface IScalarParNode : IBaseParNode
{
    DataTypes DataType { get; }
    string Unit { get; set; }
    string Header { get; }
    double Value { get; set; }
    decimal DisplayValue { get; set; }
    decimal DisplayMin { get; set; }
    decimal DisplayMax { get; set; }
    ushort Address { get; }
    double Min { get; set; }
    double Max { get; set; }
    double Factor { get; set; }
    string Format(double fromModel);
    string Format();
    double Parse(string fromGui);
}
