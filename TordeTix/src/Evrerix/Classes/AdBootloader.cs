/*
 * Base for serial bootloaders that flash a microcontroller over an AdSerialPort. It holds the
 * flash size and page size, offers byte-level write and read helpers on the port, and raises
 * Message and Progress events for the caller. Subclasses override GetId, WriteFlash, ReadFlash,
 * Exit and SetupPort, whose base versions throw, except WriteFlash(byte[]), which only checks the
 * size and which the shown subclasses call first. setupPort switches the port to new settings
 * after saving the old ones, and RestorePort later reapplies them.
 */
namespace Evrerix.Classes
{
    using System;

    public class AdBootloader
    {
        public int FlashSize { get; private set; }
        public int FlashPage { get; private set; }
        /// <summary>
        /// Filled by setupPort with the port's settings taken just before they are changed;
        /// RestorePort reapplies them.
        /// </summary>
        public serial BackupPortSettings { get; set; }
        public AdSerialPort Port { get; private set; }

        public event EventHandler<AdMessageEventArgs> Message;
        public void OnMessage(AdMessageEventArgs e) { Message?.Invoke(this, e); }

        public event EventHandler<AdProgressEventArgs> Progress;
        public void OnProgress(AdProgressEventArgs e) { Progress?.Invoke(this, e); }

        public AdBootloader(int flashsize, int flashpage, AdSerialPort port)
        {
            this.FlashSize = flashsize;
            this.FlashPage = flashpage;
            this.Port = port;
        }

        /// <summary>
        /// Does nothing when either the settings or the port is null. The port is closed before
        /// baud rate, data bits, parity and stop bits are set and reopened afterwards. Because the
        /// backup is overwritten on every call, RestorePort also stores the settings that were in
        /// effect just before the restore.
        /// </summary>
        protected void setupPort(serial serial)
        {
            if ((serial != null) && (this.Port != null))
            {
                this.BackupPortSettings = new serial(this.Port);

                this.Port.ClosePort();

                this.Port.BaudRate = serial.baud;
                this.Port.DataBits = serial.databits;
                this.Port.Parity = serial.parity;
                this.Port.StopBits = serial.stopbits;

                this.Port.OpenPort();

                this.OnMessage(new AdMessageEventArgs("setupPort()", this.Port.ToString()));
            }
        }

        /// <summary>
        /// Single-byte writes return without waiting for the output buffer to drain.
        /// </summary>
        protected void write(byte output) { this.Port.Write(new byte[] { output }, 0, 1); }
        protected void write(char output) { this.Port.Write(new char[] { output }, 0, 1); }
        protected void write(byte[] output)
        {
            this.Port.Write(output, 0, output.Length);
            // Spins until the port's output buffer is empty, so the bytes are on the line before
            // the caller starts reading a reply.
            while (Port.BytesToWrite > 0)
            {
                // hier wird gewartet.
            }
        }

        protected string read(int count)
        {
            string retval = "";

            for (int i = 0; i < count; i++)
            {
                // Each byte becomes the char with the same code (0-255), so the string holds one
                // char per received byte.
                char rd = (char)(byte)Port.ReadByte();
                retval += rd.ToString();
            }

            return retval;
        }

        /// <summary>
        /// Fills rd from the start in order; on any exception it returns false and the bytes read
        /// so far stay in rd.
        /// </summary>
        protected bool read(ref byte[] rd)
        {
            try
            {
                for (int i = 0; i < rd.Length; i++)
                {
                    rd[i] = (byte)Port.ReadByte();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public virtual string GetId() { throw new Exception("GetId() in Basisklasse nicht implementiert!"); }
        /// <summary>
        /// Only rejects an image larger than FlashSize; nothing is sent to the device here.
        /// </summary>
        public virtual void WriteFlash(byte[] flash)
        {
            if (flash.Length > this.FlashSize)
            {
                throw new Exception(string.Format("'WriteFlash()' {0} > {1}", flash.Length, this.FlashSize));
            }
        }
        public virtual void WriteFlash(string filename) { throw new Exception("WriteFlash() in Basisklasse nicht implementiert!"); }
        public virtual byte[] ReadFlash(int size) { throw new Exception("ReadFlash() in Basisklasse nicht implementiert!"); }
        public virtual void Exit() { throw new Exception("Exit() in Basisklasse nicht implementiert!"); }
        public virtual void SetupPort(string bootecho) { throw new Exception("SetupPort() in Basisklasse nicht implementiert!"); }
        public void RestorePort() { this.setupPort(this.BackupPortSettings); }
        /// <summary>
        /// Rounds up to whole pages: with FlashPage 128, 1024 bytes give 8 pages and 1000 bytes
        /// give 7 + 1 = 8. A length of 0 gives 0 pages.
        /// </summary>
        public int GetPageCount(int flashlen)
        {
            int retval;

            if (flashlen % FlashPage <= 0)
            {
                retval = flashlen / FlashPage;
            }
            else
            {
                retval = (flashlen / FlashPage) + 1;
            }

            return retval;
        }
        /// <summary>
        /// Reads back as many bytes as the image holds and compares them byte by byte; a length
        /// mismatch or the first differing byte gives false.
        /// </summary>
        public bool Verify(byte[] flash)
        {
            byte[] flashRead;
            bool retval = false;

            flashRead = this.ReadFlash(flash.Length);
            if (flashRead.Length == flash.Length)
            {
                retval = true;
                for (int i = 0; i < flashRead.Length; i++)
                {                    
                    if (flashRead[i] != flash[i])
                    {
                        retval = false;
                        break;
                    }
                }
            }

            return retval;
        }

    }
}
