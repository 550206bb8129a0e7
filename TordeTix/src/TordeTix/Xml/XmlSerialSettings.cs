/*
 * Fills serial link settings from the attributes of one XML node, using the same defaults as the
 * base class: admodbus, 19200 baud, 8 data bits, even parity and 1 stop bit. Any failure while
 * reading is re-thrown as a general Exception whose message is built from this constructor and the
 * original message.
 */
using garnolia.Utils;
using garnolia.Xml;
using System.IO.Ports;
using System.Reflection;
using System.Xml;

namespace TordeTix.Xml
{
	/// <summary>
	/// wrapper around an Xml serial attribute
	/// </summary>
	public class XmlSerialSettings : SerialSettings
	{
		public XmlSerialSettings(XmlNode node)
		{
			try
			{
				this.Id = XmlUtils.GetId(node);
				string p = XmlUtils.GetAttribute(node, "protocol", "admodbus");
				// An unknown protocol name falls back to admodbus instead of failing.
				this.Protocol = p switch
				{
					"admodbus" => CommunicationProtocol.AdModbus,
					"ad232" => CommunicationProtocol.Ad232,
					_ => CommunicationProtocol.AdModbus,
				};
				this.Baud = XmlUtils.GetS32(node, "baud", 19200);
				this.Databits = XmlUtils.GetS32(node, "databits", 8);
				int stopbits = XmlUtils.GetS32(node, "stopbits", 1);
				// Every value other than 2, including 0 or 3, becomes one stop bit.
				Stopbits = stopbits == 2 ? StopBits.Two : StopBits.One;
				// Only "e" and "o" are recognised; "n" or any other text gives no parity.
				switch (XmlUtils.GetAttribute(node, "parity", "e"))
				{
					case "e":
						Parity = Parity.Even;
						break;
					case "o":
						Parity = Parity.Odd;
						break;
					default:
						Parity = Parity.None;
						break;
				}
			}
			catch (Exception e)
			{
				throw new Exception(MessageUtils.BuildMessage(MethodBase.GetCurrentMethod(), e.Message));
			}
		}
	}
}
