/*
 * Extends the serial port with a required port name, an info text and a duplex flag, and gives a
 * one-line status text showing name, open state and line settings.
 */
using System;

namespace garnolia.IO
{
    public class AdSerialPort : System.IO.Ports.SerialPort
    {
        public string FtdiInfo { get; set; } = string.Empty;

        public AdSerialPort(string portname) : base()
        {
            // A null or empty name throws before PortName is set, so a constructed port always has
            // a name.
            if(string.IsNullOrEmpty(portname))
                throw new ArgumentNullException(nameof(portname));

            this.PortName = portname;
        }

        public bool Duplex { get; set; } = false;

        public override string ToString()
        {
            return $"{base.PortName}['{(base.IsOpen ? "Open":"Closed")}', '{base.BaudRate}', '{base.DataBits}', '{base.Parity}', '{base.StopBits}']";
        }
    }
}
