/*
 * Holds the XML element names for device descriptions, plus one combined string that joins the
 * parameter element names.
 */
namespace garnolia.Xml;

public static class XmlElements
{
    public const string List = "list";
    public const string Scalar = "scalar";
    public const string ScalarRange = "scalarrange";
    public const string Check = "check";
    public const string Table = "table";
    public const string Group = "group";
    public const string Doc = "doc";
    public const string Variant = "variant";
    public const string Device = "device";
    public const string Type = "type";
    /// <summary>
    /// Gives "list | scalar | scalarrange | check | table | group | doc", which has the form of an
    /// XPath union; variant, device and type are left out.
    /// </summary>
    public static string AllParameters => $"{List} | {Scalar} | {ScalarRange} | {Check} | {Table} | {Group} | {Doc}";
}
