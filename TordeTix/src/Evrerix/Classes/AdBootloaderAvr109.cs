/*
 * Flashes a device that uses single-letter commands and acknowledges them with 0x0D. It erases the
 * whole flash and sets the address to zero once. It then sends every page as 'B' with a 16-bit
 * big-endian length, then 'F', then the data, and expects one 0x0D per page. Any other reply
 * throws. The raw writes here do not wait for the output buffer to drain.
 */
namespace Evrerix.Classes
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;

    public class AdBootloaderAvr109 : AdBootloader
    {
        public AdBootloaderAvr109(int flashsize, int pagesize, AdSerialPort port)
            : base(flashsize, pagesize, port)
        {
        }

        /// <summary>
        /// Sends 'S' and returns exactly seven characters, blocking until they arrive.
        /// </summary>
        public override string GetId()
        {
            this.write((byte)'S');
            return this.read(7);
        }

        public override void WriteFlash(byte[] flash)
        {
            int pagecount;

            base.WriteFlash(flash); // wirft Exception, wenn zuviel Programmcode.
            this.OnMessage(new AdMessageEventArgs("WriteFlash()", string.Format("Programsize {0} < Flashsize {1}. OK.", flash.Length, this.FlashSize)));
            // Flash erase
            WriteRaw(new byte[] { (int)'e' });
            // 0x0D is the acknowledgement checked after each command in this class.
            if (ReadRaw(1)[0] != 0x0D)
            {
                throw new Exception("'WriteFlash()', Error erasing flash.");
            }

            // Flash-Adresse = (0,0,0);
            WriteRaw(new byte[] { (int)'A', 0, 0 });
            if (ReadRaw(1)[0] != 0x0D)
            {
                throw new Exception("'WriteFlash()', After attempting to set address the micro controller did not reply correctly.");
            }

            // The address is set only once before the loop, so each following block goes wherever
            // the device's own address pointer has moved to.
            pagecount = this.GetPageCount(flash.Length);
            // Each pass sends 'B' with FlashPage as a big-endian 16-bit count (256 goes out as
            // 0x01, 0x00), then 'F', then exactly FlashPage data bytes, each in its own write.
            for (int i = 0; i < pagecount; i++)
            {
                // Anzahl geschriebener Bytes an den Bootloader senden.
                WriteRaw(new byte[]
                {               
                    (int)'B',
                    (byte)(this.FlashPage >> 8 & 0xFF),
                    (byte)(this.FlashPage & 0xFF)
                });

                // Kommando: Flash für schreiben vorbereiten.
                WriteRaw(new byte[] { (int)'F' });

                // nun mindestens eine Seite senden.
                for (int j = 0; j < this.FlashPage; j++)
                {
                    // Offset into the image; past its end the block is filled with 0xFF, so the
                    // device still gets a full page.
                    int index = j + (this.FlashPage * i);
                    byte write = (index < flash.Length) ? flash[index] : (byte)0xFF;

                    WriteRaw(new byte[] { write });
                }

                // One acknowledgement per page; the page number in the message is zero-based.
                if (ReadRaw(1)[0] != 0x0D)
                {
                    throw new Exception(string.Format("'WriteFlash()', page {0} of {1}", i, pagecount));
                }

                this.OnProgress(new AdProgressEventArgs(i + 1, pagecount, "pages"));
            }

            this.OnMessage(new AdMessageEventArgs("WriteFlash()", string.Format("{0} pages written. OK.", pagecount)));
        }
        /// <summary>
        /// Blocks on ReadByte for each byte; unlike read(int), it returns the raw bytes instead of
        /// a string.
        /// </summary>
        byte[] ReadRaw(int count)
        {
            List<byte> ret = new List<byte>();

            for (int i = 0; i < count; i++)
            {
                byte rd = (byte)Port.ReadByte();
                ret.Add(rd);
            }

            return ret.ToArray();
        }
        /// <summary>
        /// Unlike the base write(byte[]), this returns without waiting for BytesToWrite to reach
        /// zero.
        /// </summary>
        void WriteRaw(byte[] bytes)
        {
            Port.Write(bytes, 0, bytes.Length);
        }

        public override byte[] ReadFlash(int size)
        {
            byte[] retval = null;

            return retval;
        }
        public override void Exit()
        {
            // Bootloader-Mode beenden, mit Anwendung starten ("start application")
            WriteRaw(new byte[] { (int)'E' });
            // The reply byte is taken before the check, so the extra character below is consumed
            // even when the reply is wrong.
            byte[] recv = ReadRaw(1);
            this.read(1); // Das Leerzeichen auch noch vom Port-Buffer lesen, sonst bekommt Atmel-Studio beim Laden von hex-file nehmlich die EOF: 1B und meint, es wäre ein Fehler aufgetreten.

            if (recv[0] != 0x0D)
            {
                throw new Exception("Error trying to exit bootloader.");
            }
        }
        public override String ToString()
        {
            return string.Format("[AdBootloaderAvr109 PageSize={0}]", this.FlashPage);
        }

        public override void SetupPort(string bootecho)
        {
            try
            {
                // The boot echo is split on ';' and its second field is parsed as port settings; a
                // missing field or unparsable settings end in the catch and are rethrown with the
                // 'SetupPort()' prefix.
                serial setup = new serial(bootecho.Split(';')[1]);

                this.setupPort(setup);
            }
            catch (Exception ex)
            {
                throw new Exception("'SetupPort()'" + ex.Message);
            }
        }
    }
}
