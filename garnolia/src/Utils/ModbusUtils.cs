/*
 * Converts between Modbus register arrays and .NET values and text. ToUshort splits a value's
 * bytes into 16-bit words with the most significant word first. GetUInt32, GetSingle and GetDouble
 * join such words back together, so ConvertDataToRegisters and ConvertRegistersToData invert each
 * other for the same DataTypes value. GetNumberOfRegisters tells callers how many registers a type
 * occupies. An unknown type makes the converters throw, with a message built by
 * MessageUtils.BuildMessage.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace garnolia.Utils
{
    public static class ModbusUtils
    {
        #region Modbus Konvertierungsroutinen

        /// <summary>
        /// Each register carries two characters, high byte first, and reading stops at the first
        /// zero byte. Registers 0x4142, 0x4300, 0x4400 give "ABC", and the third register is never
        /// read. A null array gives an empty string.
        /// </summary>
        public static string ConvertModbusRegistersToString(ushort[] register)
        {
            if (register == null) return "";
            StringBuilder b = new StringBuilder();
            byte highByte, lowByte;
            foreach (ushort u in register)
            {
                highByte = (byte)(u >> 8);
                lowByte = (byte)(u & 0xff);
                if (highByte == 0) break;
                b.Append(Convert.ToChar(highByte));
                if (lowByte == 0) break;
                b.Append(Convert.ToChar(lowByte));
            }
            return b.ToString();
        }

        /// <summary>
        /// Packs the encoded bytes of data two per register, high byte first, into exactly regs
        /// registers. Text that is too long is cut off and unused registers stay zero, so "ABC"
        /// with regs 3 gives 0x4142, 0x4300, 0x0000. A null data throws at ToCharArray.
        /// </summary>
        public static ushort[] ConvertStringToRegisters(string data, ushort regs)
        {
            ushort[] register = new ushort[regs];
            byte[] chs = System.Text.Encoding.Default.GetBytes(data.ToCharArray());
            for (int i = 0; i < register.Length; i++)
            {
                int n = 2 * i;
                if (n < chs.Length)
                {
                    register[i] = chs[n];
                    register[i] <<= 8;
                    n++;
                    if (n < chs.Length) register[i] |= chs[n];
                }
            }
            return register;
        }

        /// <summary>
        /// Halves the DataUtils.DataSize entry, rounding down, but never returns less than one. A
        /// size of 4 gives 2 registers, and a size of 1 gives 1 register rather than 0.
        /// </summary>
        public static ushort GetNumberOfRegisters(DataTypes type)
        {
            ushort s = DataUtils.DataSize[type];
            s /= 2;
            if (s == 0) s = 1;
            return s;
        }

        /// <summary>
        /// register must hold at least GetNumberOfRegisters(type) entries, or an
        /// IndexOutOfRangeException is thrown. Multi-word types expect the most significant word
        /// first, as ConvertDataToRegisters produces them.
        /// </summary>
        public static double ConvertRegistersToData(DataTypes type, ushort[] register)
        {
            switch (type)
            {
                case DataTypes.u08:
                case DataTypes.@bool:
                    // Keeps only the low byte, so 0x0101 reads as 1.
                    return (byte)register[0];
                case DataTypes.s08:
                    return (sbyte)register[0];
                case DataTypes.single:
                    return GetSingle(register[0], register[1]);
                case DataTypes.@double:
                    return GetDouble(register[0], register[1], register[2], register[3]);
                case DataTypes.u16:
                    return register[0];
                case DataTypes.s16:
                    // Reinterprets the bits as signed, so 0xFFFF gives -1.
                    return (short)register[0];
                case DataTypes.u32:
                    return GetUInt32(register[0], register[1]);
                case DataTypes.s32:
                    // In the default unchecked context the cast reinterprets the bits, so words
                    // 0xFFFF, 0xFFFE give -2.
                    return (int)GetUInt32(register[0], register[1]);
                case DataTypes.timestamp:
                    return GetUInt32(register[0], register[1]);
                case DataTypes.ip4:
                    return GetUInt32(register[0], register[1]);
                default:
                    string val = "[" + String.Join<ushort>(" ", register) + "]";
                    var ex = new Exception("Unbekannter Datentyp.");
                    throw new Exception(MessageUtils.BuildMessage(MethodBase.GetCurrentMethod(), new { type, val }, ex));
            }
        }

        /// <summary>
        /// One-byte types yield a single register, and the others yield one register per two bytes
        /// from BitConverter, ordered by ToUshort. Values go through the Convert class, so 70000
        /// for u16 throws OverflowException.
        /// </summary>
        public static ushort[] ConvertDataToRegisters(DataTypes type, object data, ushort regs = 0)
        {
            Byte[] b;
            ushort[] res;
            switch (type)
            {
                case DataTypes.@bool:
                    b = BitConverter.GetBytes(Convert.ToBoolean(data));
                    // bool gives one byte, 0 or 1, stored as the whole register.
                    res = new ushort[] { b[0] };
                    break;
                case DataTypes.u08:
                    b = BitConverter.GetBytes((short)Convert.ToByte(data));
                    res = new ushort[] { b[0] };
                    break;
                case DataTypes.s08:
                    b = BitConverter.GetBytes((short)Convert.ToSByte(data));
                    res = new ushort[] { b[0] };
                    break;
                case DataTypes.single:
                    b = BitConverter.GetBytes(Convert.ToSingle(data));
                    res = ToUshort(b);
                    break;
                case DataTypes.@double:
                    b = BitConverter.GetBytes(Convert.ToDouble(data));
                    res = ToUshort(b);
                    break;
                case DataTypes.u16:
                    b = BitConverter.GetBytes(Convert.ToUInt16(data));
                    res = ToUshort(b);
                    break;
                case DataTypes.s16:
                    b = BitConverter.GetBytes(Convert.ToInt16(data));
                    res = ToUshort(b);
                    break;
                case DataTypes.u32:
                case DataTypes.timestamp:
                case DataTypes.ip4:
                    b = BitConverter.GetBytes(Convert.ToUInt32(data));
                    res = ToUshort(b);
                    break;
                case DataTypes.s32:
                    b = BitConverter.GetBytes(Convert.ToInt32(data));
                    res = ToUshort(b);
                    break;
                default:
                    var ex = new Exception("Unbekannter Datentyp.");
                    throw new Exception(MessageUtils.BuildMessage(MethodBase.GetCurrentMethod(), new { type, data, regs }, ex));
            }
            return res;
        }

        /// <summary>
        /// data is unboxed as exactly the given type, so a boxed int with typeof(short) throws
        /// InvalidCastException. The text follows the current culture.
        /// </summary>
        public static string ConvertDataToString(Type type, object data)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    return ((bool)data).ToString();
                case TypeCode.Byte:
                    return ((byte)data).ToString();
                case TypeCode.Char:
                    return ((char)data).ToString();
                case TypeCode.Single:
                    return ((float)data).ToString();
                case TypeCode.Double:
                    return ((double)data).ToString();
                case TypeCode.UInt16:
                    return ((ushort)data).ToString();
                case TypeCode.Int16:
                    return ((short)data).ToString();
                case TypeCode.UInt32:
                    return ((uint)data).ToString();
                case TypeCode.Int32:
                    return ((int)data).ToString();
                default:
                    var ex = new Exception("Unbekannter Datentyp.");
                    throw new Exception(MessageUtils.BuildMessage(MethodBase.GetCurrentMethod(), new { type, data }, ex));
            }
        }

        /// <summary>
        /// Reads the array from its end, two bytes per word. On a little-endian host the bytes of
        /// 0x12345678 (78 56 34 12) become 0x1234, 0x5678. With an odd length, the first byte is
        /// left out.
        /// </summary>
        public static ushort[] ToUshort(Byte[] bytes)
        {
            ushort[] r = new ushort[bytes.Length / 2];
            int i = bytes.Length - 1;
            for (int b = 0; b < r.Length; b++)
            {
                r[b] = bytes[i - (b * 2)];
                r[b] <<= 8;
                r[b] |= bytes[i - (b * 2 + 1)];
            }
            return r;
        }

        /// <summary>
        /// Puts the low word's bytes before the high word's, the reverse of ToUshort, so registers
        /// 0x3F80, 0x0000 give 1.0f.
        /// </summary>
        public static float GetSingle(ushort highOrderValue, ushort lowOrderValue)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(lowOrderValue)
                .Concat(BitConverter.GetBytes(highOrderValue)).ToArray(), 0);
        }

        /// <summary>
        /// word3 is the first and most significant register. Its bytes go last, so BitConverter treats
        /// them as the top of the value.
        /// </summary>
        public static double GetDouble(ushort word3, ushort word2, ushort word1, ushort word0)
        {
            return BitConverter.ToDouble(BitConverter.GetBytes(word0)
                .Concat(BitConverter.GetBytes(word1))
                .Concat(BitConverter.GetBytes(word2))
                .Concat(BitConverter.GetBytes(word3)).ToArray(), 0);
        }

        /// <summary>
        /// Words 0x1234, 0x5678 give 0x12345678.
        /// </summary>
        public static uint GetUInt32(ushort highOrderValue, ushort lowOrderValue)
        {
            return BitConverter.ToUInt32(BitConverter.GetBytes(lowOrderValue).Concat(BitConverter.GetBytes(highOrderValue)).ToArray(), 0);
        }
        #endregion

    }
}
