/*
 * Checks the Modbus register conversions of ModbusUtils and the timestamp and RTC texts of
 * TimeUtils, each in both directions. Numbers are stored high word first, and text packs two
 * characters per register. The time tests switch to en-US inside a GermanCulture scope to show the
 * format stays day first.
 */
using garnolia.Utils;
using System.Globalization;
using Xunit;

namespace Tests.Garnolia;

public class ConversionTests
{
    /// <summary>
    /// Example: s32 -2 is 0xFFFFFFFE, stored as 0xFFFF then 0xFFFE; single 1.5 has the bit pattern
    /// 0x3FC00000, giving 0x3FC0 and 0.
    /// </summary>
    [Theory]
    [InlineData(DataTypes.u08, 200d, new ushort[] { 200 })]
    [InlineData(DataTypes.s08, -5d, new ushort[] { 0x00FB })]
    [InlineData(DataTypes.u16, 4660d, new ushort[] { 0x1234 })]
    [InlineData(DataTypes.s16, -1d, new ushort[] { 0xFFFF })]
    [InlineData(DataTypes.u32, 305419896d, new ushort[] { 0x1234, 0x5678 })]
    [InlineData(DataTypes.s32, -2d, new ushort[] { 0xFFFF, 0xFFFE })]
    [InlineData(DataTypes.single, 1.5d, new ushort[] { 0x3FC0, 0 })]
    [InlineData(DataTypes.@double, 1.5d, new ushort[] { 0x3FF8, 0, 0, 0 })]
    public void ValueAndRegistersConvertBothWays(DataTypes type, double value, ushort[] registers)
    {
        Assert.Equal(registers.Length, ModbusUtils.GetNumberOfRegisters(type));
        Assert.Equal(registers, ModbusUtils.ConvertDataToRegisters(type, value));
        Assert.Equal(value, ModbusUtils.ConvertRegistersToData(type, registers));
    }

    /// <summary>
    /// The first character goes in the high byte, so "ABC" in three registers gives 0x4142, 0x4300
    /// and a zero pad register.
    /// </summary>
    [Theory]
    [InlineData("ABC", 3, new ushort[] { 0x4142, 0x4300, 0 }, "ABC")]
    [InlineData("ABCDE", 2, new ushort[] { 0x4142, 0x4344 }, "ABCD")]   // cut to the register count
    public void TextAndRegistersConvertBothWays(string text, ushort regs, ushort[] registers, string back)
    {
        Assert.Equal(registers, ModbusUtils.ConvertStringToRegisters(text, regs));
        Assert.Equal(back, ModbusUtils.ConvertModbusRegistersToString(registers));
    }

    [Fact]
    public void TypeWithoutRegisterFormFails()
    {
        Assert.ThrowsAny<Exception>(() => ModbusUtils.ConvertDataToRegisters(DataTypes.@string, 1d));
        Assert.ThrowsAny<Exception>(() => ModbusUtils.ConvertRegistersToData(DataTypes.@string, new ushort[] { 1 }));
        // 70000 is above the u16 limit of 65535, and the test expects OverflowException rather
        // than a wrapped value.
        Assert.Throws<OverflowException>(() => ModbusUtils.ConvertDataToRegisters(DataTypes.u16, 70000d));
    }

    /// <summary>
    /// 2682061 s is 31 days (2678400 s) plus 3661 s, read as 01.02.1970 01:01:01 with no time-zone
    /// offset added.
    /// </summary>
    [Theory]
    [InlineData(2682061, "01.02.1970 01:01:01")]
    [InlineData(1709208000, "29.02.2024 12:00:00")]   // leap day
    [InlineData(1704067199, "31.12.2023 23:59:59")]
    public void TimestampFormatsAndParsesBack(int ts, string text)
    {
        using var _ = new GermanCulture();
        CultureInfo.CurrentCulture = new CultureInfo("en-US");   // month first: the text stays day first
        Assert.Equal(text, TimeUtils.FormatTimestamp(ts));
        Assert.Equal(ts, TimeUtils.ParseTimestamp(text));
    }

    [Fact]
    public void RtcFormatsAndParsesBack()
    {
        using var _ = new GermanCulture();
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Assert.Equal(new[] { 29, 2, 2024, 13, 5, 9 }, TimeUtils.ParseRtc("29.02.2024 13:05:09"));
        Assert.Equal("29.02.2024 13:05:09", TimeUtils.FormatRtc(new[] { 29, 2, 2024, 13, 5, 9 }));
        // Month 13 is no valid date, and FormatRtc returns an empty string instead of throwing.
        Assert.Equal("", TimeUtils.FormatRtc(new[] { 1, 13, 2024, 0, 0, 0 }));
    }
}
