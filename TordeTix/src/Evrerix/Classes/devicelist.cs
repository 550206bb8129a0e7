/*
 * Turns a device list in XML into objects. Each device node yields labels keyed by language and a
 * variantlist built from its variantlist/variant children. Each variant copies its attributes and
 * child elements into strings, and absent optional values become empty strings.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Evrerix.Classes
{
	public class devicelist : List<device>
	{
		public devicelist(XmlNodeList nodes)
		{
			foreach (XmlNode node in nodes)
			{
				this.Add(new device(node));
			}
		}
	}

	public class device
	{
		public Dictionary<string, string> label { get; private set; }
		public variantlist variantlist { get; private set; }

		public device(XmlNode node)
		{
			label = new Dictionary<string, string>();
			foreach (XmlNode l in node.SelectNodes("label"))
			{
				// Labels are keyed by the lang attribute, so a repeated language keeps the last
				// label. A label without lang throws, because the missing attribute is null.
				label[l.Attributes["lang"].Value] = l.InnerText;
			}
			// The relative path finds variant elements only under a direct variantlist child; if
			// there are none, the list is empty.
			variantlist = new variantlist(node.SelectNodes("variantlist/variant"));
		}
	}

	public class variantlist
	{
		public List<variant> variant { get; private set; }

		public variantlist(XmlNodeList nodes)
		{
			variant = new List<variant>();
			foreach (XmlNode node in nodes)
			{
				variant.Add(new variant(node));
			}
		}
	}

	public class variant
	{
		public string id { get; private set; }
		public string label { get; private set; }
		public string fwid { get; private set; }
		public List<string> fwids { get; private set; }
		public string protocol { get; private set; }
		public string modbussettingsid { get; private set; }
		public string ad232settingsid { get; private set; }
		public string file { get; private set; }
		public string pic { get; private set; }
		public string datasheeturi { get; private set; }
		public string manualuri { get; private set; }

		public variant(XmlNode node)
		{
			// Id is the only required attribute: a variant without it throws a
			// NullReferenceException here, while both settings ids default to empty.
			id = node.Attributes[AdAttributes.Id].Value;
			modbussettingsid = node.Attributes[AdAttributes.ModbusSettingsId]?.Value ?? "";
			ad232settingsid = node.Attributes[AdAttributes.Ad232SettingsId]?.Value ?? "";
			// Without a label element, the id doubles as the label.
			label = node[AdElements.Label]?.InnerText ?? id;
			fwids = new List<string>();
			foreach (XmlNode f in node.SelectNodes(AdElements.FirmwareId))
			{
				fwids.Add(f.InnerText);
			}
			// With several firmware ids, fwid holds the first one, fwids[0]; with none it is an
			// empty string.
			fwid = fwids.Count > 0 ? fwids[0] : "";
			protocol = node[AdElements.Protocol]?.InnerText ?? "";
			file = node["file"]?.InnerText ?? "";
			pic = node[AdElements.Picture]?.InnerText ?? "";
			datasheeturi = node[AdElements.DataSheetUri]?.InnerText ?? "";
			manualuri = node[AdElements.ManualUri]?.InnerText ?? "";
		}

		public override string ToString()
		{
			return string.Format("[variant Id={0}, Label={1}, Protocol={2}, File={3}]", id, label, protocol, file);
		}
	}
}
