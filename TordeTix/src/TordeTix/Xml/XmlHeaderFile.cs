/*
 * Loads the header XML once, on the first access to Instance, and keeps everything built from it:
 * OEM branding, serial settings, device file references, device variants and the device group
 * tree. The constructor builds these in a fixed order; the tree comes last because each
 * XmlDeviceGroup is handed the finished DeviceList. All lookup methods search these lists
 * linearly, and file names are resolved against PathSettings.ProgramDataPath.
 */
using System;
using System.Collections.Generic;
using garnolia.Interfaces;
using System.IO;
using System.Xml;
using TordeTix.IO;

namespace TordeTix.Xml
{
    /// <summary>
    /// Implementation des Interface IHeaderFile
    /// </summary>
    public class XmlHeaderFile : IHeaderFile
    {
        private readonly XmlDocument xDoc;
        /// <summary>
        /// This is set only when a constructor call completes. If loading throws, for example on a
        /// missing or malformed file, the exception leaves Instance and the field stays null, so
        /// the next access tries again.
        /// </summary>
        private static XmlHeaderFile? instance = null;

        /// <summary>
        /// Liste der seriellen Einstellungen.
        /// </summary>
        public List<ISerialSettings> SerialSettingList { get; } = new();

        /// <summary>
        /// Liste der Gerätedateien.
        /// </summary>
        public List<IDeviceFileRef> DeviceFileRefList { get; } = new();

        /// <summary>
        /// Liste der Varianten.
        /// </summary>
        public List<IVariantInfo> DeviceList { get; } = new();

        /// <summary>
        /// Gerätegruppen für das TreeView.
        /// </summary>
        public List<IDeviceGroup> DeviceTree { get; } = new();

        /// <summary>
        /// Erzeugt eine Instance der Klasse XmlHeaderFile.
        /// </summary>
        /// 
        private XmlHeaderFile()
        {
            xDoc = new XmlDocument();
            // XmlDocument.Load throws on a missing file or malformed XML, and nothing here catches
            // it.
            xDoc.Load(PathSettings.HeaderFilename);
            Oem = new XmlOem(xDoc.SelectSingleNode("header/oem"));
            // This replaces the empty list from the property initializer. DeviceList and
            // DeviceTree are instead filled in place.
            SerialSettingList = CreateSerialSettings();
            DeviceFileRefList = CreateDeviceFileInfos(xDoc.SelectNodes("//filelist/file"));
            // DeviceList must be complete before CreateDeviceTree runs on the next line, because
            // the groups receive this list.
            CreateDeviceList(xDoc.SelectNodes("//header/devicelist/device"));
            CreateDeviceTree(xDoc.SelectNodes("//header/devicegroup"), DeviceTree);
        }

        /// <summary>
        /// Erzeugt aus den Geräteknoten die Variantenliste mit Einträgen vom Typ XmlVariantInfo.
        /// </summary>
        /// <param name="xmlNodeList"></param>
        private void CreateDeviceList(XmlNodeList? xmlNodeList)
        {
            // No matching nodes leaves DeviceList empty.
            if (xmlNodeList == null)
                return; 

            foreach (XmlNode xDevice in xmlNodeList)
            {
                var device = new XmlVariantInfo();
                // Each variant is filled from its node by Init, called right after construction.
                device.Init(xDevice);
                DeviceList.Add(device);
            }
        }

        /// <summary>
        /// Gibt eine kreierte Instance dieser Klasse zurück.
        /// Wird noch keine Instanz gefunden, wird eine neue erzeugt und zurück gegeben.
        /// </summary>
        public static XmlHeaderFile Instance => instance ?? (instance = new XmlHeaderFile());

        /// <summary>
        /// Gibt die Daten des "OEM-Headers".
        /// Die Daten sind: Text, Adresse, Base-URI, URI, Logo
        /// </summary>
        public IOem Oem { get; }

        /// <summary>
        /// Gibt die Varianteninformationen per Variantenname zurück.
        /// </summary>
        /// <param name="device_id">Variantenname</param>
        /// <returns><see cref="IVariantInfo"/></returns>
        public IVariantInfo GetDeviceById(string device_id)
        {
            // Returns the first variant with an exactly equal Id, or null.
            return DeviceList.Find(device => device.Id == device_id);
        }

        /// <summary>
        /// Gibt die Varianteninformation per Fw-ID zurück.
        /// Achtung! Die ersten Zeichen der Suchrichtung wird nicht beachtet!
        /// </summary>
        /// <param name="fwid">Fw-ID e.g. VA25-90190-03000</param>
        /// <returns>Gefundenes <see cref="IVariantInfo"/>, oder. null, wenn nichts gefunden wird.</returns>
        public IVariantInfo? GetDeviceByFwId(string? fwid)
        {
            if (fwid == null)
            {
                return null;
            }

            // Returns the first variant, in list order, that has any FwId entry occurring anywhere
            // inside fwid (ordinal, case-sensitive). For example, an entry "90190-03" matches
            // "VA25-90190-03000". If several variants match, the earlier one in DeviceList wins.
            foreach (var d in DeviceList)
            {
                foreach (var id in d.FwId)
                {
                    if (fwid.IndexOf(id, StringComparison.Ordinal) >= 0)
                    {
                        return d;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gibt alle Varianteninformationen per Variantenname zurück.
        /// </summary>
        /// <param name="fileid">Variantenname</param>
        /// <returns>List von <see cref="IVariantInfo"/></returns>
        public List<IVariantInfo> GetDevicesByFileId(string fileid)
        {
            // All variants sharing the file id, or an empty list.
            return DeviceList.FindAll(device => device.FileId == fileid);
        }

        /// <summary>
        /// Gibt mit der file-id den vollständigen Datei- und Pfadname.
        /// </summary>
        /// <param name="file_id"></param>
        /// <returns></returns>
        public string GetFullDeviceFilename(string file_id)
        {
            // An unknown id throws FileNotFoundException with the id as the file name. A known one
            // is combined with ProgramDataPath.
            var fr = DeviceFileRefList.Find(file => file.Id == file_id);
            if (fr == null)
            {
                throw new FileNotFoundException("File-ID nicht gefunden", file_id);
            }
            return Path.Combine(PathSettings.ProgramDataPath, fr.Filename);
        }

        /// <summary>
        /// Gibt den Dateinamen mit Pfad per Variantenname zurück.
        /// </summary>
        /// <param name="device_id">Variantenname</param>
        /// <returns></returns>
        public string FindDeviceFileNameByVariantId(string device_id)
        {
            // An unknown variant id leaves dev null, and reading FileId then throws
            // NullReferenceException. A known variant whose file id is not in the file list throws
            // FileNotFoundException from GetFullDeviceFilename.
            var dev = DeviceList.Find(dev => dev.Id == device_id);
            return GetFullDeviceFilename(dev.FileId);
        }

        /// <summary>
        /// Gibt die Informationen einer Device-XML-Datei per dem Dateinamen zurück.
        /// </summary>
        /// <param name="devicefilename"></param>
        /// <returns></returns>
        public IDeviceFileRef GetDeviceFileInfo(string devicefilename)
        {
            // The comparison is an exact string match against the stored Filename, which is the
            // name GetFullDeviceFilename combines with ProgramDataPath. A full path passed here
            // matches only if it was stored that way.
            return DeviceFileRefList.Find(info => info.Filename == devicefilename);
        }

        /// <summary>
        /// Erzeugt ein Liste von <see cref="ISerialSettings"/> .
        /// </summary>
        /// <returns>Liste von <see cref="ISerialSettings"/> </returns>
        private List<ISerialSettings> CreateSerialSettings()
        {
            var settings = new List<ISerialSettings>();
            // The leading "//" finds serialsetting elements anywhere in the document, in document
            // order.
            var xlist = xDoc.SelectNodes("//serialsettings/serialsetting");
            if (xlist == null)
                return settings;

            foreach (XmlNode node in xlist)
            {
                var ss = new XmlSerialSettings(node);
                settings.Add(ss);
            }
            return settings;
        }

        /// <summary>
        /// Erzeugt ein Liste von <see cref="IDeviceFileRef"/> .
        /// </summary>
        /// <returns>Liste von <see cref="IDeviceFileRef"/> </returns>
        private List<IDeviceFileRef> CreateDeviceFileInfos(XmlNodeList? xlist)
        {
            var filerefs = new List<IDeviceFileRef>();
            if (xlist == null)
                return filerefs;

            foreach (XmlNode node in xlist)
            {
                var fr = new XmlDeviceFileInfo(node);
                filerefs.Add(fr);
            }
            return filerefs;
        }

        /// <summary>
        /// Erzeugt eine Struktur von Gerätegruppen für ein TreeView.
        /// Die Gruppen können rekursiv sein. 
        /// </summary>
        /// <param name="xDeviceGroupNodes"></param>
        /// <param name="deviceGroups"></param>
        private void CreateDeviceTree(XmlNodeList? xDeviceGroupNodes, List<IDeviceGroup> deviceGroups)
        {
            if (xDeviceGroupNodes != null)
            {
                foreach (XmlNode xDeviceGroupNode in xDeviceGroupNodes)
                {
                    // Only the nodes passed in become entries of deviceGroups, which is filled in
                    // place.
                    IDeviceGroup deviceGroup = new XmlDeviceGroup(xDeviceGroupNode, DeviceList);
                    deviceGroups.Add(deviceGroup);
                }
            }
        }
    }
}
