/*
 * A selection list stored at one address, where Value is an int and the SelectedList members give
 * the label, text, value, id and unit of the current item. IListItem describes one entry with its
 * numeric Data.
 */
using garnolia.Utils;

namespace garnolia.Interfaces;

public interface IListData
{
    DataTypes DataType { get; }
    int Value { get; set; }
    ushort Address { get; }
    IListItem[] Items { get; }
    string SelectedListlabel { get; } // Label des Items
    string SelectedListtext { get; } // Text des Items
    double SelectedListvalue { get; } // Value des Items
    string SelectedListid { get; }  // Id des Items
    string SelectedListunit { get; }  // Unit des Items
}

public interface IListItem
{
    string Unit { get; }
    string Label { get; }
    string Text { get; }
    string Id { get; }
    double Data { get; }
}
