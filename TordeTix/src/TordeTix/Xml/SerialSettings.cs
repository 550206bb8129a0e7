/*
 * Keeps serial port settings in plain string and int properties that serialize as XML attributes.
 * Typed properties translate those stored strings and ints to and from the .NET Protocol, Parity
 * and StopBits values. A settings object can be built empty with defaults, or from a
 * comma-separated "baud,databits,parity,stopbits" string. Clone gives an independent copy that a
 * dialog can edit.
 */
using garnolia.Interfaces;
using garnolia.Utils;
using System.IO.Ports;
using System.Xml.Serialization;

namespace TordeTix.Xml
{
	/// <summary>
	/// represents a com port settings entry in JalteZa
	/// </summary>
	public class SerialSettings : ISerialSettings, ICloneable
	{
		/// <summary>
		/// The lowercase properties protocol, parity and stopBits hold the serialized form;
		/// Protocol, Parity and Stopbits below only convert to and from them.
		/// </summary>
		[XmlAttribute(AttributeName = "id")]

		/// <summary>
		/// client id, e.g.: inv, bms, ad100, ad550
		/// is used in the path definitions in the gui
		/// <path addr="/inv/singlepar/1" .../>
		/// is one unique identifier for the connected device
		/// </summary>
		public string Id { get; set; } = "";


		/// <summary>
		/// protocol, either admodbus or ad232
		/// </summary>
		[XmlAttribute(AttributeName = "protocol")]
		public string protocol { get; set; } = "admodbus";

		/// <summary>
		/// baudrate of the serial port
		/// </summary>
		[XmlAttribute(AttributeName = "baud")]
		public int Baud { get; set; } = 19200;

		/// <summary>
		/// how many data bits
		/// </summary>
		[XmlAttribute(AttributeName = "databits")]
		public int Databits { get; set; } = 8;

		/// <summary>
		/// parity, either n, e or o
		/// </summary>
		[XmlAttribute(AttributeName = "parity")]
		public string parity { get; set; } = "e";

		/// <summary>
		/// number of stopbits, 1 or 2
		/// </summary>
		[XmlAttribute(AttributeName = "stopbits")]
		public int stopBits { get; set; } = 1;


		/// <summary>
		/// inter character timeout
		/// </summary>
		public int ReadTimeout { get; set; } = 500;

		/// <summary>
		/// not used here
		/// </summary>
		public int WriteTimeout { get; set; } = 500;


		/// <summary>
		/// constructor
		/// </summary>
		public SerialSettings() { }

		/// <summary>
		/// constructor 
		/// </summary>
		/// <param name="bitprotocol">string containing comma separated values</param>
		public SerialSettings(string bitprotocol)
		{
			// Example: "19200,8,e,1" gives 19200 baud, 8 data bits, even parity and one stop bit.
			// Every field is trimmed, so "19200, 8, e, 1" reads the same.
			try
			{
				// N81-> 19200,8,n,1, bitprotocol are set in connection.xml or via GUI
				string[] s = bitprotocol.Split(',');
				Baud = int.Parse(s[0].Trim());
				Databits = int.Parse(s[1].Trim());

				if (s[2].Trim().ToLower() == "e")
					Parity = Parity.Even;
				else if (s[2].Trim().ToLower() == "o")
					Parity = Parity.Odd;
				else
					Parity = Parity.None;

				// Any stop-bit count other than 2 gives one stop bit.
				if (int.Parse(s[3].Trim()) == 2)
					Stopbits = StopBits.Two;
				else
					Stopbits = StopBits.One;
			}
			catch (Exception)
			{
				// Too few fields or a non-numeric number lands here. Values already parsed are
				// replaced by 19200 8E1, and protocol stays untouched.
				Baud = 19200;
				Databits = 8;
				Parity = Parity.Even;
				Stopbits = StopBits.One;
			}
		}

		/// <summary>
		/// Protocol to use
		/// </summary>
		public CommunicationProtocol Protocol
		{
			get
			{
				// Unrecognised stored text reads as admodbus.
				return protocol switch
				{
					"admodbus" => CommunicationProtocol.AdModbus,
					"ad232" => CommunicationProtocol.Ad232,
					_ => CommunicationProtocol.AdModbus,
				};
			}
			set
			{
				// Enum values other than the two named ones are stored as "ad232", so storing one
				// and reading it back yields ad232.
				protocol = value switch
				{
					CommunicationProtocol.AdModbus => "admodbus",
					CommunicationProtocol.Ad232 => "ad232",
					_ => "ad232",
				};
			}
		}

		/// <summary>
		/// parity for serial port
		/// </summary>
		public Parity Parity
		{
			get
			{
				// Matching is exact: "E" or "n" both read as no parity.
				return parity switch
				{
					"e" => Parity.Even,
					"o" => Parity.Odd,
					_ => Parity.None,
				};
			}
			set
			{
				// Mark, Space and None are all stored as "n" and therefore read back as None.
				parity = value switch
				{
					Parity.Odd => "o",
					Parity.Even => "e",
					_ => "n",
				};
			}
		}

		/// <summary>
		/// stop bits for the serial port
		/// default is 1
		/// </summary>
		public StopBits Stopbits
		{
			get
			{
				// Stored counts other than 1 and 2 read as one stop bit.
				return stopBits switch
				{
					1 => StopBits.One,
					2 => StopBits.Two,
					_ => StopBits.One,
				};
			}
			set
			{
				// OnePointFive and None are stored as 1, so reading them back gives One.
				stopBits = value switch
				{
					StopBits.One => 1,
					StopBits.Two => 2,
					_ => 1,
				};
			}
		}

		/// <summary>
		/// clone myself, need this for the con dialog
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// A shallow copy suffices because every member is an int or an immutable string, so
			// edits to the copy leave the original unchanged.
			return this.MemberwiseClone();
		}

		/// <summary>
		/// return my content as a string
		/// </summary>
		/// <returns></returns>
		public override string ToString() => $"['{Protocol}', '{Baud}', '{Databits}', '{Parity}', '{Stopbits}']";

	}
}
