/*
 * Runs serial devices through a port wrapper and its settings: it opens, closes and tests the
 * port, identifies the device with ReadSlaveId, ReadSlaveVersion and ReadSerialNumber, and sends
 * raw bytes. Open always pushes SerialSetting onto the port through SetupPort, which closes the
 * port first, and then reopens it. So every Open, and therefore every Ping, restarts the port with
 * the stored settings. The raw reads and writes go straight to the port and add nothing around the
 * bytes.
 */
using TordeTix.Utils;
using garnolia.Interfaces;
using garnolia.IO;
using garnolia.Utils;
using System.IO.Ports;

namespace TordeTix.IO
{
    /// <summary>
    /// Serial class for serial connection
    /// It uses a Modbus RTU Master for accessing devices.
    /// This should work on all serial ports
    /// </summary>
    public abstract class DeviceDriverSerial : BaseDeviceDriver, IDeviceDriverSerial
    {
        #region Constructors
        protected DeviceDriverSerial(AdSerialPort port)
        {
            Port = port;
            // Settings start as a new SerialSettings object, and Open applies them to the port.
            SerialSetting = new garnolia.Xml.SerialSettings();
        }
        #endregion Constructors


        #region Properties

        /// <summary>
        /// Gets the access over serial port wrapper class
        /// </summary>
        public AdSerialPort Port
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the serial settings.
        /// </summary>
        public ISerialSettings SerialSetting
        {
            get;
            set;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Tests the connection.
        /// This is done by opening the port and checking if this is possible
        /// </summary>
        /// <returns>true if the instance is connected</returns>
        public override bool TestConnection()
        {
            try
            {
                // Opening a closed port is the whole test. An already open port counts as
                // connected, and a port opened here stays open.
                if (!Port.IsOpen)
                {
                    Port.Open();
                }
                return true;
            }
#pragma warning disable CS0168
            catch (UnauthorizedAccessException ex) { string s = ex.Message; }
            catch (InvalidOperationException) { }
            catch (IOException) { }
            catch (Exception) { }
#pragma warning restore 

            // Every exception while opening ends here as false, and the error message is not kept.
            return false;
        }

        /// <summary>
        /// Opens the device driver
        /// </summary>
        public override void Open()
        {

            try
            {
                // SetupPort closes the port before applying the settings, so an open port is
                // always closed and reopened here.
                SetupPort(SerialSetting);
                if (!Port.IsOpen)
                {
                    Port.Open();
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // Open failures are only logged. Ping still goes on, and the failure then shows up
                // as an empty slave ID.
                Serilog.Log.Error(ex, "DeviceDriverModbusRtu.Open()");
            }
            catch (InvalidOperationException ex)
            {
                Serilog.Log.Error(ex, "DeviceDriverModbusRtu.Open()");
            }
            catch (IOException ex)
            {
                Serilog.Log.Error(ex, "DeviceDriverModbusRtu.Open()");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "DeviceDriverModbusRtu.Open()");
            }
        }

        /// <summary>
        /// Closes the device driver
        /// </summary>
        public override void Close()
        {
            try
            {
                if (Port.IsOpen)
                {
                    Port.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Pings the device. 
        /// If there is a response, the connection is created and it reads the serial number, slaveId and version
        /// </summary>
        /// <returns></returns>
        public override bool Ping()
        {
            // Every ping restarts the port through Open.
            Open();

            SlaveId = "";
            Version = null;
            SerialNumber = 0;
            ResponseTime = TimeSpan.MaxValue;

            DateTime dt = DateTime.Now;
            try
            {
                string slaveId = ReadSlaveId();
                if (slaveId != "")
                {
                    ResponseTime = (DateTime.Now - dt);
                    // Keeps only the text before the first NUL character.
                    SlaveId = slaveId.Split('\0')[0];
                    Version = ReadSlaveVersion();
                    SerialNumber = ReadSerialNumber();
                }
            }
            catch (TimeoutException)
            {
            }
            catch (Exception)
            {
            }

            ConnectionInfo = GetVerbose();
            return (SlaveId != "");
        }

        /// <summary>
        /// Reads a raw tag.
        /// This is used for bootloader programming
        /// </summary>
        public override byte[] ReadRaw(int count)
        {
            // A count of zero returns an empty array. A negative count throws OverflowException
            // when the array is allocated.
            byte[] bytes = new byte[count];
            for (var i = 0; i < count; i++)
            {
                bytes[i] = (byte)Port.ReadByte();
            }
            return bytes;
        }

        /// <summary>
        /// Writes a raw Tag.
        /// This is used for bootloader programming
        /// </summary>
        public override void WriteRaw(byte[] bytes)
        {
            // Sends the whole array in one call and adds no framing or checksum.
            Port.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// String representation of this instance.
        /// </summary>
        public override string ToString()
        {
            return $"{Port}, '{SlaveId}'";
        }

        /// <summary>
        /// Gets the verbose description of the class instance.
        /// </summary>
        public override string GetVerbose()
        {
            string str = $"Port: '{Port.PortName}\r\n";
            str += $"{AppStrings.Settings}: '{SerialSetting}'\r\n";
            str += $"Firmware-ID: '{SlaveId}'\r\n";
            str += $"Firmware-Version: '{Version}'\r\n";
            str += $"{AppStrings.ManufacturingNumber}: '{SerialNumber}'\r\n";
            str += $"{AppStrings.Slaveaddress}: '{SlaveAddress}'\r\n";
            return str;
        }

        /// <summary>
        /// Sets the setting for the serial port.
        /// Caution: this closes the device 
        /// </summary>
        public void SetupPort(ISerialSettings? set)
        {
            if (set == null)
            {
                return;
            }
            // Closes the port even when the new settings equal the current ones, so callers must
            // reopen it afterwards.
            Close();
            // Storing the settings lets Open and RestorePort apply them again later.
            SerialSetting = set;
            Port.BaudRate = set.Baud;
            Port.Parity = set.Parity;
            Port.DataBits = set.Databits;
            Port.StopBits = set.Stopbits;
            Port.WriteTimeout = set.WriteTimeout;
            Port.ReadTimeout = set.ReadTimeout;
        }

        /// <summary>
        /// Restores the set for the serial port.
        /// </summary>
        public void RestorePort()
        {
            // Reapplies the stored settings, which also closes the port.
            SetupPort(SerialSetting);
        }

        #endregion Methods
    }
}
