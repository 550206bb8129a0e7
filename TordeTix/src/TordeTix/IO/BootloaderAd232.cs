/*
 * Flashes and reads back firmware through a bootloader that answers single-character commands over
 * the serial link of an IDeviceDriverSerial. Update first identifies the device with Find and
 * starts the bootloader. It then reads the bootloader ID to choose duplex mode and, optionally, a
 * doubled baud rate, writes the image page by page and leaves with Exit. In duplex mode every
 * write is checked against the last byte of the device's reply. Verify repeats the bootloader
 * entry, reads the flash back and compares it byte by byte with the hex data.
 */
using garnolia.Events;
using garnolia.Interfaces;
using garnolia.Utils;
using TordeTix.Xml;

namespace TordeTix.IO;

/// <summary>
/// Flashen über den Bootlader 'Ad232', Dieser ist mit Mega32 Apps kompatibel.
/// </summary>
public class BootloaderAd232(string hexfile, int flashsize, int flashpage, IDeviceDriverSerial driver) : BootloaderSerial(hexfile, flashsize, flashpage, driver), IBootloader, ITransmitMessage
{
    public bool Duplex { get; set; }
    /// <summary>
    /// Sends the bytes, then reads exactly as many bytes as the receive buffer's current length and
    /// replaces that buffer. The caller sizes the buffer to set how many reply bytes are awaited.
    /// </summary>
    private void TransceiveBytes(byte[] send, ref byte[] receive)
    {
        DeviceDriver.WriteRaw(send);
        receive = DeviceDriver.ReadRaw(receive.Length);
    }
    private void VerifyBootloaderEcho(byte verify, byte[] receivebuffer)
    {
        // Only the last received byte is checked, so any earlier reply bytes are read but not
        // compared.
        if (receivebuffer[^1] != verify)
        {
            throw new Exception($"Fehler in VerifyBootloaderEcho(). verify = '{verify.ToString("X")}', receivebuffer = '{BitConverter.ToString(receivebuffer)}'.");
        }
    }

    /// <summary></summary>
    public override string GetId()
    {
        string id = "";
        // Reads one byte at a time until a NUL arrives, so the ID can be any length; every NUL is
        // replaced by a space in the result.
        DeviceDriver.WriteRaw([(byte)'I']);
        do
        {
            id += (char)DeviceDriver.ReadRaw(1)[0];
        }
        while (id.IndexOf('\0') < 0);

        return id.Replace('\0', ' ');
    }
    /// <summary></summary>
    public override void Update(string[] fwid)
    {
        if (DeviceDriver.Find(fwid))
        {
            OnInfo("Bootloader: 'BootloaderAd232'");
            byte[] flash = Hex.GetData(0, Hex.GetBytesToWrite());
            int pagecount = GetPageCount(flash.Length);
            OnProcessStateChanged(ToString(), ProcessType.FirmwareUpdate, ProcessState.Started, pagecount);

            OnInfo($"Gültige Geräte-ID gefunden: '{DeviceDriver.SlaveId}' in '{string.Join(";", fwid)}'.");
            string bootecho = DeviceDriver.CallBootLoader();
            OnInfo("Bootloader aufrufen: '" + bootecho + "'.");

            string bootId = GetId();   // Bootloader ID: BootL:AD232////;I  oder BootL:AD232////;/
            OnInfo("Bootloader ID: '" + bootId + "'.");

            // Duplex is on only when the ID's first character is 'I'. This decides how many reply
            // bytes WriteFlash waits for.
            DeviceDriver.Port.Duplex = bootId[0] == 'I';
            if (bootId.Contains("/"))
            {
                // Sending '/' and discarding one reply byte precede reopening the port and
                // doubling its baud rate; for example, 9600 becomes 19200 until RestorePort.
                DeviceDriver.WriteRaw([47]);    // '/' wechsle auf einfache Gegenstelle
                _ = DeviceDriver.ReadRaw(1);
                DeviceDriver.Open();
                DeviceDriver.Port.BaudRate *= 2;
            }

            OnInfo($"Setup Port: '{DeviceDriver.Port}'.");

            // The ID is requested again on the reopened port, but the returned value is not used
            // further.
            bootId = GetId();   // Bootloader Echo: BootL:AD232////;I  oder BootL:AD232////;/

            WriteFlash(flash, Hex.DataOffset);

            Exit();
            DeviceDriver.RestorePort();

            OnInfo($"Restore Port: '{DeviceDriver.Port}'.");
            OnProcessStateChanged("Update beendet.", ProcessType.FirmwareUpdate, ProcessState.Finished, pagecount);
        }
        else throw new KeyNotFoundException("Update(" + string.Join(";", fwid) + ")");
    }

    /// <summary></summary>
    public override void WriteFlash(byte[] flash, int addressOffset)
    {
        // An image larger than FlashSize is rejected before anything is sent.
        if (FlashSize < flash.Length) throw new Exception($"Flashsize < Programsize ({FlashSize} < {flash.Length}).");
        int pagecount = GetPageCount(flash.Length);
        ProgressData progress = new(0, pagecount, "Pages");

        for (int pg = 0; pg < pagecount; pg++)
        {
            int addr = addressOffset + pg * FlashPage;
            // The address frame is '#', then bits 8..15 of addr, then the low byte ORed with bits
            // 16..23. With FlashPage 128 and offset 0, page 2 gives addr 256 and the frame
            // '#',1,0.
            byte[] msg = [(byte)'#', (byte)(addr >> 8), (byte)(addr | (addr >> 16))];
            // Duplex mode awaits 3 reply bytes and other modes await one; either way, the last
            // byte must equal the frame's last byte.
            byte[] buffer = DeviceDriver.Port.Duplex ? new byte[3] : new byte[1];                      // explicit device verify
            TransceiveBytes(msg, ref buffer);
            byte verify = msg[^1];
            VerifyBootloaderEcho(verify, buffer);

            int offset = pg * FlashPage;
            msg = new byte[FlashPage];
            for (int i = 0; i < FlashPage; i++)
            {
                // Bytes past the end of the image are padded with 0xFF, so every page sent has
                // exactly FlashPage bytes.
                msg[i] = offset + i < flash.Length ? flash[offset + i] : (byte)0xff;
            }

            buffer = DeviceDriver.Port.Duplex ? new byte[FlashPage + 1] : new byte[1];                 // explicit device verify
            TransceiveBytes(msg, ref buffer);
            verify = msg[^1];
            // The page reply must end with the bitwise complement of the page's last byte; for
            // example, a last byte of 0xFF expects 0x00.
            verify = (byte)~verify;
            VerifyBootloaderEcho(verify, buffer);

            OnProgressChanged(progress.Inc(1));
        }
    }
    /// <summary></summary>
    public override byte[] ReadFlash(int size)
    {
        byte[] msg = [(byte)'1'];
        byte[] flash = new byte[size];
        ProgressData progress = new(0, size, "Bytes");

        DeviceDriver.WriteRaw(msg);
        // verify device
        try
        {
            // The first byte after '1' is discarded. Every flash byte is then read individually,
            // and progress is raised at the start of each page.
            _ = DeviceDriver.ReadRaw(1);

            for (int addr = 0; addr < size; addr++)
            {
                flash[addr] = DeviceDriver.ReadRaw(1)[0];
                if ((addr % FlashPage) == 0)
                {
                    progress.Inc(FlashPage);
                    OnProgressChanged(progress);
                }
            }

            progress.Value = size;
            OnProgressChanged(progress);
        }
        catch (Exception)
        {
            // Any read failure makes the result null, and Verify then reports failure.
            flash = null!;
        }
        return flash;
    }
    /// <summary></summary>
    public override void Exit()
    {
        byte[] msg = [(byte)'3', 0, 0];  // Send Exit Command
        DeviceDriver.WriteRaw(msg);
        OnInfo("Bootloader verlassen.");
    }
    /// <summary></summary>
    public override bool Verify()
    {
        string bootecho = DeviceDriver.CallBootLoader();
        string id = GetId();

        // Duplex is set the same way as in Update, but only when an ID was received.
        if (id.Length > 0) DeviceDriver.Port.Duplex = id[0] == 'I';
        int byteToWrite = Hex.GetBytesToWrite();
        byte[] data = Hex.GetData(0, byteToWrite);
        byte[] readBack = ReadFlash(data.Length);

        if (readBack is not null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (readBack[i] != data[i]) throw new Exception($"Verify fehlgeschlagen. Byte[{i}]: gelesen({readBack[i]}) != verify({data[i]})");
            }
        }
        Exit();
        return readBack is not null;
    }
    /// <summary></summary>
    public override string ToString() => "BootloaderAd232";
}
