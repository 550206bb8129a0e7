/*
 * Drives devices over Modbus RTU with NModbus on the serial port shared with the base class.
 * Numbers, strings and the clock use holding registers. Fixed registers around 0xBF00 hold the
 * version, serial number, ID, bootloader entry, reset and factory reset. The ID is read with
 * function 0x11, sent by hand on the raw port, with a register read as fallback. Reset writes a
 * hand-built frame and reads no reply, and bootloader entry reads its answer as zero-terminated
 * text.
 */
using garnolia.IO;
using garnolia.Utils;
using NModbus;
using NModbus.Device;
using NModbus.Serial;
using NModbus.Utility;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace TordeTix.IO
{
    public class DeviceDriverModbusRtu : DeviceDriverSerial
    {
        public DeviceDriverModbusRtu(AdSerialPort port)
            : base(port)
        {
        }
        private NModbus.Device.ModbusSerialMaster modbusmaster;
        /// <summary>
        /// Built once on first use, with 500 ms timeouts and no retries, so a silent device fails a
        /// request after about half a second.
        /// </summary>
        private NModbus.Device.ModbusSerialMaster ModbusMaster
        {
            get
            {
                if (modbusmaster == null)
                {
                    NModbus.ModbusFactory modbusFactory = new NModbus.ModbusFactory();
                    modbusmaster = (NModbus.Device.ModbusSerialMaster)modbusFactory.CreateRtuMaster(Port);
                    modbusmaster.Transport.ReadTimeout = 500;
                    modbusmaster.Transport.WriteTimeout = 500;
                    modbusmaster.Transport.Retries = 0;
                }
                return modbusmaster;
            }
        }

        /// <summary>
        /// The major version is in the high byte and the minor in the low byte, so 0x0203 gives
        /// 2.3.
        /// </summary>
        public override Version ReadSlaveVersion()
        {
            ushort ver = (ushort)Read(0xBFDF, DataTypes.u16);
            return new Version(ver >> 8, ver & 0xFF);
        }

        public override uint ReadSerialNumber()
        {
            return (UInt32)Read(0xBFDD, DataTypes.u32);
        }

        /// <summary>
        /// After base.Ping succeeds, reads the OEM text, on-time and loop time. Each read that
        /// fails falls back to empty or zero on its own, and Ping still returns true.
        /// </summary>
        public override bool Ping()
        {
            if (base.Ping())
            {
                try
                {
                    // 12 characters, that is six registers; text after the first zero character is
                    // dropped.
                    Oem = ReadString(49111, 12).Split('\x00')[0];
                }
                catch
                {
                    Oem = "";
                }

                try
                {
                    OnTime = (UInt32)Read(49180, DataTypes.u32);
                }
                catch
                {
                    OnTime = 0;
                }

                try
                {
                    LoopTime = (UInt32)Read(49179, DataTypes.u32);
                }
                catch
                {
                    LoopTime = 0;
                }
                return true;
            }
            return false;
        }

        public override Double Read(UInt16 startadress, DataTypes desired_type)
        {
            UInt16 registerCount = ModbusUtils.GetNumberOfRegisters(desired_type);
            UInt16[] data = ModbusMaster.ReadHoldingRegisters(SlaveAddress, startadress, registerCount);
            return ModbusUtils.ConvertRegistersToData(desired_type, data);
        }
        public override void Write(UInt16 startadress, DataTypes desired_type, Double data)
        {
            UInt16 registerCount = ModbusUtils.GetNumberOfRegisters(desired_type);
            UInt16[] register = ModbusUtils.ConvertDataToRegisters(desired_type, data);
            ModbusMaster.WriteMultipleRegisters(SlaveAddress, startadress, register);
        }

        public override string ReadString(UInt16 startadress, UInt16 stringLen)
        {
            // Each register holds two characters, and integer division drops the last one of an
            // odd length, so 11 gives 5 registers.
            UInt16 numberOfRegisters = (UInt16)(stringLen / 2);
            return ModbusUtils.ConvertModbusRegistersToString(ModbusMaster.ReadHoldingRegisters(SlaveAddress, startadress, numberOfRegisters));
        }

        public override void WriteString(ushort startadress, ushort stringLen, string data)
        {
            UInt16 numberOfRegisters = (UInt16)(stringLen / 2);
            UInt16[] register = ModbusUtils.ConvertStringToRegisters(data, numberOfRegisters);
            ModbusMaster.WriteMultipleRegisters(SlaveAddress, startadress, register);
        }

        /// <summary>
        /// Returns six consecutive registers as ints, in register order.
        /// </summary>
        public override int[] ReadRtc(ushort startadress)
        {
            ushort[] data = ModbusMaster.ReadHoldingRegisters(SlaveAddress, startadress, 6);
            int[] res = new int[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                res[i] = data[i];
            }
            return res;
        }

        /// <summary>
        /// Each value is cut to 16 bits by the cast, and as many registers are written as datetime
        /// has elements.
        /// </summary>
        public override void WriteRtc(ushort startadress, int[] datetime)
        {
            UInt16[] datatosend = new UInt16[datetime.Length];
            for (int i = 0; i < datatosend.Length; i++)
            {
                datatosend[i] = (UInt16)datetime[i];
            }
            ModbusMaster.WriteMultipleRegisters(SlaveAddress, startadress, datatosend);
        }

        /// <summary>
        /// Sends function 0x11 as address, function and CRC. It reads address, function and byte
        /// count, then byte count + 1 more bytes. It computes the CRC over everything read so far
        /// and compares it with the next two bytes. With a count of 4, that is 3 + 5 bytes under
        /// the CRC, then 2 CRC bytes.
        /// </summary>
        private string ReadSlaveId17()
        {
            StringBuilder devinfo = new StringBuilder();
            Port.DiscardOutBuffer();
            Port.DiscardInBuffer();

            List<byte> Command = new List<byte>();
            Command.Add(SlaveAddress);
            Command.Add(0x11);
            // Calculate CRC.  
            byte[] crc = NModbus.Utility.ModbusUtility.CalculateCrc(Command.ToArray());
            // The CRC bytes are appended in the order CalculateCrc returns them, and the reply
            // check compares them in the same order.
            Command.Add(crc[0]);
            Command.Add(crc[1]);

            Port.Write(Command.ToArray(), 0, Command.Count);
            // Make sure command is on "the line"
            do { } while (Port.BytesToWrite > 0);

            List<byte> response = new List<byte>();
            response.Add(((byte)Port.ReadByte()));
            response.Add(((byte)Port.ReadByte()));
            response.Add(((byte)Port.ReadByte()));

            for (int i = 0; i < response[2] + 1; i++)
            {
                response.Add((byte)Port.ReadByte());
            }

            crc = NModbus.Utility.ModbusUtility.CalculateCrc(response.ToArray());

            response.Add((byte)Port.ReadByte());
            response.Add((byte)Port.ReadByte());

            if ((crc[0] != response[response.Count - 2])
             || (crc[1] != response[response.Count - 1]))
            {
                // ReadSlaveId catches this and falls back to the register read.
                throw new NModbus.SlaveException(System.Reflection.MethodBase.GetCurrentMethod().Name + "CRC-Error");
            }


            // Only the first byte count bytes after the header become text. Trailing or leading
            // zero, newline, tab and 0xFF characters are then trimmed.
            for (int i = 0; i < response[2]; i++)
            {
                devinfo.Append((char)response[3 + i]);
            }
            return devinfo.ToString().Trim(new char[] { '\0', '\n', '\t', 'ÿ' });
        }

        /// <summary>
        /// Opens the port if needed and tries function 0x11 first. On any failure it reads six
        /// registers at 0xBFD1 as text, and it returns empty when both fail.
        /// </summary>
        public override string ReadSlaveId()
        {
            try
            {
                if (!Port.IsOpen)
                    Port.Open();
                return ReadSlaveId17();
            }
            catch (Exception)
            {
                try
                {
                    return ModbusUtils.ConvertModbusRegistersToString(ModbusMaster.ReadHoldingRegisters(SlaveAddress, 0xBFD1, 6));
                }
                catch (Exception)
                {
                }
            }

            return "";
        }
        /// <summary>
        /// Writes 0 to register 0xBFCF as a hand-built frame, with the CRC over MessageFrame sent
        /// right after it. The answer is read as text up to a zero byte, not parsed as Modbus, and
        /// a timeout throws to the caller.
        /// </summary>
        public override string CallBootLoader()
        {
            NModbus.Data.RegisterCollection registers = new NModbus.Data.RegisterCollection(new UInt16[] { 0 });
            NModbus.Message.WriteMultipleRegistersRequest writeRegister = new NModbus.Message.WriteMultipleRegistersRequest(SlaveAddress, 0xBFCF, registers);
            // Calculate CRC.  
            byte[] crc = NModbus.Utility.ModbusUtility.CalculateCrc(writeRegister.MessageFrame);
            Port.Write(writeRegister.MessageFrame, 0, writeRegister.MessageFrame.Length);
            Port.Write(crc, 0, 2);
            // Make sure command is on "the line"
            do { } while (Port.BytesToWrite > 0);
            return Port.ReadTo("\0");
        }

        /// <summary>
        /// Same frame as CallBootLoader, but for register 0xBFCE, and no reply is read.
        /// </summary>
        public override void ResetDevice()
        {
            NModbus.Data.RegisterCollection registers = new NModbus.Data.RegisterCollection(new UInt16[] { 0 });
            NModbus.Message.WriteMultipleRegistersRequest writeRegister = new NModbus.Message.WriteMultipleRegistersRequest(SlaveAddress, 0xBFCE, registers);
            // Calculate CRC.  
            byte[] crc = NModbus.Utility.ModbusUtility.CalculateCrc(writeRegister.MessageFrame);
            Port.Write(writeRegister.MessageFrame, 0, writeRegister.MessageFrame.Length);
            Port.Write(crc, 0, 2);
        }

        /// <summary>
        /// Goes through the master; any error, including a missing reply, is passed on to the caller.
        /// </summary>
        public override void SetFactorySettings()
        {
            try
            {
                ModbusMaster.WriteMultipleRegisters(SlaveAddress, 0xBFD0, new ushort[] { 0 });
            }
            catch { throw; }
        }
    }
}
