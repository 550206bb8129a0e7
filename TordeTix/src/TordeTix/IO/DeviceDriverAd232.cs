/*
 * Drives devices over a single-letter command protocol on the serial port. Numbers and strings are
 * read and written one EEPROM byte at a time: 'c' reads and 'L' writes, each followed by a
 * big-endian address. The bytes are then converted with BitConverter. The clock, the identity,
 * bootloader entry, reset and factory reset each use their own command letter. The base class
 * supplies Port, WriteRaw and ReadRaw.
 */
using garnolia.IO;
using garnolia.Utils;
using Serilog;
using System;
using System.IO.Ports;
using System.Text;

namespace TordeTix.IO
{
    public class DeviceDriverAd232 : DeviceDriverSerial
    {
        public DeviceDriverAd232(AdSerialPort port)
                        : base(port)
        {
        }

        /// <summary>
        /// Reads as many bytes as DataSize gives for the type, starting at startadress, and
        /// converts them. Any exception is replaced by a new one that keeps only the message.
        /// </summary>
        public override double Read(ushort startadress, DataTypes desired_type)
        {
            try
            {
                ushort size = DataUtils.DataSize[desired_type];
                byte[] registers = ReadEEPROM(startadress, size);
                return ConvertArrayToData(desired_type, registers);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public override void Write(ushort startadress, DataTypes desired_type, double data)
        {
            try
            {
                ushort size = DataUtils.DataSize[desired_type];
                byte[] registers = ConvertDataToArray(desired_type, data);
                WriteEEPROM(registers, startadress, size);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Stops at the first zero byte, and each byte becomes the char with the same code.
        /// </summary>
        private static string ByteArrayToString(byte[] ba)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < ba.Length; i++)
            {
                if (ba[i] != 0)
                    text.Append(Convert.ToChar(ba[i]));
                else
                    return text.ToString();
            }
            return text.ToString();
        }
        /// <summary>
        /// A failure is logged and returns "N/A" instead of throwing.
        /// </summary>
        public override string ReadString(UInt16 startadress, UInt16 stringLen)
        {
            try
            {
                return ByteArrayToString(ReadEEPROM(startadress, stringLen));
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "ReadString()");
                return "N/A";
            }
        }

        /// <summary>
        /// Returns exactly minlen bytes: shorter strings are zero-filled and longer ones are cut
        /// off. Convert.ToByte throws for characters above 255.
        /// </summary>
        private static byte[] StringToByteArray(string s, int minlen)
        {
            char[] chars = s.ToCharArray();
            byte[] ret = new byte[minlen];
            for (int i = 0; i < s.Length; i++)
            {
                if (i < minlen)
                {
                    ret[i] = Convert.ToByte(chars[i]);
                }
            }
            return ret;
        }


        /// <summary>
        /// Always writes stringLen bytes, so a short string ends in zeros, where ReadString stops.
        /// </summary>
        public override void WriteString(ushort startadress, ushort stringLen, string data)
        {
            byte[] register = StringToByteArray(data, stringLen);
            WriteEEPROM(register, startadress, stringLen);
        }

        /// <summary>
        /// Sends '7' with six zero bytes and reads seven reply bytes in the order hour, minute,
        /// second, day, month, year low and year high. It returns day, month, year, hour, minute
        /// and second, and startadress is not used.
        /// </summary>
        public override int[] ReadRtc(ushort startadress)
        {
            byte[] cmd = new byte[] { ((byte)'7'), 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            int[] ret = new int[6];
            Port.DiscardInBuffer();
            Port.DiscardOutBuffer();
            WriteRaw(cmd);
            cmd = ReadRaw(7);
            ret[0] = cmd[3]; // day
            // The device's month is incremented by one, so a 0 from the device becomes 1.
            ret[1] = cmd[4]+1; // month+1
            // Little-endian year; for example, a high byte of 0x07 and a low byte of 0xD0 give
            // 0x07D0, which is 2000.
            ret[2] = (cmd[6] << 8) + cmd[5];    // year
            ret[3] = cmd[0];    // hour
            ret[4] = cmd[1];    // min
            ret[5] = cmd[2];    // sec

            return ret;
        }
        /// <summary>
        /// Expects data in ReadRtc order (day, month, year, hour, minute, second). It sends hour,
        /// minute and second, then day and month, then the year minus 2000 as one byte, so 2025
        /// becomes 25. No reply is read.
        /// </summary>
        public override void WriteRtc(ushort startadress, int[] data)
        {
            byte[] cmd = new byte[] { ((byte)'7'), (byte)data[3], (byte)data[4], (byte)data[5], (byte)data[0], (byte)data[1], (byte)(data[2] - 2000) };
            Port?.DiscardInBuffer();
            Port?.DiscardOutBuffer();
            WriteRaw(cmd);
        }

        /// <summary>
        /// Sends 'I' and returns the text up to a zero byte. Any error, including a read timeout,
        /// is logged and gives an empty string.
        /// </summary>
        public override string ReadSlaveId()
        {
            try
            {
                Port.DiscardInBuffer();
                Port.DiscardOutBuffer();
                Port.Write(new byte[] { ((byte)'I') }, 0, 1);

                // Make sure command is on "the line"
                do { } while (Port.BytesToWrite > 0);

                return Port.ReadTo("\0");
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "ReadSlaveId()");
            }
            return "";
        }

        /// <summary>
        /// Sends 'R' and a zero byte, discards the zero-terminated answer, then sends 'I' and
        /// returns its zero-terminated answer. Exceptions reach the caller.
        /// </summary>
        public override string CallBootLoader()
        {
            Port.Write(new byte[] { ((byte)'R'), 0 }, 0, 2);
            string answer = Port.ReadTo("\0");
            Port.Write("I");
            return Port.ReadTo("\0");
        }
        /// <summary>
        /// Sends three bytes and reads no reply.
        /// </summary>
        public override void ResetDevice()
        {
            Port.Write(new byte[] { ((byte)'a'), (byte)0, (byte)0 }, 0, 3);
        }
        /// <summary>
        /// Reads two answer bytes and discards them; any error, including a timeout, is passed on to the caller.
        /// </summary>
        public override void SetFactorySettings()
        {
            try
            {
                Port.Write(new byte[] { ((byte)'A'), (byte)0, (byte)0 }, 0, 3);
                byte[] answ = new byte[] { (byte)Port.ReadByte(), 0 };
                answ[1] = (byte)Port.ReadByte();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public override Version ReadSlaveVersion()
        {
            return null;
        }

        public override uint ReadSerialNumber()
        {
            return 0;
        }



        /// <summary>
        /// Needs one round trip per byte. Each 'c' frame carries the address high byte, then the
        /// low byte, and returns one byte; address 0x0102 sends 'c', 0x01, 0x02. Reading N bytes
        /// takes N commands.
        /// </summary>
        private byte[] ReadEEPROM(ushort adr, uint size)
        {
            System.Collections.Generic.List<byte> b = new System.Collections.Generic.List<byte>();

            // Eingangspuffer leeren
            Port.DiscardInBuffer();
            Port.DiscardOutBuffer();

            for (int i = 0; i < size; i++)
            {
                // Befehl senden
                byte[] command = new byte[] { ((byte)'c'), (byte)(adr >> 8), (byte)adr };
                // Byte abholen
                Port.Write(command, 0, 3);

                // Make sure command is on "the line"
                do { } while (Port.BytesToWrite > 0);
                b.Add((byte)Port.ReadByte());
                // Being a ushort, the address wraps from 0xFFFF to 0.
                adr++;
            }
            return b.ToArray();
        }

        /// <summary>
        /// Sends 'L', the address high byte, the low byte and the value for each byte, then reads
        /// and discards one answer byte before the next command. val needs at least size elements.
        /// </summary>
        private void WriteEEPROM(byte[] val, uint adr, uint size)
        {
            // Eingangspuffer leeren
            Port.DiscardInBuffer();
            Port.DiscardOutBuffer();

            for (int i = 0; i < size; i++)
            {
                // Befehl senden
                byte[] command = new byte[] { ((byte)'L'), (byte)(adr >> 8), (byte)adr, val[i] };

                Port.Write(command, 0, 4);

                // Make sure command is on "the line"
                do { } while (Port.BytesToWrite > 0);
                Port.ReadByte();
                adr++;
            }
        }

        /// <summary>
        /// BitConverter uses the machine's byte order, which is little-endian on Windows, so the
        /// byte at the lowest address is the low byte.
        /// </summary>
        private double ConvertArrayToData(DataTypes type, byte[] register)
        {
            switch (type)
            {
                case DataTypes.u08:
                    return register[0];

                case DataTypes.u16:
                    return BitConverter.ToUInt16(register, 0);

                case DataTypes.s16:
                    return BitConverter.ToInt16(register, 0);

                case DataTypes.u32:
                    return BitConverter.ToUInt32(register, 0);

                case DataTypes.s32:
                    return BitConverter.ToInt32(register, 0);

                default:
                    throw new Exception("Unbekannter Datentyp.");
            }
        }

        /// <summary>
        /// The UINT8 cast truncates the fraction (3.7 becomes 3), while Convert rounds (3.7 becomes
        /// 4, and 2.5 becomes 2). Convert throws OverflowException for values outside the type's
        /// range, such as 70000 for UINT16.
        /// </summary>
        private byte[] ConvertDataToArray(DataTypes type, double data)
        {
            switch (type)
            {
                case DataTypes.u08:
                    return new byte[] { (byte)data };

                case DataTypes.u16:
                    return BitConverter.GetBytes(Convert.ToUInt16(data));

                case DataTypes.s16:
                    return BitConverter.GetBytes(Convert.ToInt16(data));
                case DataTypes.u32:
                    return BitConverter.GetBytes(Convert.ToUInt32(data));

                case DataTypes.s32:
                    return BitConverter.GetBytes(Convert.ToInt32(data));

                default:
                    throw new Exception("Unbekannter Datentyp.");
            }
        }
    }
}
