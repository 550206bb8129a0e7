/*
 * Runs the update, download and firmware features against a local python3 http.server that serves
 * the WebServer folder. The constructor installs the data and dates files so that version.txt is
 * older than the server copy, help.de.pdf matches it and Readme.txt is missing. It then starts the
 * server and waits until its port accepts connections. Tests drive Updater and the versions,
 * dashboard and firmware forms, partly through private members via reflection. Dispose disconnects
 * the manager, removes any hosted form, kills started processes and the device process, and
 * deletes the temporary folder.
 */
using garnolia.IO;
using garnolia.Net;
using garnolia.Utils;
using System.Diagnostics;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using TordeTix.Forms;
using TordeTix.IO;
using TordeTix.Utils;
using TordeTix.Xml;
using Xunit;

namespace Tests.TordeTix;

/// <summary>
/// Updates, downloads and firmware checks against WebServer/ served by python3's http.server on 127.0.0.1:8000,
/// where the shipped data's URIs point; the file times are set as the README's start sets them with touch.
/// </summary>
public sealed class UpdateTests : IDisposable
{
    /// <summary>
    /// One fixed time is used for every server file and for help.de.pdf, so equal dates mark a file
    /// as current and a download can be checked to carry the server's time.
    /// </summary>
    private static readonly DateTime ListDate = new(2025, 6, 1, 12, 0, 0);
    private readonly List<Process> processes = new();
    private StandInProcess? standIn;
    /// <summary>
    /// This is set by Open; Dispose hides the inner form and disposes the host.
    /// </summary>
    private Form? host;
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    private static string Installed(string name) => Path.Combine(PathSettings.ProgramDataPath, name);
    private static string UpdateUri => XmlHeaderFile.Instance.Oem.UpdateUriScript;

    public UpdateTests()
    {
        ProgramData.Install();
        // version.txt is older than ListDate, so it counts as an upgrade. help.de.pdf at ListDate
        // counts as current, and Readme.txt is deleted so it must be fetched. That gives the 3
        // total, 1 current and 2 upgrades expected below.
        File.SetLastWriteTime(Installed("version.txt"), new DateTime(2025, 1, 1, 12, 0, 0));
        File.SetLastWriteTime(Installed("help.de.pdf"), ListDate);
        File.Delete(Installed("Readme.txt"));
        // Every served file gets ListDate, so the modification times the server reports equal the
        // fixed date.
        foreach (var f in Directory.GetFiles(ProgramData.WebDir, "*", SearchOption.AllDirectories))
            File.SetLastWriteTime(f, ListDate);
        Start("python3", $"-m http.server 8000 --bind 127.0.0.1 --directory \"{ProgramData.WebDir}\"");
        // This polls every 100 ms until a TCP connect succeeds. The filter stops catching at i =
        // 100, so a server that never comes up fails the test after about ten seconds.
        for (int i = 0; ; i++)
        {
            try { using var c = new TcpClient("127.0.0.1", 8000); break; }
            catch (SocketException) when (i < 100) { Thread.Sleep(100); }
        }
    }

    public void Dispose()
    {
        DeviceManager.Instance.Disconnect();
        if (host != null)
        {
            // Clearing the controls before Dispose keeps the inner form, a shared Instance, from
            // being disposed along with its host; Single expects exactly one form inside.
            host.Controls.OfType<Form>().Single().Hide();
            host.Controls.Clear();
            host.Dispose();
        }
        // Kill or WaitForExit on a process that has already ended throws
        // InvalidOperationException, which is ignored here.
        processes.ForEach(p => { try { p.Kill(); p.WaitForExit(); } catch (InvalidOperationException) { } });
        standIn?.Dispose();
        Directory.Delete(dir, true);
    }

    /// <summary>As Main.OpenForm, into a shown window.</summary>
    private void Open(BaseForm form)
    {
        host = new Form();
        host.Show();
        host.Controls.Add(form);
        form.Show();
    }

    private void Start(string file, string args)
    {
        // Output and error are redirected and read asynchronously, so the server's log does not
        // fill a pipe and block the process.
        var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
        processes.Add(p);
    }

    [Fact]
    public void StartCheckFindsDownloadsAndDatesNewerFiles()
    {
        // Main.CheckInternetAndUpdateStatus, answering yes to its question
        Assert.True(NetUtils.Instance.IsNetworkAvailable());
        NetUtils.Instance.CheckInternetAvailable(UpdateUri);
        Assert.True(NetUtils.Instance.InternetAvailable);
        Updater.Instance.CreateUpdateInfos(UpdateUri, PathSettings.ProgramDataPath);
        Assert.True(Updater.Instance.UpdateFilesAvailable());
        // The report counts three listed files: help.de.pdf is current, while version.txt and
        // Readme.txt are upgrades.
        Assert.Equal($"{AppStrings.Total}: 3\r\n{AppStrings.Current}: 1\r\n{AppStrings.Upgrades}: 2 [version.txt, Readme.txt]",
            DeviceManager.Instance.GetUpdateReport("\r\n"));
        Updater.Instance.DownloadUpdates(UpdateUri, PathSettings.ProgramDataPath);
        // The infos are rebuilt after the download, so UpdatesCurrent reflects the files now on
        // disk, and all 3 count as current.
        Updater.Instance.CreateUpdateInfos(UpdateUri, PathSettings.ProgramDataPath);

        Assert.Equal(3, Updater.Instance.UpdatesCurrent.Count);
        Assert.Equal(File.ReadAllText(Path.Combine(ProgramData.WebDir, "update", "version.txt")), File.ReadAllText(Installed("version.txt")));
        // The downloaded Readme.txt takes the server's modification time, not the time of the
        // download.
        Assert.Equal(ListDate, File.GetLastWriteTime(Installed("Readme.txt")));
    }

    [Fact]
    public void VersionsFormListsTheUpdatesAndDownloadsThem()
    {
        NetUtils.Instance.CheckInternetAvailable(UpdateUri);
        var form = HelpVersionsForm.Instance;
        Open(form);
        // Column 3 holds the state text. The strings are German because the installed language
        // index is 0.
        string[] States() => form.dataGridView1.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[3].Value).ToArray();
        Assert.Equal(new[] { "Upgrade verfügbar", "Aktuell", "Upgrade verfügbar" }, States());
        Assert.Contains("[version.txt, Readme.txt]", form.Subtitle);

        ((Button)form.Controls.Find("buttonUpdate", true)[0]).PerformClick();
        Assert.Equal(new[] { "Aktuell", "Aktuell", "Aktuell" }, States());
        Assert.Equal($"{AppStrings.Total}: 3, {AppStrings.Current}: 3", form.Subtitle);
    }

    [Fact]
    public void DashboardDatasheetLinkDownloadsTheFile()
    {
        var form = DashboardForm.Instance;
        var device = XmlHeaderFile.Instance.GetDeviceById("ad100-plus");
        // The ad100-plus template is opened so the dashboard has a variant, whose datasheet link
        // is clicked below.
        DeviceManager.Instance.OpenFileFromTemplate(XmlHeaderFile.Instance.GetFullDeviceFilename(device.FileId), device.Id);
        var file = Path.Combine(PathSettings.DownloadPath, "ad100-datasheet.pdf");
        // Deleting the earlier download means the assertions can only see a fresh copy.
        File.Delete(file);

        var link = form.Controls.Find("flowLayoutPanelOtherLinks", true)[0].Controls.OfType<LinkLabel>().Single(l => l.Text == AppStrings.DataSheet);
        // OnLinkClicked is protected, so it is invoked by reflection with the link's first Link,
        // as a user click would raise it.
        typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });

        Assert.Equal(File.ReadAllBytes(Path.Combine(ProgramData.WebDir, "docs", "ad100-datasheet.pdf")), File.ReadAllBytes(file));
        Assert.Equal(ListDate, File.GetLastWriteTime(file));
    }

    /// <summary>The stand-in AD-100 Plus (firmware 1.0) on /dev/ttyUSB94, taken as the serial search and DeviceManager.Search take a found device.</summary>
    private void ConnectStandIn()
    {
        // The device process reports firmware id AD100-P-0100. The driver then tries up to 50
        // times, 100 ms apart, until the port opens and a ping is answered.
        standIn = new StandInProcess("--fwid AD100-P-0100 --version 0.1.0", "/dev/ttyUSB94", "/tmp/devside_i11");
        var drv = new DeviceDriverModbusRtu(new AdSerialPort("/dev/ttyUSB94")) { SlaveAddress = XmlAppSettings.Instance.SlaveAddress };
        // The port takes the header's serial setting for the AdModbus protocol.
        drv.SetupPort(XmlHeaderFile.Instance.SerialSettingList.Find(s => s.Protocol == CommunicationProtocol.AdModbus));
        for (int i = 0; i < 50 && !(drv.TestConnection() && drv.Ping()); i++) Thread.Sleep(100);
        var dm = DeviceManager.Instance;
        dm.AddDriver(drv);
        // The current state creates the device file from the driver. The driver and the file are
        // both set on the manager before the transition to connected.
        Assert.True(dm.CurrentState.TryCreateDeviceFile(drv, out var file));
        dm.DeviceDriver = drv;
        dm.DeviceFile = file;
        dm.ExecuteTransition(dm.DeviceManagerStateConnected);
    }

    [Fact]
    public void FirmwareCheckAndDownloadReadTheServerZip()
    {
        NetUtils.Instance.CheckInternetAvailable(UpdateUri);
        var form = FirmwareForm.Instance;
        ConnectStandIn();
        Open(form);
        form.Controls.Find("flpButtons", true)[0].Controls.OfType<Button>().Single(b => b.Text == "Firmware prüfen").PerformClick();
        // Firmware 1.0 on the device against 1.1 on the server yields the update-required message.
        Assert.Contains($"Gerätefirmware: '1.0', verfügbar: '1.1'. {AppStrings.UpdateCheckUpdateRequired}", form.Message);

        // 'Download' below its folder dialog; 'Download und Update' up to StartTransmit (then a question and the bootloader)
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
        // DownloadZipFiles saves the device file's firmware URIs into dir and returns the saved
        // paths; here one zip comes back, dated like the server copy.
        var zips = (string[])typeof(FirmwareForm).GetMethod("DownloadZipFiles", flags)!.Invoke(form, new object[] { dir });
        Assert.Equal(new[] { Path.Combine(dir, "ad100.zip") }, zips);
        Assert.Equal(ListDate, File.GetLastWriteTime(zips[0]));
        Assert.True((bool)typeof(FirmwareForm).GetMethod("CheckZipfile", flags)!.Invoke(form, new object[] { zips[0] }));

        // an address the server lacks is reported; the others are still downloaded
        DeviceManager.Instance.DeviceFile.FirmwareUri.Insert(0, new Uri("http://127.0.0.1:8000/firmware/none.zip"));
        // Clearing the message first leaves only this run's text for the 404 check.
        form.ClearMessage();
        Assert.Single((string[])typeof(FirmwareForm).GetMethod("DownloadZipFiles", flags)!.Invoke(form, new object[] { dir }));
        Assert.Contains("404", form.Message);
    }
}
