/*
 * Talks Modbus TCP to one device and opens a fresh TCP connection for every single request. Each
 * Read, Write, ReadString and WriteString binds a client to the local endpoint, connects to the
 * remote endpoint, builds a master from the shared factory, sends one holding-register request and
 * disposes the client on return. Open therefore does nothing, and Close only clears
 * ConnectionInfo. Ping builds on these calls: it reads firmware ID, version, serial number, OEM
 * text and two counters in turn, and stores them in the base class state that GetVerbose and
 * ToString report. Failures differ by call: Read throws, Write logs and rethrows, and ReadString
 * wraps and rethrows.
 */
using TordeTix.Utils;
using garnolia.Net;
using garnolia.Utils;
using Serilog;
using System.Net.Sockets;


namespace TordeTix.IO
{
    /// <summary>
    /// A class that implements the IDeviceDriver interface for TCP/IP communication using Modbus.
    /// </summary>
    public class _DeviceDriverModbusTcp : BaseDeviceDriver, garnolia.Interfaces.IDeviceDriverTcp
    {
        #region Fields
        /// <summary>
        /// One factory lives as long as the driver. Each request asks it for a new master around
        /// that request's own client, so no master outlives its connection.
        /// </summary>
        private readonly NModbus.ModbusFactory factory;
        #endregion Fields


        #region Constructors

        /// <summary>
        /// Constructs a new instance of DeviceDriverModbusTcp using the specified endpoint.
        /// </summary>
        public _DeviceDriverModbusTcp(EndPointInfo endpoint, int port)
        {
            // The endpoint may be null. Every request method checks it before use, and GetVerbose
            // copes with it through null-conditional access.
            EndPointInfo = endpoint;
            if (EndPointInfo?.RemoteEndPoint != null)
            {
                // The port argument replaces whatever port the endpoint carried. When
                // RemoteEndPoint is null nothing is set, and later requests fail their endpoint
                // check.
                EndPointInfo.RemoteEndPoint.Port = port;
            }
            factory = new NModbus.ModbusFactory();
            // Built here before any identity has been read, so the FW-ID, version and serial
            // fields stay empty until Ping refreshes the text.
            ConnectionInfo = GetVerbose();
        }
        #endregion Constructors


        #region Properties
        /// <summary>
        /// Gets or sets the endpoint.
        /// </summary>
        /// <value>The endpoint.</value>
        public garnolia.Net.EndPointInfo EndPointInfo { get; set; }
        #endregion Properties


        #region Methods

        /// <summary>
        /// Reads the slave software version. 
        /// Reads as an unsigned short and converted to a Version. (upper Byte= Version, lower Byte=Revision)
        /// </summary>
        public override Version ReadSlaveVersion()
        {
            // Read returns a double. Casting back to ushort keeps all 16 bits, because a 16-bit
            // value fits a double exactly.
            var val = (ushort)Read(49119, DataTypes.u16);
            // The high byte is the major part and the low byte the minor part, so a raw value of
            // 0x0203 (515) becomes version 2.3.
            return new Version(val >> 8, val & 0xFF);
        }

        /// <summary>
        /// Reads the slave serial number. 
        /// Reads as an unsigned int
        /// </summary>
        public override uint ReadSerialNumber()
        {
            // Takes the same path as any Read: ModbusUtils decides the register count for
            // Unsigned32 and combines the registers, then the double is cast back to uint.
            return (uint)Read(49117, DataTypes.u32);
        }

        /// <summary>
        /// Opens the device driver
        /// </summary>
        public override void Open()
        {
        }

        /// <summary>
        /// Closes the device driver
        /// </summary>
        public override void Close()
        {
            // Nothing stays connected between requests, so closing only blanks the description
            // text.
            ConnectionInfo = "";
        }

        /// <summary>
        /// Reads the current value of the device identified by startaddress and datatype
        /// </summary>
        /// <param name="startadress">The Modbus address to read from</param>
        /// <param name="desired_type">the type of the return value</param>
        /// <returns>the current value of the device</returns>
        public override double Read(ushort startadress, DataTypes desired_type)
        {
            // Both endpoints are required because the client below is bound to the local endpoint.
            // Here a missing one throws, while Write, ReadString and WriteString return quietly
            // instead.
            if (EndPointInfo?.LocalEndPoint == null || EndPointInfo?.RemoteEndPoint == null)
            {
                throw new Exception("EndPointInfo.RemoteEndPoint ist null.");
            }
            using TcpClient client = new TcpClient(EndPointInfo.LocalEndPoint);
            // Connect blocks with the socket's default connect behaviour. The using declaration
            // releases the client and its connection when the method returns, whether by result or
            // by exception.
            client.Connect(EndPointInfo.RemoteEndPoint);
            // The register count follows the requested type, so the same start address can be read
            // as different widths.
            ushort numRegisters = ModbusUtils.GetNumberOfRegisters(desired_type);
            var master = factory.CreateMaster(client);
            // Only holding registers are read, and the unit addressed is the base class
            // SlaveAddress.
            ushort[] registers = master.ReadHoldingRegisters(SlaveAddress, startadress, numRegisters);
            // The raw registers are turned into the requested type and widened to double, the
            // common return type for every data type.
            return ModbusUtils.ConvertRegistersToData(desired_type, registers);
        }

        /// <summary>
        /// Writes a new parameter data into the device
        /// </summary>
        /// <param name="startadress">The Modbus address to write to</param>
        /// <param name="desired_type">the destination type of the new parameter data</param>
        /// <param name="data">the data </param>
        public override void Write(ushort startadress, DataTypes desired_type, double data)
        {
            // With no endpoint the write is skipped silently, so callers such as ResetDevice get
            // no sign that nothing was sent.
            if (EndPointInfo?.LocalEndPoint == null || EndPointInfo?.RemoteEndPoint == null)
            {
                return;
            }
            // Every failure, from connect to the Modbus reply, ends in the catch below and is
            // logged, then rethrown to the caller.
            try
            {
                using TcpClient client = new TcpClient(EndPointInfo.LocalEndPoint);
                client.Connect(EndPointInfo.RemoteEndPoint);

                ushort numRegisters = ModbusUtils.GetNumberOfRegisters(desired_type);
                // The value is encoded into as many registers as desired_type needs, and all of
                // them go out in one write request.
                ushort[] registers = ModbusUtils.ConvertDataToRegisters(desired_type, data);
                var master = factory.CreateMaster(client);
                master.WriteMultipleRegisters(SlaveAddress, startadress, registers);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "DeviceDriverModbusTcp.Write");
                throw;
            }
        }

        /// <summary>
        /// Reads a string from the device at the specified start address.
        /// </summary>
        /// <param name="startadress">The start address.</param>
        /// <param name="stringLen">Length of the string.</param>
        public override string ReadString(ushort startadress, ushort stringLen)
        {
            if (EndPointInfo?.LocalEndPoint == null || EndPointInfo?.RemoteEndPoint == null)
            {
                return "";
            }
            try
            {
                using TcpClient client = new TcpClient(EndPointInfo.LocalEndPoint);
                client.Connect(EndPointInfo.RemoteEndPoint);
                // Two characters are packed per register, using integer division. For example, 12
                // characters give 6 registers, and 13 characters also give 6, so the last
                // character is never read.
                ushort registerDataLen = (ushort)(stringLen / 2);
                var master = factory.CreateMaster(client);
                ushort[] registers = master.ReadHoldingRegisters(SlaveAddress, startadress, registerDataLen);
                // ModbusUtils turns the register words into text. Callers such as Ping trim or cut
                // the result themselves.
                return ModbusUtils.ConvertModbusRegistersToString(registers);
            }
            catch (SocketException ex)
            {
                // Socket errors and all other errors are wrapped the same way. The new Exception's
                // message is built from this method and the start address, and BuildMessage
                // receives the original exception to produce that text.
                throw new Exception(MessageUtils.BuildMessage(System.Reflection.MethodBase.GetCurrentMethod(),
                    new
                    {
                        startadress
                    }, ex));
            }
            catch (Exception ex)
            {
                throw new Exception(MessageUtils.BuildMessage(System.Reflection.MethodBase.GetCurrentMethod(),
                    new
                    {
                        startadress
                    }, ex));
            }
        }

        /// <summary>
        /// Writes a string to the device at the specified start address.
        /// </summary>
        /// <param name="startadress">The start address.</param>
        /// <param name="stringLen">Length of the string.</param>
        /// <param name="data"></param>
        public override void WriteString(ushort startadress, ushort stringLen, string data)
        {
            // This method has no try block, so connect and Modbus errors reach the caller
            // unchanged.
            if (EndPointInfo?.LocalEndPoint == null || EndPointInfo?.RemoteEndPoint == null)
            {
                return;
            }
            using TcpClient client = new TcpClient(EndPointInfo.LocalEndPoint);
            client.Connect(EndPointInfo.RemoteEndPoint);
            // Uses the same halving as ReadString, and ConvertStringToRegisters is told how many
            // registers to fill.
            ushort registerDataLen = (ushort)(stringLen / 2);
            ushort[] registers = ModbusUtils.ConvertStringToRegisters(data, registerDataLen);
            var master = factory.CreateMaster(client);
            master.WriteMultipleRegisters(SlaveAddress, startadress, registers);
        }

        /// <summary>
        /// Reads a raw tag.
        /// Direct access to device via serial interface
        /// To use this it is necessary to know the device protocol!
        /// </summary>
        /// <param name="count"></param>
        /// <exception cref="NotImplementedException"></exception>
        public override byte[] ReadRaw(int count)
        {
            // The raw, clock and bootloader calls in this driver always throw
            // NotImplementedException, so callers must not route those operations here.
            throw new NotImplementedException(@"'ModbusTcpDeviceDriver.ReadRaw(int count)' ist nicht implementiert.");
        }

        /// <summary>
        /// Writes a raw Tag.
        /// Direct access to device via serial interface
        /// To use this it is necessary to know the device protocol!
        /// </summary>
        /// <param name="bytes"></param>
        /// <exception cref="NotImplementedException"></exception>
        public override void WriteRaw(byte[] bytes)
        {
            throw new NotImplementedException(@"'ModbusTcpDeviceDriver.WriteRaw(byte[] bytes)' ist nicht implementiert.");
        }


        /// <summary>
        /// Reads the current RealTimeClockDate rtc = {year, month, day, hour, min, sec, msec}
        /// </summary>
        /// <param name="startadress">The Modbus address to read from</param>
        public override int[] ReadRtc(ushort startadress)
        {
            throw new NotImplementedException(@"ModbusTcpDeviceDriver.ReadRtc() nicht implementiert.");
        }

        /// <summary>
        /// Writes a RealTimeClockDate rtc = {year, month, day,hour, min, sec, msec}
        /// </summary>
        /// <param name="startadress">The Modbus address to write to</param>
        /// <param name="datetime">the new value</param>
        public override void WriteRtc(ushort startadress, int[] datetime)
        {
            throw new NotImplementedException(@"ModbusTcpDeviceDriver.WriteRtc() nicht implementiert.");
        }

        /// <summary>
        /// Reads the Firmware type string
        /// </summary>
        public override string ReadSlaveId()
        {
            // Twelve characters become 6 registers through ReadString. When an endpoint is missing
            // the result is "", which Ping treats as no device.
            return ReadString(49105, 12);
        }

        /// <summary>
        /// Tells the device to run its bootloader
        /// </summary>
        public override string CallBootLoader()
        {
            throw new NotImplementedException("CallBootLoader()");
        }

        /// <summary>
        /// Resets the device
        /// </summary>
        public override void ResetDevice()
        {
            // Both device commands are a zero written to a single 16-bit register. Because they go
            // through Write, a failed command is logged and thrown to the caller.
            Write(49102, DataTypes.u16, 0);
        }

        /// <summary>
        /// Resets the device to factory settings
        /// </summary>
        public override void SetFactorySettings()
        {
            Write(49104, DataTypes.u16, 0);
        }

        /// <summary>
        /// String representation of this instance.
        /// </summary>
        public override string ToString()
        {
            // Tolerates a missing EndPointInfo or RemoteEndPoint like GetVerbose, printing empty
            // fields.
            return $"IP={EndPointInfo?.RemoteEndPoint?.Address}:{EndPointInfo?.RemoteEndPoint?.Port}, FWID='{SlaveId}'";
        }

        /// <summary>
        /// Pings the device. Reads the slave id and sets the property SlaveID.
        /// </summary>
        /// <returns></returns>
        public override bool Ping()
        {
            bool exists = false;
            // Ping itself checks only the remote address. A missing local endpoint makes
            // ReadSlaveId return "", so Ping then reports false.
            if (EndPointInfo?.RemoteEndPoint?.Address != null)
            {
                // Identity is cleared first, so a failed ping leaves no stale values from a device
                // found earlier.
                SlaveId = "";
                Version = null;
                SerialNumber = 0;
                // MaxValue remains as the marker for no answer when the first read fails or
                // returns "".
                ResponseTime = TimeSpan.MaxValue;
                DateTime dt = DateTime.Now;
                try
                {
                    string slaveId = ReadSlaveId();
                    if (slaveId != "")
                    {

                        // Times only the first request, including its TCP connect, since each read
                        // opens its own connection. The reads that follow are not timed.
                        ResponseTime = (DateTime.Now - dt);
                        SlaveId = slaveId.Trim();
                        Version = ReadSlaveVersion();
                        SerialNumber = ReadSerialNumber();
                        Oem = ReadString(49111, 12);
                        // Keeps only the text before the first NUL character, so padding after it
                        // is dropped.
                        Oem = Oem.Split('\0')[0];
                        try
                        {
                            // The counter reads are optional. Their failures are swallowed so that
                            // a device without these registers still counts as found.
                            OnTime = (uint)Read(49180, DataTypes.u32);
                        }
                        catch { }

                        try
                        {
                            LoopTime = (uint)Read(49179, DataTypes.u32);
                        }
                        catch { }
                    }
                }
                catch (Exception ex)
                {
                    // If a read fails after SlaveId was set, exists still comes out true because
                    // only SlaveId decides the result. Version, serial number or OEM may then be
                    // left partial.
                    Log.Warning(ex, "Ping()");
                }
                exists = SlaveId != "";
            }
            // Refreshed in both outcomes, so the description shows either the values just read or
            // the cleared ones.
            ConnectionInfo = GetVerbose();
            return exists;
        }


        /// <summary>
        /// Tests the connection.
        /// </summary>
        /// <returns>true if the instance is connected</returns>
        public override bool TestConnection()
        {
            try
            {
                if (EndPointInfo?.LocalEndPoint == null || EndPointInfo?.RemoteEndPoint == null)
                {
                    return false;
                }
                using TcpClient client = new TcpClient(EndPointInfo.LocalEndPoint);
                // Sets 100 ms send and receive timeouts for this probe. The connect below is a
                // plain blocking call.
                client.SendTimeout = 100;
                client.ReceiveTimeout = 100;
                client.Connect(EndPointInfo.RemoteEndPoint);
                // Reports the socket state right after connecting. The client is closed again on
                // return, so the test leaves nothing open.
                return client.Client.Connected;
            }
            catch (SocketException ex)
            {
                // The failure text replaces the verbose description in ConnectionInfo so it can be
                // shown to the user.
                ConnectionInfo = ex.Message;
                return false;
            }
            catch (Exception ex)
            {
                ConnectionInfo = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Gets the verbose description of the class instance.
        /// </summary>
        public override string GetVerbose()
        {
            // Null-conditional access lets this run with no endpoint, and the fields then print
            // empty. The link always points to port 80 of the device address, whatever the Modbus
            // port is.
            string str = $"IP: '{EndPointInfo?.RemoteEndPoint?.Address}'\r\n";
            str += $"Port: '{EndPointInfo?.RemoteEndPoint?.Port}'\r\n";
            str += $"Link: http://{EndPointInfo?.RemoteEndPoint?.Address}:80\r\n";
            str += $"MAC: '{EndPointInfo?.MacAdress}'\r\n";
            str += $"Slave: '{SlaveAddress}'\r\n";
            str += $"FW-ID: '{SlaveId}'\r\n";
            str += $"FW-Version: '{Version}'\r\n";
            str += $"{AppStrings.ManufacturingNumber}: '{SerialNumber}'";
            return str;

        }

        #endregion Methods
    }
}
