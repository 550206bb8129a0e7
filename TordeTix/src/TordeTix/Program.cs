/*
 * Starts the desktop application. It fixes the process DPI awareness, asks before starting beside
 * another copy, applies the stored interface language to the current culture, creates the file
 * logger and runs the main form. The language index must be read before the two culture
 * assignments, and the logger must exist before the first log entry. Any exception thrown during
 * startup is shown to the user and then passed to the logger.
 */
using garnolia.Net;
using garnolia.Utils;
using TordeTix.Forms;
using TordeTix.IO;
using TordeTix.Xml;
using Serilog;
using Serilog.Sinks.File;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

namespace TordeTix
{
    static class Program
    {
        // Set DPI-Unaware to avoid Microsoft's floating-point rounding problem
        // See https://github.com/dotnet/winforms/discussions/8228#discussioncomment-4864588
        [DllImport("user32.dll", EntryPoint = "SetProcessDpiAwarenessContext")]
        private static extern bool SetProcessDpiAwarenessContext(IntPtr dpiContext);
        private static readonly IntPtr DPI_AWARENESS_CONTEXT_UNAWARE_GDISCALED = new IntPtr(-5);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Called first, before any window is created, because the process DPI awareness has to
            // be set before the interface starts.
            try { SetProcessDpiAwarenessContext(DPI_AWARENESS_CONTEXT_UNAWARE_GDISCALED); } catch (EntryPointNotFoundException) { }

            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            try
            {
                // Check if there is already another instance running
                if (AlreadyRunning())
                    if (!MessageUtils.Warning("Es läuft bereits eine Instanz dieses Programms:\r\n"
                        + Application.ExecutablePath + "\r\n\n'OK' = trotzdem starten, 'Abbrechen' = Programm beenden"))
                        return;

                // Loads the language index from the settings file into the static LanguageIdx. The
                // return value is not needed, because Culture reads that static directly.
                XmlAppSettings.GetLanguageIdx();
                CultureInfo.CurrentCulture = XmlAppSettings.Culture;
                CultureInfo.CurrentUICulture = XmlAppSettings.Culture;
                CreateLogger();
                Log.Information("Programmstart " + Application.ExecutablePath + " " + Updater.Instance.GetAssemblyVersion());
                ApplicationConfiguration.Initialize();
                // Blocks until the main form closes.
                Application.Run(new Forms.Main());
            }
            catch (Exception ex)
            {
                MessageUtils.Error(ex);
                Log.Error(ex, "Programstart");
            }
        }

        public static void CreateLogger()
        {
            // Writes Information and higher levels to one log file. fileSizeLimitBytes caps a file
            // at 1 GiB (1024 * 1024 * 1024 bytes), and retainedFileCountLimit keeps at most 31
            // files.
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Information()
                .WriteTo.File(PathSettings.LogFilename, fileSizeLimitBytes: 1024 * 1024 * 1024, retainedFileCountLimit: 31, outputTemplate: "[{Level:u3}] {Timestamp:yyyy-MM-dd HH:mm:ss} {Message:lj}{NewLine}{Exception}")
                .CreateLogger();
        }

        private static bool AlreadyRunning()
        {
            // The count includes the current process, so a value above one means another process
            // with the same name exists, wherever it was started from.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                return true;
            return false;
        }
    }
}
