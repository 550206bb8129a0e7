/*
 * Updates device firmware by handing the serial port over to an external flashing executable kept
 * in the application's samba folder. Update checks the device ID through the driver, asks the
 * device to enter its bootloader and closes the driver's port. WriteFlash then writes a batch file
 * that erases flash, writes the bin file, sets the boot mode and resets, runs it in a console and
 * waits for it. Exit then sends the boot-mode and reset commands again through ShellCommandSync.
 * Most other IBootloader members return fixed values because the external program does the
 * flashing.
 */
using garnolia.Events;
using garnolia.Hex;
using garnolia.Interfaces;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace TordeTix.IO
{
    public class BootloaderSamba : IBootloader, ITransmitMessage
    {
        /// <summary>
        /// Reads DeviceDriver.SerialSetting at once, so driver must not be null, and the stored
        /// settings are the ones in force before the bootloader runs.
        /// </summary>
        public BootloaderSamba(string binfile, IDeviceDriverSerial driver)
        {
            FileName = binfile;
            DeviceDriver = driver;
            this.BackupSerialSetting = this.DeviceDriver.SerialSetting;
        }

        /// <summary>
        /// The external program reads the bin file itself, so there is no hex image here and any
        /// access throws.
        /// </summary>
        public HexFile Hex => throw new NotSupportedException();

        public IDeviceDriverSerial DeviceDriver { get; set; }

        public ISerialSettings BackupSerialSetting { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// Flash geometry is not known on this path, so both sizes are zero and GetPageCount also
        /// returns zero.
        /// </summary>
        public int FlashSize => 0;
        public int FlashPage => 0;

        /// <summary>
        /// Quoted so the path stays one token inside the batch command lines when the startup
        /// folder contains spaces.
        /// </summary>
        public string SambaExe = "\"" +  Path.Combine(Application.StartupPath, "samba", "sam-ba.exe") + "\"";

        /// <summary>
        /// Only the port name of DeviceDriver.Port is used, and the port itself is already closed
        /// by Update. The two commands run in order, each waiting for the executable to exit, and
        /// their exit codes are not checked.
        /// </summary>
        public void Exit()
        {
            ShellCommandSync(SambaExe, $"--port serial:{DeviceDriver.Port.PortName} -d samv71 -a bootconfig -c writecfg:bootmode:1");
            ShellCommandSync(SambaExe, $"--port serial:{DeviceDriver.Port.PortName} -d samv71 -a reset");
        }


        public event EventHandler<ProcessEventArgs> ProcessStateChanged;
        /// <summary>
        /// Always reports a total size of 0, because this path has no byte count.
        /// </summary>
        protected void OnProcessStateChanged(string msg, ProcessType process, ProcessState state)
        {
            ProcessStateChanged?.Invoke(this, new ProcessEventArgs(msg, process, state, 0));
        }

        public event EventHandler<ProgressEventArgs> ProgressChanged;
        protected void OnProgressChanged(ProgressData progress)
        {
            ProgressChanged?.Invoke(this, new ProgressEventArgs(progress));
        }

        public event EventHandler<MessageEventArgs> Info;
        protected void OnInfo(string msg)
        {
            Info?.Invoke(this, new MessageEventArgs(msg));
        }
        public event EventHandler<MessageEventArgs> Warning;
        protected void OnWarning(string msg)
        {
            Warning?.Invoke(this, new MessageEventArgs(msg));
        }
        public event EventHandler<MessageEventArgs> Error;
        protected void OnError(string msg)
        {
            Error?.Invoke(this, new MessageEventArgs(msg));
        }

        public string GetId()
        {
            // Runs the executable with --version and discards its output, so the returned ID is
            // always empty.
            ShellCommandSync(SambaExe, "--version");
            return "";
        }
        public int GetPageCount(int programsize) { return 0; }
        public byte[] ReadFlash(int size) { return null; }
        public void RestorePort() { }

        public void SetupPort(string bootecho) { }
        /// <summary>
        /// The order matters: the ID check and the bootloader call need the driver's open port, and
        /// the port must be closed before the external program opens the same COM port by name.
        /// </summary>
        public void Update(string[] expected_fwid)
        {
            // A null expected_fwid is shown as an empty list in the exception message.
            if (!DeviceDriver.Find(expected_fwid))
                throw new Exception($"Gerät antwortet nicht oder erwartete ID stimmt nicht überein: \r\nErwartet: '{string.Join(", ", expected_fwid ?? new string[0])}'\r\nEmpfangen: '{DeviceDriver.SlaveId}'");

            try
            {
                // Any exception here, including a missing reply, is swallowed, and in that case
                // the START event is not raised.
                DeviceDriver.CallBootLoader();
                OnProcessStateChanged($"SAMBA aufgerufen.", ProcessType.FirmwareUpdate, ProcessState.Started);
            }
            catch
            {
                // No reply to BootLoader-Call: never mind, just shut down the port and let's go.
            }

            DeviceDriver.Close();

            // Both arguments are ignored, because WriteFlash takes the image from FileName.
            WriteFlash(null, 0);
            Exit();

            // COMPLETED is raised whatever the batch file and Exit commands returned.
            OnProcessStateChanged($"SAMBA beendet.", ProcessType.FirmwareUpdate, ProcessState.Finished);
        }
        public bool Verify()
        {
            return false;
        }
        /// <summary>
        /// Builds a batch file in the bin file's folder and runs it. The first two characters of
        /// FileName switch the drive, for example "D:" for "D:\fw\app.bin". The cd lets the write
        /// command use the bare file name. The script then prints the version, erases, writes, sets
        /// boot mode 1 and resets, and ends with pause so the console stays open.
        /// </summary>
        public void WriteFlash(byte[] flash, int addressOffset)
        {
            string folder = Path.GetDirectoryName(FileName);
            string bin = Path.GetFileName(FileName);
            string drive = FileName.Substring(0, 2);
            string cmd = Path.Combine(folder, "samba.bat");
            string content = $"\r\n@echo off\r\n"
                + $"{drive}\r\n"
                + "echo.\r\n\r\n"
                + $"cd \"{folder}\"\r\n"
                + "echo.\r\n\r\n"
                + $"{SambaExe} -v\r\n"
                + "echo.\r\n\r\n"
                + $"{SambaExe} -p serial:{DeviceDriver.Port.PortName} -d samv71 -a internalflash -c erase\r\n"
                + "echo.\r\n\r\n"
                + $"{SambaExe} -p serial:{DeviceDriver.Port.PortName} -d samv71 -a internalflash -c \"write:{bin}\"\r\n"
                + "echo.\r\n\r\n"
                + $"{SambaExe} -p serial:{DeviceDriver.Port.PortName} -d samv71 -a bootconfig -c writecfg:bootmode:1\r\n"
                + "echo.\r\n\r\n"
                + $"{SambaExe} -p serial:{DeviceDriver.Port.PortName} -d samv71 -a reset\r\n"
                + "echo.\r\n\r\n"
                + "echo Bitte Geraet aus-und wieder einschalten, um mit der neuen Firmware zu starten.\r\n"
                + "echo.\r\n"
                + "pause";

            // Deleting before appending gives a fresh file on every run; File.Delete does not
            // throw when the file is absent.
            File.Delete(cmd);
            File.AppendAllText(cmd, content);
            using (Process samba = new Process())
            {
                samba.StartInfo.FileName = cmd;
                samba.StartInfo.UseShellExecute = false;
                samba.Start();
                // Blocks the calling thread until the batch ends, which includes waiting for a key
                // at the final pause.
                samba.WaitForExit();

            }

        }

        /// <summary>
        /// Waits 500 ms, runs the command, drains its output and returns its exit code. Any
        /// exception is rethrown with the command and arguments in the message and the original as
        /// the inner exception.
        /// </summary>
        private int ShellCommandSync(string cmd, string args)
        {
            int exitCode = 0;
            Thread.Sleep(500);
            try
            {
                using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                {
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.FileName = cmd;
                    process.StartInfo.Arguments = args;
                    process.Start();
                    // Both redirected streams are read to the end and discarded, so the child
                    // process cannot block on a full output pipe.
                    process.StandardOutput.ReadToEnd();

                    process.StandardError.ReadToEnd();

                    do { } while (!process.HasExited);
                    exitCode = process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"AdBootloaderSamba.ShellCommand('{cmd}', '{args}')", ex);
            }
            return exitCode;
        }
    }
}
