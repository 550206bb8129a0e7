/*
 * Keeps a text parameter in the node's "value" attribute and reports its length limits and device
 * address. The setter escapes XML special characters before writing, and the getter turns those
 * entities back into plain characters. A real change raises a "Value" notification and then runs
 * the OnChange script.
 */
using garnolia.Interfaces;
using garnolia.Utils;
using garnolia.Xml;
using System.Xml;
using Microsoft.ClearScript;

namespace TordeTix.Xml
{
	/// <summary>
	/// represents a string par in the xml. value is the string.
	/// maximum length in characters is given by maxLen
	/// </summary>
	public class XmlStringParNode : XmlBaseNode, IStringParNode
	{
		public XmlStringParNode(XmlNode x, XmlDeviceFile deviceFile) : base(x, deviceFile)
		{
			// A null node skips all attribute reads, leaving an empty value, length limits of 0
			// and address 0.
			if (x != null)
			{
				Value = FormatXmlEntities(XmlUtils.GetAttribute(x, XmlAttributeNames.Value, ""));
				MaxLen = XmlUtils.GetS32(x, XmlAttributeNames.Max, 0);
				MinLen = XmlUtils.GetS32(x, XmlAttributeNames.Min, 0);
				// The byte size is rounded up to an even count: a MaxLen of 5 reserves 6 bytes and
				// a MaxLen of 8 reserves 8.
				TotalByteSize = MaxLen % 2 == 0 ? MaxLen : MaxLen + 1;
				Address = XmlUtils.GetAddress(x, XmlAttributeNames.Address, 0);
			}
		}

		/// <summary>
		/// the current string value
		/// converts the xml entities back to valid characters
		/// "<" -> "&lt;"
		/// ">" -> "&gt;"
		/// "\"" -> "&quot;"
		/// "'" -> "&apos;"
		/// "&" -> "&amp;"
		/// </summary>
		public string Value
		{
			get
			{
				string val = XmlUtils.GetAttribute(this.xmlNode, XmlAttributeNames.Value, "");
				val = FormatXmlEntities(val);
				return val;
			}
			set
			{
				if (Value != value)
				{
					// convert value to xml-save content
					value = ParseXmlEntities(value);
					XmlUtils.SetAttribute(this.xmlNode, XmlAttributeNames.Value, value);
					this.OnPropertyChanged("Value");
					try
					{
						V8?.Execute(this.OnChange);
					}
					catch (Exception) { }
				}
			}
		}

		/// <summary>
		/// max len the string can contain
		/// </summary>
		public int MaxLen { get; }

		/// <summary>
		/// min len must be at least this value
		/// </summary>
		public int MinLen { get; }

		/// <summary>
		/// the ram address of the first character
		/// </summary>
		public ushort Address { get; }


		public override string ToString() => $"{base.ToString()}, Value='{Value}', Address='{Address}', Length='{MaxLen}'";

		public override string GetDoc()
		{
			return "\"" + Value + "\"";
		}

		public override string GetHelp()
		{
			string help = base.GetHelp() + "\n";
			// MinLen and MaxLen are shown as they are, without checking them against the current
			// value.
			help += $"Anzahl Zeichen: ({MinLen} ... {MaxLen}) Zeichen\n";
			return help;
		}

		private string FormatXmlEntities(string input)
		{
			// "&amp;" is decoded after "&lt;" and "&gt;". A literal "&lt;" stored as "&amp;lt;"
			// therefore comes back as "&lt;" and not as "<".
			return input
				.Replace("&lt;", "<")
				.Replace("&gt;", ">")
				.Replace("&amp;", "&")
				.Replace("&quot;", "\"")
				.Replace("&apos;", "'");
		}

		private string ParseXmlEntities(string input)
		{
			return input
				.Replace("&", "&amp;")
				.Replace("<", "&lt;")
				.Replace(">", "&gt;")
				.Replace("\"", "&quot;")
				.Replace("'", "&apos;");
		}
	}
}
