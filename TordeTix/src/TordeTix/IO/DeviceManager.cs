/*
 * Holds the open device file and the active device driver, and passes each user action (open a
 * file or template, search, transmit, disconnect, check the connection) to whichever DevManState
 * object is current. The five state objects are created once and all share this single instance as
 * their context. ExecuteTransition raises StateChanged, runs the old state's Exit, swaps
 * CurrentState and then runs the new state's Entry. After a scan, Search picks the next state by
 * matching found drivers against the loaded device file, or by building a file from a driver. It
 * also builds bootloaders for the active driver and forwards their events, and it assembles the
 * diagnostic and update-status reports.
 */
using System;
using System.Collections.Generic;
using garnolia;
using Serilog;
using Microsoft.ClearScript;
using garnolia.Events;
using garnolia.Interfaces;
using garnolia.IO;
using garnolia.Net;
using garnolia.Utils;
using TordeTix.Utils;
using TordeTix.Xml;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;

namespace TordeTix.IO
{
    /// <summary>
    /// Defines the <see cref="DeviceManager" />.
    /// </summary>
    public class DeviceManager : PropertyChangedComponent
    {
        #region Statepattern

        /// <summary>
        /// Gets the DeviceManagerStateTransmit.
        /// </summary>
        public DevManStateTransmit DeviceManagerStateTransmit { get; }

        /// <summary>
        /// Gets the DeviceManagerStateConnected.
        /// </summary>
        public DevManStateConnected DeviceManagerStateConnected { get; }

        /// <summary>
        /// Gets the DeviceManagerStateSearching.
        /// </summary>
        public DevManStateSearching DeviceManagerStateSearching { get; }

        /// <summary>
        /// Gets the DeviceManagerStateFile.
        /// </summary>
        public DevManStateFile DeviceManagerStateFile { get; }

        /// <summary>
        /// Gets the DeviceManagerStateStart.
        /// </summary>
        public DevManStateStart DeviceManagerStateStart { get; }

        /// <summary>
        /// Gets or Sets the CurrentState.
        /// </summary>
        public DevManState CurrentState { get; set; }

        #endregion

        #region Vars and Properties

        /// <summary>
        /// Defines the Instance.
        /// </summary>
        private static DeviceManager instance;

        /// <summary>
        /// Defines the deviceFile.
        /// </summary>
        private IDeviceFile deviceFile;

        /// <summary>
        /// Defines the DevicedDriver.
        /// </summary>
        private IDeviceDriver deviceDriver;

        /// <summary>
        /// Gets the Instance.
        /// </summary>
        public static DeviceManager Instance => instance ?? (instance = new DeviceManager());

        /// <summary>
        /// Gets or sets the DevicedDrivers.
        /// </summary>
        public List<IDeviceDriver> DeviceDrivers { get; set; } = new List<IDeviceDriver>();

        /// <summary>
        /// Defines the addresses.
        /// </summary>
        private int[] addresses = { XmlAppSettings.Instance.SlaveAddress };

        #endregion

        /// <summary>
        /// Defines the Info.
        /// </summary>
        public event EventHandler<MessageEventArgs> Info;

        /// <summary>
        /// Defines the Warning.
        /// </summary>
        public event EventHandler<MessageEventArgs> Warning;

        /// <summary>
        /// Defines the StateChanged.
        /// </summary>
        public event EventHandler<TransitionEventArgs> StateChanged;

        /// <summary>
        /// Defines the Error.
        /// </summary>
        public event EventHandler<MessageEventArgs> Error;

        /// <summary>
        /// Defines the DeviceDriverFound.
        /// </summary>
        public event EventHandler<DeviceDriverEventArgs> DeviceDriverFound;


        /// <summary>
        /// Defines the <see cref="ProgressChanged" />.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceManager"/> class.
        /// </summary>
        private DeviceManager()
        {
            // Every state object exists before CurrentState is first set, so any state can move to
            // any other from its first call. CurrentState is assigned directly here, so Start's
            // Entry does not run and no StateChanged is raised at startup.
            DeviceManagerStateStart = new DevManStateStart(this);
            DeviceManagerStateFile = new DevManStateFile(this);
            DeviceManagerStateTransmit = new DevManStateTransmit(this);
            DeviceManagerStateConnected = new DevManStateConnected(this);
            DeviceManagerStateSearching = new DevManStateSearching(this);
            CurrentState = DeviceManagerStateStart;
        }

        /// <summary>
        /// The OnStateChanged.
        /// </summary>
        /// <param name="from">The from<see cref="DevManState"/>.</param>
        /// <param name="to">The to<see cref="DevManState"/>.</param>
        public void OnStateChanged(DevManState from, DevManState to)
        {
            // This event passes the manager as sender, while the message and driver events below
            // pass null.
            StateChanged?.Invoke(this, new TransitionEventArgs(new Transition(from, to)));
        }

        /// <summary>
        /// The OnDeviceDriverFound.
        /// </summary>
        /// <param name="driver">The driver<see cref="IDeviceDriver"/>.</param>
        private void OnDeviceDriverFound(IDeviceDriver driver)
        {
            // Raised only from AddDriver, after a driver has passed all of its filters.
            DeviceDriverFound?.Invoke(null, new DeviceDriverEventArgs(driver));
        }

        /// <summary>
        /// The OnInfo.
        /// </summary>
        /// <param name="message">The message<see cref="string"/>.</param>
        public void OnInfo(string message)
        {
            Info?.Invoke(null, new MessageEventArgs(message));
        }

        /// <summary>
        /// The OnWarning.
        /// </summary>
        /// <param name="message">The message<see cref="string"/>.</param>
        public void OnWarning(string message)
        {
            Warning?.Invoke(null, new MessageEventArgs(message));
        }

        /// <summary>
        /// The OnError.
        /// </summary>
        /// <param name="message">The message<see cref="string"/>.</param>
        public bool OnError(string message)
        {
            // The result works as a yes/no answer: handlers set Response on the shared args, and
            // the transmit state goes on with erase or reboot only when it comes back true. With
            // no subscriber the answer is false, so those operations are abandoned. With several
            // subscribers, the value written last wins.
            if (Error != null)
            {
                MessageEventArgs e = new MessageEventArgs(message);
                Error.Invoke(null, e);
                return e.Response;
            }
            return false;
        }

        /// <summary>
        /// The ExecuteTransition.
        /// </summary>
        /// <param name="from">The from<see cref="DevManState"/>.</param>
        /// <param name="to">The to<see cref="DevManState"/>.</param>
        private void ExecuteTransition(DevManState from, DevManState to)
        {
            // StateChanged fires before the old state's Exit. CurrentState is switched before
            // Entry, so Entry code that reads Context.CurrentState already sees the new state. For
            // example, Searching.Entry scans while CurrentState is Searching. A null from or to
            // skips that Exit or Entry.
            OnStateChanged(from, to);
            from?.Exit();
            CurrentState = to;
            to?.Entry();
        }

        #region StateMachine Functions

        /// <summary>
        /// The ExecuteTransition.
        /// </summary>
        /// <param name="to">The to<see cref="DevManState"/>.</param>
        public void ExecuteTransition(DevManState to)
        {
            // A state may pass itself here, which re-runs its own Exit and Entry and raises
            // StateChanged. DevManStateFile relies on this to clear drivers again.
            ExecuteTransition(CurrentState, to);
        }

        /// <summary>
        /// The OpenFileFromFilesystem.
        /// </summary>
        /// <param name="path">The path<see cref="string"/>.</param>
        public void OpenFileFromFilesystem(string path)
        {
            // The base state ignores this call, so in the Searching and Transmit states, opening a
            // file has no effect.
            CurrentState.OpenFile(path);
        }

        /// <summary>
        /// The OpenFileFromTemplate.
        /// </summary>
        /// <param name="path">The path<see cref="string"/>.</param>
        /// <param name="variant_str">The variant_str<see cref="string"/>.</param>
        public void OpenFileFromTemplate(string path, string variant_str)
        {
            // Handled only by the Start, File and Connected states; in the others the call is
            // ignored.
            CurrentState.OpenTemplate(path, variant_str);
        }

        /// <summary>
        /// The OpenFileFromDriver.
        /// </summary>
        /// <param name="driver">The driver<see cref="IDeviceDriver"/>.</param>
        public void OpenFileFromDriver(IDeviceDriver driver)
        {
            // Only the Connected state overrides this overload; in every other state nothing
            // happens.
            CurrentState.OpenFile(driver);
        }

        #endregion

        /// <summary>
        /// The ClearDrivers.
        /// </summary>
        public void ClearDrivers()
        {
            // Each driver is closed before the list is emptied. The active driver is also cleared,
            // which raises PropertyChanged if one was set.
            DeviceDrivers.ForEach(x => x.Close());
            DeviceDrivers.Clear();
            DeviceDriver = null;
        }

        /// <summary>
        /// The AddDriver.
        /// </summary>
        /// <param name="driver">The driver<see cref="IDeviceDriver"/>.</param>
        public void AddDriver(IDeviceDriver driver)
        {
            // Rejects null, an instance already listed (List.Contains uses Equals), and any driver
            // whose SlaveId has no matching firmware entry in the header file.
            if (driver == null) return;
            if (DeviceDrivers.Contains(driver)) return;
            if (XmlHeaderFile.Instance.GetDeviceByFwId(driver.SlaveId) == null) return;
            // A driver is closed as soon as it is accepted, so listed drivers stay idle until a
            // connection check or transfer uses them.
            driver.Close();
            DeviceDrivers.Add(driver);
            OnDeviceDriverFound(driver);
        }

        /// <summary>
        /// The StartTransmit.
        /// </summary>
        /// <param name="request">The request<see cref="TransmitRequest"/>.</param>
        /// <param name="fileName">The fileName<see cref="string"/>.</param>
        public void StartTransmit(TransmitRequest request, string fileName = "")
        {
            try
            {
                // Any exception from the state forces the manager back to Connected. The caller
                // then gets a plain Exception carrying only the original message, with no inner
                // exception attached.
                CurrentState.StartTransmit(request, fileName);
            }
            catch (Exception e)
            {
                ExecuteTransition(CurrentState, DeviceManagerStateConnected);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// The StopTransmit.
        /// </summary>
        public void StopTransmit()
        {
            CurrentState.StopTransmit();
        }

        /// <summary>
        /// The Search.
        /// </summary>
        public void Search()
        {
            // From Start, File or Connected, this call moves to Searching, whose Entry clears the
            // drivers and scans synchronously. DeviceDrivers therefore holds this scan's results
            // once the call returns. In Searching itself, it rescans without clearing first.
            CurrentState.Search();

            // If drivers were found and a file is loaded, the manager first tries to match the
            // file to a driver, then tries to build a new file from a driver (which replaces the
            // old file). Failing both, it goes to File state, whose Entry drops the found drivers.
            // If drivers were found but no file is loaded, it builds a file from a driver or falls
            // back to Start. If no driver was found, it goes to File when a file is loaded and to
            // Start otherwise.
            if (DeviceDrivers.Count > 0)
            {
                if (DeviceFile != null)
                {
                    if (AssignDriverToDeviceFile())
                    {
                        ExecuteTransition(CurrentState, DeviceManagerStateConnected);
                        return;
                    }
                    if (CreateDeviceFileFromDriver())
                    {
                        ExecuteTransition(CurrentState, DeviceManagerStateConnected);
                        return;
                    }
                    ExecuteTransition(CurrentState, DeviceManagerStateFile);
                    return;
                }
                if (CreateDeviceFileFromDriver())
                {
                    ExecuteTransition(CurrentState, DeviceManagerStateConnected);
                    return;
                }
                // Start has no Entry, so the drivers found remain listed even though none produced
                // a device file.
                ExecuteTransition(CurrentState, DeviceManagerStateStart);
                return;
            }
            if (DeviceFile != null)
            {
                ExecuteTransition(CurrentState, DeviceManagerStateFile);
                return;
            }
            ExecuteTransition(CurrentState, DeviceManagerStateStart);
        }

        /// <summary>
        /// The OnProgressChanged.
        /// </summary>
        /// <param name="progress">The progress<see cref="ProgressData"/>.</param>
        public void OnProgressChanged(ProgressData progress)
        {
            ProgressChanged?.Invoke(this, new ProgressEventArgs(progress));
        }

        /// <summary>
        /// The CreateModbusIpDriver.
        /// </summary>
        /// <param name="endPointInfo">The endPointInfo<see cref="EndPointInfo"/>.</param>
        /// <returns>The <see cref="IDeviceDriver"/>.</returns>
        public static IDeviceDriver CreateModbusIpDriver(EndPointInfo endPointInfo)
        {
            // 502 is the standard Modbus/TCP port. The slave address comes straight from the app
            // settings, not from the Addresses array used for serial scans.
            var drv = new DeviceDriverModbusTcp(endPointInfo, 502);
            drv.SlaveAddress = XmlAppSettings.Instance.SlaveAddress;
            return drv;
        }

        /// <summary>
        /// The CreateBootloader.
        /// </summary>
        /// <param name="path">The path<see cref="string"/>.</param>
        /// <param name="fwRevision">The fwRevision<see cref="IFirmwareInfo"/>.</param>
        /// <returns>The <see cref="IBootloader"/>.</returns>
        public IBootloader CreateBootloader(string path, IFirmwareInfo fwRevision)
        {
            // The bootloader class depends first on the active driver's type and then on the
            // firmware's bootloader type string. For example, an RTU driver with "xboot" gives
            // BootloaderAvr109. Samba ignores flash and page size, and a Modbus/TCP driver always
            // throws. A null DeviceDriver matches no type pattern and reaches the default
            // exception.
            IBootloader bld;
            var flashSize = fwRevision.FlashSize;
            var pageSize = fwRevision.PageSize;
            var bldType = fwRevision.BootloaderType;

            switch (DeviceDriver)
            {
                case DeviceDriverModbusRtu rtu:
                    switch (bldType)
                    {
                        case "adboot":
                            bld = new BootloaderAd232(path, flashSize, pageSize, rtu);
                            break;
                        case "xboot":
                            bld = new BootloaderAvr109(path, flashSize, pageSize, rtu);
                            break;
                        case "samba":
                            bld = new BootloaderSamba(path, rtu);
                            break;
                        default:
                            throw new Exception($"Kann Bootloader '{bldType}' nicht erzeugen.");
                    }
                    break;

                case DeviceDriverAd232 ad232:
                    // An AD-232 driver accepts only the "adboot" type; any other string throws.
                    if (bldType == "adboot")
                        bld = new BootloaderAd232(path, flashSize, pageSize, ad232);
                    else
                        throw new Exception($"Bootloader '{bldType}' für den BaseDeviceDriver '{ad232}' nicht vorgesehen.");
                    bld = new BootloaderAd232(path, flashSize, pageSize, ad232);
                    break;

                case DeviceDriverModbusTcp _:
                    throw new Exception($"Bootloader für Modbus/TCP nicht vorhanden.");
                default:
                    throw new Exception($"BaseDeviceDriver '{DeviceDriver}' unbekannt.");
            }
            // Each new bootloader gets its own handlers that relay its progress and messages
            // through the manager's events. The Response that OnError returns is discarded here.
            bld.ProgressChanged += (s, e) => OnProgressChanged(e.Progress);
            bld.Info += (s, e) => OnInfo(e.Message);
            bld.Warning += (s, e) => OnWarning(e.Message);
            bld.Error += (s, e) => OnError(e.Message);

            return bld;
        }

        /// <summary>
        /// The AssignDriverToDeviceFile.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        private bool AssignDriverToDeviceFile()
        {
            // Drivers are tried in discovery order, and the first one that finds the file's
            // firmware id becomes the active driver.
            foreach (var drv in DeviceDrivers)
            {
                if (CheckConnection(drv, DeviceFile))
                {
                    DeviceDriver = drv;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The CreateDeviceFileFromDriver.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        private bool CreateDeviceFileFromDriver()
        {
            // Each driver's SlaveId is looked up in the header file, and the first driver whose
            // generated file passes the connection check supplies both the active driver and the
            // new device file.
            foreach (var drv in DeviceDrivers)
            {
                if (CurrentState.TryCreateDeviceFile(drv, out IDeviceFile df))
                {
                    DeviceDriver = drv;
                    DeviceFile = df;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The Diagnose.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public string Diagnose()
        {
            // Builds a multi-line report with the serial port count and list, LAN availability,
            // the filtered network adapters, internet access, and the update status. Empty entries
            // become blank separator lines.
            List<string> res = [];

            // LAN
            Boolean isNetAvailable = NetworkInterface.GetIsNetworkAvailable();
            // Ports are rescanned first, so the count and list reflect the ports present now, not
            // those from the last search.
            PortManager.RescanPorts();
            res.Add($"{AppStrings.SerialInterfaces} ({PortManager.Ports.Count})");
            res.Add(string.Join("\n", PortManager.Ports));
            res.Add("");

            res.Add("LAN");
            string yesNo = isNetAvailable ? AppStrings.Yes : AppStrings.No;
            res.Add($"{AppStrings.NetworkAvailable}: {yesNo}");

            // The adapter list and the internet check are added only when the OS reports a network
            // as available.
            if (isNetAvailable == true)
            {
                List<NetworkInterface> ifs = [];
                NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface ni in networkInterfaces)
                {
                    // Keeps only adapters that are up, are not loopback or tunnel, report a
                    // non-negative speed, have no "virtual" (in any case) in name or description,
                    // and are not the Microsoft Loopback Adapter.
                    if (ni.OperationalStatus == OperationalStatus.Up &&
                        ni.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                        ni.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                        ni.Speed >= 0 &&
                        ni.Description.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0 &&
                        ni.Name.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0 &&
                        !ni.Description.Equals("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase))
                    {
                        ifs.Add(ni);
                    }
                }
                // Speed is in bits per second, so 100000000 is shown as 0.1Gb/s.
                ifs.ForEach(ni => res.Add($"{ni.Name}['{ni.Description}', Status:'{ni.OperationalStatus}', Speed:'{ni.Speed / 1000000000.0}Gb/s', Type:'{ni.NetworkInterfaceType}']"));

                yesNo = NetUtils.Instance.InternetAvailable ? AppStrings.Yes : AppStrings.No;
                res.Add($"{AppStrings.InternetAccess}: {yesNo}");
            }
            
            res.Add("");
            res.Add(AppStrings.UpdateStatus);
            // The update block is joined with CRLF, while the rest of the report uses plain
            // newlines.
            res.Add(GetUpdateReport("\r\n"));
            return string.Join("\n", res);
        }

        /// <summary>
        /// The GetUpdateReport.
        /// </summary>
        /// <param name="sep">The sep<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string GetUpdateReport(string sep = ", ")
        {
            // The total always appears; each category appears only when its count is above zero,
            // and its file names are listed in brackets. For example, with 5 infos, 3 current and
            // 2 upgrades a.bin and b.bin, the default separator gives "Total: 5, Current: 3,
            // Upgrades: 2 [a.bin, b.bin]" (using the localized labels).
            List<UpdateInfo> uiAll = Updater.Instance.UpdateInfos;
            Updater u = Updater.Instance;

            List<string> updateNotCheckedList = [];
            List<string> updateAvailableList = [];
            List<string> updateNewList = [];
            List<string> downgradeAvailableList = [];
             
            List<string> res = [$"{AppStrings.Total}: {uiAll.Count}"];
            u.UpdatesNotChecked.ForEach(u => updateNotCheckedList.Add(u.FileName));
            u.UpdatesAvailable.ForEach(u => updateAvailableList.Add(u.FileName));
            u.UpdatesNew.ForEach(u => updateNewList.Add(u.FileName));
            u.DowngradesAvailable.ForEach(u => downgradeAvailableList.Add(u.FileName));

            if (u.UpdatesCurrent.Count > 0)
                res.Add($"{AppStrings.Current}: {u.UpdatesCurrent.Count}");
            
            if (u.UpdatesAvailable.Count > 0)
                res.Add($"{AppStrings.Upgrades}: {u.UpdatesAvailable.Count} [{string.Join(", ", updateAvailableList)}]");

            if (u.UpdatesNew.Count > 0)
                res.Add($"{AppStrings.New}: {u.UpdatesNew.Count} [{string.Join(", ", updateNewList)}]");

            if (u.DowngradesAvailable.Count > 0)
                res.Add($"{AppStrings.Downgrades}: {u.DowngradesAvailable.Count} [{string.Join(", ", downgradeAvailableList)}]");

            if (u.UpdatesNotChecked.Count > 0)
                res.Add($"{AppStrings.NotChecked}: {u.UpdatesNotChecked.Count} [{string.Join(", ", updateNotCheckedList)}]");

            return string.Join(sep, res);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the Addresses.
        /// </summary>
        public int[] Addresses { get => addresses; set => addresses = value; }

        /// <summary>
        /// Gets or sets the DeviceFile.
        /// </summary>
        public IDeviceFile DeviceFile
        {
            get => deviceFile;
            set
            {
                // PropertyChanged fires only when a different reference is set; assigning the same
                // file again raises nothing.
                if (deviceFile != value)
                {
                    deviceFile = value;
                    OnPropertyChanged("DeviceFile");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DeviceDriver.
        /// </summary>
        public IDeviceDriver DeviceDriver
        {
            get => deviceDriver;
            set
            {
                // Same rule as DeviceFile: only a change of reference raises PropertyChanged,
                // including a change to null from ClearDrivers.
                if (deviceDriver != value)
                {
                    deviceDriver = value;
                    OnPropertyChanged("DeviceDriver");
                }
            }
        }

        #endregion

        #region DriverFeatures

        /// <summary>
        /// The Disconnect.
        /// </summary>
        public void Disconnect()
        {
            // Only the Connected state acts on this (it moves to File); in every other state it is
            // ignored.
            CurrentState.Disconnect();
        }

        /// <summary>
        /// The CheckConnection.
        /// </summary>
        /// <param name="driver">The driver<see cref="IDeviceDriver"/>.</param>
        /// <param name="deviceFile">The deviceFile<see cref="IDeviceFile"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool CheckConnection(IDeviceDriver driver, IDeviceFile deviceFile)
        {
            // The state's CheckConnection is not virtual, so the result does not depend on which
            // state is current.
            return CurrentState.CheckConnection(driver, deviceFile);
        }

        /// <summary>
        /// The CheckConnection.
        /// </summary>
        /// <param name="driver">The driver<see cref="IDeviceDriver"/>.</param>
        /// <param name="fwInfo">The fwInfo<see cref="IFirmwareInfo"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool CheckConnection(IDeviceDriver driver, IFirmwareInfo fwInfo)
        {
            return CurrentState.CheckConnection(driver, fwInfo);
        }
        /// <summary>
        /// Checks the active driver against the loaded file, and gives false when either is null.
        /// </summary>
        public bool CheckConnection()
        {
            return CurrentState.CheckConnection(DeviceDriver,DeviceFile);
        }
        #endregion
    }
}
