/*
 * Holds the application state around one open device: the configuration folder named Data beside
 * the assembly, a temp folder holding the event log, and the header loaded from header.xml. A
 * device is opened either from a saved device file, whose variant id is looked up in the header,
 * or from a variant chosen from the header. Either way the previous port is closed, a
 * protocol-specific Device replaces the old one, and DeviceChanged is raised. Connecting,
 * searching, upload and download then act on that Device, with failures logged and reported
 * through the Error event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using Settings = Evrerix.Properties.JalteZa;

namespace Evrerix.Classes
{
    public class JalteZaApp
    {
        private readonly string[] Args;
        private readonly ResourceManager ResMan;

        public Device Device { get; private set; }
        public variant VariantNode { get; private set; }
        public header HeaderFile { get; private set; }
        public AdLog EventLogFile { get; private set; }
        public AdLog CsvLogFile { get; set; }
        public Version DeviceFileVersion { get; private set; }
        public string ConfigPath { get; private set; }
        public string TempPath { get; private set; }

        public string VariantPicFileName { get { return Path.Combine(ConfigPath, VariantNode.pic); } }
        public string LogoFileName { get { return Path.Combine(ConfigPath, HeaderFile.oem.logo); } }
        public string IconFileName { get { return Path.Combine(ConfigPath, HeaderFile.oem.icon); } }

        public event EventHandler<AdErrorEventArgs> Error;
        public event EventHandler<AdDeviceChangedEventArgs> DeviceChanged;

        /// <summary>
        /// TempPath must exist before the log is used, because appending to the log file does not
        /// create missing folders.
        /// </summary>
        public JalteZaApp(string[] args, ResourceManager resman)
        {
            Args = args;
            ResMan = resman;
            ConfigPath = Path.Combine(Path.GetDirectoryName(typeof(JalteZaApp).Assembly.Location), "Data");
            TempPath = Path.Combine(Path.GetTempPath(), typeof(JalteZaApp).Assembly.GetName().Name);
            Directory.CreateDirectory(TempPath);
            EventLogFile = new AdLog(Path.Combine(TempPath, "JalteZa.log"));
            LoadHeader();
        }

        /// <summary>
        /// Every reported error is logged first, then raised to Error listeners.
        /// </summary>
        void OnError(MethodBase methodbase, string text)
        {
            EventLogFile.LogError(methodbase, text);
            Error?.Invoke(this, new AdErrorEventArgs(methodbase, text));
        }

        public void LoadHeader()
        {
            HeaderFile = new header(Path.Combine(ConfigPath, "header.xml"), AdUtils.ShortLanguage);
        }

        /// <summary>
        /// Arguments "user=oem|fm|0815" and "file=devicefile.xml".
        /// </summary>
        public void ParseCommandline()
        {
            // Each argument is split at its first '=' only, so file=a=b.xml opens a=b.xml, and an
            // argument without '=' gets an empty value. Leading '-' and '/' are stripped and the
            // key is lowercased, so --FILE matches too, but the user value is compared exactly as
            // given.
            foreach (string arg in Args)
            {
                string[] kv = arg.Split(new char[] { '=' }, 2);
                string value = kv.Length > 1 ? kv[1] : "";
                switch (kv[0].TrimStart('-', '/').ToLower())
                {
                    case AdCommandline.File:
                        // Exceptions from opening the file are not caught here and reach the
                        // caller.
                        OpenDevice(value, Settings.Default.DeviceAdress);
                        break;
                    case AdCommandline.User:
                        if (value == AdCommandline.UserOem || value == AdCommandline.UserFachmann || value == AdCommandline.User0815)
                            EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), "User '" + value + "'");
                        else
                            OnError(MethodBase.GetCurrentMethod(), "Unbekannter Benutzer '" + value + "'");
                        break;
                    default:
                        OnError(MethodBase.GetCurrentMethod(), "Unbekanntes Argument '" + arg + "'");
                        break;
                }
            }
        }

        /// <summary>
        /// The variant id is read from the Variant child of the root element, the same element
        /// SaveDeviceFile writes. An unknown id throws InvalidDataException. Otherwise the already
        /// loaded file is passed on, so no automatic connect follows.
        /// </summary>
        public void OpenDevice(string fileName, byte slaveAdress)
        {
            AdDeviceXmlFile_2 xf = new AdDeviceXmlFile_2(fileName, Settings.Default.SelectedLanguage);
            string id = xf["/*/" + AdElements.Variant, ""];
            variant v = HeaderFile.GetById(id);
            if (v == null)
                throw new InvalidDataException(string.Format("'{0}': unbekannte Variante '{1}'", fileName, id));
            OpenDevice(v, xf, slaveAdress);
        }

        public void OpenDevice(variant v, AdDeviceXmlFile_2 xf, byte slaveAdress)
        {
            // A null xf means the variant was chosen from the header. In that case its own file is
            // loaded from ConfigPath, and only this path may connect automatically.
            bool selected = (xf == null);
            if (selected)
                xf = new AdDeviceXmlFile_2(Path.Combine(ConfigPath, v.file), Settings.Default.SelectedLanguage);

            // Closes the previous device's port before the Device is replaced.
            Device?.Port?.ClosePort();
            VariantNode = v;
            // Missing Major or Minor elements count as 0, so a file without a version gives 0.0.
            DeviceFileVersion = new Version(xf["//" + AdElements.FileVersion + "/" + AdElements.Major, 0], xf["//" + AdElements.FileVersion + "/" + AdElements.Minor, 0]);
            // An empty DetectedPort leaves the device without a port, and TryConnect then returns
            // false.
            AdSerialPort port = Settings.Default.DetectedPort != "" ? new AdSerialPort(Settings.Default.DetectedPort) : null;
            // A protocol equal to AdElements.ProtocolAd232 uses the settings entry named by
            // ad232settingsid; any other protocol is treated as Modbus.
            if (v.protocol == AdElements.ProtocolAd232)
                Device = new DeviceAd232(port, xf, v, HeaderFile.ad232settingslist[v.ad232settingsid]);
            else
                Device = new DeviceAdModbus(port, xf, v, HeaderFile.modbussettingslist[v.modbussettingsid]);
            Device.SlaveAdress = slaveAdress;

            EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), string.Format("'{0}' ({1})", v.label, xf.BaseURI));
            DeviceChanged?.Invoke(this, new AdDeviceChangedEventArgs(Device));

            // When auto connect is on and connecting on the last detected port fails, the
            // candidate ports are searched.
            if (selected && Settings.Default.AutoConnectOnDeviceSelect && !TryConnect())
                SearchDevice(slaveAdress);
        }

        public void SaveDeviceFile(string fileName)
        {
            XmlDocument doc = Device.DeviceFile;
            // The Variant element is created as the first child of the root when absent, so a
            // saved file can be reopened with OpenDevice(string, byte).
            XmlNode vn = doc.DocumentElement.SelectSingleNode(AdElements.Variant) ?? doc.DocumentElement.PrependChild(doc.CreateElement(AdElements.Variant));
            vn.InnerText = VariantNode.id;
            doc.Save(fileName);
        }

        public void ImportDeviceFile(string fileName)
        {
            // Overwrites any file of the same name in ConfigPath. The header is then reloaded, so
            // an imported header.xml takes effect.
            File.Copy(fileName, Path.Combine(ConfigPath, Path.GetFileName(fileName)), true);
            EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), fileName);
            LoadHeader();
        }

        public bool TryConnect()
        {
            if (Device?.Port == null)
                return false;
            return Device.Connect(VariantNode.fwids);
        }

        public void SearchDevice(byte slaveAdress)
        {
            EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), ResMan.GetString("str_suche_nach_geraet"));
            Device.SlaveAdress = slaveAdress;
            // With automatic port selection, every port from a PortManager built with the selected
            // port is tried; otherwise only the selected port is tried.
            List<AdSerialPort> ports = Settings.Default.AutoPortSelectEnabled
                ? new PortManager(Settings.Default.SelectedPort).Ports
                : new List<AdSerialPort> { new AdSerialPort(Settings.Default.SelectedPort) };
            if (Device.AutoConnect(ports, VariantNode.fwids))
                EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), ResMan.GetString("str_geraet_gefunden") + " " + Device.Port.PortName);
            else
                OnError(MethodBase.GetCurrentMethod(), ResMan.GetString("str_geraet_getrennt"));
        }

        public void SetDetectedPort(string portName)
        {
            Settings.Default.DetectedPort = portName;
            Settings.Default.Save();
        }

        public int CheckFirmwareVersion()
        {
            // Gives -1, 0 or 1; for example, firmware 1.2 against file version 1.3 gives -1.
            return Math.Sign(Device.FirmwareVersion.CompareTo(DeviceFileVersion));
        }

        public void TryUpload()
        {
            try
            {
                Device.Upload();
            }
            catch (Exception ex)
            {
                OnError(MethodBase.GetCurrentMethod(), ex.Message);
            }
        }

        public void TryDownload()
        {
            try
            {
                Device.Download();
            }
            catch (Exception ex)
            {
                OnError(MethodBase.GetCurrentMethod(), ex.Message);
            }
        }

        public string SelectedDeviceDataSheetUri() { return VariantNode?.datasheeturi ?? ""; }
        public string SelectedDeviceManualUri() { return VariantNode?.manualuri ?? ""; }

        public string DownloadDatasheet() { return Download(SelectedDeviceDataSheetUri(), TempPath); }
        public string DownloadManual() { return Download(SelectedDeviceManualUri(), TempPath); }

        /// <summary>
        /// An empty path downloads to TempPath. Any failure is reported through OnError and yields
        /// an empty string, the same result as a declined download.
        /// </summary>
        public string DownloadHexFile(string path)
        {
            try
            {
                return Download(Device.DeviceFile.ControllerNode.FirmwareUri, path == "" ? TempPath : path);
            }
            catch (Exception ex)
            {
                OnError(MethodBase.GetCurrentMethod(), ex.Message);
                return "";
            }
        }

        /// <summary>
        /// A declined security query returns an empty string without downloading. The target name
        /// is the last segment of the URI's path, so a URI ending in /fw/a.hex saves a.hex into
        /// path. Exceptions propagate, so DownloadDatasheet and DownloadManual pass them to their
        /// callers.
        /// </summary>
        string Download(string uri, string path)
        {
            if (Settings.Default.SecurityQueryOnInternetAccessEnabled && AdUtils.ShowQuery(string.Format("Download '{0}' ?", uri)) == DialogResult.No)
                return "";
            string fileName = Path.Combine(path, Path.GetFileName(new Uri(uri).LocalPath));
            using (WebClient wc = new WebClient())
            {
                wc.DownloadFile(uri, fileName);
            }
            EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), string.Format("'{0}' -> '{1}'", uri, fileName));
            return fileName;
        }

        /// <summary>
        /// Compares the versions of the header's file list with those on the file server.
        /// </summary>
        public void UpdateFileList()
        {
            // A failed load of the server's header.xml is only logged as a warning. server stays
            // null, and every file is then marked undetermined.
            XmlDocument server = null;
            if (Settings.Default.RemoteHostEnabled && HeaderFile.filelist.uri != "")
            {
                try
                {
                    server = new XmlDocument();
                    server.Load(HeaderFile.filelist.uri + "/header.xml");
                }
                catch (Exception ex)
                {
                    server = null;
                    EventLogFile.LogWarning(MethodBase.GetCurrentMethod(), ex.Message);
                }
            }
            foreach (file f in HeaderFile.filelist)
            {
                // A file with no matching entry on the server is undetermined. A newer server
                // version means an update is available, and an equal or older one counts as
                // current.
                XmlNode sv = server?.SelectSingleNode(string.Format("header/filelist/file[name='{0}']/version", f.name));
                if (sv == null)
                    f.status = ResMan.GetString("str_dateistatus_unbestimmt");
                else if (new Version(sv.InnerText) > new Version(f.version))
                    f.status = ResMan.GetString("str_dateistatus_update_vorhanden");
                else
                    f.status = ResMan.GetString("str_dateistatus_aktuell");
            }
        }

        public string GetReadme()
        {
            string readme = Path.Combine(ConfigPath, "readme.txt");
            return File.Exists(readme) ? File.ReadAllText(readme) : "";
        }

        public string GetHelpFileName()
        {
            return Path.Combine(ConfigPath, "JalteZa.html");
        }

        public string CreateDeviceInfo()
        {
            // Builds five "label: value" lines, a blank line, then the text of the data group
            // node.
            return string.Format("{0}: {1}\r\n{2}: {3}\r\n{4}: {5}\r\n{6}: {7}\r\n{8}: {9}\r\n\r\n{10}",
                ResMan.GetString("str_device"), VariantNode.label,
                ResMan.GetString("str_geraete_id"), string.Join(", ", VariantNode.fwids),
                ResMan.GetString("str_protokoll"), VariantNode.protocol,
                ResMan.GetString("str_dateiversion"), DeviceFileVersion,
                ResMan.GetString("str_rcs"), Device.DeviceFile.RevisionControl,
                Device.DeviceFile.GetText(Device.DeviceFile.DataGroupNode));
        }
    }
}
