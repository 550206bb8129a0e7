/*
 * Provides value ranges, type-name lookup and byte sizes for the devices' number types. It parses
 * numbers written in German style and rounds values to a target type. It also derives decimal
 * places and format strings from a scaling factor and turns text into hex.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace garnolia.Utils;

public static class DataUtils
{
    /// <summary>
    /// Lower bounds by CLR type, stored as double; there is no entry for long or double.
    /// </summary>
    private static readonly Dictionary<Type, double> minValue = new()
    {
        { typeof(byte), 0 },
        { typeof(SByte), -128 },
        { typeof(UInt16), 0 },
        { typeof(Int16), -32768 },
        { typeof(UInt32), 0 },
        { typeof(Int32), -2147483648 },
        { typeof(float), float.MinValue }
    };

    public static Dictionary<Type, double> MinValue => minValue;

    private static readonly Dictionary<Type, double> maxValue = new()
    {
        { typeof(byte), 255 },
        { typeof(SByte), 127 },
        { typeof(UInt16), 65535 },
        { typeof(Int16), 32767 },
        { typeof(UInt32), UInt32.MaxValue },
        { typeof(Int32), 2147483647 },
        { typeof(float), float.MaxValue }
    };

    public static Dictionary<Type, double> MaxValue => maxValue;

    /// <summary>
    /// Keys are compared case-sensitively, and "double" and "decimal" have no entry, so reading
    /// them through the indexer throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<String, DataTypes> dataType = new()
    {
        { "u08", DataTypes.u08 },
        { "s08", DataTypes.s08 },
        { "u16", DataTypes.u16 },
        { "s16", DataTypes.s16 },
        { "single", DataTypes.single },
        { "s32", DataTypes.s32 },
        { "u32", DataTypes.u32 },
        { "string", DataTypes.@string},
        { "timestamp", DataTypes.timestamp },
        { "ip4", DataTypes.ip4 },
        { "datetime", DataTypes.datetime },
    };

    public static Dictionary<String, DataTypes> DataType => dataType;

    /// <summary>
    /// Byte sizes per data type; string and decimal have no entry.
    /// </summary>
    private static readonly Dictionary<DataTypes, UInt16> dataSize = new()
    {
        { DataTypes.u08, 1 },
        { DataTypes.s08, 1 },
        { DataTypes.u16, 2 },
        { DataTypes.s16, 2 },
        { DataTypes.single, 4 },
        { DataTypes.@double, 8 },
        { DataTypes.s32, 4 },
        { DataTypes.u32, 4 },
        { DataTypes.timestamp, 4 },
        { DataTypes.ip4, 4 },
        { DataTypes.datetime, 12 },
    };

    public static Dictionary<DataTypes, UInt16> DataSize => dataSize;

    /// <summary>
    /// Converts double - string with de-lang CultureInfo.
    /// Switches '.' as '1000' separators into ','.
    /// Switches ',' as floating point separator into '.'.
    /// </summary>
    /// <param name="d">The string represantion to be converted {1.234,56}.</param>
    /// <returns>floating point double {1234.56}.</returns>
    public static double ToDouble(string d)
    {
        var exportCulture = new CultureInfo("de", false);
        return double.Parse(d, exportCulture);
    }

    public static float ToSingle(string d)
    {
        var exportCulture = new CultureInfo("de", false);
        return float.Parse(d, exportCulture);
    }

    /// <summary>
    /// If the datatype is a natural number ('unsigned(), truncates the transferred 'value'
    ///  and returns it as double.
    /// </summary>
    /// <param name="value">The value to be truncated.</param>
    /// <param name="type">The original datatype of the value to be transferred to device.</param>
    /// <returns>the truncated value.</returns>
    public static double AdjustType(double value, DataTypes type)
    {
        try
        {
            switch (type)
            {
                case DataTypes.u08:
                    return Convert.ToByte(value);

                case DataTypes.s08:
                    return Convert.ToSByte(value);

                case DataTypes.u16:
                    return Convert.ToUInt16(value);

                case DataTypes.s16:
                    return Convert.ToInt16(value);

                case DataTypes.u32:
                    return Convert.ToUInt32(value);

                case DataTypes.s32:
                    return Convert.ToInt32(value);

                case DataTypes.single:
                    return Convert.ToSingle(value);

                case DataTypes.@double:
                    return Convert.ToDouble(value);

                case DataTypes.timestamp:
                case DataTypes.ip4:
                    return Convert.ToUInt32(value);
            } // switch
        }
        catch
        {
            return value;
        }
        return value;
    }

    /// <summary>
    /// For integer types the result depends only on factor: 1000 gives 3, and a factor that is not
    /// a listed power of ten, such as 50, gives 0. For float types, value is printed in the current
    /// culture and the digits after ',' are counted: "1,25" gives 2, and a string without ',' gives
    /// 1.
    /// </summary>
    public static int GetDecimalPlaces(decimal value, DataTypes type, double factor)
    {
        switch (type)
        {
            case DataTypes.u08:
            case DataTypes.s08:
            case DataTypes.u16:
            case DataTypes.s16:
            case DataTypes.u32:
            case DataTypes.s32:

            case DataTypes.timestamp:
            case DataTypes.ip4:
                if (factor == 1) return 0;
                if (factor == 10) return 1;
                if (factor == 100) return 2;
                if (factor == 1_000) return 3;
                if (factor == 10_000) return 4;
                if (factor == 100_000) return 5;
                if (factor == 1_000_000) return 6;
                else return 0;

            case DataTypes.single:
            case DataTypes.@double:
            case DataTypes.@decimal:
                try
                {
                    string s = value.ToString();
                    int n = s.IndexOf(',');
                    return (n < 0 ? 1 : s.Length - n - 1);
                }
                catch
                {
                    return 0;
                }

            default:
                return 0;
        }
    }

    /// <summary>
    /// The number of decimals grows with the factor: 50 gives "F1", 100 gives "F2" and 999 gives
    /// "F2"; a factor of exactly 1 gives "G6", and any other factor below 10, including 0 or a
    /// negative one, gives "F0".
    /// </summary>
    public static string GetFormatString(double factor)
    {
        string fmt = "";
        if (factor == 1) fmt = "G6";
        else if (factor < 10) fmt = "F0";
        else if (factor < 100) fmt = "F1";
        else if (factor < 1000) fmt = "F2";
        else if (factor < 10000) fmt = "F3";
        else if (factor < 100000) fmt = "F4";
        else if (factor < 1000000) fmt = "F5";
        else if (factor < 10000000) fmt = "F6";
        else fmt = "G6";
        return fmt;
    }

    /// <summary>
    /// Each UTF-16 character becomes uppercase hex without padding: "AB\n" with separator " " gives
    /// "41 42 A"; null or empty input gives "".
    /// </summary>
    public static String StringToHex(String input, string sep)
    {
        String result = "";
        if (!String.IsNullOrEmpty(input))
        {
            String[] hexValues = new String[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                hexValues[i] = String.Format("{0:X}", Convert.ToInt32(input[i]));
            }
            result = String.Join(sep, hexValues);
        }
        return (result);
    }
}
