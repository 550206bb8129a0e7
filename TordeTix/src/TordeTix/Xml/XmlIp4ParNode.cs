/*
 * Parameter node for an IPv4 address held as a U32 in the XML value attribute, always 4 bytes
 * long. Value is read from and written straight to the XML node; a real change raises
 * PropertyChanged and then runs the OnChange script. Format and Parse convert between that number
 * and dotted text, with the first octet in the most significant byte.
 */
using System;
using System.Net;
using System.Xml;
using garnolia.Utils;
using garnolia.Interfaces;
using garnolia.Xml;

namespace TordeTix.Xml
{
    /// <summary>
    /// Diese Klasse ist eine Implementierung des Elementes <scalar type="ipv4">...</scalar>
    /// Die Daten sind im XML-Format als Zahl im '0x'Hex-Format. Der es wird in ein
    /// lesbares IPv4-Data. Die Achte-Zahl wird auf die erste und umgekehrt.
    /// </summary>
    public class XmlIp4ParNode : XmlBaseNode, IIp4ParNode, IU32Data
    {
        /// <summary>
        /// Konsutruktor
        /// </summary>
        /// <param name="x">XmlNode</param>
        /// <param name="deviceFile"></param>
        public XmlIp4ParNode(XmlNode x, XmlDeviceFile deviceFile)
            : base(x, deviceFile)
        {
            DataType = DataTypes.ip4;
            TotalByteSize = 4;
            // Writing back the value just read from the same attribute is a no-op: the setter
            // finds it equal and neither writes nor raises events.
            Value = XmlUtils.GetU32(x, XmlAttributeNames.Value, 0);
            Address = XmlUtils.GetAddress(x, XmlAttributeNames.Address, 0);
        }

        /// <summary>
        /// Gibt den Datentyp, <see cref="DataTypes"/>, zurück.
        /// </summary>
        public DataTypes DataType { get; }
        
        /// <summary>
        /// Get/Set des Wertes. Im Setter wird der Wert im XML-Node aktualisiert.
        /// Der Datentyp ist U32.
        /// </summary>
        public uint Value
        {
            get => XmlUtils.GetU32(xmlNode, XmlAttributeNames.Value, 0);

            set
            {
                // Equal values return early, so no notification is sent and the script does not
                // run.
                if (Value != value)
                {
                    XmlUtils.SetU32(xmlNode, XmlAttributeNames.Value, value);
                    OnPropertyChanged(nameof(Value));
                    // The XML is already updated and the event already raised when the script
                    // runs. Script exceptions are swallowed, so a failing OnChange never undoes or
                    // blocks the change.
                    try
                    {
                        V8?.Execute(OnChange);
                    }
                    catch (Exception e)
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Liefert die Adresse zurück.
        /// </summary>
        public ushort Address { get; }

        /// <summary>
        /// Wandelt einen U32-Wert in eine IPv4-Adresse in Punktschreibweise um.
        /// </summary>
        /// <param name="fromModel">IPv4-Adresse als U32-Wert</param>
        /// <returns>formatierte IPv4-Adresse</returns>

        public string Format(uint fromModel)
        {
            byte[] b = new System.Net.IPAddress(fromModel).GetAddressBytes();
            return $"{b[3]}.{b[2]}.{b[1]}.{b[0]}";
        }

        /// <summary>
        /// Wandelt den internen Wert in einen formatierten String.
        /// </summary>
        /// <returns>Formatierter String</returns>
        public string Format()
        {
            return Format(Value);
        }

        /// <summary>
        /// Wandelt einen IPv4 String in einen U32-Wert um.
        /// </summary>
        /// <param name="fromGui">IPv4-String</param>
        /// <returns></returns>
        public uint Parse(string fromGui)
        {
            try
            {
                var b = IPAddress.Parse(fromGui).GetAddressBytes();
                return (uint)(b[3] + (b[2] << 8) + (b[1] << 16) + (b[0] << 24));
            }
            catch
            {
                // Any parse error is replaced by a bare FormatException, losing the original
                // message.
                throw new FormatException();
            }
        }

        public override string ToString()
        {
            return $"{base.ToString()}, Type='{DataType}', Value='{Value}', Address='{Address}'";
        }
    }


}
