/*
 * Hands flashing of a samv71 device to the external sam-ba.exe, found in a samba folder under the
 * application's startup path, instead of talking to the device itself. WriteFlash(string) writes a
 * samba.bat next to the firmware file and runs it, waiting for it to finish; over the port's name,
 * the batch erases the flash, writes the file, sets boot mode 1 and resets. GetId and Exit call
 * the tool directly through ShellCommandSync, which forwards each output line through
 * RedirectOutput and reports failures through Message instead of throwing. WriteFlash(byte[])
 * throws, so only file-based flashing works here.
 */
namespace Evrerix.Classes
{
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows.Forms;

    public class AdBootloaderSamba : AdBootloader
    {
        public event EventHandler<AdRedirectOutputEventArgs> RedirectOutput;
        public void OnRedirectOutput(AdRedirectOutputEventArgs e) { RedirectOutput?.Invoke(this, e); }

        /// <summary>
        /// Wrapped in double quotes so that a path with spaces stays one command when it is written
        /// into the batch file.
        /// </summary>
        public string SambaExe = "\"" + Path.Combine(Application.StartupPath, "samba", "sam-ba.exe") + "\"";

        public AdBootloaderSamba(int flashsize, int pagesize, AdSerialPort port)
            : base(flashsize, pagesize, port)
        {
        }

        public override string GetId()
        {
            // The version text only reaches RedirectOutput listeners; the returned ID is always
            // empty.
            ShellCommandSync(SambaExe, "--version");
            return "";
        }

        public override void WriteFlash(byte[] flash)
        {
            throw new Exception("Funktion void WriteFlash( byte[] flash ) in AdBootloaderSamba nicht implementiert");
        }

        public override void WriteFlash(string filename)
        {
            string path;
            string name;
            string drive;
            string batch;
            string samba_bat;

            path = Path.GetDirectoryName(filename);
            name = Path.GetFileName(filename);
            // The first two characters of the path, for example "D:", become a line of their own
            // in the batch, so the following cd works when the file is on a different drive than
            // the current one.
            drive = filename.Substring(0, 2);
            samba_bat = Path.Combine(path, "samba.bat");

            // Percent signs in the folder and file names are doubled because cmd treats % as the
            // start of a variable in batch files. The file is written by its bare name, relative
            // to the folder the batch changes into. The final pause keeps the console open until a
            // key is pressed.
            batch = "\r\n@echo off" +
            "\r\n" + drive +
            "\r\necho." +
            "\r\n" +
            "\r\ncd \"" + path.Replace("%", "%%") + "\"" +
            "\r\necho." +
            "\r\n" +
            "\r\n" + this.SambaExe + " -v" +
            "\r\necho." +
            "\r\n" +
            "\r\n" + this.SambaExe + " -p serial:" + this.Port.PortName + " -d samv71 -a internalflash -c erase" +
            "\r\necho." +
            "\r\n" +
            "\r\n" + this.SambaExe + " -p serial:" + this.Port.PortName + " -d samv71 -a internalflash -c \"write:" + name.Replace("%", "%%") + "\"" +
            "\r\necho." +
            "\r\n" +
            "\r\n" + this.SambaExe + " -p serial:" + this.Port.PortName + " -d samv71 -a bootconfig -c writecfg:bootmode:1" +
            "\r\necho." +
            "\r\n" +
            "\r\n" + this.SambaExe + " -p serial:" + this.Port.PortName + " -d samv71 -a reset" +
            "\r\necho." +
            "\r\n" +
            "\r\necho Bitte Geraet aus-und wieder einschalten, um mit der neuen Firmware zu starten." +
            "\r\necho." +
            "\r\npause";

            // Deleting first makes AppendAllText produce a fresh file instead of adding to an
            // older batch.
            File.Delete(samba_bat);
            File.AppendAllText(samba_bat, batch);
            // With UseShellExecute false, the .bat is started directly; WaitForExit blocks the
            // caller until the batch, including its pause, has finished.
            using (Process pr = new Process())
            {
                pr.StartInfo.FileName = samba_bat;
                pr.StartInfo.UseShellExecute = false;
                pr.Start();
                pr.WaitForExit();
            }
        }

        public override byte[] ReadFlash(int size)
        {
            byte[] retval = null;

            return retval;
        }

        public override void Exit()
        {
            // The same two steps the batch ends with: boot mode 1, then reset. Each call waits 500
            // ms first, and the exit codes are ignored.
            this.ShellCommandSync(SambaExe, "--port serial:" + this.Port.PortName + " -d samv71 -a bootconfig -c writecfg:bootmode:1");
            this.ShellCommandSync(SambaExe, "--port serial:" + this.Port.PortName + " -d samv71 -a reset");
        }

        public override String ToString(){ return string.Format("[AdBootloaderSamba PageSize={0}]", this.FlashPage); }

        public override void SetupPort(string bootecho) { try { serial setup = new serial(bootecho);this.setupPort(setup); } catch (Exception ex) { throw new Exception("'SetupPort()'" + ex.Message);} }

        /// <summary>
        /// Returns the tool's exit code, or 0 when starting or reading the process throws, so 0
        /// alone does not tell success from failure.
        /// </summary>
        public int ShellCommandSync(string cmd, string args)
        {
            int retval = 0;

            // es ist nötig, 500ms auf den Port zu warten, sonst ist der für lange Zeit
            // geblockt und man hat ständig irgendwelche Portfehler.
            Thread.Sleep(500);

            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = true;
                    p.StartInfo.FileName = cmd;
                    p.StartInfo.Arguments = args;
                    p.Start();

                    // Standard error is drained in the background while standard output is read to
                    // the end, so neither pipe can fill up and stall the child while the other one
                    // is being read.
                    System.Threading.Tasks.Task<string> errorRead = p.StandardError.ReadToEndAsync();
                    string output = p.StandardOutput.ReadToEnd();
                    if (string.IsNullOrWhiteSpace(output) == false)
                    {
                        // Output is split on CRLF only and empty lines are dropped; all stdout
                        // lines are raised before any stderr line, so their original interleaving
                        // is lost.
                        string[] lines = output.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string line in lines)
                        {
                            this.OnRedirectOutput(new AdRedirectOutputEventArgs(line));
                        }
                    }

                    string error = errorRead.Result;
                    if (string.IsNullOrWhiteSpace(error) == false)
                    {
                        string[] lines = error.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string line in lines)
                        {
                            this.OnRedirectOutput(new AdRedirectOutputEventArgs(line));
                        }
                    }

                    while (p.HasExited == false) { }

                    retval = p.ExitCode;
                }
            }
            catch (Exception e)
            {
                this.OnMessage(new AdMessageEventArgs("AdBootloaderSamba.ShellCommand('" + cmd + "', '" + args + "')", e.Message));
            }

            return retval;
        }

        /// <summary>
        /// Forwards each non-blank line from either stream as it arrives, on the process's event
        /// threads. It still returns only after the process has exited, with the exit code, or 0
        /// after an exception.
        /// </summary>
        public int ShellCommandAsync(string cmd, string args)
        {
            int retval = 0;

            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = true;

                    p.OutputDataReceived += new DataReceivedEventHandler((s, e) =>
                    {
                        if (string.IsNullOrWhiteSpace(e.Data) == false)
                        {
                            this.OnRedirectOutput(new AdRedirectOutputEventArgs(e.Data));
                        }
                    });

                    p.ErrorDataReceived += new DataReceivedEventHandler((s, e) =>
                    {
                        if (string.IsNullOrWhiteSpace(e.Data) == false)
                        {
                            this.OnRedirectOutput(new AdRedirectOutputEventArgs(e.Data));
                        }
                    });

                    p.StartInfo.FileName = cmd;
                    p.StartInfo.Arguments = args;
                    p.Start();
                    p.BeginOutputReadLine();
                    p.BeginErrorReadLine();

                    while (p.HasExited == false) { }

                    // The parameterless WaitForExit also waits until the redirected streams have
                    // delivered their last lines, so no output event is still pending when the
                    // process is disposed.
                    p.WaitForExit();

                    retval = p.ExitCode;
                }
            }
            catch (Exception e)
            {
                this.OnMessage(new AdMessageEventArgs("AdBootloaderSamba.ShellCommand('" + cmd + "', '" + args + "')", e.Message));
            }

            return retval;
        }
    }
}
