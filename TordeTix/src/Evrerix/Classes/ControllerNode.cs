/*
 * Exposes controller firmware and memory data read from the child elements of one XML node. Each
 * property looks up its element again on every access. Any failure, such as a missing element or
 * an unparsable number, is turned into an empty string or zero.
 */
using System.Xml;

namespace Evrerix.Classes
{
	public class ControllerNode
	{
		//---------------------------------------------------------------------
		XmlNode xNode { get; set; }

		//---------------------------------------------------------------------
		public ControllerNode(XmlNode xn)
		{
			// The node is kept as given and read on each access, so later changes to it show up in
			// the properties.
			this.xNode = xn;
		}

		/// <summary>
		/// Nummer nach der die aktuelle verwendete Controller-Firmware benannt ist.
		/// </summary>
		public  string FirmwareId
		{
		    get
			{
				try { return xNode["fwid"].InnerText; }
				catch {	return ""; }
			}
		}

		/// <summary>
		/// Dateiname der hinterlegten Controller-Firmware
		/// </summary>
		public string FirmwareFile
		{
			get
			{
				try { return xNode["firmware"].InnerText; }
				catch { return ""; }
			}
		}

		/// <summary>
		/// Pfad mit Dateiname zu der Controller-Firmware, die für dieses Gerät definiert ist.
		/// </summary>
		public string FirmwareUri
		{
			get
			{
				// Joins two elements with a slash, e.g. "fw" and "a.hex" give "fw/a.hex"; if
				// either element is missing, the whole result is empty.
				try { return xNode["firmware-uri"].InnerText + "/" + xNode["firmware"].InnerText; }
                catch { return ""; }
			}
		}

		public string AvailableFirmwareVersion
		{
			get
			{
                try { return xNode["version"].InnerText; }
                catch { return ""; }
			}
		}

		public int FlashSize
		{
			get
			{
                // A missing or non-numeric flashsize yields 0, so callers cannot tell it apart
                // from an explicit zero.
                try { return int.Parse(xNode["flashsize"].InnerText); }
                catch { return 0; }
			}
		}
		public int PageSize
		{
			get
			{
                try { return int.Parse(xNode["pagesize"].InnerText); }
                catch { return 0; }
			}
		}

		public string Bootloader
		{
			get
			{
                try { return xNode["bootloader"].InnerText; }
                catch { return ""; }
			}
		}

		public string ControllerType
		{
			get
			{
                try { return xNode["type"].InnerText; }
                catch { return ""; }
			}
		}

		public override string ToString()
		{
			// FirmwareId and FirmwareFile are left out of this text.
			return string.Format("[FirmwareUri='{0}', AvailableFirmwareVersion='{1}', FlashSize='{2}', PageSize='{3}', Bootloader='{4}', ControllerType='{5}']",
				FirmwareUri, AvailableFirmwareVersion, FlashSize, PageSize, Bootloader, ControllerType);
		}
	}
}
