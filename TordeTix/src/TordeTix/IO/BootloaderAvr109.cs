/*
 * Flashes and reads back firmware through a bootloader with a single-letter command set, in which
 * most commands are acknowledged with a carriage return (13). Update identifies the device with
 * Find and calls the bootloader. It then reopens the port with the serial settings carried after
 * the first ';' of the bootloader's echo and a 5000 ms read timeout. Next it erases the chip,
 * writes every page as one block, exits and calls RestorePort. Verify follows the same entry path,
 * reads the flash back block by block and returns whether it matches the hex data.
 */
using System.Collections.Generic;
using System.IO.Ports;
using garnolia.Events;
using garnolia.Interfaces;
using garnolia.Utils;
using TordeTix.Xml;

namespace TordeTix.IO;

/// <summary>
/// Flashen über den microchip Bootlader 'Avr109', Dieser ist mit allen Alpha-Apps kompatibel.
/// </summary>
public class BootloaderAvr109(string hexfile, int flashsize, int flashpage, IDeviceDriverSerial driver) : BootloaderSerial(hexfile, flashsize, flashpage, driver), IBootloader, ITransmitMessage
{ 
    /// <summary></summary>
    public override void Exit()
    {
        DeviceDriver.WriteRaw([(byte)'E']);
        // Exit fails unless the bootloader answers 'E' with 13.
        if (DeviceDriver.ReadRaw(1)[0] != 13) throw new Exception("Error trying to exit bootloader.");
        OnInfo("Exit(). Bootloader verlassen.");
    }

    /// <summary></summary>
    public override string GetId()
    {
        string id = "";
        DeviceDriver.WriteRaw([(byte)'S']);
        // The ID is always exactly 7 bytes, and nothing after them is read.
        for (int i = 0; i < 7; i++)
        {
            id += (char)DeviceDriver.ReadRaw(1)[0];
        }
        return id;
    }
    /// <summary></summary>
    public override void Update(string[] fwid)
    {
        if (DeviceDriver.Find(fwid))
        {
            OnInfo("Bootloader: 'BootloaderAvr109'");

            byte[] flash = Hex.GetData(0, Hex.GetBytesToWrite());
            int pagecount = GetPageCount(flash.Length);
            OnProcessStateChanged(ToString(), ProcessType.FirmwareUpdate, ProcessState.Started, pagecount);
                
            OnInfo($"Gültige Geräte-ID gefunden: '{DeviceDriver.SlaveId}' in '{string.Join(";", fwid)}'.");
            string bootecho = DeviceDriver.CallBootLoader();
            OnInfo("Bootloader aufrufen: '" + bootecho + "'.");
            
            // The echo must contain a ';', or the Split indexing throws. The text after the first
            // ';', up to the next one, becomes the serial settings.
            TordeTix.Xml.SerialSettings bootSettings= new (bootecho.Split(';')[1]) { ReadTimeout = 5000 };
            
            DeviceDriver.SetupPort(bootSettings);
            DeviceDriver.Open();
            // Discarding the input buffer drops anything received before the port switch, so the
            // first acknowledgment read belongs to the erase command.
            DeviceDriver.Port.DiscardInBuffer();
            
            WriteFlash(flash, Hex.DataOffset);
            
            Exit();
            DeviceDriver.RestorePort();
            
            OnProcessStateChanged("Update beendet.", ProcessType.FirmwareUpdate, ProcessState.Finished, pagecount); 
        }
        else throw new KeyNotFoundException("Update(" + string.Join(";", fwid) + ")");
    }
    /// <summary></summary>
    public override byte[] ReadFlash(int size)
    {
        List<byte> flash = [];
        // Reading starts at address 0, and the 'A' command with two zero address bytes must be
        // acknowledged with 13.
        DeviceDriver.WriteRaw([(byte)'A', 0, 0]);              // Adresse auf 0 setzen
        if (DeviceDriver.ReadRaw(1)[0] != 13) throw new Exception($"'ReadFlash()', Fehler beim Stellen der Adresse.");

        int pagecount = GetPageCount(size);
        ProgressData progress = new(0, pagecount, "Pages");
        for (int p = 0; p < pagecount; p++)
        {
            // The block read frame is 'g', the block size as high and low byte, and memory type
            // 'F'. With FlashPage 256 the frame is 'g',1,0,'F', and the reply must be FlashPage
            // bytes with no acknowledgment.
            DeviceDriver.WriteRaw([(byte)'g', (byte)((FlashPage >> 8) & 0xFF), (byte)(FlashPage & 0xFF), (byte)'F']); // 'g', High Byte, Low Byte, Memtype, Lese FlashPageSize Byte aktuelle Adresse
            byte[] dataread = DeviceDriver.ReadRaw(FlashPage);

            // A short block aborts the whole read with an exception.
            if (dataread.Length == FlashPage)
            {
                flash.AddRange(dataread);
                _ = progress.Inc(1);
                OnProgressChanged(progress);
            }
            else throw new Exception(string.Format($"'ReadFlash()', Fehler beim Lesen von Page {p}."));
        }
        return [.. flash];
    }

    /// <summary></summary>
    public void SetupPort(string bootecho)
    {
        try
        {
            // Settings are derived the same way as in Update. Any failure is rethrown as a plain
            // Exception whose message is prefixed with the method name.
            TordeTix.Xml.SerialSettings bootSettings = new (bootecho.Split(';')[1]){ ReadTimeout = 5000 };
            DeviceDriver.SetupPort(bootSettings);
            DeviceDriver.Open();
        }
        catch(Exception ex)
        {
            throw new Exception("'SetupPort()'" + ex.Message);
        }
        OnInfo($"SetupPort(): '{DeviceDriver.SerialSetting}'");
    }
    /// <summary></summary>
    public override bool Verify()
    {
        byte[] flash = Hex.GetData(0, Hex.GetBytesToWrite());
        byte[] readback;
        bool retVal = false;
        int pagecount = GetPageCount(flash.Length);
        OnProcessStateChanged("Verify()", ProcessType.FirmwareUpdate, ProcessState.Started, pagecount);

        string bootecho = DeviceDriver.CallBootLoader();
        flash = Hex.GetData(0, Hex.GetBytesToWrite());
        SetupPort(bootecho);
        
        readback = ReadFlash(flash.Length);
        
        // ReadFlash returns whole pages, so the result is true when the read-back covers the image
        // and every image byte matches; the first difference ends the loop.
        if (readback.Length >= flash.Length)
        {
            retVal = true;
            for (int i = 0; i < flash.Length; i++)
            {
                if (readback[i] != flash[i])
                {
                    retVal = false;
                    break;
                }
            }
        }
        
        // Exit and RestorePort run whether the contents matched or not.
        Exit();  
        DeviceDriver.RestorePort();
        OnProcessStateChanged("Verify() beendet", ProcessType.FirmwareUpdate, ProcessState.Finished, pagecount);

        return retVal;
    }

    /// <summary></summary>
    public override void WriteFlash(byte[] flash, int addressOffset)
    {
        var setup = DeviceDriver.SerialSetting;
        if (FlashSize < flash.Length) throw new Exception($"Flashsize {FlashSize} < Programsize {flash.Length}.");

        // Erasing comes before any page is written, and each step must be acknowledged with 13 or
        // the method throws.
        DeviceDriver.WriteRaw([(byte)'e']);                                             // Chip erase
        if (DeviceDriver.ReadRaw(1)[0] != 13) throw new Exception($"'WriteFlash()', Error erasing flash.");

        DeviceDriver.WriteRaw([(byte)'A', 0, 0]);                                       // Adresse auf 0 setzen
        if (DeviceDriver.ReadRaw(1)[0] != 13) throw new Exception($"'WriteFlash()', After attempting to set address the micro controller did not reply correctly.");

        int pagecount = GetPageCount(flash.Length);
        ProgressData progress = new (0, pagecount, "Pages");
        for (int p = 0; p < pagecount; p++)
        {
            // The block load header is 'B' and the block size as high then low byte, followed by
            // memory type 'F' and then the page data. With FlashPage 128 the header is 'B',0,128.
            DeviceDriver.WriteRaw([(byte)'B', (byte)((FlashPage >> 8) & 0xFF), (byte)(FlashPage & 0xFF)]);   // 'B' + [Page size] + [Memory type] + [Program Data]

            DeviceDriver.WriteRaw([(byte)'F']);                                         // 0x46 'F' Flash Memtype

            for (int b = 0; b < FlashPage; b++)
            {
                int addr = b + FlashPage * p;
                byte data = addr < flash.Length ? flash[addr] : (byte)0xff;             // wenn Programmspeicher voll fülle Rest mit 0xFF auf.
                // Each data byte is sent in its own WriteRaw call.
                DeviceDriver.WriteRaw([data]);
            }

            // One acknowledgment is read per page after all of its bytes, and 'A' is sent only
            // once, before the loop.
            if (DeviceDriver.ReadRaw(1)[0] != 13) throw new Exception($"'WriteFlash()', page {p} of {pagecount}");         // Write Page
            _= progress.Inc(1);
            OnProgressChanged(progress);
        }
    }    
    /// <summary></summary>
    public override string ToString() => "BootloaderAvr109";
}
