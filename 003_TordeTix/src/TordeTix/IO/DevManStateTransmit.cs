/*
 * Lists the operations a caller can request and carries them out against the active driver and
 * device file. Flash operations build a bootloader for the active driver through
 * DeviceManager.CreateBootloader, whose progress and messages surface through the manager's
 * events, and they return to Connected when done. Parameter operations read or write the file's
 * parameter samples through the driver, or exchange them with an XML file. Confirmations are asked
 * through the manager's OnError, and its Response decides whether to go on.
 */
using System;
using TordeTix.Xml;
using garnolia.Interfaces;
using System.IO;
using TordeTix.Utils;
using garnolia.Net;
using garnolia.Utils;
using Serilog;

namespace TordeTix.IO
{
    /// <summary>
    /// StartTransmit has no case for ResetDevice, OpenFile or SaveFile, so these reach its default
    /// exception.
    /// </summary>
    public enum TransmitRequest
    {
        EraseFlash,
        ProgramFlash,
        VerifyFlash,
        ReadFlash,
        LoadParameters,
        SaveParameters,
        RebootIntoAppl,
        RebootIntoBootl,
        ResetDevice,
        OpenFile,
        SaveFile
    }

    public class DevManStateTransmit : DevManState
    {
        public DevManStateTransmit(DeviceManager context) : base(context) { }

        public override void StartTransmit(TransmitRequest request, string fileName)
        {
            // For the parameter requests, an empty file name means talking to the device, while a
            // path means the XML file. For example, SaveParameters with "" writes to the device.
            // The parameter cases do not leave this state; StopTransmit returns to Connected.
            switch (request)
            {
                case TransmitRequest.EraseFlash:
                    EraseFlash();
                    break;
                case TransmitRequest.ProgramFlash:
                    DoProgramFlash();
                    break;
                case TransmitRequest.VerifyFlash:
                    DoVerifyFlash();
                    break;
                case TransmitRequest.RebootIntoAppl:
                    RebootDevice(RebootTarget.Application);
                    break;
                case TransmitRequest.RebootIntoBootl:
                    RebootDevice(RebootTarget.Bootloader);
                    break;
                case TransmitRequest.LoadParameters:
                    if (fileName == "")
                        ReadParameters();
                    else
                    {
                        OpenParameters(fileName);
                    }
                    break;
                case TransmitRequest.SaveParameters:
                    if (fileName == "")
                        WriteParameters();
                    else
                    {
                        SaveParameters(fileName);
                    }
                    break;
                case TransmitRequest.ReadFlash:
                    ReadFlash();
                    break;
                default:
                    // DeviceManager.StartTransmit catches this exception and moves back to
                    // Connected before rethrowing.
                    throw new Exception($"Unbekanntes Transmit-Request: '{request}'.");
            }
        }

        public override void StopTransmit()
        {
            Context.ExecuteTransition(Context.DeviceManagerStateConnected);
        }

        private void EraseFlash()
        {
            // The erase target is derived from the variant and the driver, and the DFU setting
            // overrides it with the whole chip.
            EraseTarget target = DeviceDriverSettingsUtils.CalculateEraseTarget(
                Context.DeviceFile.VariantInfo,
                Context.DeviceDriver);

            if (XmlAppSettings.Instance.Dfu == true)
            {
                target = EraseTarget.Chip;
            }
            // When the answer is no, or when there is no subscriber, the method returns before
            // erasing and the state stays Transmit.
            if (!Context.OnError("Flashbereich vollständig löschen?\r\n\r\nAlle im Gerät gespeicherten Daten werden gelöscht !"))
            {
                return;
            }

            // Flash freigeben
            var bootloader = Context.CreateBootloader(null, Context.DeviceFile.VariantInfo);
            // The bootloader is created with a null path because erasing needs no firmware file.
            bootloader.EraseFlash(target);

            // wieder einschalten !!
            Context.DeviceDriver.Find(null);
            Context.ExecuteTransition(Context.DeviceManagerStateConnected);
        }

        private void DoProgramFlash()
        {
            if (Context.DeviceFile == null)
            {
                throw new Exception("Es ist keine Geräte-Datei geladen.");
            }

            // A variant without EEPROM uses FlashSize as the range length, and a variant with
            // EEPROM uses NumberOfParameterSamples. The end index is inclusive: FlashStart 512 and
            // size 1024 give the range 512 to 1535.
            var firmwareFile = Context.DeviceFile.VariantInfo.PathToFirmwareFile;
            bool flashEnd = !Context.DeviceFile.VariantInfo.Eeprom;
            
            if (!File.Exists(firmwareFile))
            {
                throw new FileNotFoundException("Firmwaredatei '" + firmwareFile + "' nicht gefunden");
            }
            // For a variant without EEPROM, a warning naming flashsamples is logged before
            // programming.
            if (flashEnd)
            {
                string msg = "pages";
                if (flashEnd == true)
                {
                    if (Context.DeviceFile.VariantInfo.Eeprom == true)
                    {
                        msg = "eepromsamples";
                    }
                    else
                    {
                        msg = "flashsamples";
                    }
                }
                Log.Warning("flashend-Wert wird ignoriert. Benutze die Anzahl " + msg + ".");
            }
            int startIndex = Context.DeviceFile.VariantInfo.FlashStart;
            int size = flashEnd ? Context.DeviceFile.VariantInfo.FlashSize : Context.DeviceFile.VariantInfo.NumberOfParameterSamples;
            int endIndex = startIndex + size - 1;
            int pageSize = Context.DeviceFile.VariantInfo.PageSize;
            // If Program throws, Disconnect is skipped and the exception reaches
            // DeviceManager.StartTransmit, which restores Connected.
            var bootloader = Context.CreateBootloader(firmwareFile, Context.DeviceFile.VariantInfo);
            bootloader.Program(startIndex, endIndex, pageSize);
            bootloader.Disconnect();

            Context.ExecuteTransition(Context.DeviceManagerStateConnected);
        }

        private void DoVerifyFlash()
        {
            if (Context.DeviceFile == null)
            {
                throw new Exception("Es ist keine Geräte-Datei geladen");
            }
            var firmwareFile = Context.DeviceFile.VariantInfo.PathToFirmwareFile;
            bool flashEnd = !Context.DeviceFile.VariantInfo.Eeprom;

            if (File.Exists(firmwareFile) == false)
                throw new FileNotFoundException("Firmwaredatei '" + firmwareFile + "' nicht gefunden");

            // Verify returns the count of mismatches. Zero is reported as info, and any other
            // count as a warning with that number.
            var errors = 0;
            int startIndex = Context.DeviceFile.VariantInfo.FlashStart;
            int size = flashEnd ? Context.DeviceFile.VariantInfo.FlashSize : Context.DeviceFile.VariantInfo.NumberOfParameterSamples;
            int endIndex = startIndex + size - 1;
            int pageSize = Context.DeviceFile.VariantInfo.PageSize;

            var boot = Context.CreateBootloader(firmwareFile, Context.DeviceFile.VariantInfo);
            errors = boot.Verify(startIndex, endIndex, pageSize);
            boot.Disconnect();
            if (errors == 0)
                Context.OnInfo("Verify erfolgreich.");
            else
                Context.OnWarning($"Anzahl Fehler: {errors}.");

            Context.ExecuteTransition(Context.DeviceManagerStateConnected);
        }

        private void ReadFlash()
        {
            if (Context.DeviceFile == null)
            {
                throw new Exception("Keine Geräte-Datei vorhanden");
            }
            // The firmware file must exist here too, and its path is given to the bootloader
            // together with the same inclusive range used for programming.
            var firmwareFile = Context.DeviceFile.VariantInfo.PathToFirmwareFile;
            if (File.Exists(firmwareFile) == false)
                throw new FileNotFoundException("Firmwaredatei '" + firmwareFile + "' nicht gefunden");
            bool flashEnd = !Context.DeviceFile.VariantInfo.Eeprom;

            if (flashEnd == true)
            {
                string msg = "pages";
                if (flashEnd == true)
                {
                    if (Context.DeviceFile.VariantInfo.Eeprom == true)
                    {
                        msg = "eepromsamples";
                    }
                    else
                    {
                        msg = "flashsamples";
                    }
                }
                Log.Warning("flashend-Wert wird ignoriert. Benutze die Anzahl " + msg + ".");
            }

            var variant = Context.DeviceFile.VariantInfo;
            int size = flashEnd ? variant.FlashSize : variant.NumberOfParameterSamples;
            int startIndex = variant.FlashStart;
            int endIndex = startIndex + size - 1;
            int pageSize = variant.PageSize;
            var bootloader = Context.CreateBootloader(firmwareFile, variant);
            bootloader.Open(startIndex, endIndex, pageSize);
            bootloader.Disconnect();
            Context.ExecuteTransition(Context.DeviceManagerStateConnected);
        }

        /// <summary>
        /// The confirmation text depends on the target, and an unknown target throws. When the
        /// answer is not true, the method returns to Connected without rebooting.
        /// </summary>
        private void RebootDevice(RebootTarget target)
        {
            bool ans;
            switch (target)
            {
                case RebootTarget.Bootloader:
                    ans = Context.OnError("Gerät '" + Context.DeviceFile.VariantInfo + "' in den Bootloader neustarten ?");
                    break;
                case RebootTarget.Application:
                    ans = Context.OnError("Gerät '" + Context.DeviceFile.VariantInfo + "' zurücksetzen ?");
                    break;
                default:
                    throw new Exception($"Reboottarget '{target}' unbekannt.");
            }

            if (ans != true)
            {
                Context.ExecuteTransition(Context.DeviceManagerStateConnected);
                return;
            }
            var bootloader = Context.CreateBootloader(null, Context.DeviceFile.VariantInfo);
            if (bootloader == null) return;
            bootloader.Reboot(target);

            Context.ExecuteTransition(Context.DeviceManagerStateConnected);
        }





        /// <summary>
        /// Reads the device values into the device file's parameter samples through the active
        /// driver, and does nothing when there are no samples. Failures are only logged, so the
        /// caller sees no error, and the state stays Transmit.
        /// </summary>
        private void ReadParameters()
        {
            var df = Context.DeviceFile;
            var params_ = df.ParameterSamples;
            var drv = Context.DeviceDriver;
            var addr = Context.DeviceDriver.SlaveAddress;

            if (params_ == null)
                return;
            try
            {
                drv.ReadParameters(ref params_);
            }
            catch (Exception e)
            {
                Log.Error($"DoReadParameters(): {e.Message}\n");
                return;
            }
        }

        /// <summary>
        /// Writes the device file's parameter samples to the device through the active driver. Null
        /// samples skip the write, and failures are logged but not rethrown.
        /// </summary>
        private void WriteParameters()
        {
            var df = Context.DeviceFile;

            var params_ = df.ParameterSamples;
            var drv = Context.DeviceDriver;

            if (params_ == null)
            {
                return;
            }
            try
            {
                drv.WriteParameters(ref params_);
            }
            catch (Exception e)
            {
                Log.Error($"DoWriteParameters(): {e.Message}\n");
                return;
            }
        }

        private void OpenParameters(string path)
        {
            var ps = Context.DeviceFile.ParameterSamples;
            var x = new Xml.XmlParameterFile();
            ps = x.ImportParameter(path);
        }
        /// <summary>
        /// The whole current device file is handed to XmlParameterFile, which exports it to the
        /// given path.
        /// </summary>
        private void SaveParameters(string path)
        {
            var xp = new XmlParameterFile();
            xp.ExportParameter(path, Context.DeviceFile);
        }
    }

}
