/*
 * Defines the abstract base for a device reached over an AdSerialPort. It holds the port, the
 * serial settings, the device description file, the active variant and firmware details, and
 * raises events for messages, errors, progress, connection and transfer stages. Upload and
 * Download first walk the DataGroupNode tree of DeviceFile to add transfer sizes into
 * DataSizeTotal. They then walk the tree again, sending each enabled data element through ReadNode
 * or WriteNode, which pick a virtual per-kind method by element name. Connect matches the string
 * returned by the virtual FunctionReadId against candidate ids, and UpdateFirmware picks a
 * bootloader helper from the controller node's Bootloader string; the base hooks return empty,
 * false or zero, so derived classes supply the device protocol.
 */
using Evrerix.Classes.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml;

namespace Evrerix.Classes
{
    /// <summary>
    /// ReadPort, WritePort and SetBaudRate use Port without a null check, so a port must be
    /// assigned first through the full constructor, SetupPort(port, settings) or Connect(comPort,
    /// ...).
    /// </summary>
    public abstract class Device
    {
        #region properties

        /// <summary>
        /// Supplies the DataGroupNode tree walked by transfers, the ControllerNodes list searched
        /// on connect, the ControllerNode read by firmware updates, and the per-node enable, read,
        /// write and function flags.
        /// </summary>
        [Browsable(false)]
        public AdDeviceXmlFile_2 DeviceFile { get; set; }
        /// <summary>
        /// Its id filters nodes in IsInVariant, and its fwids list is the candidate id list used to
        /// reconnect after a firmware update.
        /// </summary>
        protected variant VariantNode { get; private set; }
        [Browsable(false)]
        public portsettings PortSettings { get; private set; }

        protected String CompanyName { get; set; }

        [ReadOnly(true)]
        public int SerialNumber { get; set; }

        [Browsable(false)]
        public String FirmwareVersionString { get; set; }

        [ReadOnly(true)]
        public Version FirmwareVersion { get; set; }

        [ReadOnly(true)]
        public String FirmwareId { get; set; }

        [ReadOnly(true)]
        public String FirmwareDate { get; set; }

        protected String FirmwareTime { get; set; }

        /// <summary>
        /// Reset to zero at the start of each Upload and Download, then set to the sum of
        /// GetTransferSize over every data element the matching enable filter admits.
        /// </summary>
        [Browsable(false)]
        public Int32 DataSizeTotal { get; private set; }

        [Browsable(false)]
        public Int32 DataSizeProgress { get; set; }

        /// <summary>
        /// Set to 1 by the parameterless constructor.
        /// </summary>
        [ReadOnly(true)]
        public Byte SlaveAdress { get; set; }

        protected int Retries { get; set; }

        /// <summary>
        /// Replaced by SetupPort(port, settings) and by Connect(comPort, ...); both reconfigure the
        /// new port before use.
        /// </summary>
        [Browsable(false)]
        public AdSerialPort Port { get; private set; }
        #endregion

        #region Events

        /// <summary>
        /// Each On* method invokes its event with a null-conditional call, so raising an event that
        /// has no subscribers does nothing.
        /// </summary>
        public event EventHandler<AdMessageEventArgs> Message;
        public void OnMessage(AdMessageEventArgs e)
        {
            Message?.Invoke(this, e);
        }

        public event EventHandler<AdErrorEventArgs> Error;
        public void OnError(AdErrorEventArgs e)
        {
            Error?.Invoke(this, e);
        }

        public event EventHandler<AdProgressEventArgs> Progress;
        public void OnProgress(AdProgressEventArgs e)
        {
            Progress?.Invoke(this, e);
        }

        public event EventHandler<AdTryConnectEventArgs> TryConnect;
        public void OnTryConnect(AdTryConnectEventArgs e)
        {
            TryConnect?.Invoke(this, e);
        }

        public event EventHandler<AdConnectedEventArgs> Connected;
        public void OnConnected(AdConnectedEventArgs e)
        {
            Connected?.Invoke(this, e);
        }

        public event EventHandler<AdDisconnectedEventArgs> Disconnected;
        public void OnDisconnected(AdDisconnectedEventArgs e)
        {
            Disconnected?.Invoke(this, e);
        }

        public event EventHandler<AdTimeoutEventArgs> Timeout;
        public void OnTimeout(AdTimeoutEventArgs e)
        {
            Timeout?.Invoke(this, e);
        }

        /// <summary>
        /// Begin, End and Abort bracket Upload, Download and UpdateFirmware; Upload and Download
        /// raise Abort instead of End on failure, while UpdateFirmware raises End even after a
        /// helper has raised Abort.
        /// </summary>
        public event EventHandler<AdBeginTransmitEventArgs> BeginTransmit;
        public void OnBeginTransmitData(AdBeginTransmitEventArgs e)
        {
            BeginTransmit?.Invoke(this, e);
        }

        public event EventHandler<AdEndTransmitEventArgs> EndTransmit;
        public void OnEndTransmit(AdEndTransmitEventArgs e)
        {
            EndTransmit?.Invoke(this, e);
        }

        public event EventHandler<AdAbortTransmitEventArgs> AbortTransmitData;
        public void OnAbortTransmitData(AdAbortTransmitEventArgs e)
        {
            AbortTransmitData?.Invoke(this, e);
        }
        #endregion

        #region constructor

        /// <summary>
        /// Chains to the parameterless constructor for the default slave address and retry count,
        /// and assigns Port before SetupPort so the settings go to this port, which is left closed.
        /// </summary>
        public Device(AdSerialPort port, AdDeviceXmlFile_2 xdevicefile, variant variant, portsettings portsettings)
            : this()
        {
            Port = port;
            DeviceFile = xdevicefile;
            VariantNode = variant;
            SetupPort(portsettings);
        }
        public Device()
        {
            SlaveAdress = 1;
            Retries = 1;
        }
        #endregion

        #region file functions

        /// <summary>
        /// Dispatches on the element name; for example a "data" node goes to WriteDataNode, and any
        /// other name throws InvalidDataException carrying the node's inner XML.
        /// </summary>
        public bool WriteNode(XmlNode xn)
        {
            switch (xn.Name)
            {
                case "list": return WriteListNode(xn);
                case "data": return WriteDataNode(xn);
                case "datarange": return WriteDataRangeNode(xn);
                case "table": return WriteTableNode(xn);
                default: throw new InvalidDataException(string.Format("WriteNode(XmlNode)\r\n{0}", xn.InnerXml));
            }
        }

        /// <summary>
        /// The node is passed by ref so an override may swap it; in UploadRecursive a swap only
        /// changes the node used for the rest of that call, such as the XML put in the abort
        /// exception.
        /// </summary>
        public bool ReadNode(ref XmlNode xn)
        {
            switch (xn.Name)
            {
                case "list": return ReadListNode(ref xn);
                case "data": return ReadDataNode(ref xn);
                case "datarange": return ReadDataRangeNode(ref xn);
                case "table": return ReadTableNode(ref xn);
                default: throw new InvalidDataException(string.Format("ReadNode(XmlNode)\r\n{0}", xn.InnerXml));
            }
        }

        #endregion

        #region up-download-functions

        /// <summary>
        /// Sizing runs before BeginTransmit so listeners see the final DataSizeTotal when the
        /// transfer starts. Sizing sits outside the try, so its exceptions reach the caller. Any
        /// exception from the read pass, including the one thrown when the user chooses to abort,
        /// becomes an AbortTransmitData event with its message.
        /// </summary>
        public void Upload()
        {
            // summarize up size
            DataSizeProgress = 0;
            DataSizeTotal = 0;
            GetUploadSize(DeviceFile.DataGroupNode);

            // upload settings from device parameter registration
            OnBeginTransmitData(new AdBeginTransmitEventArgs("Upload"));
            try
            {
                UploadRecursive(DeviceFile.DataGroupNode);
                OnEndTransmit(new AdEndTransmitEventArgs("Upload"));
            }
            catch (Exception x)
            {
                OnAbortTransmitData(new AdAbortTransmitEventArgs("Upload abgebrochen:\n" + x.Message));
            }
        }


        /// <summary>
        /// A node that fails GetUploadEnabled skips its whole subtree. Data elements are read,
        /// tree-view elements recurse, and other nodes are ignored. After a failed read the user is
        /// asked: Yes throws with the node's XML and ends Upload, No continues with the next node.
        /// </summary>
        public void UploadRecursive(XmlNode upNode)
        {
            if (!GetUploadEnabled(upNode))
                return;

            if (AdUtils.IsDataElement(upNode))
            {
                if (!ReadNode(ref upNode))
                {
                    if (AdUtils.ShowQuery("Fehler beim Lesen von Daten.\nVorgang abbrechen ?") == DialogResult.Yes)
                        throw new Exception(upNode.OuterXml);
                }
            }
            else if (AdUtils.IsTreeViewElement(upNode))
            {
                foreach (XmlNode xnode in upNode.ChildNodes)
                {
                    UploadRecursive(xnode);
                }
            }
        }

        /// <summary>
        /// Uses the same filter and element tests as UploadRecursive, so the total counts exactly
        /// the nodes that pass will read; for example, a group holding two enabled data children of
        /// sizes 4 and 8 adds 12.
        /// </summary>
        public void GetUploadSize(XmlNode upNode)
        {
            if (!GetUploadEnabled(upNode))
                return;

            if (AdUtils.IsDataElement(upNode))
            {
                DataSizeTotal += GetTransferSize(upNode);
            }
            else if (AdUtils.IsTreeViewElement(upNode))
            {
                foreach (XmlNode xnode in upNode.ChildNodes)
                {
                    GetUploadSize(xnode);
                }
            }
        }

        /// <summary>
        /// Mirrors Upload, using GetDownloadEnabled for the filter and WriteNode for each data
        /// element.
        /// </summary>
        public void Download()
        {
            // summarize download size
            DataSizeProgress = 0;
            DataSizeTotal = 0;
            GetDownloadSize(DeviceFile.DataGroupNode);

            // download settings to the device
            OnBeginTransmitData(new AdBeginTransmitEventArgs("Download"));
            try
            {
                DownloadRecursive(DeviceFile.DataGroupNode);
                OnEndTransmit(new AdEndTransmitEventArgs("Download"));
            }
            catch (Exception x)
            {
                OnAbortTransmitData(new AdAbortTransmitEventArgs("Download abgebrochen:\n" + x.Message));
            }
        }

        /// <summary>
        /// A failed write asks the user; Yes throws and ends Download through its catch, No carries
        /// on with the remaining nodes.
        /// </summary>
        public void DownloadRecursive(XmlNode downNode)
        {
            if (!GetDownloadEnabled(downNode))
                return;

            if (AdUtils.IsDataElement(downNode))
            {
                if (!WriteNode(downNode))
                {
                    if (AdUtils.ShowQuery("Fehler beim Schreiben von Daten.\nVorgang abbrechen ?") == DialogResult.Yes)
                        throw new Exception(downNode.OuterXml);
                }
            }
            else if (AdUtils.IsTreeViewElement(downNode))
            {
                foreach (XmlNode xnode in downNode.ChildNodes)
                {
                    DownloadRecursive(xnode);
                }
            }
        }

        /// <summary>
        /// Applies the same download filter as DownloadRecursive so DataSizeTotal matches what is
        /// written.
        /// </summary>
        public void GetDownloadSize(XmlNode downNode)
        {
            if (!GetDownloadEnabled(downNode))
                return;

            if (AdUtils.IsDataElement(downNode))
            {
                DataSizeTotal += GetTransferSize(downNode);
            }
            else if (AdUtils.IsTreeViewElement(downNode))
            {
                foreach (XmlNode xnode in downNode.ChildNodes)
                {
                    GetDownloadSize(xnode);
                }
            }
        }

        /// <summary>
        /// Does nothing when no port is assigned.
        /// </summary>
        protected void DiscardBuffers()
        {
            Port?.DiscardInBuffer();
            Port?.DiscardOutBuffer();
        }
        #endregion

        #region port functions

        /// <summary>
        /// Tries the ports in list order and stops at the first success. Because Connect assigns
        /// Port, Port is left on the last port tried even when every attempt fails. An empty list
        /// returns false, and the id that was read is discarded.
        /// </summary>
        public Boolean AutoConnect(List<AdSerialPort> ports, List<String> searchId)
        {
            string readId = "";
            bool connected = false;

            foreach (AdSerialPort port in ports)
            {
                if (Connect(port, searchId, ref readId))
                {
                    connected = true;
                    break;
                }
            }
            return connected;
        }

        /// <summary>
        /// Closes the current port before replacing it, then applies the given settings to the new
        /// port.
        /// </summary>
        public void SetupPort(AdSerialPort port, portsettings settings)
        {
            if (Port != null)
                Port.ClosePort();

            Port = port;
            PortSettings = settings;
            SetupPort();
        }

        /// <summary>
        /// Keeps the current port and only replaces the settings before reapplying them.
        /// </summary>
        public void SetupPort(portsettings settings)
        {
            PortSettings = settings;
            SetupPort();
        }

        /// <summary>
        /// Applies only the given serial parameters and fixed 500 ms timeouts; unlike the private
        /// SetupPort it neither sets DTR nor changes PortSettings, and the port stays closed.
        /// </summary>
        public void SetupPort(serial serial)
        {
            if (Port != null)
            {
                Port.ClosePort();
                Port.BaudRate = serial.baud;
                Port.DataBits = serial.databits;
                Port.Parity = serial.parity;
                Port.StopBits = serial.stopbits;
                Port.ReadTimeout = 500;
                Port.WriteTimeout = 500;
            }
        }

        /// <summary>
        /// Closes the port before changing its parameters, then sets DTR and 500 ms read and write
        /// timeouts whether or not PortSettings exists. The port is left closed for Connect to
        /// open.
        /// </summary>
        private void SetupPort()
        {
            if (Port != null)
            {
                Port.ClosePort();
                if (PortSettings != null)
                {
                    Port.BaudRate = PortSettings.serial.baud;
                    Port.DataBits = PortSettings.serial.databits;
                    Port.Parity = PortSettings.serial.parity;
                    Port.StopBits = PortSettings.serial.stopbits;
                }
                Port.DtrEnable = true;
                Port.ReadTimeout = (300 + 200);
                Port.WriteTimeout = (300 + 200);
            }
        }

        /// <param name="searchId">Id table to search for</param>
        /// <param name="readId">Id if founded</param>
        public Boolean Connect(AdSerialPort comPort, List<String> searchId, ref String readId)
        {
            // Makes comPort the device port permanently and applies the current PortSettings to it
            // before the id search.
            Port = comPort;
            SetupPort();
            return Connect(searchId, ref readId);
        }

        /// <summary>
        /// The id that was read is discarded.
        /// </summary>
        public Boolean Connect(List<String> searchId)
        {
            String dummy = "";
            return Connect(searchId, ref dummy);
        }

        /// <summary>
        /// Opens the port and tries each candidate in order, raising TryConnect and calling
        /// FunctionReadId again for every candidate. An empty candidate accepts any non-empty reply
        /// without choosing a controller node or raising Connected. Another candidate matches when
        /// the reply contains it; for example, candidate "AB" matches reply "XAB1". Each failed
        /// non-empty candidate raises Disconnected. The port is closed only when nothing matches; a
        /// null Port returns false without events.
        /// </summary>
        public Boolean Connect(List<String> searchId, ref String readId)
        {
            if (Port!= null)
            {
                Port.OpenPort();
                foreach (String e in searchId)
                {
                    OnTryConnect(new AdTryConnectEventArgs(Port, e));
                    readId = FunctionReadId();
                    if (e == "")
                    {
                        if (readId.Length > 0)
                        {
                            readId.Contains(e);
                            OnTryConnect(new AdTryConnectEventArgs(Port, "any"));
                            return true;
                        }
                    }
                    else
                    {
                        if (readId.Contains(e))
                        {
                            // A ref parameter cannot be captured by a lambda, so the reply is
                            // copied into a local. ControllerNode becomes the first entry whose
                            // FirmwareId occurs in the reply, or null when none does.
                            string rid = readId;
                            DeviceFile.ControllerNode = DeviceFile.ControllerNodes.Find(cnode => rid.Contains(cnode.FirmwareId));
                            OnConnected(new AdConnectedEventArgs(Port));
                            return true;
                        }
                        else
                        {
                            OnDisconnected(new AdDisconnectedEventArgs(Port));
                        }
                    }
                }
                Port.ClosePort();
            }
            return false;
        }

        /// <summary>
        /// Leaves the port open afterwards, whatever state it was in before.
        /// </summary>
        public void SetBaudRate(int baud)
        {
            Port.ClosePort();
            Port.BaudRate = baud;
            Port.OpenPort();
        }

        /// <summary>
        /// Fills the whole array one character at a time; any exception, such as a read timeout,
        /// raises Timeout and returns false, and elements read before the failure stay in place.
        /// </summary>
        public Boolean ReadPort(ref char[] rd)
        {
            try
            {
                for (int i = 0; i < rd.Length; i++)
                    rd[i] = (char)Port.ReadChar();
                return true;
            }
            catch
            {
                OnTimeout(new AdTimeoutEventArgs(Port));
                return false;
            }
        }

        /// <summary>
        /// Same pattern as the char overload, filling every element or stopping at the first failed
        /// byte.
        /// </summary>
        public Boolean ReadPort(ref Byte[] rd)
        {
            try
            {
                for (int i = 0; i < rd.Length; i++)
                    rd[i] = (byte)Port.ReadByte();
                return true;
            }
            catch
            {
                OnTimeout(new AdTimeoutEventArgs(Port));
                return false;
            }
        }

        /// <summary>
        /// On failure rd keeps its previous value.
        /// </summary>
        public Boolean ReadPort(ref Byte rd)
        {
            try
            {
                rd = (byte)Port.ReadByte();
                return true;
            }
            catch
            {
                OnTimeout(new AdTimeoutEventArgs(Port));
                return false;
            }
        }

        /// <summary>
        /// Reads up to a NUL character; ReadTo consumes the delimiter without returning it, and on
        /// failure rd is left unchanged.
        /// </summary>
        public Boolean ReadPort(ref String rd)
        {
            Boolean ok = false;
            try
            {
                rd = Port.ReadTo("\x00");
                ok = true;
            }
            catch
            {
                OnTimeout(new AdTimeoutEventArgs(Port));
            }
            return ok;
        }

        /// <summary>
        /// After Write, the loop waits until BytesToWrite reaches zero so the method returns only
        /// once the output buffer has drained. Any exception raises Error with the port name and
        /// the message and returns false.
        /// </summary>
        public Boolean WritePort(Byte[] rawData)
        {
            try
            {
                Port.Write(rawData, 0, rawData.Length);
                while (Port.BytesToWrite>0)
                { }

                return true;
            }
            catch (Exception x)
            {
                OnError(new AdErrorEventArgs(System.Reflection.MethodInfo.GetCurrentMethod(), string.Format("'{0}'. \r\n{1}", Port.PortName, x.Message)));
                return false;
            }
        }
        #endregion

        #region firmware functions

        /// <summary>
        /// The sequence runs in this order: load the hex file, build the helper from the controller
        /// node's flash and page sizes, forward its events, and ask the device to enter its
        /// bootloader. It then reads the bootloader id, configures the port for it, writes the
        /// image from address 0 for GetBytesToWrite bytes, exits and restores the port. Any failure
        /// raises AbortTransmitData, and reconnecting with the variant's ids runs in both cases.
        /// </summary>
        public void UpdateFirmwareAd232(String fileName)
        {
            try
            {
                HexFile hexFile = new HexFile(fileName);
                OnMessage(new AdMessageEventArgs("UpdateFirmwareAd232()", hexFile.ToString()));
                int flashSize = DeviceFile.ControllerNode.FlashSize;
                int pageSize = DeviceFile.ControllerNode.PageSize;
                AdBootloaderAd232 bootloader = new AdBootloaderAd232(flashSize, pageSize, Port, true);
                bootloader.Message += (sender, e) => { OnMessage(e); };
                bootloader.Progress += (sender, e) => { OnProgress(e); };
                OnMessage(new AdMessageEventArgs("UpdateFirmwareAd232()", bootloader.ToString()));

                OnMessage(new AdMessageEventArgs("UpdateFirmwareAd232()", "Calling Bootloader ..."));
                FunctionCallBootLoader();

                String bl_id = bootloader.GetId();
                // An id starting with 'I' turns Duplex on, any other first character turns it off,
                // and an empty id leaves Duplex as the constructor set it.
                if (bl_id.Length > 0)
                    bootloader.Duplex = ((bl_id[0] == 'I') ? true : false);
                OnMessage(new AdMessageEventArgs("UpdateFirmwareAd232()", "Echo Bootloader '" + bl_id + "'."));
                bootloader.SetupPort(bl_id);
                byte[] rawData;
                rawData = hexFile.GetData(0, hexFile.GetBytesToWrite());
                bootloader.WriteFlash(rawData);
                bootloader.Exit();
                bootloader.RestorePort();
            }
            catch (Exception x)
            {
                OnAbortTransmitData(new AdAbortTransmitEventArgs(x.Message));
            }
            Connect(VariantNode.fwids);
        }

        /// <summary>
        /// Raises both port timeouts to 5000 ms for the update and sets them back to 500 ms on both
        /// the success and failure paths before reconnecting. The string returned by
        /// FunctionCallBootLoader is passed to the helper to configure the port.
        /// </summary>
        public void UpdateFirmwareXboot(String fileName)
        {
            try
            {
                HexFile hexFile = new HexFile(fileName);
                OnMessage(new AdMessageEventArgs("UpdateFirmwareXboot()", hexFile.ToString()));
                int flashSize = DeviceFile.ControllerNode.FlashSize;
                int pageSize = DeviceFile.ControllerNode.PageSize;
                Port.ReadTimeout = 5000;
                Port.WriteTimeout = 5000;
                AdBootloaderAvr109 bootloader = new AdBootloaderAvr109(flashSize, pageSize, Port);
                bootloader.Message += (sender, e) => { OnMessage(e); };
                bootloader.Progress += (sender, e) => { OnProgress(e); };
                OnMessage(new AdMessageEventArgs("UpdateFirmwareXboot()", bootloader.ToString()));

                OnMessage(new AdMessageEventArgs("UpdateFirmwareXboot()", "Calling Bootloader ..."));
                String bootEcho = FunctionCallBootLoader();

                OnMessage(new AdMessageEventArgs("UpdateFirmwareXboot()", string.Format("Echo Bootloader '{0}'.", bootEcho)));
                bootloader.SetupPort(bootEcho);

                byte[] rawData;
                rawData = hexFile.GetData(0, hexFile.GetBytesToWrite());
                bootloader.WriteFlash(rawData);
                bootloader.Exit();
                Port.ReadTimeout = 500;
                Port.WriteTimeout = 500;
            }
            catch (Exception x)
            {
                Port.ReadTimeout = 500;
                Port.WriteTimeout = 500;
                OnAbortTransmitData(new AdAbortTransmitEventArgs(x.Message));
            }
            Connect(VariantNode.fwids);
        }

        /// <summary>
        /// Passes zero flash and page sizes, parses no hex file and hands the file name straight to
        /// the helper. It closes the port after the bootloader call and before WriteFlash. Helper
        /// output is forwarded as Message events, with no Progress forwarding and no reconnect
        /// afterwards.
        /// </summary>
        public void UpdateFirmwareSamba(String fileName)
        {
            try
            {
                AdBootloaderSamba sam_ba = new AdBootloaderSamba(0, 0, Port);
                sam_ba.Message += (sender, e) => { OnMessage(e); };
                sam_ba.RedirectOutput += (sender, e) => { OnMessage(new AdMessageEventArgs("sam-ba", e.Message)); };
                FunctionCallBootLoader();
                sam_ba.Port.ClosePort();
                OnMessage(new AdMessageEventArgs("UpdateFirmwareSamba()", "Port schließen " + sam_ba.Port.PortName));
                sam_ba.WriteFlash(fileName);
            }
            catch (Exception x)
            {
                OnAbortTransmitData(new AdAbortTransmitEventArgs(x.Message));
            }
        }

        /// <summary>
        /// An empty Bootloader string selects UpdateFirmwareAd232, and "xboot" or "samba" in any
        /// letter case select the other helpers. Any other value raises Error. EndTransmit is
        /// raised after every branch, including the error branch.
        /// </summary>
        public void UpdateFirmware(String fileName)
        {
            String bootloader = DeviceFile.ControllerNode.Bootloader;
            OnBeginTransmitData(new AdBeginTransmitEventArgs("Firmwareupdate"));
            if (bootloader == "")
            {
                UpdateFirmwareAd232(fileName);
            }
            else if (bootloader.ToLower() == "xboot")
            {
                UpdateFirmwareXboot(fileName);
            }
            else if (bootloader.ToLower() == "samba")
            {
                UpdateFirmwareSamba(fileName);
            }
            else
            {
                OnError(new AdErrorEventArgs(System.Reflection.MethodInfo.GetCurrentMethod(), string.Format("Unbekannter Bootloader '{0}'", bootloader)));
            }
            OnEndTransmit(new AdEndTransmitEventArgs("Firmwareupdate"));
        }
        #endregion

        #region functions

        /// <summary>
        /// Because the base returns an empty string, Connect cannot match until this is overridden,
        /// and the Xboot helper receives an empty echo.
        /// </summary>
        public virtual String FunctionReadId()
        {
            return "";
        }

        public virtual String FunctionCallBootLoader()
        {
            return "";
        }

        public virtual void FunctionReset()
        { }

        /// <summary>
        /// The base versions of the date/time and control-word hooks report failure, return 0 or do
        /// nothing.
        /// </summary>
        public virtual Boolean FunctionWriteDateTime(ref XmlNode xn)
        {
            return false;
        }

        public virtual Boolean FunctionReadDateTime(ref XmlNode xn)
        {
            return false;
        }

        public virtual void FunctionWriteControlword(UInt16 controlword)
        { }

        public virtual UInt16 FunctionReadControlword()
        {
            return 0;
        }
        #endregion

        #region adFile access functions

        /// <summary>
        /// Because the base access hooks return false, any data element dispatched to them counts
        /// as a failure and prompts the user during a transfer.
        /// </summary>
        public virtual Boolean WriteListNode(XmlNode xn)
        {
            return false;
        }

        public virtual Boolean WriteDataNode(XmlNode xn)
        {
            return false;
        }

        public virtual Boolean WriteDataRangeNode(XmlNode xn)
        {
            return false;
        }

        public virtual Boolean WriteTableNode(XmlNode xn)
        {
            return false;
        }

        public virtual Boolean ReadListNode(ref XmlNode xn)
        {
            return false;
        }

        public virtual Boolean ReadDataNode(ref XmlNode xn)
        {
            return false;
        }

        public virtual Boolean ReadDataRangeNode(ref XmlNode xn)
        {
            return false;
        }

        public virtual Boolean ReadTableNode(ref XmlNode xn)
        {
            return false;
        }

        /// <summary>
        /// The base returns 0, so DataSizeTotal stays zero unless an override reports sizes.
        /// </summary>
        public virtual int GetTransferSize(XmlNode xn)
        {
            return 0;
        }

        public virtual Boolean SetFactorySettings()
        {
            return false;
        }
        #endregion

        #region protected helper methods

        /// <summary>
        /// A node with no direct "variant" children applies to every variant; otherwise one child's
        /// text must equal VariantNode.id exactly. For example, children "A" and "B" with id "B"
        /// give true, while id "C" gives false. Any exception, for instance a null VariantNode,
        /// counts as being in the variant.
        /// </summary>
        public Boolean IsInVariant(XmlNode xn)
        {
            try
            {
                XmlNodeList xnl = xn.SelectNodes("variant");
                if (xnl.Count == 0)
                {
                    return true;
                }
                String v = VariantNode.id;
                foreach (XmlNode x in xnl)
                {
                    if (x.InnerText.Equals(v))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Every condition must hold: in variant, enabled, not a function, writable, and neither a
        /// doc nor a user element; IsInVariant is evaluated first.
        /// </summary>
        public virtual Boolean GetDownloadEnabled(XmlNode xn)
        {
            return IsInVariant(xn) && DeviceFile.GetEnable(xn) && (!DeviceFile.GetFunction(xn)) && DeviceFile.GetWrite(xn) && !AdUtils.IsDocElement(xn) && !AdUtils.IsUserElement(xn);
        }

        /// <summary>
        /// Upload checks only variant membership, the read flag and the doc and user element tests;
        /// the enable and function flags are not consulted.
        /// </summary>
        public virtual Boolean GetUploadEnabled(XmlNode xn)
        {
            return IsInVariant(xn) && DeviceFile.GetRead(xn) && !AdUtils.IsDocElement(xn) && !AdUtils.IsUserElement(xn);
        }
        #endregion
    }
}
