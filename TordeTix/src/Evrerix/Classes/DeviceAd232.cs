/*
 * Reads and writes device values described by XML nodes over a serial port, moving one memory byte
 * per command telegram. The data, list, datarange and table handlers take address, type and size
 * from the node and call ReadEEPROM or WriteEEPROM. Bytes are turned into node text by GetXmlData
 * and node text back into bytes by GetTelegramData. Each successful memory transfer adds its byte
 * count to the shared DataSizeProgress and raises a progress event, while a failed port write or
 * read raises a disconnect event and aborts. Date and time use a separate seven-byte telegram, and
 * GetTransferSize returns the same byte counts the handlers add to the progress counter.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace Evrerix.Classes
{
    public class DeviceAd232 : Device
    {
        #region Constructor

        /// <summary>
        /// The defaults of 19200 baud, no parity and a write buffer of 20 apply only when no port
        /// settings are passed. The slave address is set to 0 and the port is opened in both cases,
        /// but nothing happens at all if the base left Port null.
        /// </summary>
        public DeviceAd232(AdSerialPort port, AdDeviceXmlFile_2 xdevicefile, variant xvariantnode, portsettings portsettings)
            : base(port, xdevicefile, xvariantnode, portsettings)
        {
            if (Port != null)
            {
                if (portsettings == null)
                {
                    Port.BaudRate = 19200;
                    Port.Parity = System.IO.Ports.Parity.None;
                    Port.WriteBufferSize = 20;
                }
                SlaveAdress = 0;
                Port.OpenPort();
            }
        }

        /// <summary>
        /// With no settings available, this constructor always applies the 19200 baud, no parity
        /// defaults before opening the port.
        /// </summary>
        public DeviceAd232()
            : base()
        {
            if (Port != null)
            {
                Port.BaudRate = 19200;
                Port.Parity = System.IO.Ports.Parity.None;
                Port.WriteBufferSize = 20;
                SlaveAdress = 0;
                Port.OpenPort();
            }
        }

        #endregion
        #region Functions


        /// <summary>
        /// Sends 'I' and expects a space-separated reply: id, version, three date tokens and a
        /// time. The version's second and third dot-separated parts become major and minor, so
        /// "x.3.7" yields Version 3.7. Any exception, such as fewer than six tokens or a
        /// non-numeric part, returns an empty string; properties set before the failure keep their
        /// new values.
        /// </summary>
        public override string FunctionReadId()
        {
            string reply = "";
            string[] tokens = {""};

            try
            {
                DiscardBuffers();
                byte[] bId = { (byte)'I' };
                if (WritePort(bId))
                {
                    if (ReadPort(ref reply))
                    {
                        tokens = reply.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        this.FirmwareId = tokens[0];
                        this.FirmwareVersionString = tokens[1];
                        this.FirmwareDate = tokens[2] + " " + tokens[3] + " " + tokens[4];
                        this.FirmwareTime = tokens[5];
                        string[] vtokens = FirmwareVersionString.Split(new char[] { '.' });
                        this.FirmwareVersion = new Version(int.Parse(vtokens[1]), int.Parse(vtokens[2]));
                    }
                }
                // If the write or read failed, tokens is still the one empty string, so FirmwareId
                // is cleared and an empty string is returned.
                return this.FirmwareId = tokens[0];
            }
            catch 
            {
                return "";
            }
        }

        /// <summary>
        /// List nodes are read exactly like single data nodes.
        /// </summary>
        public override bool ReadListNode(ref XmlNode xn)
        {
            return ReadDataNode(ref xn);
        }

        /// <summary>
        /// A datetime node goes to the clock telegram instead of memory. Any other node has its
        /// type's size read byte by byte from its address, decoded, and stored in the node's value
        /// child.
        /// </summary>
        public override bool ReadDataNode(ref XmlNode xn)
        {
            ushort address = DeviceFile.GetAdress(xn);
            string type = AdUtils.GetType(xn);
            if (type.Equals("datetime"))
                return FunctionReadDateTime(ref xn);
            int size = AdUtils.GetTypeSize(xn, -1);
            byte[] val = new byte[size];
            if (ReadEEPROM(ref val, address, size))
            {
                string valueString = GetXmlData(val, type);
                xn.SelectSingleNode("value").InnerText = valueString;
                DataSizeProgress += size;
                OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                return true;
            }
            return false;

        }

        /// <summary>
        /// A data range holds two values with two addresses and two value children, read in that
        /// order. On a failure the first value may already have been replaced when false is
        /// returned.
        /// </summary>
        public override bool ReadDataRangeNode(ref XmlNode xn)
        {
            ushort[] address = DeviceFile.GetAdresses(xn);
            string type = AdUtils.GetType(xn);
            int size = AdUtils.GetTypeSize(xn, -1);

            for (int i = 0; i < 2; i++)
            {
                byte[] val = new byte[size];

                if (ReadEEPROM(ref val, address[i], size))
                {
                    string valueString = GetXmlData(val, type);
                    xn.SelectNodes("value")[i].InnerText = valueString;
                    DataSizeProgress += size;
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
        /// The x and y lists are walked as parallel rows, reading x then y for each row, and each
        /// element's address comes from its own attribute. Type and size index 0 belong to x and
        /// index 1 to y. The row count is taken from x alone, so y needs at least as many elements.
        /// </summary>
        public override bool ReadTableNode(ref XmlNode xn)
        {
            XmlNodeList xnlx = xn.SelectNodes("x");
            XmlNodeList xnly = xn.SelectNodes("y");
            XmlNodeList[] xnla = { xnlx, xnly };
            string[] type = AdUtils.GetTypes(xn);
            int[] size = { AdUtils.GetTypeSize(xn, 0), AdUtils.GetTypeSize(xn, 1) };

            for (int i = 0; i < xnlx.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    ushort adrTable = AdUtils.GetAdressFromAttribute(xnla[j][i]);
                    byte[] valTable = new byte[size[j]];

                    if (ReadEEPROM(ref valTable, adrTable, size[j]))
                    {
                        string valueString = GetXmlData(valTable, type[j]);
                        xnla[j][i].InnerText = valueString;
                        DataSizeProgress += size[j];
                        OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Sends '7' followed by six zero bytes, then reads seven reply bytes one at a time. The
        /// reply layout is hour, minute, second, day, zero-based month, year low byte, year high
        /// byte. For example, bytes 14,5,9,3,0,0xE8,0x07 give "03.01.2024 14:05:09".
        /// </summary>
        public override bool FunctionReadDateTime(ref XmlNode xn)
        {
            byte[] data = new byte[7];
            string datatimestring = "";
            DiscardBuffers();
            if (!WritePort(new byte[] { (byte)'7', 0, 0, 0, 0, 0, 0 }))
            {
                OnDisconnected(new AdDisconnectedEventArgs(Port));
                return false;
            }
            for (int i = 0; i < 7; i++)
            {
                if (!ReadPort(ref data[i]))
                {
                    OnDisconnected(new AdDisconnectedEventArgs(Port));
                    return false;
                }
            }

            datatimestring += data[3].ToString("D2");               // day
            datatimestring += ("." + (data[4] + 1).ToString("D2")); // month
            datatimestring += ("." + ((data[6] << 8) + data[5]).ToString("D4"));    // year
            datatimestring += (" " + data[0].ToString("D2"));       // hour
            datatimestring += (":" + data[1].ToString("D2"));       // min 
            datatimestring += (":" + data[2].ToString("D2"));       // sec

            xn.SelectSingleNode("value").InnerText = datatimestring;

            return true;
        }


        /// <summary>
        /// List nodes are written exactly like single data nodes.
        /// </summary>
        public override bool WriteListNode(XmlNode xn)
        {
            return WriteDataNode(xn);
        }


        /// <summary>
        /// The telegram bytes and address are computed before the type check, so they are built
        /// even for datetime nodes, which then use the clock telegram instead. A datetime write
        /// adds nothing to the progress counter.
        /// </summary>
        public override bool WriteDataNode(XmlNode xn)
        {
            string type = xn.SelectSingleNode("type").InnerText;
            string value = xn.SelectSingleNode("value").InnerText;
            byte[] val = GetTelegramData(xn);
            ushort address = DeviceFile.GetAdress(xn);
            int length = AdUtils.GetTypeSize(xn, -1);

            if (type.Equals("datetime"))
            {
                if (FunctionWriteDateTime(ref xn))
                    return true;

            }
            else if (WriteEEPROM(val, address, length))
            {
                DataSizeProgress += length; OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each of the two values is encoded separately by index and written to its own address,
        /// stopping at the first failure.
        /// </summary>
        public override bool WriteDataRangeNode(XmlNode xn)
        {
            ushort[] address = DeviceFile.GetAdresses(xn);
            string type = xn.SelectSingleNode("type").InnerText;
            int length = AdUtils.GetTypeSize(xn, -1);

            for (int i = 0; i < 2; i++)
            {
                byte[] val = GetTelegramData(xn, i);

                if (WriteEEPROM(val, address[i], length))
                {
                    DataSizeProgress += length; OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Mirrors ReadTableNode: column j (0 for x, 1 for y) of row i is encoded and written to
        /// the address in that element's attribute.
        /// </summary>
        public override bool WriteTableNode(XmlNode xn)
        {
            XmlNodeList xnlx = xn.SelectNodes("x");
            XmlNodeList xnly = xn.SelectNodes("y");
            XmlNodeList[] xnla = { xnlx, xnly };
            string[] types = AdUtils.GetTypes(xn);
            int[] size = { AdUtils.GetTypeSize(xn, 0), AdUtils.GetTypeSize(xn, 1) };

            for (int i = 0; i < xnlx.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    ushort adrTable = AdUtils.GetAdressFromAttribute(xnla[j][i]);
                    byte[] valTable = GetTelegramData(xn, j, i);

                    if (WriteEEPROM(valTable, adrTable, size[j]))
                    {
                        DataSizeProgress += size[j];
                        OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Node text that does not parse as a date falls back to the current local time. The
        /// telegram is '7', hour, minute, second, day, month and year minus 2000, and the seven
        /// reply bytes are read back into the same array. The device clock is then read again so
        /// the node shows the device's value, but the result of that read is not used for the
        /// return value.
        /// </summary>
        public override bool FunctionWriteDateTime(ref XmlNode xn)
        {
            DateTime now = DateTime.Now;
            string datetimestring = xn.SelectSingleNode("value").InnerText;
            DateTime datetime;
            byte[] val = new byte[7];

            if (!DateTime.TryParse(datetimestring, out datetime))
            {
                datetime = now;
            }

            val[0] = (byte)'7';
            val[1] = (byte)datetime.Hour;
            val[2] = (byte)datetime.Minute;
            val[3] = (byte)datetime.Second;
            val[4] = (byte)datetime.Day;
            val[5] = (byte)datetime.Month;
            // The byte cast wraps years outside 2000 to 2255; for example, 2024 is sent as 24.
            val[6] = (byte)(datetime.Year - 2000);

            DiscardBuffers();
            if (!WritePort(val))
            {
                OnDisconnected(new AdDisconnectedEventArgs(Port));
                return false;
            }
            for (int i = 0; i < 7; i++)
            {
                if (!ReadPort(ref val[i]))
                {
                    OnDisconnected(new AdDisconnectedEventArgs(Port));
                    return false;
                }
            }
            FunctionReadDateTime(ref xn);

            return true;
        }

        /// <summary>
        /// Each byte is sent as 'L', the address high byte, the address low byte and the value. One
        /// reply byte is awaited before the next command, and the address rises by one per byte, so
        /// three bytes at 0x0102 go to 0x0102, 0x0103 and 0x0104. val must hold at least size
        /// bytes.
        /// </summary>
        private bool WriteEEPROM(byte[] val, uint adr, int size)
        {
            byte[] rd = new byte[size];

            DiscardBuffers();

            for (int i = 0; i < size; i++)
            {
                // Only the low 16 bits of the address reach the device.
                byte[] bw = { (byte)'L', (byte)(adr >> 8), (byte)(adr), (byte)(val[i]) };
                if (!WritePort(bw))
                {
                    OnDisconnected(new AdDisconnectedEventArgs(Port));
                    return false;
                }

                if (!ReadPort(ref rd[i]))
                {
                    OnDisconnected(new AdDisconnectedEventArgs(Port));
                    return false;
                }
                adr++;
            }

            return true;
        }


        /// <summary>
        /// Each byte is requested with 'c' and the 16-bit address, and the single reply byte is the
        /// memory content. Bytes are stored in address order, so multi-byte values are later
        /// decoded in host byte order by BitConverter. rd must hold at least size bytes.
        /// </summary>
        private bool ReadEEPROM(ref byte[] rd, uint adr, int size)
        {
            DiscardBuffers();

            for (int i = 0; i < size; i++)
            {
                byte[] bw = { (byte)'c', (byte)(adr >> 8), (byte)(adr) };
                if (!WritePort(bw))
                {
                    OnDisconnected(new AdDisconnectedEventArgs(Port));
                    return false;
                }
                if (!ReadPort(ref rd[i]))
                {
                    OnDisconnected(new AdDisconnectedEventArgs(Port));
                    return false;
                }
                adr++;
            }

            return true;
        }



        /// <summary>
        /// Sends 0x52 and a zero byte and discards the reply up to a NUL character. It then sends
        /// "I" and returns the text up to the next NUL. This goes straight to Port without
        /// discarding buffers or raising disconnect events, so port exceptions reach the caller.
        /// </summary>
        public override string FunctionCallBootLoader()
        {
            const byte CMD_CALL_BOOTLOADER = 0x52;
            byte[] data = { CMD_CALL_BOOTLOADER, 0 };
            Port.Write(data, 0, 2);
            Port.ReadTo("\0");

            Port.Write("I");
            return Port.ReadTo("\0");
        }
        /// <summary>
        /// Sends 0x61 with two zero bytes and waits for no reply; the write result is ignored.
        /// </summary>
        public override void FunctionReset()
        {
            const byte CMD_RESET = 0x61;
            byte[] data = { CMD_RESET, 0 , 0 };
            WritePort(data);
            return;
        }
        /// <summary>
        /// Sends 'A' with two zero bytes. The result is true only if both the write and the
        /// following read succeed; the reply content is not examined.
        /// </summary>
        public override bool SetFactorySettings()
        {
            byte[] data = { (byte)'A', 0, 0 };
            if (WritePort(data))
            {
                byte[] reply = new byte[2];
                return ReadPort(ref reply);
            }
            return false;
        }
        #endregion
        #region Utils
        /// <summary>
        /// Returns the number of memory bytes a node's read or write moves, matching what the
        /// handlers add to DataSizeProgress. A data or list node counts one value, a datarange two
        /// values, and a table the sum of the x and y sizes times its value count; x size 2, y size
        /// 1 and 10 rows give 30. Any other element name throws InvalidDataException.
        /// </summary>
        public override int GetTransferSize(XmlNode xn)
        {
            int Sz;
            string name = xn.Name;


            switch (name)
            {
                case "list":
                case "data":
                    Sz = AdUtils.GetTypeSize(xn, -1);
                    break;

                case "datarange":
                    Sz = 2*AdUtils.GetTypeSize(xn, -1);
                    break;
                
                case "table":
                    AdUtils.GetTypes(xn);
                    int szValue = AdUtils.GetTypeSize(xn, 0) + AdUtils.GetTypeSize(xn, 1);
                    int Cnt = AdUtils.GetTableValueCount(xn);
                    Sz = szValue * Cnt;
                    break;

                default:
                    throw (new System.IO.InvalidDataException("Ungültiger Elementname '" + xn.Name + "' in GetTransferSize(XmlNode)"));
            }

            return Sz;
        }


        /// <summary>
        /// Decodes the leading bytes of data by type name using BitConverter, so byte order follows
        /// the host. An unlisted type, including datetime, yields an empty string, and data must be
        /// at least as long as the type.
        /// </summary>
        private string GetXmlData(byte[] data, string type)
        {
            string Result = "";
            switch (type)
            {
                case "u08":
                    Result = data[0].ToString();
                    break;
                case "s08":
                    Result = ((sbyte)data[0]).ToString();
                    break;
                case "u16":
                    Result = BitConverter.ToUInt16(data, 0).ToString();
                    break;
                case "s16":
                    Result = BitConverter.ToInt16(data, 0).ToString();
                    break;
                case "u32":
                    Result = BitConverter.ToUInt32(data, 0).ToString();
                    break;
                case "s32":
                    Result = BitConverter.ToInt32(data, 0).ToString();
                    break;
                case "single":
                    // Floats are formatted through AdXmlFile.ToString rather than float.ToString.
                    Result = AdXmlFile.ToString(BitConverter.ToSingle(data, 0));
                    break;
                case "string":
                    Result = AdUtils.ByteArrayToString(data);
                    break;
            }

            return Result;
        }

        /// <summary>
        /// A numeric maxvalue child sets the string length passed to StringToByteArray. If it is
        /// missing or unparseable, the exception is swallowed and the length stays 0.
        /// </summary>
        private byte[] GetTelegramData(XmlNode xn)
        {
            string type = xn.SelectSingleNode("type").InnerText;
            string strval = xn.SelectSingleNode("value").InnerText;
            int len = 0;

            try
            {
                len = Convert.ToInt32(xn.SelectSingleNode("maxvalue").InnerText);
            }
            catch
            {
                // no maxvalue node - no problem
            }

            return GetTelegramData(strval, type, len);
        }

        /// <summary>
        /// idx picks which value child to encode, 0 or 1 for a data range.
        /// </summary>
        private byte[] GetTelegramData(XmlNode xn, int idx)
        {
            string type = xn.SelectSingleNode("type").InnerText;
            string strval = xn.SelectNodes("value")[idx].InnerText;
            int len = 0;

            try
            {
                len = Convert.ToInt32(xn.SelectSingleNode("maxvalue").InnerText);
            }
            catch
            {
                // no maxvalue node - no problem
            }

            return GetTelegramData(strval, type, len);
        }

        /// <summary>
        /// col 0 selects the x list and col 1 the y list, with the type taken from the col-th type
        /// child; row selects the element within that list.
        /// </summary>
        private byte[] GetTelegramData(XmlNode xn, int col, int row)
        {
            XmlNodeList xnlx = xn.SelectNodes("x");
            XmlNodeList xnly = xn.SelectNodes("y");
            XmlNodeList[] xnla = { xnlx, xnly };
            string type = xn.SelectNodes("type")[col].InnerText;
            string val = xnla[col][row].InnerText;
            int len = 0;

            try
            {
                len = Convert.ToInt32(xn.SelectSingleNode("maxvalue").InnerText);
            }
            catch
            {
                // no maxvalue node - no problem
            }

            return GetTelegramData(val, type, len);
        }

        /// <summary>
        /// Encodes text into bytes by type name, and an unlisted type returns a single zero byte.
        /// Text that is out of range or badly formatted, such as "300" for u08, makes Convert
        /// throw, and the exception reaches the write handler's caller. WriteEEPROM sends the
        /// type's size from this array, so the encoded length must be at least that size.
        /// </summary>
        private byte[] GetTelegramData(string data, string type, int len)
        {
            byte[] bytes = { 0 };

            switch (type)
            {
                case "u08":
                    bytes[0] = Convert.ToByte(data);
                    break;
                case "s08":
                    // The signed value is reinterpreted as its two's-complement byte, so "-1"
                    // becomes 0xFF.
                    bytes[0] = (byte)Convert.ToSByte(data);
                    break;
                case "u16":
                    bytes = BitConverter.GetBytes(Convert.ToUInt16(data));
                    break;
                case "s16":
                    bytes = BitConverter.GetBytes(Convert.ToInt16(data));
                    break;
                case "u32":
                    bytes = BitConverter.GetBytes(Convert.ToUInt32(data));
                    break;
                case "s32":
                    bytes = BitConverter.GetBytes(Convert.ToInt32(data));
                    break;
                case "single":
                    bytes = BitConverter.GetBytes(AdXmlFile.ToSingle(data));
                    break;
                case "string":
                    bytes = AdUtils.StringToByteArray(data, len);
                    break;
            }

            return bytes;
        }
        #endregion
    }
}
