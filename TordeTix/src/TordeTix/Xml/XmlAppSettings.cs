/*
 * Holds the application's own settings as parameter nodes of an XML settings file, read through
 * the same device-file machinery used for device descriptions. One shared instance is created
 * lazily from the settings file path. Each typed property reads or writes the node with the
 * matching id and then raises a change notification. The interface language is handled separately:
 * static methods read and write its index directly in the file on disk, so it is available at
 * startup before the instance exists, and Culture maps that index to a culture. Save writes the
 * instance's in-memory document back to the settings file.
 */
using garnolia;
using garnolia.Interfaces;
using garnolia.Net;
using garnolia.Utils;
using TordeTix.IO;
using Microsoft.ClearScript.V8;
using Serilog;
using System.Globalization;
using System.Xml;

namespace TordeTix.Xml
{
    public class XmlAppSettings : XmlDeviceFile
    {
        //
        // Singleton Stuff
        //

        private static XmlAppSettings instance = null;
        public static XmlAppSettings Instance
        {
            get
            {
                // Created on first access from the settings file path; later calls return the same
                // object.
                return instance ?? (instance = new XmlAppSettings(PathSettings.SettingsFilename));
            }
        }
        public static CultureInfo Culture
        {
            get
            {
                try
                {
                    // An index outside the array throws and falls back to the first culture. For
                    // example, LanguageIdx 5 gives Cultures[0], which is "de".
                    return Cultures[LanguageIdx];
                }
                catch
                {
                    return Cultures[0];
                }
            }
        }
        /// <summary>
        /// Index 0 is "de" and index 1 is "en"; LanguageIdx selects from this array.
        /// </summary>
        static CultureInfo[] Cultures = new CultureInfo[] {
            new CultureInfo("de"),
            new CultureInfo("en")
        };

        // Shared static => visible for other classes!
        public static int LanguageIdx = 0;


        public string DefaultSerialPort { get; set; } = "";

        public XmlAppSettings(string file) : base(file, "")
        {
        }

        public static int GetLanguageIdx()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(PathSettings.SettingsFilename);
                // Uses the first list element with id setting_language anywhere in the document. A
                // missing file, node or attribute, or a non-numeric value, throws here and is only
                // logged as a warning, so LanguageIdx keeps its previous value.
                var xn = doc.DocumentElement?.SelectSingleNode("//list[@id='setting_language']");
                LanguageIdx = int.Parse(xn?.Attributes?["value"]?.Value);
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "LanguageIdx");
            }
            // Returns the previous value, initially 0, when reading fails.
            return LanguageIdx;
        }

        public static void SetLanguageIdx(int idx)
        {
            // The static value is updated before the file is loaded. It therefore stays changed
            // even if loading or saving throws. Unlike GetLanguageIdx, exceptions are not caught
            // here.
            LanguageIdx = idx;
            XmlDocument doc = new XmlDocument();
            doc.Load(PathSettings.SettingsFilename);
            // Edits the file on disk directly, and the shared instance's node too, so that a later
            // Save of the instance keeps the new index.
            doc.DocumentElement.SelectSingleNode("//list[@id='setting_language']").Attributes["value"].Value = idx.ToString();
            doc.Save(PathSettings.SettingsFilename);
            if (instance != null) instance.List("setting_language").Value = idx;
        }

        //
        // NODES
        //
        public IListParNode CommunicationInterfaceNode { get => List("setting_communication_interface"); }

        //
        // VALUES
        //
        #region Values + Events

        public int CommunicationInterface
        {
            get => CommunicationInterfaceNode.Value;
            set
            {
                CommunicationInterfaceNode.Value = value;
                OnPropertyChanged();
            }
        }

        public void Save()
        {
            // Writes this instance's XmlDoc to the settings file, the same path the shared
            // instance is loaded from.
            XmlDoc.Save(PathSettings.SettingsFilename);
        }

        public ushort ConfirmationMessage
        {
            // The check node's int value is cast to ushort, which keeps only its low 16 bits.
            // Check node values are bit masks (see XmlCheckParNode.GetDoc).
            get => (ushort)Check("setting_confirmation_message").Value;
            set
            {
                Check("setting_confirmation_message").Value = value;
                OnPropertyChanged();
            }
        }
        public ushort InfoMessage
        {
            get => (ushort)Check("setting_info_message").Value;
            set
            {
                Check("setting_info_message").Value = value;
                OnPropertyChanged();
            }
        }
        public ushort DisplayOptions
        {
            get => (ushort)Check("setting_display_options").Value;
            set
            {
                Check("setting_display_options").Value = value;
                OnPropertyChanged();
            }
        }
        public bool OnlineEdit
        {
            // Booleans are stored as 0 or 1 in a check node, and any value other than 1 reads as
            // false.
            get => Check("setting_online_edit").Value == 1;
            set
            {
                Check("setting_online_edit").Value = value ? 1 : 0;
                OnPropertyChanged();
            }
        }
        public bool ComPortUseAd232
        {
            get => Check("setting_communication_port_use_ad232").Value == 1;
            set
            {
                Check("setting_communication_port_use_ad232").Value = value ? 1 : 0;
                OnPropertyChanged();
            }
        }
        public bool ScanAllPorts
        {
            get => Check("setting_scan_all_ports").Value == 1;
            set
            {
                Check("setting_scan_all_ports").Value = value ? 1 : 0;
                OnPropertyChanged();
            }
        }
        public byte SlaveAddress
        {
            // Scalar values are cast to the property type without any range check.
            get => (byte)Scalar("setting_slave_address").Value;
            set
            {
                Scalar("setting_slave_address").Value = value;
                OnPropertyChanged();
            }
        }
        public int IpSelection
        {
            get => List("setting_ip_selection").Value;
            set
            {
                List("setting_ip_selection").Value = value;
                OnPropertyChanged();
            }
        }
        public uint IpAddress
        {
            get => (uint)Scalar("setting_ipadress").Value;
            set
            {
                Scalar("setting_ipadress").Value = value;
                OnPropertyChanged();
            }
        }
        public ushort IpPort
        {
            get => (ushort)Scalar("setting_ipport").Value;
            set
            {
                Scalar("setting_ipport").Value = value;
                OnPropertyChanged();
            }
        }
        public int LoggingInterval
        {
            get => (int)Scalar("setting_logging_interval").Value;
            set
            {
                Scalar("setting_logging_interval").Value = value;
                OnPropertyChanged();
            }
        }
        public int SignalsGraphXaxis
        {
            get => List("settings_signals_graph_xaxis").Value;
            set
            {
                List("settings_signals_graph_xaxis").Value = value;
                OnPropertyChanged();
            }
        }
        #endregion
    }
}
