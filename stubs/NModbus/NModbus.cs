// Replacement for the NModbus package, which the package registry does not serve: only the members
// TordeTix calls, as a real Modbus master over TCP (MBAP) and RTU (CRC-16) on a serial port.
using System.IO.Ports;
using System.Net.Sockets;
using NModbus.Data;
using NModbus.Device;
using NModbus.Message;
using NModbus.Serial;
using NModbus.Utility;

namespace NModbus
{
    public interface IModbusMaster : IDisposable
    {
        ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value);
        void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data);
        void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value);
    }

    public class ModbusFactory
    {
        public IModbusMaster CreateMaster(TcpClient client) => new ModbusIpMaster(client);

        public IModbusMaster CreateRtuMaster(SerialPort port) => new ModbusSerialMaster(new ModbusRtuTransport(port));
    }

    /// <summary>
    /// The slave answered with an exception response (function code | 0x80).
    /// </summary>
    public class SlaveException : Exception
    {
        public SlaveException(string message) : base(message) { }

        public SlaveException(byte functionCode, byte slaveExceptionCode)
            : base($"Modbus exception response: function code {functionCode:X2}, exception code {slaveExceptionCode}")
        {
            FunctionCode = functionCode;
            SlaveExceptionCode = slaveExceptionCode;
        }

        public byte FunctionCode { get; }
        public byte SlaveExceptionCode { get; }
    }

    /// <summary>
    /// A request that cannot be framed, such as a quantity outside the protocol's limits.
    /// </summary>
    public class InvalidModbusRequestException : Exception
    {
        public InvalidModbusRequestException(byte exceptionCode)
            : base($"Invalid Modbus request, exception code {exceptionCode}")
        {
            ExceptionCode = exceptionCode;
        }

        public byte ExceptionCode { get; }
    }
}

namespace NModbus.Device
{
    /// <summary>
    /// Builds the request PDUs and checks the response PDUs; the transport adds and checks the framing.
    /// </summary>
    public abstract class ModbusMaster : IModbusMaster
    {
        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] response = Execute(slaveAddress, Request(3, startAddress, numberOfPoints, 125), 2 * numberOfPoints);
            ushort[] registers = new ushort[numberOfPoints];
            for (int i = 0; i < registers.Length; i++)
            {
                registers[i] = (ushort)(response[2 + 2 * i] << 8 | response[3 + 2 * i]);
            }
            return registers;
        }

        public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] response = Execute(slaveAddress, Request(1, startAddress, numberOfPoints, 2000), (numberOfPoints + 7) / 8);
            bool[] coils = new bool[numberOfPoints];
            for (int i = 0; i < coils.Length; i++)
            {
                coils[i] = (response[2 + i / 8] >> (i % 8) & 1) == 1;
            }
            return coils;
        }

        public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value)
        {
            Execute(slaveAddress, Request(6, registerAddress, value), -1);
        }

        public void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value)
        {
            Execute(slaveAddress, Request(5, coilAddress, value ? 0xFF00 : 0), -1);
        }

        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            Execute(slaveAddress, WriteMultipleRegistersRequest.Pdu(startAddress, data), -1);
        }

        public abstract void Dispose();

        /// <summary>
        /// Sends one request PDU and returns the response PDU from the transport.
        /// </summary>
        internal abstract byte[] Transfer(byte slaveAddress, byte[] request, int responseLength);

        /// <summary>
        /// Function code, address and value, or quantity, which must then lie in 1..maxQuantity.
        /// </summary>
        internal static byte[] Request(byte functionCode, ushort address, int value, int maxQuantity = 0)
        {
            if (maxQuantity > 0 && (value < 1 || value > maxQuantity))
            {
                throw new InvalidModbusRequestException(3);
            }
            return new byte[] { functionCode, (byte)(address >> 8), (byte)address, (byte)(value >> 8), (byte)value };
        }

        /// <summary>
        /// dataBytes is the byte count of a read response; -1 for a write, whose response repeats
        /// the first five request bytes.
        /// </summary>
        private byte[] Execute(byte slaveAddress, byte[] request, int dataBytes)
        {
            int responseLength = dataBytes < 0 ? 5 : 2 + dataBytes;
            byte[] response = Transfer(slaveAddress, request, responseLength);
            if (response.Length == 2 && response[0] == (request[0] | 0x80))
            {
                throw new SlaveException(response[0], response[1]);
            }
            if (response.Length != responseLength || response[0] != request[0]
                || (dataBytes < 0 ? !response.SequenceEqual(request.Take(5)) : response[1] != dataBytes))
            {
                throw new IOException($"Unexpected Modbus response to function code {request[0]}.");
            }
            return response;
        }

        internal static void ReadFully(Func<byte[], int, int, int> read, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = read(buffer, offset, count);
                if (n <= 0)
                {
                    throw new IOException("Connection closed while reading the Modbus response.");
                }
                offset += n;
                count -= n;
            }
        }
    }

    /// <summary>
    /// Modbus TCP: MBAP header with transaction id, protocol 0, length and unit id (the slave address).
    /// </summary>
    public class ModbusIpMaster : ModbusMaster
    {
        private readonly TcpClient client;
        private ushort transactionId;

        public ModbusIpMaster(TcpClient client)
        {
            this.client = client;
        }

        internal override byte[] Transfer(byte slaveAddress, byte[] request, int responseLength)
        {
            NetworkStream stream = client.GetStream();
            ushort id = ++transactionId;
            byte[] frame = new byte[7 + request.Length];
            frame[0] = (byte)(id >> 8);
            frame[1] = (byte)id;
            frame[4] = (byte)((request.Length + 1) >> 8);
            frame[5] = (byte)(request.Length + 1);
            frame[6] = slaveAddress;
            request.CopyTo(frame, 7);
            stream.Write(frame, 0, frame.Length);

            // Answers to earlier requests (other transaction ids) are read and dropped.
            while (true)
            {
                byte[] header = new byte[7];
                ReadFully(stream.Read, header, 0, 7);
                int length = header[4] << 8 | header[5];
                if (header[2] != 0 || header[3] != 0 || length < 2)
                {
                    throw new IOException("Invalid MBAP header in Modbus response.");
                }
                byte[] response = new byte[length - 1];
                ReadFully(stream.Read, response, 0, response.Length);
                if ((header[0] << 8 | header[1]) == id)
                {
                    return response;
                }
            }
        }

        public override void Dispose()
        {
            client.Close();
        }
    }

    /// <summary>
    /// Modbus RTU over the serial port of its Transport.
    /// </summary>
    public class ModbusSerialMaster : ModbusMaster
    {
        public ModbusSerialMaster(ModbusRtuTransport transport)
        {
            Transport = transport;
        }

        public ModbusRtuTransport Transport { get; }

        internal override byte[] Transfer(byte slaveAddress, byte[] request, int responseLength)
        {
            return Transport.Transfer(slaveAddress, request, responseLength);
        }

        public override void Dispose()
        {
            Transport.Port.Close();
        }
    }
}

namespace NModbus.Serial
{
    /// <summary>
    /// RTU framing: slave address, PDU, CRC-16 low byte first. The timeouts are the port's own.
    /// </summary>
    public class ModbusRtuTransport
    {
        public ModbusRtuTransport(SerialPort port)
        {
            Port = port;
        }

        internal SerialPort Port { get; }

        public int ReadTimeout
        {
            get => Port.ReadTimeout;
            set => Port.ReadTimeout = value;
        }

        public int WriteTimeout
        {
            get => Port.WriteTimeout;
            set => Port.WriteTimeout = value;
        }

        /// <summary>
        /// How often a request is sent again after a timeout or a broken response.
        /// </summary>
        public int Retries { get; set; } = 3;

        internal byte[] Transfer(byte slaveAddress, byte[] request, int responseLength)
        {
            byte[] frame = new byte[request.Length + 3];
            frame[0] = slaveAddress;
            request.CopyTo(frame, 1);
            ModbusUtility.CalculateCrc(frame.Take(frame.Length - 2).ToArray()).CopyTo(frame, frame.Length - 2);

            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    Port.DiscardInBuffer();
                    Port.Write(frame, 0, frame.Length);
                    // Address and function code tell whether a full response or an exception
                    // response (one more byte) follows.
                    byte[] response = new byte[3 + responseLength];
                    ModbusMaster.ReadFully(Port.Read, response, 0, 2);
                    if ((response[1] & 0x80) != 0)
                    {
                        Array.Resize(ref response, 5);
                    }
                    ModbusMaster.ReadFully(Port.Read, response, 2, response.Length - 2);
                    byte[] crc = ModbusUtility.CalculateCrc(response.Take(response.Length - 2).ToArray());
                    if (crc[0] != response[response.Length - 2] || crc[1] != response[response.Length - 1])
                    {
                        throw new IOException("CRC error in Modbus RTU response.");
                    }
                    if (response[0] != slaveAddress)
                    {
                        throw new IOException($"Modbus RTU response from slave {response[0]}, expected {slaveAddress}.");
                    }
                    return response.Skip(1).Take(response.Length - 3).ToArray();
                }
                catch (Exception ex) when ((ex is IOException || ex is TimeoutException) && attempt < Retries)
                {
                }
            }
        }
    }
}

namespace NModbus.Utility
{
    public static class ModbusUtility
    {
        /// <summary>
        /// CRC-16/Modbus (polynomial 0xA001 reflected, start 0xFFFF); low byte first.
        /// </summary>
        public static byte[] CalculateCrc(byte[] data)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (ushort)((crc & 1) != 0 ? crc >> 1 ^ 0xA001 : crc >> 1);
                }
            }
            return new byte[] { (byte)crc, (byte)(crc >> 8) };
        }
    }
}

namespace NModbus.Data
{
    public class RegisterCollection : System.Collections.ObjectModel.Collection<ushort>
    {
        public RegisterCollection(ushort[] registers) : base(registers.ToList()) { }
    }
}

namespace NModbus.Message
{
    public class WriteMultipleRegistersRequest
    {
        public WriteMultipleRegistersRequest(byte slaveAddress, ushort startAddress, RegisterCollection data)
        {
            MessageFrame = new[] { slaveAddress }.Concat(Pdu(startAddress, data.ToArray())).ToArray();
        }

        /// <summary>
        /// Slave address and PDU, without CRC.
        /// </summary>
        public byte[] MessageFrame { get; }

        /// <summary>
        /// Function 16: address, quantity (1..123), byte count, registers high byte first.
        /// </summary>
        internal static byte[] Pdu(ushort startAddress, ushort[] data)
        {
            byte[] pdu = ModbusMaster.Request(16, startAddress, data.Length, 123)
                .Concat(new[] { (byte)(2 * data.Length) }).ToArray();
            return pdu.Concat(data.SelectMany(r => new[] { (byte)(r >> 8), (byte)r })).ToArray();
        }
    }
}
