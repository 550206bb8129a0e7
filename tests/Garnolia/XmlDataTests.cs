/*
 * Tests the attribute readers and writers of XmlUtils, the number helpers of DataUtils and the
 * serial settings parsers, using small XML elements built by Node. Numbers use German format, with
 * a comma for decimals and a dot for thousands. Malformed input falls back to defaults instead of
 * throwing.
 */
using garnolia.Utils;
using garnolia.Xml;
using System.IO.Ports;
using System.Xml;
using Xunit;

namespace Tests.Garnolia;

public class XmlDataTests
{
    private static XmlNode Node(string xml)
    {
        var doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.DocumentElement!;
    }

    [Fact]
    public void TypedValuesGetAndSetInGermanFormat()
    {
        // Lists separate items with ';' and tables separate rows with '|', so '1,5;2|3;4' is the
        // 2×2 table {1.5, 2; 3, 4}. fwid is read with its 0x hex prefix as 31.
        var x = Node("<par value='1.234,5' fwid='0x1F' list='1;-2;3' table='1,5;2|3;4' flag='0' type='u16;single'/>");
        Assert.Equal(1234.5, XmlUtils.GetDouble(x, "value"));
        Assert.Equal(1234.56, DataUtils.ToDouble("1.234,56"));
        Assert.Equal(31u, XmlUtils.GetU32(x, "fwid"));
        Assert.Equal(new[] { 1, -2, 3 }, XmlUtils.GetS32(x, "list"));
        Assert.Equal(new[,] { { 1.5, 2 }, { 3, 4 } }, XmlUtils.GetValueTable(x, "table"));
        Assert.False(XmlUtils.GetBoolFromAttribute(x, "flag"));
        Assert.Equal(new[] { DataTypes.u16, DataTypes.single }, XmlUtils.GetDataTypes(x));

        XmlUtils.SetDouble(x, "value", 0.25);
        XmlUtils.SetS32(x, "list", new[] { 4, 5 });
        XmlUtils.SetValueTable(x, "table", new[,] { { 3.14159265, 2 } });
        XmlUtils.SetBoolToAttribute(x, "flag", true);
        // Setting an absent attribute adds nothing, as the OuterXml below shows, and a table value
        // is written with six decimals, as in 3,141593.
        XmlUtils.SetDouble(x, "missing", 1);
        Assert.Equal("<par value=\"0,25\" fwid=\"0x1F\" list=\"4;5\" table=\"3,141593;2\" flag=\"True\" type=\"u16;single\" />", x.OuterXml);
        Assert.True(XmlUtils.GetBoolFromAttribute(x, "flag"));
    }

    [Fact]
    public void MalformedValuesFallBackAsDocumented()
    {
        var x = Node("<par doubles='1,5; x; 2' list='1;x' address='70000' type='float'/>");
        // An unparsable item reads as 0 in a double list but empties a whole S32 list. The address
        // 70000 and the list text both fall back to 7, an unknown type reads as s16, and an absent
        // bool attribute reads as true.
        Assert.Equal(new[] { 1.5, 0, 2 }, XmlUtils.GetDoubles(x, "doubles", new double[0]));
        Assert.Empty(XmlUtils.GetS32(x, "list"));
        Assert.Equal(7, XmlUtils.GetAddress(x, "address", 7));
        Assert.Equal(7u, XmlUtils.GetU32(x, "list", 7));
        Assert.Equal(DataTypes.s16, XmlUtils.GetDataType(x));
        Assert.True(XmlUtils.GetBoolFromAttribute(x, "absent"));
    }

    [Theory]
    [InlineData(2.6, DataTypes.u16, 3)]
    [InlineData(300, DataTypes.u08, 300)]   // out of range: value kept
    [InlineData(-1, DataTypes.u32, -1)]
    [InlineData(-2.6, DataTypes.s32, -3)]
    public void AdjustTypeRoundsIntoTheType(double value, DataTypes type, double expected)
    {
        Assert.Equal(expected, DataUtils.AdjustType(value, type));
    }

    [Theory]
    [InlineData(1, "G6", 0)]
    [InlineData(50, "F1", 0)]
    [InlineData(1000, "F3", 3)]
    public void FactorGivesFormatAndDecimalPlaces(double factor, string format, int places)
    {
        Assert.Equal(format, DataUtils.GetFormatString(factor));
        Assert.Equal(places, DataUtils.GetDecimalPlaces(0, DataTypes.u16, factor));
    }

    [Theory]
    [InlineData("9600,8,o,2", 9600, 8, Parity.Odd, StopBits.Two)]
    [InlineData("115200,7,n,1", 115200, 7, Parity.None, StopBits.One)]
    [InlineData("9600, 8, o, 2", 9600, 8, Parity.Odd, StopBits.Two)]
    [InlineData("9600,8", 19200, 8, Parity.Even, StopBits.One)]
    [InlineData("fast,8,o,2", 19200, 8, Parity.Even, StopBits.One)]
    public void SerialSettingsParseFromBitProtocol(string text, int baud, int databits, Parity parity, StopBits stopbits)
    {
        var s = new SerialSettings(text);
        Assert.Equal((baud, databits, parity, stopbits), (s.Baud, s.Databits, s.Parity, s.Stopbits));
    }

    [Theory]
    [InlineData("<serial id='s1' protocol='ad232' baud='9600' parity='o' stopbits='2'/>", "['Ad232', '9600', '8', 'Odd', 'Two']")]
    [InlineData("<serial id='s2' protocol='x' parity='E'/>", "['AdModbus', '19200', '8', 'None', 'One']")]
    public void SerialSettingsReadFromXml(string xml, string expected)
    {
        Assert.Equal(expected, new XmlSerialSettings(Node(xml)).ToString());
    }
}
