using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.IO.Ports;


namespace Evrerix.Classes
{
    /// <summary>
    /// Fuer die Simulation des Modbus-Gerätes
    /// DeviceAdModbus fuer die Simulation
    /// Schreiben und Lesen aus Datei statt von Modbusregistern
    /// </summary>
    public class DeviceAdModbusFile : DeviceAdModbus
    {
        #region DeviceAdModbusFile properties
        /// <summary>
        /// The filepath where the simulated device is stored, set in constructor
        /// </summary>
        string fileName;

        /// <summary>
        /// Contains modbusregister values, which could not be handled
        /// </summary>
        List<string> unhandledModbusRegisters;


        /// <summary>
        /// Gets the list of unhandled modbusregister values
        /// </summary>
        public List<string> UnhandledModbusRegisters
        {
            get { return unhandledModbusRegisters; }
            set { unhandledModbusRegisters = value; }
        }
        
        #endregion
        
        #region DeviceAdModbusFile methodes
        /// <summary>
        /// Constructs the file device. Values are saved in a textfile, but could be saved in a bytarray too.
        /// </summary>
        /// <param name="app">The jalteza application needed for connection to ToolStripStatusLabel etc</param>
        /// <param name="fn">The filepath where the file is stored</param>
        public DeviceAdModbusFile(JalteZaApp app, string fn)
            : base(null, app.Device.DeviceFile, app.VariantNode, null)
        {
                       
            fileName = fn;
            OnConnected(new AdConnectedEventArgs(Port)); 

            unhandledModbusRegisters = new List<string>();
        }

        /// <summary>
        /// Enables the download of a xmlnode in a state diagramm
        /// </summary>
        /// <param name="xn">The xmlnode</param>
        public override bool GetDownloadEnabled(XmlNode xn)
        {
            return IsInVariant(xn) && DeviceFile.GetWrite(xn) && !AdUtils.IsDocElement(xn);
        }

        /// <summary>
        /// Enables the upload of a xmlnode in a state diagram
        /// </summary>
        /// <param name="xn">The xmlnode</param>
        public override bool GetUploadEnabled(XmlNode xn)
        {

            return IsInVariant(xn) && DeviceFile.GetRead(xn) && !AdUtils.IsDocElement(xn);
        }
        #endregion
        #region Device function
        /// <summary>
        /// Reads out the variant_id from third line of txtfile
        /// </summary>
        /// <returns>Returns the variant_id as string</returns>
        public override string FunctionReadId()
        {
            //die ersten drei Zeilen der TXT-Datei einlesen
            StreamReader file = new StreamReader(fileName);
            string varId = file.ReadLine();
            varId = file.ReadLine();
            varId = file.ReadLine(); //variant_id zeile
            file.Close();

            FirmwareId = varId; 
            return varId; 
        }

        /// <summary>
        /// Returns the line containing the substring
        /// </summary>
        /// <param name="substring">The substring</param>
        /// <returns>The line</returns>
        public string FunctionSearchId(string substring)
        {


            StreamReader file = new StreamReader(fileName);
            string line = "";

            while (!file.EndOfStream)
            {
                line = file.ReadLine();
                if (line.Contains(substring))
                {
                    file.Close();
                    return line;
                }
                else if (line.Contains("[Tabelle]"))
                {
                    file.Close();
                    return "";
                }
                
            }

            file.Close();
            return "";
        }
        /// <summary>
        /// Is not possible on file level. Returns parameterstring
        /// </summary>
        /// <returns>The parameterstring</returns>
        public override string FunctionCallBootLoader()
        {
            return "";        
        }

        /// <summary>
        /// Is not possible on file level
        /// </summary>
        public override void FunctionReset()
        { }

        /// <summary>
        /// Is not possible on file level
        /// </summary>
        /// <returns>Returns false</returns>
        public override bool SetFactorySettings()
        {
            return false;
        }
        #endregion
        #region Modbus specific
        /// <summary>
        /// Eqals WriteDataNode because the telegram data and the real data are both descibed in the variant section
        /// of the jalteza modell
        /// </summary>
        /// <param name="xn">The xmlnode with the values to write</param>
        /// <returns>True because there is no protocol response or connection</returns>
        public override bool WriteListNode(XmlNode xn)
        {
            return WriteDataNode(xn);
        }

        /// <summary>
        /// Writes a xmlnode as register address and value to a simulated module
        /// </summary>
        /// <param name="xn">The xmlnode with the values to write</param>
        /// <returns>True because there is no protocol response or connection</returns>
        public override bool WriteDataNode(XmlNode xn)
        {
            StreamWriter swr = new StreamWriter(fileName, true);

            int transfersize = GetTransferSize(xn);
            string telegramData = CreateTelegramData(xn);
            swr.WriteLine(DeviceFile.GetAdress(xn).ToString() + "=" + telegramData);

            swr.Close();

            DataSizeProgress += transfersize;
            OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
            return true;
        }

        public override bool WriteDataRangeNode(XmlNode xn)
        {

            StreamWriter swr = new StreamWriter(fileName, true);

            int transfersize = AdUtils.GetTypeSize(xn);
            ushort[] adresses = DeviceFile.GetAdresses(xn);

            //For both numbers of the datarange element:
            for (int j = 0; j < 2; j++)
            {
                string telegramData = CreateModbusData(xn, j);
                swr.WriteLine(adresses[j].ToString() + "=" + telegramData);

                DataSizeProgress += transfersize;
                OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
            }
            swr.Close();
            return true;
        }


        /// <summary>
        /// Writes the values from the given table-xmlnode to the simulated file device
        /// </summary>
        /// <param name="xn">The xmlnode with the table values</param>
        /// <returns>True because there is no protocol response or connection</returns>
        public override bool WriteTableNode(XmlNode xn)
        {
            StreamWriter swr = new StreamWriter(fileName, true);

            // Both numbers of the table elements are writen consecutively. 
            // First the column value number one, second the column value number two etc....
            XmlNodeList xl = xn.SelectNodes("x");
            XmlNodeList yl = xn.SelectNodes("y");
            XmlNodeList[] nl = new XmlNodeList[2] { xl, yl };
            string[] types = AdUtils.GetTypes(xn);
            for (int i = 0; i < xl.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    // Get adress of column value
                    ushort a = AdUtils.GetAdressFromAttribute(nl[j][i]);

                    // An array of Modbusregister-Strings
                    string d = CreateModbusData(nl[j][i].InnerText, types[j]);

                    int s = AdUtils.GetTypeSize(xn, j);
                    swr.WriteLine(a.ToString() + "=" + d);

                    DataSizeProgress += s;
                    OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));

                }
            }
            swr.Close();
            return true;
        }

        /// <summary>
        /// Returns the value given at adress from the simulated module.
        /// </summary>
        /// <param name="adr">The modbus adress as string</param>
        /// <param name="type">The desired type as string</param>
        /// <param name="val">The value by reference as string </param>
        /// <returns>True if adress exists in file, false if not.</returns>
        public bool ReadFromFile(string adr, string type, ref string val)
        {
            StreamReader file = new StreamReader(fileName);

            while (!file.EndOfStream)
            {
                string line = file.ReadLine();

                if (line.StartsWith(adr + "="))
                {
                    file.Close();
                    string[] keyValue = line.Split(new char[] { '=' }, 2);
                    val = GetModbusData(keyValue[1], type);
                    return true;
                }
            }
            file.Close();
            unhandledModbusRegisters.Add(String.Format("Unbehandeltes Modbusregister '{0}'. Typ '{1}'.", adr, type));
            return false;
        }

        /// <summary>
        /// Reads the adresses and defines the type of the given list-xmlnode
        /// and overwrites the given values with the values from the simulated module
        /// </summary>
        /// <param name="xn">The xmlnode to be read with the targeted adress and type</param>
        /// <returns>True, if the adress exists at the module</returns>
        public override bool ReadListNode(ref XmlNode xn)
        {
            return ReadDataNode(ref xn);
        }
        /// <summary>
        /// Reads the adresses and defines the type of the given data-xmlnode
        /// and overwrites the given values with the values from the simulated module
        /// </summary>
        /// <param name="xn">The xmlnode to be read with the targeted adress and type</param>
        /// <returns>True, if the adress exists at the module</returns>
        public override bool ReadDataNode(ref XmlNode xn)
        {
            ushort adress = DeviceFile.GetAdress(xn);
            string type = AdUtils.GetType(xn);
            int ds = AdUtils.GetTypeSize(xn);
            string val = "";
            if(ReadFromFile(adress.ToString(), type, ref val)==true)
            { 
                xn.SelectSingleNode("value").InnerText = val;
                DataSizeProgress += ds;
                OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                return true;
            }
            
            else //Adress doesn't exist in simulated module
                return false;
        }

        /// <summary>
        /// Reads the adress for both numbers and defines the type of the given datarange-xmlnode
        /// and overwrites the given values with the values from the simulated module
        /// </summary>
        /// <param name="xn">The xmlnode to be read with the targeted adresses and type</param>
        /// <returns>True, if the adresses exist at the module</returns>
        public override bool ReadDataRangeNode(ref XmlNode xn)
        {
            ushort[] adresses = DeviceFile.GetAdresses(xn);
            string type = AdUtils.GetType(xn);
            int ds = AdUtils.GetTypeSize(xn);

            string val = "";
            for (int j = 0; j < 2; j++ )
            {
                
                if(ReadFromFile(adresses[j].ToString(), type, ref val))
                {
                    xn.SelectNodes("value")[j].InnerText = val;   
                    DataSizeProgress += ds;
                    OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                }
                else
                    return false;
                
            }
            return true;
        }

        /// <summary>
        /// Reads the adress for both numbers and defines the type of the given table-xmlnode
        /// and overwrites the given values with the values from the simulated module
        /// </summary>
        /// <param name="xn">The xmlnode to be read with the targeted adresses and type</param>
        /// <returns>True, if the adresses exist at the module</returns>
        public override bool ReadTableNode(ref XmlNode xn)
        {
            XmlNodeList xl = xn.SelectNodes("x");
            XmlNodeList yl = xn.SelectNodes("y");
            XmlNodeList[] nl = new XmlNodeList[2] { xl, yl };
            string val = "";
            string[] types = AdUtils.GetTypes(xn);
            int[] ds = new int[2]{0, 0};

            // Get size of x- and y-values
            ds[0]  = AdUtils.GetTypeSize(xn, 0);
            ds[1]  = AdUtils.GetTypeSize(xn, 1);

            // Both numbers of the table elements are read consecutively. 
            // First the column value number one, second the column value number two etc....
            for (int i = 0; i < xl.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    ushort actualadr = AdUtils.GetAdressFromAttribute(nl[j][i]);
                    if (ReadFromFile(actualadr.ToString(), types[j], ref val))
                    {
                        nl[j][i].InnerText = val;

                        DataSizeProgress += ds[j];
                        OnProgress(new AdProgressEventArgs(DataSizeProgress, DataSizeTotal, "Bytes"));
                    }
                    else
                        return false;

                }
            }
            return true;
        }


        private string CreateTelegramData(XmlNode xn)
        {
            
            string valuestr = xn.SelectSingleNode("value").InnerText;
            string type = xn.SelectSingleNode("type").InnerText;
            string register;

            if (type.Equals("string"))
            {
                register = valuestr;
            }
            else
            {
                register = CreateModbusData(valuestr, type);
            }
            return register;
            
        }
         /// <summary>
        /// Creates the telegram data for a device out of a xmlnode by choosing the wanted value in value element
        /// </summary>
        /// <param name="xn">The xmlnode</param>
        /// <param name="idx">Number of the value element</param>
        /// <returns>The telegram data as Modbus registers</returns>
        private string CreateModbusData(XmlNode xn, int idx)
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
        private string CreateModbusData(string datastr, string type)
        {

            string register="";

                switch (type)
                {
                    case "u08":
                        register =  datastr;
                        break;
                    case "s08":
                        register = datastr;
                        break;
                    case "u16":
                        register = datastr;
                        break;
                    case "s16":
                        register = datastr;
                        break;
                    case "u32":
                    case "ip":
                    case "timestamp":
                         register=datastr;
                        break;
                    case "s32":
                        register = datastr;
                        break;
                    case "single":
                        {
                            // Wichtig fürs Format in der txt, es muss 1.23 sein, nicht 1,23
                            register = datastr.Trim();
                            register = register.Replace(',', '.');
                            break;
                        }
                    case "datetime":
                        {
                            register = datastr;
                            break;
                        }
                }
            
            return register;
        }

        /// <summary>
        /// Converts Modbusregisters to a specific data string
        /// </summary>
        /// <param name="data">Modbusregisters with data</param>
        /// <param name="type">String containing the type of the modbus register</param>
        /// <returns>The specific value as string</returns>
        private string GetModbusData(string data, string type)
        {

            switch (type)
            {
                case "u08":
                    data = data.Trim();
                    return data;
                case "s08":
                    data = data.Trim();
                    return data;
                case "u16":
                    data = data.Trim();
                    return data ;
                case "s16":
                    data = data.Trim();
                    return data;
                case "u32":
                    data = data.Trim();
                    return data ;
                case "s32":
                    data = data.Trim();
                    return data ;
                case "single":
                    {
                        data = data.Trim();
                        data = data.Replace('.',',');
                        
                        return data ;
                    }
                case "string":
                    {
                        data = data.Trim();
                        return data ;
                    }
                case "ip":
                    {
                        data = data.Trim();
                        return data ;
                    }
                case "timestamp":
                case "datetime":
                    data = data.Trim();
                    return data;
            }
            return "";
        }
        
        #endregion
    }
}
