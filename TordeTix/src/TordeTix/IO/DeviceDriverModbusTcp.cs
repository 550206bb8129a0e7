/*
 * Talks Modbus TCP to one device over a single persistent connection that is opened on demand and
 * reused. Every register access goes through ExecuteWithReconnect. It holds the lock, calls Open
 * to connect if needed and runs the NModbus request. On any exception it tears the connection down
 * and retries up to RetryCount more times. _syncRoot guards the client, the master and the
 * disposed flag, so requests from several threads run one after another. Read, Write, the string
 * calls, Ping and the reset commands sit on top and fill the base class identity state. After
 * Dispose, every connecting call throws ObjectDisposedException.
 */
using TordeTix.Utils;
using garnolia.Interfaces;
using garnolia.Net;
using garnolia.Utils;
using NModbus;
using System.Net.Sockets;

namespace TordeTix.IO
{
    /// <summary>
    /// Modbus TCP device driver.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Diese Klasse ist thread-sicher (synchronisierte Verbindungshandhabung via <see cref="object"/>-Lock).
    /// </para>
    /// </remarks>
    public sealed class DeviceDriverModbusTcp : BaseDeviceDriver, IDeviceDriverTcp, IDisposable
    {
        #region Fields

        /// <summary>
        /// One lock guards all connection state. Monitor locks are re-entrant, which lets
        /// ExecuteWithReconnect call Open while it already holds the lock.
        /// </summary>
        private readonly object _syncRoot = new();

        /// <summary>
        /// Null while disconnected, and DisconnectInternal clears both fields. A request needs both
        /// to be set, which Open ensures before returning.
        /// </summary>
        private TcpClient? _tcpClient;
        private IModbusMaster? _master;
        /// <summary>
        /// Set once by Dispose and never reset.
        /// </summary>
        private bool _disposed;

        #endregion Fields


        #region Properties

        /// <summary>
        /// Endpunkt aus dem Projekt (Transportmittel).
        /// </summary>
        public EndPointInfo EndPointInfo { get; }

        /// <summary>
        /// Gets a value indicating whether the TCP connection is currently established.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                lock (_syncRoot)
                {
                    // TcpClient.Connected reflects the last socket operation. A peer that has gone
                    // away still shows as connected until a request fails.
                    return _tcpClient != null && _tcpClient.Connected;
                }
            }
        }

        /// <summary>
        /// Connect timeout in milliseconds.
        /// </summary>
        public int ConnectTimeout { get; set; } = 3000;

        /// <summary>
        /// Read timeout in milliseconds.
        /// </summary>
        public int ReadTimeout { get; set; } = 3000;

        /// <summary>
        /// Write timeout in milliseconds.
        /// </summary>
        public int WriteTimeout { get; set; } = 3000;

        /// <summary>
        /// How many retries are performed after a network error.
        /// Retry is done with reconnect.
        /// </summary>
        public int RetryCount { get; set; } = 1;

        #endregion Properties


        #region Constructors

        /// <summary>
        /// The default port 502 is the standard Modbus TCP port.
        /// </summary>
        public DeviceDriverModbusTcp(EndPointInfo endpoint, int port = 502)
        {
            EndPointInfo = endpoint;
            if (EndPointInfo?.RemoteEndPoint != null)
            {
                EndPointInfo.RemoteEndPoint.Port = port;
            }
            // Built before any identity is known, so the firmware fields stay empty until Ping
            // runs.
            ConnectionInfo = GetVerbose();
        }

        #endregion Constructors


        #region Methods

        public override Version ReadSlaveVersion()
        {
            // Reads as an unsigned short and converted to a Version. (upper Byte= Version, lower Byte=Revision)
            ushort val = (ushort)Read(49119, DataTypes.u16);
            // The high byte is the major part and the low byte the minor part, so 0x0203 (515)
            // becomes version 2.3.
            return new Version(val >> 8, val & 0xFF);
        }

        public override uint ReadSerialNumber()
        {
            // Reads as an unsigned int
            return (uint)Read(49117, DataTypes.u32);
        }

        public override void Open()
        {
            lock (_syncRoot)
            {
                ThrowIfDisposed();

                // An existing client that is still connected and has a master is reused. This
                // keeps repeated requests from reconnecting.
                if (_tcpClient != null && _tcpClient.Connected && _master != null)
                {
                    return;
                }

                // Clears any leftover client first, such as one closed after a connect timeout,
                // before a new one is built.
                DisconnectInternal();

                _tcpClient = new TcpClient();
                // Only the remote side is needed here, because this client is not bound to the
                // local endpoint.
                if (EndPointInfo?.RemoteEndPoint?.Address == null || EndPointInfo?.RemoteEndPoint?.Port == null)
                {
                    throw new Exception("EndPointInfo.RemoteEndPoint.Address oder EndPointInfo.RemoteEndPoint.Port ist null.");
                }

                //Connect with timeout
                IAsyncResult result = _tcpClient.BeginConnect(EndPointInfo.RemoteEndPoint.Address, EndPointInfo?.RemoteEndPoint?.Port ?? 502, null, null);
                // BeginConnect plus WaitOne limits the connect to ConnectTimeout, which is 3000 ms
                // by default.
                bool success = result.AsyncWaitHandle.WaitOne(ConnectTimeout);

                if (!success)
                {
                    // The timed-out client is closed but stays referenced. The next Open or
                    // DisconnectInternal releases it.
                    _tcpClient.Close();
                    throw new TimeoutException("Timeout while connecting to Modbus server.");
                }

                // Completes the connect, and throws a SocketException here if the connection was
                // refused or failed.
                _tcpClient.EndConnect(result);

                // A request that takes longer than these times fails with an I/O error, which
                // ExecuteWithReconnect answers with a reconnect.
                _tcpClient.ReceiveTimeout = ReadTimeout;
                _tcpClient.SendTimeout = WriteTimeout;
                // Disables Nagle's algorithm so that short Modbus frames are sent at once instead
                // of being held back.
                _tcpClient.NoDelay = true;

                // TCP Keep-Alive
                _tcpClient.Client.SetSocketOption(
                    SocketOptionLevel.Socket,
                    SocketOptionName.KeepAlive,
                    true);

                ModbusFactory factory = new ModbusFactory();
                // The master wraps this client, and the two are replaced together on the next
                // reconnect.
                _master = factory.CreateMaster(_tcpClient);
            }
        }

        public override void Close()
        {
            // TCP ist verbindungsorientiert; intern kapseln wir Disconnect
            Disconnect();
            // Close disconnects but does not dispose, so a later request or Open connects again.
            ConnectionInfo = "";
        }

        public override double Read(ushort startadress, DataTypes desired_type)
        {
            // Both endpoints must be set, although the connection goes only to the remote side. A
            // missing one throws here.
            if (EndPointInfo?.LocalEndPoint == null || EndPointInfo?.RemoteEndPoint == null)
            {
                throw new Exception("EndPointInfo.RemoteEndPoint ist null.");
            }

            // The register count depends on the requested type, so the same address can be read at
            // different widths.
            ushort numRegisters = ModbusUtils.GetNumberOfRegisters(desired_type);

            // Wir nutzen hier die Read-Infrastruktur mit internem Lock + optionalem Retry.
            ushort[] registers = ReadHoldingRegisters(SlaveAddress, startadress, numRegisters);
            // Registers are converted to the requested type and returned as double.
            return ModbusUtils.ConvertRegistersToData(desired_type, registers);
        }

        public override void Write(ushort startadress, DataTypes desired_type, double data)
        {
            // With no endpoint the write is skipped silently.
            if (EndPointInfo?.LocalEndPoint == null || EndPointInfo?.RemoteEndPoint == null)
            {
                return;
            }

            // Failures that remain after all retries are logged and passed on, so the caller of
            // ResetDevice, SetFactorySettings or a write learns that the command did not arrive.
            try
            {
                ushort numRegisters = ModbusUtils.GetNumberOfRegisters(desired_type);
                ushort[] registers = ModbusUtils.ConvertDataToRegisters(desired_type, data);

                // Runs through the retry path, so a dropped connection is reopened once before the
                // write is given up.
                WriteMultipleRegisters(SlaveAddress, startadress, registers);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "DeviceDriverModbusTcp.Write");
                throw;
            }
        }

        public override string ReadString(ushort startadress, ushort stringLen)
        {
            if (EndPointInfo?.LocalEndPoint == null || EndPointInfo?.RemoteEndPoint == null)
            {
                return "";
            }

            try
            {
                // Two characters are packed per register, using integer division. For example, 12
                // characters give 6 registers, and 13 characters also give 6, dropping the last
                // one.
                ushort registerDataLen = (ushort)(stringLen / 2);

                // A dropped connection is reopened by the retry path before this read finally
                // fails.
                ushort[] registers = ReadHoldingRegisters(SlaveAddress, startadress, registerDataLen);

                return ModbusUtils.ConvertModbusRegistersToString(registers);
            }
            catch (SocketException ex)
            {
                // Socket and other errors are wrapped alike. The new Exception's message is built
                // from this method and the start address, and BuildMessage receives the original
                // exception to produce that text.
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
                        },
                        ex));
            }
        }

        public override void WriteString(ushort startadress, ushort stringLen, string data)
        {
            if (EndPointInfo?.LocalEndPoint == null || EndPointInfo?.RemoteEndPoint == null)
            {
                return;
            }

            // This method has no try block, so errors left after the retries reach the caller.
            ushort registerDataLen = (ushort)(stringLen / 2);
            ushort[] registers = ModbusUtils.ConvertStringToRegisters(data, registerDataLen);

            WriteMultipleRegisters(SlaveAddress, startadress, registers);
        }

        public override byte[] ReadRaw(int count)
        {
            // The raw, clock and bootloader calls in this driver always throw
            // NotImplementedException.
            throw new NotImplementedException(@"'ModbusTcpDeviceDriver.ReadRaw(int count)' ist nicht implementiert.");
        }

        public override void WriteRaw(byte[] bytes)
        {
            throw new NotImplementedException(@"'ModbusTcpDeviceDriver.WriteRaw(byte[] bytes)' ist nicht implementiert.");
        }

        public override int[] ReadRtc(ushort startadress)
        {
            throw new NotImplementedException(@"ModbusTcpDeviceDriver.ReadRtc() nicht implementiert.");
        }

        public override void WriteRtc(ushort startadress, int[] datetime)
        {
            throw new NotImplementedException(@"ModbusTcpDeviceDriver.WriteRtc() nicht implementiert.");
        }

        public override string ReadSlaveId()
        {
            // Twelve characters become 6 registers. When an endpoint is missing the result is "",
            // which Ping reads as no device.
            return ReadString(49105, 12);
        }

        public override string CallBootLoader()
        {
            throw new NotImplementedException("CallBootLoader()");
        }

        public override void ResetDevice()
        {
            // Both commands write a zero to one 16-bit register through Write, so failures are
            // logged and thrown to the caller.
            Write(49102, DataTypes.u16, 0);
        }

        public override void SetFactorySettings()
        {
            Write(49104, DataTypes.u16, 0);
        }

        public override string ToString()
        {
            // Null-safe like GetVerbose, so a driver without an endpoint prints empty fields.
            return $"IP={EndPointInfo?.RemoteEndPoint?.Address}:{EndPointInfo?.RemoteEndPoint?.Port}, FWID='{SlaveId}'";
        }

        public override bool Ping()
        {
            bool exists = false;

            // Ping checks only the remote address. A missing local endpoint makes ReadString
            // return "", so Ping reports false.
            if (EndPointInfo?.RemoteEndPoint?.Address != null)
            {
                SlaveId = "";
                Version = null;
                SerialNumber = 0;
                // Identity is cleared first, and MaxValue marks that no answer has come yet.
                ResponseTime = TimeSpan.MaxValue;

                DateTime dt = DateTime.Now;
                try
                {
                    // Read slaveid
                    string slaveId = ReadSlaveId();
                    if (slaveId != "")
                    {
                        // The timed span includes Open's connect when the link was down, so the
                        // first ping after a disconnect takes longer than later ones.
                        ResponseTime = (DateTime.Now - dt);
                        SlaveId = slaveId.Trim();
                        Version = ReadSlaveVersion();
                        SerialNumber = ReadSerialNumber();
                        Oem = ReadString(49111, 12);
                        // Keeps only the text before the first NUL character.
                        Oem = Oem.Split('\0')[0];

                        try
                        {
                            // The counter reads are optional. Their failures are swallowed so that
                            // a device without them still counts as found.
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
                    // A failure after SlaveId was set still gives true, because only SlaveId
                    // decides the result.
                    Serilog.Log.Warning(ex, "Ping()");
                }

                exists = SlaveId != "";
            }

            // Refreshed in both outcomes, so the description matches what was just read or
            // cleared.
            ConnectionInfo = GetVerbose();
            return exists;
        }

        public override bool TestConnection()
        {
            try
            {
                if (EndPointInfo?.LocalEndPoint == null || EndPointInfo?.RemoteEndPoint == null)
                {
                    return false;
                }

                // Ein „echter“ Verbindungstest in einem Persistent-Connection Treiber ist semantisch etwas anders:
                // Wir verbinden, falls nicht verbunden.
                Open();

                // Open either reused the connection or made a new one. The connection stays open
                // afterwards for later requests.
                return true;
            }
            catch (SocketException ex)
            {
                // The failure text replaces the description in ConnectionInfo for display.
                ConnectionInfo = ex.Message;
                return false;
            }
            catch (Exception ex)
            {
                ConnectionInfo = ex.Message;
                return false;
            }
        }

        public override string GetVerbose()
        {
            // Null-safe, so it runs with no endpoint. The link always targets port 80 of the
            // device address, whatever the Modbus port is.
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

        #region Connect / Disconnect / Retry

        /// <summary>
        /// Follows the same sequence as Open but skips Open's endpoint null check, reading the
        /// address and port directly.
        /// </summary>
        public void Connect()
        {
            lock (_syncRoot)
            {
                ThrowIfDisposed();

                if (_tcpClient != null && _tcpClient.Connected && _master != null)
                {
                    return;
                }

                DisconnectInternal();

                _tcpClient = new TcpClient();

                // Connect with timeout
                IAsyncResult result = _tcpClient.BeginConnect(EndPointInfo.RemoteEndPoint.Address, EndPointInfo.RemoteEndPoint.Port, null, null);
                bool success = result.AsyncWaitHandle.WaitOne(ConnectTimeout);

                if (!success)
                {
                    _tcpClient.Close();
                    throw new TimeoutException("Timeout while connecting to Modbus server.");
                }

                _tcpClient.EndConnect(result);

                _tcpClient.ReceiveTimeout = ReadTimeout;
                _tcpClient.SendTimeout = WriteTimeout;
                _tcpClient.NoDelay = true;

                // TCP Keep-Alive
                _tcpClient.Client.SetSocketOption(
                    SocketOptionLevel.Socket,
                    SocketOptionName.KeepAlive,
                    true);

                ModbusFactory factory = new ModbusFactory();
                _master = factory.CreateMaster(_tcpClient);
            }
        }

        /// <summary>
        /// This public entry takes the lock. DisconnectInternal expects its caller to hold the lock
        /// already.
        /// </summary>
        public void Disconnect()
        {
            lock (_syncRoot)
            {
                DisconnectInternal();
            }
        }

        /// <summary>
        /// Each wrapper passes its NModbus call as a lambda, so the call runs inside the lock right
        /// after Open. The null-forgiving _master! relies on Open having just set it.
        /// </summary>
        public ushort[] ReadHoldingRegisters(byte slaveId, ushort startAddress, ushort numberOfPoints)
        {
            return ExecuteWithReconnect(() =>
            {
                return _master!.ReadHoldingRegisters(slaveId, startAddress, numberOfPoints);
            });
        }

        public bool[] ReadCoils(byte slaveId, ushort startAddress, ushort numberOfPoints)
        {
            return ExecuteWithReconnect(() =>
            {
                return _master!.ReadCoils(slaveId, startAddress, numberOfPoints);
            });
        }

        public void WriteSingleRegister(byte slaveId, ushort address, ushort value)
        {
            // The lambda returns true only to fit Func<T>, and the value is discarded.
            ExecuteWithReconnect<bool>(() =>
            {
                _master!.WriteSingleRegister(slaveId, address, value);
                return true;
            });
        }

        public void WriteMultipleRegisters(byte slaveId, ushort address, ushort[] value)
        {
            ExecuteWithReconnect<bool>(() =>
            {
                _master!.WriteMultipleRegisters(slaveId, address, value);
                return true;
            });
        }

        public void WriteSingleCoil(byte slaveId, ushort address, bool value)
        {
            ExecuteWithReconnect<bool>(() =>
            {
                _master!.WriteSingleCoil(slaveId, address, value);
                return true;
            });
        }

        /// <summary>
        /// Runs a request with reconnect and retry, holding the lock for all attempts. With
        /// RetryCount 1: attempt 0 fails, the connection is dropped and the thread waits 300 ms.
        /// Attempt 1 then reconnects and tries again. If it fails too, the connection is dropped
        /// again and the last exception is thrown with no further wait.
        /// </summary>
        private T ExecuteWithReconnect<T>(Func<T> action)
        {
            lock (_syncRoot)
            {
                ThrowIfDisposed();

                Exception? lastEx = null;

                // Makes RetryCount + 1 attempts in total, so a RetryCount of 0 gives exactly one
                // try.
                for (int attempt = 0; attempt <= RetryCount; attempt++)
                {
                    try
                    {
                        Open();
                        // Open returns at once when the connection is already up, so only a failed
                        // or missing connection costs a connect here.
                        return action();
                    }
                    catch (Exception ex)
                    {
                        lastEx = ex;
                        // Any exception drops the connection, including a Modbus error reply from
                        // the device, so the next attempt starts from a new socket.
                        DisconnectInternal();

                        if (attempt < RetryCount)
                        {
                            // The sleep happens while the lock is held, so other threads' requests
                            // wait as well.
                            Thread.Sleep(300);
                        }
                    }
                }

                // Reached only after every attempt failed. It passes the last failure to the
                // caller.
                throw lastEx!;
            }
        }

        private void DisconnectInternal()
        {
            // Each step is guarded, so a failure while closing cannot stop the fields below from
            // being cleared.
            try { _master?.Dispose(); } catch { }
            try { _tcpClient?.Close(); } catch { }
            try { _tcpClient?.Dispose(); } catch { }

            // Nulling the fields makes the next Open build a new client instead of reusing a
            // closed one.
            _master = null;
            _tcpClient = null;
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(DeviceDriverModbusTcp));
            }
        }

        #endregion Connect / Disconnect / Retry

        #endregion Methods


        #region Implementation of IDisposable

        public void Dispose()
        {
            lock (_syncRoot)
            {
                // A second Dispose does nothing.
                if (_disposed)
                {
                    return;
                }
                DisconnectInternal();
                // The flag is set inside the lock after disconnecting. A request that already
                // holds the lock therefore finishes before disposal goes ahead.
                _disposed = true;
            }
        }

        #endregion
    }
}
