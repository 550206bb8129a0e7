/*
 * Holds the attribute names used when reading device descriptions from XML as shared strings, so
 * every reader uses one spelling for each attribute.
 */
namespace garnolia.Xml;

public static class XmlAttributeNames
{
    public static readonly string Id = "id";
    public static readonly string Unit = "unit";
    public static readonly string Address = "address";
    public static readonly string TimeStamp = "timestamp";
    public static readonly string IP4 = "ip4";
    public static readonly string Value = "value";
    public static readonly string Min = "min";
    public static readonly string Max = "max";
    public static readonly string Factor = "factor";
    public static readonly string OnChange = "onchange";
    /// <summary>
    /// The property is named DataType, but the attribute it names is spelled "type".
    /// </summary>
    public static readonly string DataType = "type";
    public static readonly string FirmwareId = "fwid";
}
