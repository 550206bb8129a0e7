/*
 * State in which a device file is loaded but no driver is in use; entering it always closes and
 * forgets every driver. Opening a file or template replaces the current file and stays in this
 * state, and Search moves to Searching.
 */
using garnolia.Interfaces;
using TordeTix.Xml;
using Serilog;

namespace TordeTix.IO
{
    /// <summary>
    /// Defines the <see cref="DevManStateFile" />.
    /// </summary>
    public class DevManStateFile : DevManState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DevManStateFile"/> class.
        /// </summary>
        /// <param name="context">The context<see cref="DeviceManager"/>.</param>
        public DevManStateFile(DeviceManager context) : base(context) { }

        /// <summary>
        /// The Search.
        /// </summary>
        public override void Search()
        {
            Context.ExecuteTransition(Context.DeviceManagerStateSearching);
        }

        /// <summary>
        /// The OpenFile.
        /// </summary>
        /// <param name="path">The path<see cref="string"/>.</param>
        public override void OpenFile(string path)
        {
            // When the file cannot be opened, the current file and state stay as they were.
            if (TryCreateDeviceFileFromFileSystem(path, out var df))
            {
                Context.DeviceFile = df;
                Context.DeviceFile?.UpdateDependencies();
                // Re-entering this state runs Entry again, which clears drivers once more, and
                // StateChanged lets listeners pick up the new file.
                Context.ExecuteTransition(this);
            }
        }

        /// <summary>
        /// The OpenTemplate.
        /// </summary>
        /// <param name="path">The path<see cref="string"/>.</param>
        /// <param name="variant">The variant<see cref="string"/>.</param>
        public override void OpenTemplate(string path, string variant)
        {
            string msg;
            // Either outcome is logged at Information level; a failed template load leaves the
            // previous file in place.
            if (TryCreateDeviceFileFromTemplate(path, variant, out var df))
            {
                Context.DeviceFile = df;
                Context.ExecuteTransition(this);
                msg = $"Template '{path}' für Gerät '{df}' geöffnet";
            }
            else
            {
                msg= $"Fehler beim Öffnen des Templates '{path}' für die Variante '{variant}'";
            }
            Log.Information(msg);
        }

        /// <summary>
        /// The Entry.
        /// </summary>
        public override void Entry()
        {
            // ClearDrivers also nulls the active driver, so a move here from Connected always ends
            // the device connection.
            Context.ClearDrivers();
        }
    }
}
