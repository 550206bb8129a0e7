/*
 * Names the XML elements and value-type keywords of the device description files as string
 * constants, so AdUtils, AdXmlFile and AdTextBox all compare against one spelling. Some strings
 * are both element names and type keywords: ip and timestamp count as data elements in
 * AdUtils.IsDataElement and as four-byte types in AdUtils.GetTypeSize.
 */
namespace Evrerix.Classes
{
  public class AdElements
  {
    /// <summary>
    /// Holds the same string as AdAttributes.Adress.
    /// </summary>
    public const string OemAdress = "adress";

    public const string Oem = "oem";
    public const string Header = "header";
    public const string Data = "data";
    public const string DataRange = "datarange";
    /// <summary>
    /// A datagroup node is shown in the tree view (AdUtils.IsTreeViewElement) but is not itself a
    /// data element (AdUtils.IsDataElement).
    /// </summary>
    public const string DataGroup = "datagroup";
    public const string Doc = "doc";
    /// <summary>
    /// AdXmlFile reads label, text, listlabel and listtext children by language, preferring the
    /// copy whose lang attribute matches AdUtils.ShortLanguage.
    /// </summary>
    public const string Label = "label";
    public const string Text = "text";
    public const string Value = "value";
    public const string List = "list";
    public const string ListLabel = "listlabel";
    public const string ListText = "listtext";
    public const string ListId = "listid";
    public const string TimeStamp = "timestamp";
    public const string Table = "table";
    /// <summary>
    /// A table's entry count is the number of its x children (AdUtils.GetTableValueCount).
    /// </summary>
    public const string XValue = "x";
    public const string YValue = "y";
    /// <summary>
    /// For string-typed values, maxvalue is also the byte size, so a string with maxvalue 20
    /// occupies 20 bytes.
    /// </summary>
    public const string MinValue = "minvalue";
    public const string MaxValue = "maxvalue";
    public const string Factor = "factor";
    public const string Unit = "unit";
    /// <summary>
    /// A type child holds one of the keywords below, and AdUtils.GetType falls back to u16 when
    /// there is none.
    /// </summary>
    public const string Type = "type";
    /// <summary>
    /// AdUtils.IsUserElement only tests whether a user child exists and does not read its content.
    /// </summary>
    public const string User = "user";
    public const string Variant = "variant";
    public const string Enable = "enable";
    public const string FirmwareId = "fwid";
    public const string Picture = "pic";
    public const string Device = "device";
    /// <summary>
    /// AdUtils.GetTypeSize maps these to byte sizes: the 08 types to 1, the 16 types to 2, the 32
    /// types and single to 4, double to 8 and datetime to 12, while date and time are not mapped
    /// there.
    /// </summary>
    public const string U08 = "u08";
    public const string S08 = "s08";
    public const string U16 = "u16";
    public const string S16 = "s16";
    public const string U32 = "u32";
    public const string S32 = "s32";
    public const string Single = "single";
    public const string Double = "double";
    public const string String = "string";
    public const string Date = "date";
    public const string Time = "time";
    public const string DateTime = "datetime";
    public const string IP = "ip";
    public const string Connection = "connection";
    public const string Protocol = "protocol";
    public const string Serial = "serial";
    public const string Baud = "baud";
    public const string Databits = "databits";
    public const string Parity = "parity";
    public const string StopBits = "stopbits";
    public const string DataSheet = "datasheet";
    public const string DataSheetUri = "datasheet-uri";
    public const string ManualUri = "manual-uri";
    public const string FileUri = "file-uri";
    public const string FileVersion = "fileversion";
    public const string Major = "major";
    public const string Minor = "minor";
    public const string Item = "item";
    public const string Write = "write";
    public const string Read = "read";
    public const string Function = "function";
    public const string PageSize = "pagesize";
    public const string FlashSize = "flashsize";
    /// <summary>
    /// AdXmlFile.RevisionControl searches for this element anywhere in the document, not below a
    /// fixed parent.
    /// </summary>
    public const string RevisionControl = "rcs";
    public const string Culture = "culture";

    public const string ProtocolAd232 = "ad232";
    public const string ProtocolAdModbus = "admodbus";
    public const string ModbusSettingsList = "modbussettingslist";
    public const string ModbusSettings = "modbussettings";
    public const string Ad232SettingsList = "ad232settingslist";
    public const string Ad232Settings = "ad232settings";
  }
}
