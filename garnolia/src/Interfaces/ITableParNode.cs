using garnolia.Utils;

namespace garnolia.Interfaces;

/// <summary>
/// Table parameter node: each cell has its own value and address, while type, unit, limits and
/// factor are per column, so Format and Parse take the column index.
/// </summary>
public interface ITableParNode : IBaseParNode
{
    int RowCount { get; }
    DataTypes[] DataType { get; }
    string[] Unit { get; set; }
    double[,] Value { get; set; }
    double this[int row, int col] { get; set; }
    ushort[,] Address { get; }
    double[] Min { get; set; }
    double[] Max { get; set; }
    double[] Factor { get; set; }
    string Format(double fromModel, int col);
    double Parse(string fromGui, int col);
}
