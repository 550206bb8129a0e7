using AdSharpControls;
using garnolia.Interfaces;
using garnolia.Net;
using garnolia.Utils;
using System.Net;
using System.Reflection;
using System.Xml;
using TordeTix.Forms;
using TordeTix.IO;
using TordeTix.Xml;
using Xunit;

namespace Tests.TordeTix;

/// <summary>Device jobs through DeviceManager against the device stand-in on /dev/ttyUSB90 (socat pty) and 127.0.0.1:502.</summary>
public sealed class DeviceJobTests : IDisposable
{
    private const string Tty = "/dev/ttyUSB90", DevSide = "/tmp/devside_i10a";
    private static DeviceManager Dm => DeviceManager.Instance;
    private static XmlAppSettings Settings => XmlAppSettings.Instance;
    private StandInProcess? standIn;
    /// <summary>
    /// Holds the device files and logs of one test and is deleted with its contents in Dispose.
    /// </summary>
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    /// <summary>
    /// Holds the three settings the constructor overwrites, so that Dispose can restore them.
    /// </summary>
    private readonly (bool, bool, string) settings;

    /// <summary>Serial search stops at the stand-in's port, listed first (other ptys may be open while tests are written).</summary>
    public DeviceJobTests()
    {
        ProgramData.Install();
        settings = (Settings.ComPortUseAd232, Settings.ScanAllPorts, Settings.DefaultSerialPort);
        // With these values the search finds a Modbus RTU driver, unless a test turns
        // ComPortUseAd232 on.
        Settings.CommunicationInterface = 0;
        Settings.ScanAllPorts = false;
        Settings.ComPortUseAd232 = false;
        Settings.DefaultSerialPort = Tty;
    }

    public void Dispose()
    {
        // Transmission stops before the disconnect and the logger is cleared, so the next test
        // starts from a stopped, disconnected manager.
        Dm.StopTransmit();
        Dm.Disconnect();
        CsvDataLogger.Instance.Clear();
        (Settings.ComPortUseAd232, Settings.ScanAllPorts, Settings.DefaultSerialPort) = settings;
        // A test may widen the slave address list, and it goes back to the single configured
        // address here.
        Dm.Addresses = new int[] { Settings.SlaveAddress };
        standIn?.Dispose();
        Directory.Delete(dir, true);
    }

    /// <summary>The stand-in (Modbus TCP off unless args say otherwise) on the device side of a socat pty pair.</summary>
    private void StandIn(string args) => standIn = new StandInProcess(args, Tty, DevSide);

    /// <summary>
    /// Both helpers find private instance members by name, and a name that does not exist throws
    /// NullReferenceException at the null-forgiving access.
    /// </summary>
    private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(o);
    private static T Invoke<T>(object o, string name, params object[] args) => (T)o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(o, args);

    /// <summary>A copy of a shipped device file whose value attributes the stand-in takes as its start values.</summary>
    private string DeviceValues(string name, params (string id, string value)[] values)
    {
        var doc = new XmlDocument();
        doc.Load(Path.Combine(ProgramData.DataDir, name));
        // The XPath takes the first element of any name with that id, and an id missing from the
        // file throws NullReferenceException.
        foreach (var (id, value) in values) ((XmlElement)doc.SelectSingleNode($"//*[@id='{id}']")!).SetAttribute("value", value);
        // Every call overwrites the same device.xml in the test's directory, so a test can use one
        // such file at a time.
        string file = Path.Combine(dir, "device.xml");
        doc.Save(file);
        return file;
    }

    [Fact]
    public void SearchModbusRtuConnectsTheDriverChosenInTheSearchForm()
    {
        StandIn("--fwid AD100-P-0100 --version 0.1.0 --serial-number 4711");
        var form = DeviceSearchForm.Instance;
        // listed first: a port whose device answers at slave address 9 only; then addresses 1 and 2 on each port
        using var other = new StandInProcess("--fwid AD100-P-0100 --slave 9", "/dev/ttyUSB93", "/tmp/devside_i10b");
        Settings.DefaultSerialPort = "/dev/ttyUSB93";
        Dm.Addresses = new[] { 1, 2 };

        Dm.Search();
        Assert.IsType<DevManStateConnected>(Dm.CurrentState);
        var drv = Assert.IsType<DeviceDriverModbusRtu>(Assert.Single(Dm.DeviceDrivers));
        Assert.Equal(("AD100-P-0100", new Version(1, 0), 4711u, (byte)1), (drv.SlaveId, drv.Version, drv.SerialNumber, drv.SlaveAddress));

        // a click on the row: SelectionChanged opens the file for that driver
        Invoke<object>(form, "SelectionChanged", 0, 0);
        Assert.IsType<DevManStateConnected>(Dm.CurrentState);
        Assert.Same(drv, Dm.DeviceDriver);
        Assert.Equal("ad100-plus", Dm.DeviceFile.VariantInfo.Id);
        Assert.Equal("AD-100 Plus", Field<DataGridView>(form, "dgvDevices")[0, 0].Value);
    }

    [Fact]
    public void SearchAd232FindsTheStandInSpeakingAd232()
    {
        StandIn("--fwid AD100-B-0100 --version 0.1.0 --protocol ad232 --file " + DeviceValues("ad100b.xml", ("par_ramp", "-500")));
        // This is turned on after the constructor, so the search uses AD232 instead of Modbus RTU,
        // and Dispose restores it.
        Settings.ComPortUseAd232 = true;

        Dm.Search();

        Assert.IsType<DevManStateConnected>(Dm.CurrentState);
        var drv = Assert.IsType<DeviceDriverAd232>(Assert.Single(Dm.DeviceDrivers));
        Assert.StartsWith("AD100-B-0100", drv.SlaveId);
        Assert.Same(drv, Dm.DeviceDriver);
        Assert.Equal("ad100-basic", Dm.DeviceFile.VariantInfo.Id);
        ReadAndWriteAll("par_ramp", -500);
    }

    /// <summary>Read all, then write all, with the shipped device file of the connected device.</summary>
    private static void ReadAndWriteAll(string id, double value)
    {
        // The read fills the device file from the device and marks it synchronized; the write
        // sends it back and must leave the manager connected and the file synchronized.
        Dm.StartTransmit(TransmitRequest.Read);
        Assert.True(Dm.DeviceFile.Synchronized);
        Assert.Equal(value, Dm.DeviceFile.Scalar(id).Value);
        Dm.StartTransmit(TransmitRequest.Write);
        Assert.IsType<DevManStateConnected>(Dm.CurrentState);
        Assert.True(Dm.DeviceFile.Synchronized);
    }

    [Fact]
    public void ModbusTcpDriverFindsTheStandInOnLoopback()
    {
        StandIn("--fwid AD200-0100 --version 1.2.3 --serial-number 99 --company Evrerix --tcp 502 --file " + DeviceValues("ad200.xml", ("par_samples", "250")));
        var form = DeviceSearchForm.Instance;
        // ScanLanDevices for the endpoint UdpDeviceFinder makes of the stand-in's answer (the broadcast runs only in a network namespace)
        var ep = new EndPointInfo("AD200-0100 00-00-00-00-00-00 127.0.0.1:502", new IPEndPoint(IPAddress.Loopback, 502), new IPEndPoint(IPAddress.Loopback, 0));
        var drv = DeviceManager.CreateModbusIpDriver(ep);
        // Both TestConnection and Ping must succeed before the driver is added.
        Assert.True(drv.TestConnection() && drv.Ping());
        // AddDriver appends the driver to DeviceDrivers and a row to the search form's grid.
        Dm.AddDriver(drv);

        Assert.Same(drv, Dm.DeviceDrivers.Last());
        Assert.Equal(("AD200-0100", new Version(2, 3), 99u, "Evrerix"), (drv.SlaveId, drv.Version, drv.SerialNumber, drv.Oem));
        var rows = Field<DataGridView>(form, "dgvDevices").Rows;
        // The row lists name, firmware ID, version, serial number, interface, web address and MAC,
        // and the interface found for loopback is "lo".
        Assert.Equal(new object[] { "AD-200", "AD200-0100", drv.Version, 99u, "lo", "http://127.0.0.1:80", "00-00-00-00-00-00" },
            rows[rows.Count - 1].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
        // Search then makes the device file from the driver and connects
        Assert.True(Dm.CurrentState.TryCreateDeviceFile(drv, out var file));
        Assert.Equal("ad200", file.VariantInfo.Id);
        (Dm.DeviceDriver, Dm.DeviceFile) = (drv, file);
        // Driver and file are assigned before the transition into the connected state.
        Dm.ExecuteTransition(Dm.DeviceManagerStateConnected);
        ReadAndWriteAll("par_samples", 250);
        // the device gone: factory settings (DeviceFunctionForm's button) fail instead of passing as done
        standIn!.Dispose();
        standIn = null;
        Assert.ThrowsAny<Exception>(drv.SetFactorySettings);
        Dm.ClearDrivers();
    }

    [Fact]
    public void ReadAllBringsTheStandInValuesIntoTheParameterTree()
    {
        // Start values are given in German format, as in "2,25", and the IP and timestamp values
        // are given as plain numbers.
        StandIn("--fwid AD100-P-0100 --file " + DeviceValues("ad100.xml", ("par_device_name", "Kessel 7"), ("par_mode", "2"), ("par_options", "6"),
            ("par_ip", "167772161"), ("par_operating_hours", "12345"), ("par_hysteresis", "17"), ("par_manual_output", "42"),
            ("par_gain", "2,25"), ("par_offset", "-3"), ("par_ramp", "-500"), ("par_commissioning", "1750000000"), ("par_alarm_limit", "650")));
        Dm.Search();

        // One read transfers every parameter, and the asserts then cover string, list, check, IP,
        // scalar and timestamp nodes.
        Dm.StartTransmit(TransmitRequest.Read);

        Assert.IsType<DevManStateConnected>(Dm.CurrentState);
        var f = Dm.DeviceFile;
        Assert.True(f.Synchronized);
        Assert.Equal("Kessel 7", f.String("par_device_name").Value);
        Assert.Equal(2, f.List("par_mode").Value);
        Assert.Equal(6, f.Check("par_options").Value);
        Assert.Equal(167772161u, f.Ip4("par_ip").Value);
        Assert.Equal(new double[] { 12345, 17, 42, 2.25, -3, -500, 650 },
            new[] { "par_operating_hours", "par_hysteresis", "par_manual_output", "par_gain", "par_offset", "par_ramp", "par_alarm_limit" }.Select(id => f.Scalar(id).Value));
        Assert.Equal(1750000000u, f.Timestamp("par_commissioning").Value);
        // not among the stand-in's start values: 0
        Assert.Equal((0.0, 0.0), (f.ScalarRange("par_range").Value0, f.ScalarRange("par_range").Value1));
        // par_curve is a table of 3 rows with 2 values each, and it reads as all zeros because it
        // has no start values.
        Assert.Equal(new double[3, 2], f.Table("par_curve").Value);
    }

    [Fact]
    public void WriteAllPutsTheEditedValuesOnTheStandIn()
    {
        StandIn("--fwid AD100-P-0100");
        Dm.Search();
        var f = Dm.DeviceFile;
        // The clock is found by its type within grp_clock, and Single throws unless exactly one
        // RTC node is there.
        var clock = f.Group("grp_clock").Childs.OfType<IDateTimeRtcParNode>().Single();
        f.ScalarRange("par_range").Value0 = -100;
        f.ScalarRange("par_range").Value1 = 1200;
        f.String("par_device_name").Value = "Halle 3";
        f.List("par_mode").Value = 1;
        f.Check("par_options").Value = 2;
        f.Ip4("par_ip").Value = 0x0A000002;
        f.Scalar("par_setpoint").Value = 321;
        f.Scalar("par_manual_output").Value = 55;
        f.Scalar("par_gain").Value = 0.5;
        f.Scalar("par_offset").Value = -7;
        f.Scalar("par_ramp").Value = -9000;
        // Only row 2, column 1 of par_curve is edited, and only that cell is checked after the
        // read-back.
        f.Table("par_curve")[2, 1] = 900;
        f.Timestamp("par_commissioning").Value = 1760000000;
        clock.Value = new[] { 24, 12, 2025, 18, 30, 15 };

        Dm.StartTransmit(TransmitRequest.Write);
        Assert.IsType<DevManStateConnected>(Dm.CurrentState);

        // a fresh template holds the file's values; reading it back gives the device's
        Dm.OpenFileFromTemplate(Path.Combine(PathSettings.ProgramDataPath, "ad100.xml"), "ad100-plus");
        Assert.NotSame(f, Dm.DeviceFile);
        Dm.StartTransmit(TransmitRequest.Read);
        // f is fetched again because the manager now holds the template's file, filled by the
        // read.
        f = Dm.DeviceFile;
        Assert.Equal(("Halle 3", 1, 2, 0x0A000002u), (f.String("par_device_name").Value, f.List("par_mode").Value, f.Check("par_options").Value, f.Ip4("par_ip").Value));
        Assert.Equal(new double[] { 321, 55, 0.5, -7, -9000 }, new[] { "par_setpoint", "par_manual_output", "par_gain", "par_offset", "par_ramp" }.Select(id => f.Scalar(id).Value));
        Assert.Equal((-100.0, 1200.0), (f.ScalarRange("par_range").Value0, f.ScalarRange("par_range").Value1));
        Assert.Equal(900, f.Table("par_curve")[2, 1]);
        Assert.Equal(1760000000u, f.Timestamp("par_commissioning").Value);
        Assert.Equal(new[] { 24, 12, 2025, 18, 30, 15 }, f.Group("grp_clock").Childs.OfType<IDateTimeRtcParNode>().Single().Value);
    }

    [Fact]
    public void LoggingWritesOneCsvRowPerTickWithTheStandInSignals()
    {
        StandIn("--fwid AD100-P-0100 --serial-number 12 --file " + DeviceValues("ad100.xml", ("sig_temperature", "215"), ("sig_cycles", "77")));
        Dm.Search();
        // what SignalForm does: the enabled scalars of the signal tree, ticked, and the logger initialised on connect
        var signals = Dm.DeviceFile.SignalTree.Childs.OfType<IScalarParNode>().Where(s => s.IsInVariants()).Select(s => new Signal(s)).ToList();
        signals.ForEach(s => s.ScalarPar.LogEnable = s.ScalarPar.Read = true);
        // Init with this device's label and serial number opens its log in the test directory.
        CsvDataLogger.Instance.Init(signals, Dm.DeviceFile.Label, dir, Dm.DeviceDriver.SerialNumber);

        // Each tick runs one logging transfer and appends one row, so three ticks give the header
        // and three rows, four lines in all.
        for (int tick = 0; tick < 3; tick++)
        {
            Dm.StartTransmit(TransmitRequest.Logging);
            CsvDataLogger.Instance.Update();
        }
        // A logging transfer leaves the manager in the transmit state until StopTransmit.
        Assert.IsType<DevManStateTransmit>(Dm.CurrentState);
        Dm.StopTransmit();

        Assert.IsType<DevManStateConnected>(Dm.CurrentState);
        var lines = File.ReadAllLines(CsvDataLogger.Instance.LogFilename);
        Assert.Equal(4, lines.Length);
        Assert.Equal((215.0, 77.0), (signals[0].ScalarPar.Value, signals[3].ScalarPar.Value));
        // Every data row, after its first column, holds each signal's formatted value in signal
        // order, separated by ';'.
        Assert.All(lines.Skip(1), l => Assert.Equal(signals.Select(s => s.ScalarPar.Format()), l.Split(';').Skip(1)));
        // another device's log, then this device's existing file again: the row goes into this file
        CsvDataLogger.Instance.Init(signals, "other", dir);
        CsvDataLogger.Instance.Init(signals, Dm.DeviceFile.Label, dir, Dm.DeviceDriver.SerialNumber);
        CsvDataLogger.Instance.Update();
        // A fifth line shows that the row went into the existing log and not into a new file.
        Assert.Equal(5, File.ReadAllLines(CsvDataLogger.Instance.LogFilename).Length);
    }

    [Fact]
    public void DeviceFunctionsResetFactorySettingsInfoAndDisconnect()
    {
        // --company supplies the OEM text that the extended device info must contain.
        StandIn("--fwid AD100-P-0100 --version 0.1.0 --company Evrerix");
        var form = DeviceFunctionForm.Instance;
        form.Show();
        Dm.Search();

        Field<GroupButton>(form, "buttonReset").PerformClick();
        Assert.Equal("OK.", form.Message);
        Field<GroupButton>(form, "buttonWerkswerte").PerformClick();
        Assert.Equal("OK.", form.Message);
        Field<GroupButton>(form, "buttonExtendedDeviceInfo").PerformClick();
        Assert.Contains("Firmware-ID: 'AD100-P-0100'", form.Message);
        Assert.Contains("OEM: Evrerix", form.Message);
        Assert.True(standIn!.Said("reset"));
        Assert.True(standIn!.Said("factory settings"));

        var disconnect = Field<GroupButton>(form, "buttonVerbindungTrennen");
        disconnect.PerformClick();
        // The disconnect keeps the device file but drops the driver, so the manager falls back to
        // the file state and the button is disabled.
        Assert.IsType<DevManStateFile>(Dm.CurrentState);
        Assert.Null(Dm.DeviceDriver);
        Assert.False(disconnect.Enabled);
        form.Hide();
    }

    [Fact]
    public void SortedSearchRowsOpenTheirOwnDriverAndResetReportsAClosedPort()
    {
        StandIn("--fwid AD100-P-0100 --tcp 502");
        var search = DeviceSearchForm.Instance;
        var functions = DeviceFunctionForm.Instance;
        functions.Show();
        Dm.Search();
        var rtu = Dm.DeviceDriver;
        var tcp = DeviceManager.CreateModbusIpDriver(new EndPointInfo("AD100-P-0100 00-00-00-00-00-00 127.0.0.1:502", new IPEndPoint(IPAddress.Loopback, 502), new IPEndPoint(IPAddress.Loopback, 0)));
        Assert.True(tcp.TestConnection() && tcp.Ping());
        Dm.AddDriver(tcp);
        var grid = Field<DataGridView>(search, "dgvDevices");
        // After sorting, the grid rows no longer follow the order of DeviceDrivers, so each
        // SelectionChanged must open the driver of the row it is given.
        grid.Sort(grid.Columns[4], System.ComponentModel.ListSortDirection.Descending); // "lo" before "/dev/ttyUSB90"
        Invoke<object>(search, "SelectionChanged", 0, 0);
        Assert.Same(tcp, Dm.DeviceDriver);
        Invoke<object>(search, "SelectionChanged", 1, 0);
        Assert.Same(rtu, Dm.DeviceDriver);

        // With the RTU port closed, reset and factory settings must report a message other than
        // "OK.".
        rtu.Close();
        Field<GroupButton>(functions, "buttonReset").PerformClick();
        Assert.NotEqual("OK.", functions.Message);
        Field<GroupButton>(functions, "buttonWerkswerte").PerformClick();
        Assert.NotEqual("OK.", functions.Message);
        functions.Hide();
        // ClearDrivers removes the added TCP driver, so it does not carry over into later tests.
        Dm.ClearDrivers();
    }

    /// <summary>
    /// FirmwareForm's 'Öffnen und Update' below its file dialog (CheckZipfile), then DevManStateTransmit.BootloaderFirmwareUpdate
    /// below its question: MessageUtils.Warning offers no way to answer without a dialog.
    /// </summary>
    private IBootloader FirmwareUpdate(string zipName)
    {
        string zip = Path.Combine(ProgramData.WebDir, "firmware", zipName);
        // CheckZipfile must accept the shipped firmware zip before the update steps run.
        Assert.True(Invoke<bool>(FirmwareForm.Instance, "CheckZipfile", zip));
        var transmit = Dm.DeviceManagerStateTransmit;
        // The firmware info comes from the zip, and the image it names is extracted into the
        // download path for the bootloader.
        var info = Invoke<IFirmwareInfo>(transmit, "GetFirmwareInfoFromZip", zip);
        var bld = Dm.CreateBootloader(Invoke<string>(transmit, "GetFileFromZip", zip, info.Name, PathSettings.DownloadPath), info);
        Assert.False(bld.Verify()); // the stand-in's flash is still empty
        // Update flashes for the firmware ID of the connected variant, and the connection to the
        // application must work again afterwards.
        bld.Update(Dm.DeviceFile.VariantInfo.FwId);
        Assert.True(Dm.CheckConnection());
        return bld;
    }

    [Fact]
    public void FirmwareUpdateThroughTheAd232BootloaderFlashesTheImage()
    {
        StandIn("--fwid AD100-P-0100 --version 0.1.0 --bootloader ad232 --boot-id BootL:AD232////;I");
        Dm.Search();
        // The application's baud rate is read before the update, so it can be compared with the
        // rates in the Info messages.
        int baud = ((IDeviceDriverSerial)Dm.DeviceDriver).Port.BaudRate;
        var infos = new List<string>();
        // Info messages are collected during the update, and the port setup and restore messages
        // carry the baud rate in quotes.
        Dm.Info += (s, e) => infos.Add(e.Message);
        var bld = Assert.IsType<BootloaderAd232>(FirmwareUpdate("ad100.zip"));
        Assert.True(standIn!.Said("application, flash image 128 bytes"));
        // the ID's '/' doubles the baud rate for flashing; afterwards the port is back at its own
        Assert.Contains(infos, m => m.StartsWith("Setup Port") && m.Contains($"'{2 * baud}'"));
        Assert.Contains(infos, m => m.StartsWith("Restore Port") && m.Contains($"'{baud}'"));
        Assert.True(bld.Verify());
    }

    [Fact]
    public void FirmwareUpdateThroughTheAvr109BootloaderFlashesTheImage()
    {
        // The steps are the same as in the AD232 case, with the AVR109 bootloader and the ad200
        // firmware zip.
        StandIn("--fwid AD200-0100 --version 0.1.0 --bootloader avr109");
        Dm.Search();
        var bld = Assert.IsType<BootloaderAvr109>(FirmwareUpdate("ad200.zip"));
        Assert.True(standIn!.Said("application, flash image 128 bytes"));
        Assert.True(bld.Verify());
    }
}
