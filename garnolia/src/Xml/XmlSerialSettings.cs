/*
 * Builds serial port settings from the attributes of one XML node, using a default for each
 * attribute that is absent. Protocol and parity arrive as short text codes, and stop bits as a
 * number. Each code is mapped onto the matching enum. Any failure while reading is rethrown as a
 * new Exception whose text names this constructor, followed by the original message.
 */
using garnolia.Utils;
using System;
using System.IO.Ports;
using System.Reflection;
using System.Xml;

namespace garnolia.Xml;

public class XmlSerialSettings : SerialSettings
{
    public XmlSerialSettings(XmlNode node)
    {
        try
        {
            Id = XmlUtils.GetId(node);
            // An unknown protocol code gets the same result as a missing one: AdModbus.
            string strProt = XmlUtils.GetAttribute(node, "protocol", "admodbus");
            switch (strProt)
            {
                case "admodbus":
                    Protocol = CommunicationProtocol.AdModbus;
                    break;

                case "ad232":
                    Protocol = CommunicationProtocol.Ad232;
                    break;

                default:
                    Protocol = CommunicationProtocol.AdModbus;
                    break;
            }
            Baud = XmlUtils.GetS32(node, "baud", 19200);
            Databits = XmlUtils.GetS32(node, "databits", 8);
            // The default is (int)StopBits.One, which is 1; only the value 2 selects two stop
            // bits, and any other number gives one.
            int stopbits = XmlUtils.GetS32(node, "stopbits", (int)StopBits.One);
            Stopbits = stopbits == (int)StopBits.Two ? StopBits.Two : StopBits.One;
            // The codes are lowercase letters: "e" (also the default) gives Even and "o" gives
            // Odd; anything else, including "E" or "n", gives None.
            string p = XmlUtils.GetAttribute(node, "parity", "e");
            switch (p)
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
            Duplex = true;
        }
        catch (Exception ex)
        {
            // The text begins with "XmlSerialSettings..ctor(node)" on its own line, then the
            // original message; only that text goes into the new exception.
            throw new Exception(MessageUtils.BuildMessage(MethodBase.GetCurrentMethod(), ex.Message));
        }
    }
}
