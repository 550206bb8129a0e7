/*
 * Initial state with no device file and no driver in use. Search goes to Searching. Opening a file
 * or template first switches to File state and then repeats the call there, so the File state does
 * the actual loading.
 */
namespace TordeTix.IO
{
    using garnolia.Interfaces;

    /// <summary>
    /// Defines the <see cref="DevManStateStart" />.
    /// </summary>
    public class DevManStateStart : DevManState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DevManStateStart"/> class.
        /// </summary>
        /// <param name="context">The context<see cref="DeviceManager"/>.</param>
        public DevManStateStart(DeviceManager context) : base(context) { }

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
        /// <param name="file">The filePath<see cref="string"/>.</param>
        public override void OpenFile(string file)
        {
            // The switch happens before loading, so a failed open leaves the manager in File state
            // with no device file.
            Context.ExecuteTransition(Context.DeviceManagerStateFile);
            Context.CurrentState.OpenFile(file);
        }

        public override void OpenTemplate(string file, string variant)
        {
            Context.ExecuteTransition(Context.DeviceManagerStateFile);
            Context.CurrentState.OpenTemplate(file, variant);
        }
    }
}
