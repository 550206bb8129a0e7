/*
 * Holds serial line parameters, filled from XML child elements, from comma-separated text such as
 * "9600,8,e,1", or by copying an AdSerialPort.
 */
using System;
using System.Xml;
using System.IO.Ports;

namespace Evrerix.Classes
{
    public class serial
    {
		public int baud { get; set; }
		public int databits { get; set; }
		public Parity parity { get; set; }
		public StopBits stopbits { get; set; }
		public bool duplex { get; set; }

        public serial(XmlNode node)
        {
            try
            {
                baud = int.Parse(node.SelectSingleNode("baud").InnerText);
                databits = int.Parse(node.SelectSingleNode("databits").InnerText);

				// Only a value of 2 gives two stop bits; 1, 0 or any other number gives one.
				if (int.Parse(node.SelectSingleNode("stopbits").InnerText) == 2)
				    stopbits = StopBits.Two;
				else
				    stopbits = StopBits.One;

				string p = node.SelectSingleNode("parity").InnerText;
				// Parity letters are case sensitive here, unlike in the text constructor; anything
				// but "e" or "o" means no parity.
				if (p == "e") parity = Parity.Even;
				else if (p == "o") parity = Parity.Odd;
				else parity = Parity.None;

				// A missing duplex element makes the lookup throw, which sets duplex to true;
				// otherwise any text containing "1" counts as duplex.
				try { duplex  = node.SelectSingleNode("duplex").InnerText.Contains("1"); }
				catch 
				{
					duplex = true;
                }

            }
            catch (Exception ex)
            {
				throw(new Exception("Fehler in 'serial()'\r\n" + ex.Message));
            }
        }

		public serial(string bitprotocol)
		{
			try
			{
                // Fields are baud, databits, parity letter and stop bits, in that order. Fewer
                // than four fields throws and is rethrown wrapped. Duplex keeps its default of
                // false.
                string[] parm = bitprotocol.Split(',');
                baud = int.Parse(parm[0]);
                databits = int.Parse(parm[1]);
                if (parm[2].ToLower() == "e") parity = Parity.Even;
				else if (parm[2].ToLower() == "o") parity = Parity.Odd;
				else parity = Parity.None;
				if (int.Parse(parm[3]) == 2)
				    stopbits = StopBits.Two;
				else
				    stopbits = StopBits.One;
			}
            catch (Exception ex)
			{
                throw (new Exception("Fehler in 'serial()'\r\n" + ex.Message));
			}
		}

        public serial(AdSerialPort port)
        {
            // Duplex is not copied, so it stays false.
            this.baud = port.BaudRate;
            this.databits = port.DataBits;
            this.parity = port.Parity;
            this.stopbits = port.StopBits;
        }

        public override string ToString()
        {
            return string.Format("[serial Baud={0}, Databits={1}, Parity={2}, Stopbits={3}, Duplex={4}]",
                                 this.baud, this.databits, this.parity, this.stopbits, this.duplex);
        }
    }
}
