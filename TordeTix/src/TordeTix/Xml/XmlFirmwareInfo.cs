/*
 * Reads a firmware description whose root element carries a name, a list of firmware ids, page and
 * flash sizes and a bootloader type, then collects its revisions/revision children in document
 * order. CurrentRevision is the first listed revision's name; with no revisions the index throws
 * and the catch substitutes version 0.0.0.0.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using garnolia.Interfaces;
using garnolia.Utils;

namespace TordeTix.Xml
{
    public class XmlFirmwareInfo : IFirmwareInfo
    {
        public string Name { get; }

        public string[] FwId { get; }

        public int PageSize { get; }

        public int FlashSize { get; }

        public string BootloaderType { get; }

        public Version? CurrentRevision { get; }

        public IRevision[] RevisionList { get; }

        public XmlFirmwareInfo(string xmlfile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlfile);

            XmlElement? firmware = doc.DocumentElement;

            Name = XmlUtils.GetAttribute(firmware, "name", "");
            FwId = XmlUtils.GetStringsFromAttribute(firmware, "fwid");
            PageSize = XmlUtils.GetS32(firmware, "pagesize", 128);
            FlashSize = XmlUtils.GetS32(firmware, "flashsize", 128);
            BootloaderType = XmlUtils.GetAttribute(firmware, "bootloader", "adboot");

            List<IRevision> listRevision = [];
            foreach (XmlElement revision in firmware!.SelectNodes("revisions/revision")!)
            {
                listRevision.Add(new XmlRevision(revision));
            }
            RevisionList = listRevision.ToArray();

            try
            {
                CurrentRevision = listRevision[0].Name;

            }
            catch
            {
                CurrentRevision = new Version("0.0.0.0");
            }
        }

        public string GetVerbose()
        {
            // Ids are joined with semicolons, e.g. A and B give 'A;B', and the header ends with
            // CRLF plus an extra LF before each revision's own verbose text is appended.
            string ret = $"Firmware: '{Name}', FWID's: '{String.Join(";", FwId)}'\r\n\n";
            foreach (IRevision r in RevisionList)
            {
                ret += r.GetVerbose();
            }
            return ret;
        }
    }
}
