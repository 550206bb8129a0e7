/*
 * Drives a bootloader that takes flash one page at a time: for each page it sends '#' with the
 * page's byte address, then the page data padded with 0xFF, and after each step it checks only the
 * last byte the device sends back. With Duplex set, the receive buffer is larger (3 bytes after
 * the address, FlashPage + 1 after the data) instead of a single reply byte. It also handles the
 * ID query, the exit command and an optional baud-rate doubling.
 */
namespace Evrerix.Classes
{
    using System;

    public class AdBootloaderAd232 : AdBootloader
    {
        public bool Duplex { get; set; }

        public AdBootloaderAd232(int flashsize, int flashpage, AdSerialPort port, bool duplex = true)
            : base(flashsize, flashpage, port)
        {
            this.Duplex = duplex;
        }

        /// <summary>
        /// write(byte[]) waits until all bytes are sent before reading starts; the bool from read
        /// is discarded, so bytes that never arrive stay 0 in receive for the echo check.
        /// </summary>
        void transceiveBytes(byte[] send, ref byte[] receive)
        {
            this.write(send);
            this.read(ref receive);
        }

        /// <summary>
        /// Compares only the final received byte; on a mismatch it throws with the expected value
        /// and the whole buffer in hex.
        /// </summary>
        void verifyBootloaderEcho(byte verify, byte[] receivebuffer)
        {
            if (receivebuffer[receivebuffer.Length - 1] !=verify)
            {
                throw new Exception(string.Format("Fehler in VerifyBootloaderEcho(). verify = '{0:X}', receivebuffer = '{1}'.", verify, BitConverter.ToString(receivebuffer)));
            }
        }
        public override string GetId()
        {
            this.write('I');
            // Sends 'I' and returns the ID text read up to a NUL character.
            return this.Port.ReadTo("\0");
        } 
        public override void WriteFlash(byte[] flash)
        {
            int pagecount;
            int page;

            byte[] cmd, ret;

            base.WriteFlash(flash); // wirft Exception, wenn zuviel Programmcode.
            this.OnMessage(new AdMessageEventArgs("WriteFlash()", string.Format("Programsize {0} < Flashsize {1}. OK.", flash.Length, this.FlashSize)));            

            pagecount = this.GetPageCount(flash.Length);            

            for (int i = 0; i < pagecount; i++)
            {
                // Byte address of the page: with FlashPage 128, page i = 3 gives 384 (0x180), sent
                // as high byte 0x01 and low byte 0x80.
                page = (i * FlashPage);

                byte verify;

                cmd = new byte[]
                {
                    35, // '#' == Bootladercode für Flash-Seite setzen.
                    (byte)(page >> 8), // highByte
                    (byte)(page | page >> 16) // lowByte
                };

                ret = new byte[this.Duplex == true ? 3 : 1];

                this.transceiveBytes(cmd, ref ret);

                // The device must answer the address command with its last byte, here the low
                // address byte.
                verify = cmd[cmd.Length - 1];

                this.verifyBootloaderEcho(verify, ret);

                cmd = new byte[this.FlashPage];
                for (int j = 0; j < this.FlashPage; j++)
                {
                    if ((page + j) < flash.Length)
                    {
                        cmd[j] = flash[page + j];
                    }
                    else
                    {
                        // The last page is padded with 0xFF past the end of the image, so every
                        // page sent is FlashPage bytes long.
                        cmd[j] = 0xFF;
                    }
                }
                ret = new byte[this.Duplex == true ? this.FlashPage + 1 : 1];

                this.transceiveBytes(cmd, ref ret);

                verify = cmd[cmd.Length - 1];
                // After the data, the expected answer is the bitwise complement of the last data
                // byte: 0x12 gives 0xED.
                verify = (byte)~verify;

                this.verifyBootloaderEcho(verify, ret);
                this.OnProgress(new AdProgressEventArgs(i + 1, pagecount, "pages"));
            }

            this.OnMessage(new AdMessageEventArgs("WriteFlash()", string.Format("{0} pages written. OK.", pagecount)));
        }
        public override byte[] ReadFlash(int size)
        {
            byte[] retval = null;

            return retval;
        }
        public override void Exit()
        {
            // Exit is the character '3' followed by two zero bytes.
            this.write('3'); // cmdExitBootloader 
            this.write((byte)0);
            this.write((byte)0);
        }
        public override String ToString()
        {
            return string.Format("[AdBootloaderAd232 PageSize={0}, Duplex={1}]", this.FlashPage, this.Duplex);
        }
        public override void SetupPort(string bootecho)
        {
            // A speed change is asked for only when the boot echo contains '/'. A reply character
            // leads to reopening the port at twice the current baud rate, and setupPort keeps the
            // old settings for RestorePort.
            if (bootecho.Contains("/"))
            {
                this.write('/');
                if (string.IsNullOrEmpty(this.read(1)) == false)
                {
                    serial serial = new serial(this.Port);
                    serial.baud = serial.baud * 2;
                    this.setupPort(serial);
                }
            }            
        }
    }
}
