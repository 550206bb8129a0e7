using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Timers;
using System.IO.Ports;
using System.Reflection;

namespace Evrerix.Classes
{
    /// <summary>
    /// Object for accessing AdDeviceXmlFiles via modbus protocol
    /// </summary>
    public class DeviceAdModbus : Device
    {
        /// <summary>
        /// Fuer die Pausen zwischen Modbus-Telegrammen
        /// </summary>
        private Timer timer35;
        /// <summary>
        /// Timer fuer die Pausen zwischen Modbus-Telegrammen
        /// </summary>
        protected Timer Timer35
        {
            get
            {
                if (timer35 == null)
                {
                    timer35 = new Timer()
                    {
                        AutoReset = false,          // just one cycle
                        Enabled = false,
                        Interval = 2.0052083333333333            // time for 38 databits (= 5 byte)
                    };
                    timer35.Elapsed += delegate(object s, ElapsedEventArgs e) { timer35.Stop(); };
                }
                return timer35;
            }
        }

        /// <summary>
        /// Use this constructor only for real devices connected via port
        /// </summary>
        /// <param name="port">The port object where the device is connected per modbus</param>
        /// <param name="xdevicefile">Must be not null. The xml-file describes the device on the hand of field addresses</param>
        public DeviceAdModbus(AdSerialPort port, AdDeviceXmlFile_2 xdevicefile, variant xvariantnode, portsettings portsettings)
            : base(port, xdevicefile, xvariantnode, portsettings)
        {
            if (Port != null)
            {
                if (portsettings == null)
                {
                    Port.BaudRate = 19200;
                    Port.Parity = Parity.Even;
                }
                Port.DtrEnable = true;
                Retries = 1;
                Port.OpenPort();
                SetupTimer35(Port.BaudRate);
            }
        }

        /// <summary>
        /// Use this constructor only for simulations 
        /// </summary>
        public DeviceAdModbus()
            : base()
        {
            if (Port != null)
            {
                Port.BaudRate = 19200;
                Port.Parity = Parity.Even;
                Port.DtrEnable = true;
                Retries = 1;
                Port.OpenPort();
            }
            SetupTimer35(19200);            
        }

        #region Device functions
        /// <summary>
        /// Request for the devicename, the firmwareid and the firmwaredate
        /// </summary>
        /// <returns>The firmwareid string</returns>
        public override string FunctionReadId()
        {
            string readData = "";
            ushort[] regs = new ushort[6];

            ReportSlaveId(ref readData, SlaveAdress);
            if (readData != "")
            {
                System.Threading.Thread.Sleep(5); // testAd V4.66.28 --> Wartezeit weil im Imp5 langsamer
                if (ReadHoldingRegisters(ref regs, SlaveAdress, 49111))
                {
                    CompanyName = ToString(regs);
                }
                System.Threading.Thread.Sleep(5);
                if (ReadHoldingRegisters(ref regs, SlaveAdress, 49120))
                {
                    FirmwareDate = ToString(regs);
                }
                System.Threading.Thread.Sleep(5);
                regs = new ushort[1];
                if (ReadHoldingRegisters(ref regs, SlaveAdress, 49119))
                {
                    FirmwareVersion = new Version(regs[0] >> 8, regs[0] & 255);
                    FirmwareVersionString = FirmwareVersion.Major.ToString() + "." + FirmwareVersion.Minor.ToString(); // testAd V4.66.28 testAd V4.66.31 Das geht ab V5.38.11 auch mit ein Register für major und minor
                }
                System.Threading.Thread.Sleep(5);
                regs = new ushort[2];
                if (ReadHoldingRegisters(ref regs, SlaveAdress, 49117))
                {
                    SerialNumber = ToInt32(regs);
                }

            }
            FirmwareId = readData;
            return readData;
        }

        /// <summary>
        /// Request to call the bootloader
        /// </summary>
        public override string FunctionCallBootLoader()
        {
            WriteMultipleRegisters(SlaveAdress, 49103, new ushort[1], false);
            string readData = "";
            ReadPort(ref readData);
            return readData;
        }


        /// <summary>
        /// Request to reset the device
        /// </summary>
        public override void FunctionReset()
        {
            WriteMultipleRegisters(SlaveAdress, 49102, new ushort[1], true);
        }

        /// <summary>
        /// Writes a controlword
        /// </summary>
        /// <param name="controlword">The controlword</param>
        public override void FunctionWriteControlword(ushort controlword)
        {
            WriteMultipleRegisters(SlaveAdress, 49101, new ushort[1] { controlword }, true);
        }

        /// <summary>
        /// Reads a controlword
        /// </summary>
        /// <returns>The controlword</returns>
        public override ushort FunctionReadControlword()
        {
            ushort[] regs = new ushort[1];
            ReadHoldingRegisters(ref regs, SlaveAdress, 49101);
            return (regs[0]);
        }
        /// <summary>
        /// Sets up the default settings of the device
        /// </summary>
        /// <returns>True, if no errors occurred</returns>
        public override bool SetFactorySettings()
        {
            return WriteMultipleRegisters(SlaveAdress, 49104, new ushort[1], true);
        }
        /// <summary>
        /// Reads the transfersize of a xmlnode
        /// </summary>
        /// <param name="xn">The xmlnode</param>
        /// <returns>The transfersize</returns>
        public override int GetTransferSize(XmlNode xn)
        {
            int ts;
            switch (xn.Name)
            {
                case "list":
                case "data":
                    ts = AdUtils.GetTypeSize(xn);
                    break;
                case "datarange":
                    ts = 2 * AdUtils.GetTypeSize(xn);
                    break;
                case "table":
                    string[] types = AdUtils.GetTypes(xn);
                    int tsx = AdUtils.GetTypeSize(xn, 0);       // Groesse des x-Teils
                    int tsy = AdUtils.GetTypeSize(xn, 1);       // Groesse des y-Teils
                    int tvc = AdUtils.GetTableValueCount(xn);   // Anzahl der x- bzw y-Elemente
                    ts = (tsx + tsy) * tvc;                     // Gesamtgroesse der Tabelle
                    break;
                default:
                    throw new FormatException("Ungültiger Elementname '" + xn.Name + "' in GetTransferSize(XmlNode)");
            }
            // add one byte for the padding byte (non-aligned bytes)
            ts += ts % 2;
            return ts;
        }

        /// <summary>
        /// Writes a list element to the device
        /// </summary>
        /// <param name="xn">The xmlnode of the list element</param>
        /// <returns>True, if no errors occurred</returns>
        public override bool WriteListNode(XmlNode xn)
        {
            return WriteDataNode(xn);
        }

        /// <summary>
        /// Writes a data element to the device
        /// </summary>
        /// <param name="xn">The xmlnode of the data element</param>
        /// <returns>True, if no errors occurred</returns>
        public override bool WriteDataNode(XmlNode xn)
        {
            ushort[] telegramData = CreateTelegramData(xn);
            ushort adress = DeviceFile.GetAdress(xn);

            if (WriteMultipleRegisters(SlaveAdress, adress, telegramData))
            {
                DataSizeProgress += 2 * telegramData.Length;
                OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Writes a datarange element to the device
        /// </summary>
        /// <param name="xn">The xmlnode of the datarange element</param>
        /// <returns>True, if no errors occurred</returns>
        public override bool WriteDataRangeNode(XmlNode xn)
        {
            // Both numbers in the datarange element are writen consecutively
            ushort[] adresses = DeviceFile.GetAdresses(xn);
            for (int j = 0; j < 2; j++)
            {
                ushort[] telegramData = CreateModbusData(xn, j);
                if (WriteMultipleRegisters(SlaveAdress, adresses[j], telegramData))
                {
                    DataSizeProgress += 2 * telegramData.Length;
                    OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Writes a table element to the device
        /// </summary>
        /// <param name="xn">The xmlnode of the table element</param>
        /// <returns>True, if no errors occurred</returns>
        public override bool WriteTableNode(XmlNode xn)
        {
            XmlNodeList xl = xn.SelectNodes("x");
            XmlNodeList yl = xn.SelectNodes("y");
            XmlNodeList[] nl = new XmlNodeList[2] { xl, yl };
            string[] types = AdUtils.GetTypes(xn);

            // Both numbers of the table elements are writen consecutively. 
            // First the column value number one, second the column value number two etc....
            for (int i = 0; i < xl.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    ushort a = AdUtils.GetAdressFromAttribute(nl[j][i]);
                    ushort[] d = CreateModbusData(nl[j][i].InnerText, types[j]);
                    if (WriteMultipleRegisters(SlaveAdress, a, d))
                    {
                        DataSizeProgress += 2 * d.Length;
                        OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                    }
                    else
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        ///  Reads a list element from the device and overwrites the value before it is handed over to a xmlnode
        /// </summary>
        /// <param name="xn">The xmlnode of the list element</param>
        /// <returns>True, if no errors occurred</returns>
        public override bool ReadListNode(ref XmlNode xn)
        {
            return ReadDataNode(ref xn);
        }

        /// <summary>
        /// Reads a data element from the device and overwrites the value before it is handed over to a xmlnode
        /// </summary>
        /// <param name="xn">The xmlnode of the data element</param>
        /// <returns>True, if no errors occurred</returns>
        public override bool ReadDataNode(ref XmlNode xn)
        {
            ushort a = DeviceFile.GetAdress(xn);
            string t = AdUtils.GetType(xn);
            int s = AdUtils.GetTypeSize(xn);
            s = s / 2 + s % 2;
            ushort[] d = new ushort[s];
            if (ReadHoldingRegisters(ref d, SlaveAdress, a))
            {
                string val = GetModbusData(d, t);
                xn.SelectSingleNode("value").InnerText = val;

                DataSizeProgress += 2 * s;
                OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        ///  Reads a datarange element from the device and overwrites the values before it is handed over to a xmlnode
        /// </summary>
        /// <param name="xn">The xmlnode of the datarange element</param>
        /// <returns>True, if no errors occurred</returns>
        public override bool ReadDataRangeNode(ref XmlNode xn)
        {
            // Both numbers of the datarange element are read consecutively
            ushort[] adresses = DeviceFile.GetAdresses(xn);
            string t = AdUtils.GetType(xn);
            int s = AdUtils.GetTypeSize(xn);
            s = s / 2 + s % 2;
            for (int j = 0; j < 2; j++)
            {
                ushort[] d = new ushort[s];
                if (ReadHoldingRegisters(ref d, SlaveAdress, adresses[j]))
                {
                    string val = GetModbusData(d, t);
                    xn.SelectNodes("value")[j].InnerText = val;

                    DataSizeProgress += 2 * s;
                    OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads a table element from the device and overwrites the value before it is handed over to a xmlnode
        /// </summary>
        /// <param name="xn">The xmlnode of the table element</param>
        /// <returns>True, if no errors occurred</returns>
        public override bool ReadTableNode(ref XmlNode xn)
        {
            XmlNodeList xl = xn.SelectNodes("x");
            XmlNodeList yl = xn.SelectNodes("y");
            XmlNodeList[] nl = new XmlNodeList[2] { xl, yl };
            string[] types = AdUtils.GetTypes(xn);
            int[] s = new int[2];

            // Calculate size of the registers
            s[0] = AdUtils.GetTypeSize(xn, 0);
            s[0] = s[0] / 2 + s[0] % 2;
            s[1] = AdUtils.GetTypeSize(xn, 1);
            s[1] = s[1] / 2 + s[1] % 2;

            // Both numbers of the table elements are read consecutively. 
            // First the column value number one, second the column value number two etc....
            for (int i = 0; i < xl.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    ushort a = AdUtils.GetAdressFromAttribute(nl[j][i]);
                    ushort[] d = new ushort[s[j]];
                    if (!ReadHoldingRegisters(ref d, SlaveAdress, a))
                        return false;

                    string val = GetModbusData(d, types[j]);
                    nl[j][i].InnerText = val;

                    DataSizeProgress += 2 * d.Length;
                    OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                }
            }
            return true;
        }
        #endregion
        #region Modbus specific
        /// <summary>
        /// Sets up the timer for the pauses between modbus telegrams
        /// </summary>
        /// <param name="baud">Used for the calculation of the timer35</param>
        private void SetupTimer35(int baud)
        {
                Timer35.AutoReset = false;                  // just one cycle
                Timer35.Enabled = false;
                Timer35.Interval = 38500.0 / baud;          // time for 38 databit
                Timer35.Elapsed += delegate(object s, ElapsedEventArgs e) { Timer35.Stop(); };
        }

        /// <summary>
        /// Creates the telegram data for a device out of a xmlnode
        /// </summary>
        /// <param name="xn">The xmlnode</param>
        /// <returns>The telegram data as Modbus registers</returns>
        private ushort[] CreateTelegramData(XmlNode xn)
        {
            string valuestr = xn.SelectSingleNode("value").InnerText;
            string type = xn.SelectSingleNode("type").InnerText;

            if (type.Equals("string"))
            {
                int count = AdUtils.GetTypeSize(xn);
                count += count % 2;
                ushort[] register = new ushort[count / 2];
                byte[] str = AdUtils.StringToByteArray(valuestr, count);
                for (int i = 0; i < register.Length; i++)
                {
                    register[i] = str[i * 2 + 0];
                    register[i] <<= 8;
                    register[i] |= str[i * 2 + 1];
                }
                return register;
            }
            else
            {
                return CreateModbusData(valuestr, type);
            }
        }
        /// <summary>
        /// Creates the telegram data for a device out of a xmlnode by choosing the wanted value in value element
        /// </summary>
        /// <param name="xn">The xmlnode</param>
        /// <param name="idx">Number of the value element</param>
        /// <returns>The telegram data as Modbus registers</returns>
        private ushort[] CreateModbusData(XmlNode xn, int idx)
        {
            string valuestr = xn.SelectNodes("value")[idx].InnerText;
            string type = xn.SelectSingleNode("type").InnerText;
            return CreateModbusData(valuestr, type);
        }

        /// <summary>
        /// Creates the telegram data for a device out of a value string
        /// </summary>
        /// <param name="datastr">The value as string</param>
        /// <param name="type">The type of the value</param>
        /// <returns>The telegram data as Modbus registers</returns>
        private ushort[] CreateModbusData(string datastr, string type)
        {
            try
            {
                switch (type)
                {
                    case "u08":
                        return new ushort[] { Convert.ToByte(datastr) };
                    case "s08":
                        return new ushort[] { (ushort)Convert.ToSByte(datastr) };
                    case "u16":
                        return new ushort[] { Convert.ToUInt16(datastr) };
                    case "s16":
                        return new ushort[] { (ushort)Convert.ToInt16(datastr) };
                    case "u32":
                    case "ip":
                    case "timestamp":
                        {
                            uint val = Convert.ToUInt32(datastr);
                            return new ushort[] { BitConverter.ToUInt16(BitConverter.GetBytes(val), 2), BitConverter.ToUInt16(BitConverter.GetBytes(val), 0) };
                        }
                    case "s32":
                        {
                            int val = Convert.ToInt32(datastr);
                            return new ushort[] { BitConverter.ToUInt16(BitConverter.GetBytes(val), 2), BitConverter.ToUInt16(BitConverter.GetBytes(val), 0) };
                        }
                    case "single":
                        {
                            float val = AdXmlFile.ToSingle(datastr);
                            return new ushort[] { BitConverter.ToUInt16(BitConverter.GetBytes(val), 2), BitConverter.ToUInt16(BitConverter.GetBytes(val), 0) };
                        }
                    case "datetime":
                        {
                            // Data- and Datetime-objects can have morve than one foramt, but all of the are locale-specific
                            // DateTime.ToString	                                  --> 02.01.2013 06:27:20 
                            // DateTime.ToString("dd.MM.yyyy")	                      --> 02.01.2013 
                            // DateTime.ToString("n")	                              --> 2.Januar 2013 
                            // DateTime.ToString()	                                  --> 02.01.2013 06:27:30 
                            // DateTime.Now.ToLongDateString	                      --> 2.Januar 2013 
                            // DateTime.Now.ToLongTimeString	                      --> 06:27:32 
                            // DateTime.Now.ToShortDateString	                      --> 02.01.2013 
                            // DateTime.Now.ToShortTimeString	                      --> 06:27
                            DateTime date = DateTime.Parse(datastr);
                            return new ushort[] { (ushort)date.Day, (ushort)date.Month, (ushort)date.Year, (ushort)date.Hour, (ushort)date.Minute, (ushort)date.Second };
                        }
                }
            }
            catch (Exception ex)
            {
                OnError(new AdErrorEventArgs(MethodBase.GetCurrentMethod(), ex.Message));
            }
            return null;
        }

        /// <summary>
        /// Converts Modbusregisters to a bytearray which can be handed to a string-conversion-method
        /// </summary>
        /// <param name="mbData">Modbusregisters with data</param>
        /// <returns>The bytearray</returns>
        private byte[] ToByteArray(ushort[] mbData)
        {
            try
            {
                byte[] ba = new byte[mbData.Length * 2];

                for (int i = 0; i < mbData.Length; i++)
                {
                    ba[i * 2 + 0] = (byte)(mbData[i] >> 8);
                    ba[i * 2 + 1] = (byte)mbData[i];
                }
                return ba;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Converts Modbusregisters to a specific data string
        /// </summary>
        /// <param name="data">Modbusregisters with data</param>
        /// <param name="type">String containing the type of the modbus register</param>
        /// <returns>The specific value as string</returns>
        private string GetModbusData(ushort[] data, string type)
        {
            switch (type)
            {
                case "u08":
                    return ((byte)data[0]).ToString();
                case "s08":
                    return ((sbyte)data[0]).ToString();
                case "u16":
                    return data[0].ToString();
                case "s16":
                    return ((short)data[0]).ToString();
                case "u32":
                case "ip":
                case "timestamp":
                    return ToUInt32(data).ToString();
                case "s32":
                    return ToInt32(data).ToString();
                case "single":
                    return AdXmlFile.ToString(ToSingle(data));
                case "string":
                    return ToString(data);
                case "datetime":
                    return String.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}:{5:D2}", data[0], data[1], data[2], data[3], data[4], data[5]);
            }
            return "";
        }
        /// <summary>
        /// Converts two Modbusregisters to an unsigned integer
        /// </summary>
        /// <param name="mbd">Modbusregister to convert</param>
        /// <returns>The value as unsigned integer</returns>
        private uint ToUInt32(ushort[] mbd)
        {
            return BitConverter.ToUInt32(new byte[] {
                    (byte)(mbd[1]     ), (byte)(mbd[1] >> 8),
                    (byte)(mbd[0]     ), (byte)(mbd[0] >> 8)
            }, 0);
        }

        /// <summary>
        /// Converts two Modbusregisters to a signed integer
        /// </summary>
        /// <param name="mbd">Modbusregister to convert</param>
        /// <returns>The value as signed integer</returns>
        private int ToInt32(ushort[] mbd)
        {
            return BitConverter.ToInt32(new byte[] {
                    (byte)(mbd[1]     ), (byte)(mbd[1] >> 8),
                    (byte)(mbd[0]     ), (byte)(mbd[0] >> 8)
            }, 0);
        }

        /// <summary>
        /// Converts two Modbusregisters to a float
        /// </summary>
        /// <param name="mbd">Modbusregister to convert</param>
        /// <returns>The value as float</returns>
        private float ToSingle(ushort[] mbd)
        {
            return BitConverter.ToSingle(new byte[] {
                    (byte)(mbd[1]     ), (byte)(mbd[1] >> 8),
                    (byte)(mbd[0]     ), (byte)(mbd[0] >> 8)
            }, 0);
        }

        /// <summary>
        /// Converts Modbusregisters to a string
        /// </summary>
        /// <param name="mbd">Modbusregister to convert</param>
        /// <returns>The value as string</returns>
        private string ToString(ushort[] mbd)
        {
            try
            {
                byte[] ba = new byte[mbd.Length * 2];

                for (int i = 0; i < mbd.Length; i++)
                {
                    ba[i * 2 + 0] = (byte)(mbd[i] >> 8);
                    ba[i * 2 + 1] = (byte)mbd[i];
                }
                return AdUtils.ByteArrayToString(ba);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Read holding registers from a device 
        /// </summary>
        /// <param name="readData">Array were the data is stored. Also tells how many register have to be read</param>
        /// <param name="slave">Slave address</param>
        /// <param name="startAdress">Startaddress of the register</param>
        /// <returns>True, if no errors occurred</returns>
        bool ReadHoldingRegisters(ref ushort[] readData, byte slave, ushort startAdress)
        {

            byte[] request = new byte[8];
            byte[] response = new byte[5 + 2 * readData.Length];

            try
            {
                if (Port.IsOpen)
                {
                    Array.Clear(readData, 0, readData.Length);
                    Port.DiscardOutBuffer();
                    Port.DiscardInBuffer();

                    BuildMessage(slave, 3, startAdress, (ushort)readData.Length, ref request);
                    while (Timer35.Enabled)
                        ;
                    WritePort(request);
                    ReadResponse(ref response, 0, response.Length);

                    if (CheckCrc(response))
                    {
                        // data start at byte 3 in the response
                        for (int j = 0; j < (response.Length - 5) / 2; j++)
                        {
                            readData[j] = response[2 * j + 3];
                            readData[j] <<= 8;
                            readData[j] += response[2 * j + 4];
                        }
                        return true;
                    }
                }
                else
                    OnDisconnected(new AdDisconnectedEventArgs(Port));

            }
            catch (Exception ex)
            {
                OnError(new AdErrorEventArgs(MethodBase.GetCurrentMethod(), ex.Message +
                    String.Format("\nAddress='{0}', Register='{1}', Request='{2}'", startAdress, readData.Length, BitConverter.ToString(request))));
            }
            return false;
        }

        /// <summary>
        /// Writes holding registers to a device 
        /// </summary>
        /// <param name="writeData">Array to be stored in the device</param>
        /// <param name="slave">Slave address</param>
        /// <param name="startAdress">Startaddress of the register</param>
        /// <param name="readresponse">Set to false if no response is expected by the controller</param>
        /// <returns>True, if no errors occurred</returns>
        bool WriteMultipleRegisters(byte slave, ushort startAdress, ushort[] writeData, bool readresponse = true)
        {
            if (writeData == null)
                return false;

            byte[] request = new byte[9 + 2 * writeData.Length];
            byte[] response = new byte[8];
            try
            {
                if (Port.IsOpen)
                {
                    Port.DiscardOutBuffer();
                    Port.DiscardInBuffer();

                    request[6] = (byte)(writeData.Length * 2);
                    for (int j = 0; j < writeData.Length; j++)
                    {
                        request[7 + 2 * j] = (byte)(writeData[j] >> 8);
                        request[8 + 2 * j] = (byte)(writeData[j]);
                    }
                    BuildMessage(slave, 16, startAdress, (ushort)writeData.Length, ref request);
                    WritePort(request);
                    if (!readresponse)
                        return true;

                    ReadResponse(ref response, 0, response.Length);

                    if (CheckCrc(response))
                    {
                        return true;
                    }
                }
                else
                    OnDisconnected(new AdDisconnectedEventArgs(Port));

            }
            catch (Exception ex)
            {
                OnError(new AdErrorEventArgs(MethodBase.GetCurrentMethod(), ex.Message +
                    String.Format("\nAdresse='{0}', Register='{1}', Request='{2}'", startAdress, writeData.Length, BitConverter.ToString(request))));
            }
            return false;
        }

        /// <summary>
        /// Reports the variationdependent string
        /// </summary>
        /// <param name="readData">String were the data is stored</param>
        /// <param name="slave">Slave address</param>
        /// <returns>True, if no errors occurred</returns>
        bool ReportSlaveId(ref string readData, byte slave)
        {

            byte[] request = new byte[4];
            byte[] response = new byte[1000];

            try
            {
                if (Port.IsOpen)
                {
                    Port.DiscardOutBuffer();
                    Port.DiscardInBuffer();

                    BuildMessage(slave, 17, 0, 0, ref request);
                    WritePort(request);

                    ReadResponse(ref response, 0, 3);
                    ReadResponse(ref response, 3, response[2] + 1 + 2);
                    Array.Resize(ref response, 3 + response[2] + 1 + 2);
                    if (CheckCrc(response))
                    {
                        // data start at byte 3 in the response
                        readData = Encoding.ASCII.GetString(response, 3, response.Length - 3 - 3).Trim('\0');
                        return true;
                    }
                }
                else
                    OnDisconnected(new AdDisconnectedEventArgs(Port));
            }
            catch (Exception ex)
            {
                OnError(new AdErrorEventArgs(MethodBase.GetCurrentMethod(), ex.Message + "\nRequest='" + BitConverter.ToString(request) + "'"));
                OnDisconnected(new AdDisconnectedEventArgs(Port));
            }
            return false;
        }

        /// <summary>
        /// Creates the CRC16 for Modbus RTU protocol
        /// </summary>
        /// <param name="message">The Modbus telegram for which the CRC is calculatet</param>
        /// <param name="CRC">Out returns the CRC</param>
        void GetCRC(byte[] message, ref byte[] CRC)
        {
            ushort CRCFull = 0xFFFF;
            byte CRCHigh = 0xFF, CRCLow = 0xFF;

            for (int i = 0; i < (message.Length) - 2; i++)
            {
                CRCFull = (ushort)(CRCFull ^ message[i]);

                for (int j = 0; j < 8; j++)
                {
                    ushort CRCLSB = (ushort)(CRCFull & 0x0001);
                    CRCFull = (ushort)((CRCFull >> 1) & 0x7FFF);

                    if (CRCLSB == 1)
                        CRCFull = (ushort)(CRCFull ^ 0xA001);
                }
            }
            CRC[1] = CRCHigh = (byte)((CRCFull >> 8) & 0xFF);
            CRC[0] = CRCLow = (byte)(CRCFull & 0xFF);
        }
        
        /// <summary>
        /// The Modbus protocol telegram builder is used to handle both types of directions
        /// </summary>
        /// <param name="address">Slave address</param>
        /// <param name="type">Protocoll command</param>
        /// <param name="start">Startaddress of the register</param>
        /// <param name="registers">Number of registers</param>
        /// <param name="message">The telgram data</param>
        void BuildMessage(byte address, byte type, ushort start, ushort registers, ref byte[] message)
        {
            byte[] CRC = new byte[2];

            // add the slave address and the type
            message[0] = address;
            message[1] = type;
            // add the start and number of registers if it is not a modbus type 17
            if (registers > 0)
            {
                message[2] = (byte)(start >> 8);
                message[3] = (byte)(start);
                message[4] = (byte)(registers >> 8);
                message[5] = (byte)(registers);
            }
            GetCRC(message, ref CRC);
            // add the CRC
            message[message.Length - 2] = CRC[0];
            message[message.Length - 1] = CRC[1];
        }

        /// <summary>
        /// Checks the CRC of a modbus telegram
        /// </summary>
        /// <param name="response">The modbus telegram</param>
        /// <returns>True if CRC is ok</returns>
        bool CheckCrc(byte[] response)
        {
            // get CRC
            byte[] crc = new byte[2];
            GetCRC(response, ref crc);
            // Compare to CRC in the response packet
            if(crc[0] == response[response.Length - 2] && crc[1] == response[response.Length - 1])
                return true;
            else
            {
                string response_str = BitConverter.ToString(response);
                string crc_str = BitConverter.ToString(crc);
                OnError(new AdErrorEventArgs(MethodBase.GetCurrentMethod(), String.Format("Response='{0}'. CRC='{1}'", response_str, crc_str)));
                return false;
            }                
        }

        /// <summary>
        /// Reads a modbus telegram from the port. Timer35 is used to determine the end of the telegram.
        /// </summary>
        /// <param name="response">The response</param>
        /// <param name="start">Start of the data for a modbus telegram</param>
        /// <param name="len">Length of the response</param>
        void ReadResponse(ref byte[] response, int start, int len)
        {
            for (int b = start; b < start + len; b++)
                response[b] = (byte)Port.ReadByte();                

            Timer35.Start();
        }
        #endregion


    }
}
