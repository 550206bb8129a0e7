/*
 * State in which a device file and a driver that answers for it are both set. Opening a file or
 * template keeps this state only if the active driver passes the connection check against the new
 * file. Otherwise the new file is kept and the manager drops to File state, whose Entry releases
 * the drivers. A transfer starts only after a fresh connection check, by switching to Transmit and
 * handing it the request.
 */
using garnolia.Interfaces;
using System;

namespace TordeTix.IO
{
    public class DevManStateConnected : DevManState
    {

        public DevManStateConnected(DeviceManager context) : base(context) { }

        /// <summary>
        /// Searching's Entry closes and clears every driver, including the active one, before it
        /// scans.
        /// </summary>
        public override void Search()
        {
            Context.ExecuteTransition(Context.DeviceManagerStateSearching);
        }


        public override void OpenFile(string path)
        {
            // When the file cannot be opened, the device file, the driver and the state are all
            // left unchanged. Either outcome of the check installs the new file.
            if (TryCreateDeviceFileFromFileSystem(path, out var df))
            {
                if (Context.CheckConnection(Context.DeviceDriver,df))
                {
                    Context.DeviceFile = df;
                    // Moving to this same state re-runs its base no-op Exit and Entry and raises
                    // StateChanged, so listeners refresh for the new file.
                    Context.ExecuteTransition(this);
                }
                else
                {
                    Context.DeviceFile = df;
                    Context.ExecuteTransition(Context.DeviceManagerStateFile);
                }
            }
        }


        public override void OpenTemplate(string path, string variant)
        {
            if (TryCreateDeviceFileFromTemplate(path, variant, out var df))
            {
                // Same rule as for a saved file: the template file is always installed, and only a
                // failed check leaves Connected.
                if (Context.CheckConnection(Context.DeviceDriver,df))
                {
                    Context.DeviceFile = df;
                    Context.ExecuteTransition(this);
                }
                else
                {
                    Context.DeviceFile = df;
                    Context.ExecuteTransition(Context.DeviceManagerStateFile);
                }
            }
        }


        public override void OpenFile(IDeviceDriver driver)
        {
            // On success, the chosen driver and its generated file become active together.
            // TryCreateDeviceFile swallows its own errors, so this exception is the only failure
            // the caller sees.
            if (TryCreateDeviceFile(driver, out var df))
            {
                Context.DeviceDriver = driver;
                Context.DeviceFile = df;
                Context.ExecuteTransition(this);
            }
            else
            {
                throw new Exception($"Die Gerätedatei konnte nicht aus dem Treiber {driver} erstellt werden !");
            }
        }


        public override void StartTransmit(TransmitRequest request,string fileName)
        {
            // The transition happens before the request is passed on, so CurrentState is already
            // the Transmit state when StartTransmit is called again. Exceptions thrown there reach
            // DeviceManager.StartTransmit, which forces the manager back to Connected.
            if (CheckConnection(Context.DeviceDriver, Context.DeviceFile) == true)
            {
                Context.ExecuteTransition(Context.DeviceManagerStateTransmit);
                Context.CurrentState.StartTransmit(request,fileName);
            }
            else
            {
                throw new Exception("Die Geräteverbindung wurde unterbrochen !");
            }   
        }

        /// <summary>
        /// File state's Entry closes and clears all drivers, while the device file stays loaded.
        /// </summary>
        public override void Disconnect()
        {
            Context.ExecuteTransition(Context.DeviceManagerStateFile);
        }
    }
}
