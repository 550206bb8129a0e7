/*
 * Wraps SerialPort so that configuring, opening and closing report failure through a Status string
 * instead of letting most exceptions escape. Each of Init, OpenPort and ClosePort first resets
 * Status to "OK." and overwrites it only on failure. As a result, callers read Status right after
 * a call to see how that call went. GetStatus builds on OpenPort and ClosePort to probe the port
 * while leaving it open or closed as it was before.
 */
using System;
using System.IO.Ports;

namespace Evrerix.Classes
{
    public class AdSerialPort : SerialPort
    {
        public string Status { get; private set; }

        public AdSerialPort(string portname) : base(portname)
        {}

        /// <summary>
        /// Parses "baud,databits,parity,stopbits", for example "9600,8,n,1", giving 9600 baud, 8
        /// data bits, no parity and one stop bit. Any parity letter other than e or o means None,
        /// and any stop value other than 2 means One. A short or non-numeric string, or a failed
        /// Open, lands in the catch, which stores the message and closes the port.
        /// </summary>
        public void Init(string initstr)
        {
            this.Status = "OK.";

            try
            {
                // The port is closed first because it is reopened with the new settings at the
                // end.
                if (this.IsOpen)
                    this.Close();

                string[] items = initstr.Split(',');
                this.BaudRate = int.Parse(items[0]);
                this.DataBits = int.Parse(items[1]);

                if (items[2].ToLower() == "e")
                    this.Parity = Parity.Even;
                else if (items[2].ToLower() == "o")
                    this.Parity = Parity.Odd;
                else
                    this.Parity = Parity.None;

                if (int.Parse(items[3]) == 2)
                    this.StopBits = StopBits.Two;
                else
                    this.StopBits = StopBits.One;

                this.Open();
            }
            catch (Exception ex)
            {
                this.Status = ex.Message;
                this.Close();
            }
        }

        /// <summary>
        /// Only out-of-range, IO and access-denied errors are caught and stored in Status; other
        /// exception types still propagate.
        /// </summary>
        public void OpenPort()
        {
            this.Status = "OK.";

            try
            {
                if (!IsOpen)
                    this.Open();
            }
            catch (ArgumentOutOfRangeException argex)
            {
                this.Status = argex.Message;
            }
            catch (System.IO.IOException ioex)
            {
                this.Status = ioex.Message;
            }
            catch (UnauthorizedAccessException unaut)
            {
                this.Status = unaut.Message;
            }
        }

        public void ClosePort()
        {
            this.Status = "OK.";

            try
            {
                if (IsOpen)
                    this.Close();
            }
            catch (Exception ex)
            {
                // The full exception text, not only its message, is stored here, unlike in the
                // other methods.
                this.Status = ex.ToString();
            }
        }

        public override string ToString()
        {
            return string.Format("[AdSerialPort PortName={0}, BaudRate={1}, DataBits={2}, Parity={3}, StopBits={4}]", 
                PortName, BaudRate, DataBits, Parity, StopBits);
        }

        /// <summary>
        /// Probes the port by closing and reopening it, then returns the Status left by OpenPort. A
        /// port that was open stays open if the reopen succeeds; a port that was closed is closed
        /// again.
        /// </summary>
        public string GetStatus()
        {
            bool op = IsOpen;
            this.ClosePort();
            this.OpenPort();
            string status = this.Status;
            if (op != true) this.ClosePort();
            return status;
        }
    }
}
