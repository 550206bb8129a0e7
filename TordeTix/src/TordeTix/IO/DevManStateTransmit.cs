/*
 * Carries out one device transfer while the device manager is in its transmit state: reading or
 * writing the whole parameter tree, a firmware update from a zip archive, or one round of reading
 * logged signals. StartTransmit picks the job, and each job reports byte counts through one shared
 * ProgressData object via Context.OnProgressChanged. The tree walks log and skip per-parameter
 * Modbus errors, so skipped nodes leave progress short of its total. After every job except
 * logging, that shortfall decides whether the manager moves on to the connected state or falls
 * back to the file state.
 */
using garnolia.Events;
using garnolia.Interfaces;
using garnolia.Utils;
using Serilog;
using System;
using System.IO;
using System.IO.Compression;

namespace TordeTix.IO
{
    // Uebertragung 
    public class DevManStateTransmit(DeviceManager context) : DevManState(context)
    {
        /// <summary>
        /// Shared by all jobs. Each job replaces it with a fresh object whose Total is the expected
        /// byte count and whose Value grows as nodes are transferred; the firmware update clears it.
        /// </summary>
        private ProgressData? Progress;
        /// <summary>
        /// True when every expected byte was counted, e.g. 120 of 120. When Progress is still null,
        /// both sides are null and the comparison also yields true.
        /// </summary>
        private bool TransmitSuccessful => Progress?.Value == Progress?.Total;

        #region IDevManState Members
        /// <summary>
        /// Runs the chosen job synchronously and then leaves the transmit state. Logging is the
        /// exception: it keeps the state unchanged until StopTransmit or Disconnect is called.
        /// </summary>
        public override void StartTransmit(TransmitRequest request, string fileName)
        {
            switch (request)
            {
                case TransmitRequest.Read:
                    ReadDeviceParTree();
                    break;
                case TransmitRequest.Write:
                    WriteDeviceParTree();
                    break;
                case TransmitRequest.FirmwareUpdate:
                    BootloaderFirmwareUpdate(fileName);
                    break;
                case TransmitRequest.Logging:
                    // The driver is opened here only for logging; the other jobs use the driver
                    // without opening it.
                    Context.DeviceDriver?.Open();
                    ReadLogSignals();
                    break;
            }
            // An exception thrown by a job propagates out before this point, so in that case no
            // transition is executed.
            if (request != TransmitRequest.Logging)
            {
                if (TransmitSuccessful)
                {
                    Context.ExecuteTransition(Context.DeviceManagerStateConnected);
                }
                else
                {
                    Context.ExecuteTransition(Context.DeviceManagerStateFile);
                }
            }
        }
        public override void StopTransmit() => Context.ExecuteTransition(Context.DeviceManagerStateConnected);
        public override void Disconnect() => Context.ExecuteTransition(Context.DeviceManagerStateFile);
        #endregion

        #region private
        /// <summary>
        /// One logging round: sums the byte size of the logged signals, then reads each one and
        /// advances progress by its size.
        /// </summary>
        private void ReadLogSignals()
        {
            var signals = CsvDataLogger.Instance.Signals;

            // Counts only signals with Enable, LogEnable and Read all set; e.g. two such signals
            // of 4 and 2 bytes give a total of 6.
            int size = 0;
            foreach (Signal signal in signals)
            {
                bool enabled = signal.ScalarPar.Enable && signal.ScalarPar.LogEnable && signal.ScalarPar.Read;
                size += enabled ? signal.ScalarPar.ReadByteSize : 0;
            }

            Progress = new(0, size, "Bytes")
            {
                Title = $"{Utils.AppStrings.LogData}, {Xml.XmlAppSettings.Instance.LoggingInterval}ms"
            };
            Context?.OnProgressChanged(Progress);

            foreach (var signal in signals)
            {
                if (signal.ScalarPar.Enable && signal.ScalarPar.LogEnable && signal.ScalarPar.Read)
                {
                    Context?.DeviceDriver?.ReadParNode(signal.ScalarPar);
                    Context?.OnProgressChanged(Progress.Inc(signal.ScalarPar.ReadByteSize));
                }
            }
            // Reported once more after the loop so listeners see the final state even when no
            // signal was read.
            Context?.OnProgressChanged(Progress);
        }
        /// <summary>
        /// Synchronized stays false while reading and is set true only after every expected byte
        /// has arrived.
        /// </summary>
        private void ReadDeviceParTree()
        {
            if (Context.DeviceFile == null) return;

            Context.DeviceFile.Synchronized = false;

            var node = Context.DeviceFile.ParameterTree;
            // GetReadSize gives the expected byte total that the progress value must reach.
            int n = node.GetReadSize();

            Progress = new(0, n, "Bytes")
            {
                Title = Utils.AppStrings.ReadDevice
            };
            Context.OnProgressChanged(Progress);

            // Reading the complete node structure
            ReadDeviceParTreeRec(node);

            // Nodes whose read failed with a logged error were not counted. A shortfall here
            // therefore turns those skipped errors into one IOException; Synchronized then stays
            // false and StartTransmit runs no transition.
            if (Progress.Value < n)
            {
                throw new IOException($"Es wurden nicht alle Daten gelesen [{Progress.Value}/{n}]");
            }
            Log.Information($"{Progress.Value}/{n} Bytes gelesen.");
            Context.DeviceFile.Synchronized = true;
        }
        /// <summary>
        /// rekursives Lesen alle NodePars, die in Varianten mit IsInVariants() == true 
        /// </summary>
        /// <param name="group">IGroupNode </param>
        private void ReadDeviceParTreeRec(IGroupNode group)
        {
            // Groups without children are skipped, and groups not in the current variants are
            // skipped together with their whole subtree.
            if (group.Childs == null) return;

            if (group.IsInVariants())
            {
                foreach (var child in group.Childs)
                {
                    // Subgroups recurse without a variant check here because the recursive call
                    // performs it.
                    if (child is IGroupNode)
                    {
                        ReadDeviceParTreeRec((IGroupNode)child);
                    }
                    else if (child.IsInVariants())
                    {
                        // Modbus, format and timeout errors are logged and the node is left out,
                        // so progress stays short. Any other error aborts the whole read, with the
                        // node named in the message.
                        try
                        {
                            Context?.DeviceDriver?.ReadParNode(child);
                            Context?.OnProgressChanged(Progress.Inc(child.ReadByteSize));
                        }
                        catch (NModbus.SlaveException ex)
                        {
                            Log.Warning($"Lesefehler[{child}]; Function Code:'{ex.FunctionCode:X2}; 'Exception Code:'{ex.SlaveExceptionCode}'");
                        }
                        catch (FormatException ex)
                        {
                            Log.Warning($"Lesefehler[{child}]; Message:'{ex.Message}'");
                        }
                        catch (NModbus.InvalidModbusRequestException ex)
                        {
                            Log.Warning($"Lesefehler[{child}]; 'Exception Code:'{ex.ExceptionCode}'");
                        }
                        catch (TimeoutException)
                        {
                            Log.Warning($"Unerwarteter Timeout beim Lesen nach erfolgreicher Verbindung '{Context?.DeviceDriver?.SlaveId}'. Daten [{child}].");
                        }
                        catch (Exception ex)
                        {
                            throw new Exception($"ReadDeviceParTreeRec(), Data[{child}]", ex);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// ParTree auf des Device schreiben
        /// </summary>
        private void WriteDeviceParTree()
        {
            if (Context.DeviceFile == null) return;

            // Set false before writing and true only after the final progress check, so an aborted
            // write leaves the file marked unsynchronized.
            Context.DeviceFile.Synchronized = false;

            try
            {
                var node = Context.DeviceFile.ParameterTree;
                int n = node.GetWriteSize();

                Progress = new(0, n, "Bytes")
                {
                    Title = Utils.AppStrings.WriteDevice
                };
                Context.OnProgressChanged(Progress);

                WriteDeviceParTreeRec(node);

                // Skipped nodes leave Value below n. The resulting IOException is wrapped by the
                // catch below like any other failure.
                if (Progress.Value < n)
                {
                    throw new IOException("Es wurden nicht alle Daten geschrieben.");
                }
                Log.Information($"{Progress.Value}/{n} Bytes geschrieben.");
            }
            catch (Exception ex)
            {
                // Every failure, including the shortfall above, is rethrown wrapped with the
                // method name.
                Context.DeviceFile.Synchronized = false;
                throw new Exception("WriteDeviceParTree()", ex);
            }
            Context.DeviceFile.Synchronized = true;
        }
        private void WriteDeviceParTreeRec(IGroupNode group)
        {
            if (group.Childs == null) return;

            if (group.IsInVariants())
            {
                foreach (var child in group.Childs)
                {
                    // Unlike the read walk, disabled nodes and disabled groups are not written at
                    // all.
                    if (child.Enable)
                    {
                        if (child is IGroupNode)
                        {
                            WriteDeviceParTreeRec((IGroupNode)child);
                        }
                        else if (child.IsInVariants())
                        {
                            // Same handling as reading: logged Modbus and timeout errors skip the
                            // node, and anything else aborts the write.
                            try
                            {
                                Context?.DeviceDriver?.WriteParNode(child);
                                Context?.OnProgressChanged(Progress.Inc(child.WriteByteSize));
                            }
                            catch (NModbus.SlaveException ex)
                            {
                                Log.Warning($"Schreibfehler[{child}]; Function Code:'{ex.FunctionCode:X2}; 'Exception Code:'{ex.SlaveExceptionCode}'");
                            }
                            catch (NModbus.InvalidModbusRequestException ex)
                            {
                                Log.Warning($"Schreibfehler[{child}]; 'Exception Code:'{ex.ExceptionCode}'");
                            }
                            catch (TimeoutException)
                            {
                                Log.Warning($"Unerwarteter Timeout beim Schreiben nach erfolgreicher Verbindung '{Context?.DeviceDriver?.SlaveId}'. Daten [{child}].");
                            }
                            catch (Exception ex)
                            {
                                throw new Exception($"WriteDeviceParTreeRec(), Data[{child}]", ex);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads firmware.xml from the archive and shows its details, then asks through a warning
        /// dialog. Only when that call returns true does it extract the named firmware file and run
        /// the bootloader with the variant's firmware id.
        /// </summary>
        private void BootloaderFirmwareUpdate(string zipFileName)
        {
            Progress = null;
            try
            {
                var deviceFile = Context.DeviceFile;
                var deviceDriver = Context.DeviceDriver;

                var info = GetFirmwareInfoFromZip(zipFileName);
                Context.OnInfo(info.GetVerbose());

                // The prompt shows the variant label, the version read from the device, and the
                // revision and file name taken from the archive.
                if (MessageUtils.Warning(string.Format(Utils.AppStrings.TemplateFirmwareUpdate, deviceFile.VariantInfo.Label, deviceDriver.ReadSlaveVersion(), info.CurrentRevision, info.Name), true))
                {
                    var file = GetFileFromZip(zipFileName, info.Name, PathSettings.DownloadPath);
                    var bld = Context.CreateBootloader(file, info);

                    bld.Update(deviceFile.VariantInfo.FwId);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("BootloaderFirmwareUpdate(" + zipFileName + ")", ex);
            }
        }
        private IFirmwareInfo GetFirmwareInfoFromZip(string zip)
        {
            try
            {
                var file = GetFileFromZip(zip, "firmware.xml", PathSettings.DownloadPath);
                return new Xml.XmlFirmwareInfo(file);
            }
            catch (Exception ex)
            {
                // Any failure while extracting or parsing firmware.xml is rethrown wrapped, and
                // BootloaderFirmwareUpdate wraps it again with the zip name.
                throw new Exception("", ex);
            }
        }
        /// <summary>
        /// Extracts one entry into destpath under its entry name and returns the full path; a
        /// missing entry, or a name that leads out of destpath, throws.
        /// </summary>
        private string GetFileFromZip(string zipPath, string file, string destpath)
        {
            using ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Read);
            ZipArchiveEntry? firmwareEntry = archive.GetEntry(file);
            if (firmwareEntry == null)
            {
                throw new Exception($"Die Datei '{file}' wurde nicht im Archiv '{zipPath}' gefunden.");
            }

            string targetFilePath = Path.GetFullPath(Path.Combine(destpath, file));
            if (!targetFilePath.StartsWith(Path.GetFullPath(Path.Combine(destpath, ".")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
            {
                throw new Exception($"Die Datei '{file}' liegt nicht im Ordner '{destpath}'.");
            }

            // ExtractToFile without overwrite fails on an existing file, so an earlier copy is
            // deleted first. Extracting from the same archive twice therefore replaces the file.
            if (File.Exists(targetFilePath))
            {
                File.Delete(targetFilePath);
            }
            firmwareEntry.ExtractToFile(targetFilePath);
            return targetFilePath;
        }
        #endregion
    }
}
