using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Evrerix.Classes;
using Evrerix.Forms;
using Tests.TordeTix;
using Xunit;

namespace Tests.Evrerix
{
    /// <summary>
    /// Device stand-ins on two socat pty pairs (R232 over AD232 on /dev/ttyUSB95; MB200 over Modbus RTU, slave 5, with the
    /// AVR109 bootloader on /dev/ttyUSB96), WebServer/ served on 127.0.0.1:8100 and a copy of Evrerix's Data
    /// whose URIs point at that port.
    /// </summary>
    public sealed class EvrerixStandIns : IDisposable
    {
        public const string Ad232Port = "/dev/ttyUSB95", ModbusPort = "/dev/ttyUSB96";
        public const byte Slave = 5;
        public static readonly string Web = Path.Combine(ProgramData.Repo, "TordeTix", "src", "Evrerix", "WebServer");
        /// <summary>
        /// Deleted recursively in Dispose, so it holds only the copy made in the constructor.
        /// </summary>
        public readonly string Data = Path.Combine(Path.GetTempPath(), "EvrerixJobTests");
        public StandInProcess Ad232, Modbus;
        readonly HttpListener http = new HttpListener();

        /// <summary>
        /// The settings class is looked up by name in the Evrerix assembly, and its static Default
        /// instance is read on every access. A renamed class or property ends in a
        /// NullReferenceException.
        /// </summary>
        public static ApplicationSettingsBase Settings => (ApplicationSettingsBase)typeof(JalteZaApp).Assembly
            .GetType("Evrerix.Properties.JalteZa").GetProperty("Default").GetValue(null);

        public EvrerixStandIns()
        {
            // A constructor that throws hands back no object, so nothing else could stop the
            // processes and listener already started. The catch disposes them and rethrows.
            try
            {
                Settings["SelectedLanguage"] = 0;
                // the first start's language choice saves the language lists (JalteZaOptions); a save under Mono keeps only what was set
                foreach (string name in new[] { "LanguageNames", "LanguageShortNames" })
                    Settings[name] = Settings.Properties[name].DefaultValue;
                // Set once for the whole class, since the fixture lives for all its tests.
                Settings["MessageOnConnectionEnabled"] = false;
                Settings["SecurityQueryOnLoadEnabled"] = false;
                Settings["SecurityQueryOnInternetAccessEnabled"] = false;
                Settings["AutoPortSelectEnabled"] = false;
                Directory.CreateDirectory(Data);
                foreach (string f in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(typeof(JalteZaApp).Assembly.Location), "Data")))
                    File.WriteAllText(Path.Combine(Data, Path.GetFileName(f)), File.ReadAllText(f).Replace("127.0.0.1:8000", "127.0.0.1:8100"));
                Ad232 = new StandInProcess("--fwid R232 --version 0.1.0 --protocol ad232", Ad232Port, "/tmp/devside_i13a");
                Modbus = new StandInProcess($"--fwid MB200 --version 0.1.0 --slave {Slave} --bootloader avr109", ModbusPort, "/tmp/devside_i13b");
                http.Prefixes.Add("http://127.0.0.1:8100/");
                http.Start();
                // A background thread does not keep the test process alive once the tests end.
                new Thread(Serve) { IsBackground = true }.Start();
                Wait(() => Ad232.Output.Contains(" on ") && Modbus.Output.Contains(" on "));
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Answers each request with the file under Web at the request's path, or with 404 and an
        /// empty body. GetContext throws once Dispose has closed the listener, and the filter
        /// swallows only that case, which ends the thread.
        /// </summary>
        void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext c = http.GetContext();
                    string file = Path.Combine(Web, c.Request.Url.AbsolutePath.TrimStart('/'));
                    byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                    c.Response.StatusCode = File.Exists(file) ? 200 : 404;
                    c.Response.OutputStream.Write(body, 0, body.Length);
                    c.Response.Close();
                }
            }
            catch (Exception) when (!http.IsListening) { }
        }

        /// <summary>
        /// Polls up to 200 times at 50 ms, about ten seconds in all. It then asserts the condition
        /// once more, so a timeout fails with an assertion.
        /// </summary>
        public static void Wait(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++) Thread.Sleep(50);
            Assert.True(done());
        }

        public void Dispose()
        {
            Ad232?.Dispose();
            Modbus?.Dispose();
            http.Close();
            Directory.Delete(Data, true);
            Settings.Reset();
        }
    }

    public class JobTests : IClassFixture<EvrerixStandIns>, IDisposable
    {
        const string Ad232Port = EvrerixStandIns.Ad232Port, ModbusPort = EvrerixStandIns.ModbusPort;
        const byte Slave = EvrerixStandIns.Slave;
        readonly EvrerixStandIns si;
        /// <summary>
        /// Holds every App a test used, so that Dispose can close its port and the next test can
        /// open the same pty.
        /// </summary>
        readonly List<JalteZaApp> apps = new List<JalteZaApp>();
        readonly List<JalteZa> forms = new List<JalteZa>();
        readonly System.Threading.Timer watch;
        /// <summary>
        /// Set on the UI thread by Answer and checked in Dispose.
        /// </summary>
        bool asked;

        public JobTests(EvrerixStandIns si)
        {
            this.si = si;
            // a dialog (the program asks after a device fault) would wait for a person: it is answered Yes and fails the test
            watch = new System.Threading.Timer(_ => Answer(), null, 3000, 3000);
            // xUnit builds a new instance for each test, so these settings are reset before every
            // test and a test that changes one need not put it back.
            Set("DetectedPort", "");
            Set("RemoteHostEnabled", false);
            Set("AutoConnectOnDeviceSelect", true);
            Set("EditOnDeviceEnabled", false);
        }

        public void Dispose()
        {
            foreach (JalteZa f in forms)
            {
                // A form's App is read before the form is disposed and added to the list, so its
                // port is closed as well.
                apps.Add(AppOf(f));
                f.Dispose();
            }
            foreach (JalteZaApp a in apps) a.Device?.Port?.ClosePort();
            // Stopped before the assert so it does not fire again during teardown.
            watch.Dispose();
            Assert.False(asked, "a modal dialog was shown");
        }

        void Answer()
        {
            try
            {
                // The open forms are copied with ToArray before answering. BeginInvoke runs the
                // answer on each form's UI thread, where setting DialogResult to Yes closes the
                // modal dialog and marks the test as failed through asked.
                foreach (Form f in Application.OpenForms.OfType<Form>().Where(f => f.Modal).ToArray())
                    f.BeginInvoke((Action)(() => { asked = true; f.DialogResult = DialogResult.Yes; }));
            }
            catch (InvalidOperationException) { }
        }

        static void Set(string name, object value) { EvrerixStandIns.Settings[name] = value; }
        /// <summary>
        /// Reads a private instance field by name; a missing field ends in a
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
        static JalteZaApp AppOf(JalteZa form) { return Field<JalteZaApp>(form, "App"); }
        /// <summary>
        /// XPath against the App's current device file; it returns null when nothing matches.
        /// </summary>
        static XmlNode Value(JalteZaApp app, string xpath) { return app.Device.DeviceFile.SelectSingleNode(xpath); }

        /// <summary>The App reads header and device files from the Data copy with the local file server's URIs.</summary>
        JalteZaApp UseData(JalteZaApp app)
        {
            // ConfigPath must point at the Data copy before LoadHeader is called, since LoadHeader
            // reads the header from that path.
            typeof(JalteZaApp).GetProperty("ConfigPath").SetValue(app, si.Data);
            app.LoadHeader();
            apps.Add(app);
            return app;
        }

        JalteZaApp NewApp()
        {
            // No command-line arguments, and the program's own resource set.
            return UseData(new JalteZaApp(new string[0], new ResourceManager("Evrerix.Resources.JalteZaRes", typeof(JalteZaApp).Assembly)));
        }

        /// <summary>As the device menu does: the variant's device file from the header, then TryConnect, else SearchDevice.</summary>
        JalteZaApp Select(string variant, string port, byte slave)
        {
            // The port setting is written before the App is created and opens the device.
            Set("SelectedPort", port);
            JalteZaApp app = NewApp();
            app.OpenDevice(app.HeaderFile.GetById(variant), null, slave);
            return app;
        }

        JalteZa NewForm(params string[] args)
        {
            JalteZa form = new JalteZa(args);
            // Registered before Show, so Dispose also handles a form whose Show throws.
            forms.Add(form);
            form.Show();
            return form;
        }

        /// <summary>Slave address box, then device menu "Regler (Modbus)" > MB200.</summary>
        static void ChooseMb200(JalteZa form)
        {
            Set("SelectedPort", ModbusPort);
            // Slave addresses start at 1 in this box, so index Slave - 1 = 4 selects slave 5.
            Field<ToolStripComboBox>(form, "cbSlaveAdress").SelectedIndex = Slave - 1;
            // The second entry of the device drop-down is the Modbus controller group, and its
            // second item is MB200.
            ToolStripMenuItem device = (ToolStripMenuItem)Field<ToolStripDropDownButton>(form, "toolStripDropDownButtonSelectDevice").DropDownItems[1];
            device.DropDownItems[1].PerformClick();
        }

        [Fact]
        public void DeviceFileOpenSaveImport()
        {
            Set("AutoConnectOnDeviceSelect", false);
            JalteZaApp app = NewApp();
            app.OpenDevice(app.HeaderFile.GetById("MB200"), null, 7);
            Assert.Equal(7, app.Device.SlaveAdress);
            Value(app, "//data[@id='setpoint']/value").InnerText = "300";
            string saved = Path.Combine(Path.GetTempPath(), "mb200_saved.xml");
            // The edited value goes into the saved copy. ImportDeviceFile places that copy under
            // ConfigPath, where the next OpenDevice finds it by name.
            app.SaveDeviceFile(saved);

            app.ImportDeviceFile(saved);
            app.OpenDevice(Path.Combine(app.ConfigPath, "mb200_saved.xml"), 1);
            Assert.Equal("MB200", app.VariantNode.id);
            Assert.Equal(new Version(1, 0), app.DeviceFileVersion);
            Assert.Equal("300", Value(app, "//data[@id='setpoint']/value").InnerText);
            File.Delete(saved);
        }

        [Fact]
        public void DeviceMenuChoosesVariantAndSlaveAddress()
        {
            JalteZa form = NewForm();
            ChooseMb200(form);
            JalteZaApp app = AppOf(form);
            Assert.Equal("MB200", app.VariantNode.id);
            Assert.Equal(Slave, app.Device.SlaveAdress);
            Assert.Equal("MB200", app.Device.FirmwareId);
            // The status line names the port only after a connection, which auto connect (turned
            // on by the constructor) makes on selection.
            Assert.Equal("Gerät verbunden (" + ModbusPort + ")", Field<ToolStripStatusLabel>(form, "toolStripStatus").Text);
            TreeView tree = (TreeView)Field<TabPage>(form, "tabPageDeviceData").Controls[0];
            // The device data tree is built from the device file, and the first group of its first
            // node must list this entry.
            Assert.Contains("Zweiter Ausgang", tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void ConnectOverAd232AndModbusRtu()
        {
            JalteZaApp ad = Select("R232", Ad232Port, 1);
            Assert.Equal("R232", ad.Device.FirmwareId);
            Assert.Equal(new Version(1, 0), ad.Device.FirmwareVersion);
            Assert.True(ad.TryConnect());

            JalteZaApp mb = Select("MB200", ModbusPort, Slave);
            Assert.Equal("MB200", mb.Device.FirmwareId);
            Assert.Equal("MB", mb.Device.DeviceFile.ControllerNode.FirmwareId);
            Assert.True(mb.TryConnect());
            string error = null;
            mb.Error += (s, e) => error = e.Text;
            mb.SearchDevice(Slave + 1);
            Assert.Equal("Gerät getrennt", error);
        }

        [Fact]
        public void ReadAllAndWriteAll()
        {
            foreach (JalteZaApp app in new[] { Select("R232", Ad232Port, 1), Select("MB200", ModbusPort, Slave) })
            {
                // Any aborted transfer would set this flag, and it must stay false.
                bool aborted = false;
                app.Device.AbortTransmitData += (s, e) => aborted = true;
                string[] paths = { "//data[@id='setpoint']/value", "//data[@id='name']/value", "//table[@id='curve']/y[2]" };
                string[] written = paths.Select(p => Value(app, p).InnerText).ToArray();
                Assert.Equal(0, app.CheckFirmwareVersion());
                // The file's values go to the device and are zeroed in the file. TryUpload then
                // brings them back, so the device must return each one unchanged.
                app.TryDownload();
                foreach (string p in paths) Value(app, p).InnerText = "0";
                app.TryUpload();
                Assert.False(aborted);
                // Progress reaching the total shows that every item was transferred.
                Assert.Equal(app.Device.DataSizeTotal, app.Device.DataSizeProgress);
                Assert.Equal(written, paths.Select(p => Value(app, p).InnerText));

                // a signed byte and a date with time, written and read back
                foreach (var (id, type, value, read) in new[] { ("setpoint", "s08", "-12", "-12"), ("name", "datetime", "01.01.2013 06:27:20", "01.01.2013 06:27:") })
                {
                    // The node's type is changed in place to a signed byte and to a date with
                    // time. The datetime read back is compared only up to the minutes, so its
                    // seconds may differ.
                    XmlNode n = Value(app, $"//data[@id='{id}']");
                    n["type"].InnerText = type;
                    n["value"].InnerText = value;
                    Assert.True(app.Device.WriteNode(n));
                    n["value"].InnerText = "";
                    // ReadNode takes the node by ref and fills its value from the device.
                    Assert.True(app.Device.ReadNode(ref n));
                    Assert.StartsWith(read, n["value"].InnerText);
                }
            }
        }

        [Fact]
        public void ResetAndFactorySettings()
        {
            foreach (JalteZaApp app in new[] { Select("R232", Ad232Port, 1), Select("MB200", ModbusPort, Slave) })
            {
                app.TryDownload();
                app.Device.FunctionReset();
                Thread.Sleep(100);
                Assert.True(app.TryConnect());
                Assert.True(app.Device.SetFactorySettings());
                // After factory settings, the setpoint read back from the device is 0.
                app.TryUpload();
                Assert.Equal("0", Value(app, "//data[@id='setpoint']/value").InnerText);
            }
            Assert.Contains("reset", si.Ad232.Output);
            Assert.Contains("reset", si.Modbus.Output);
        }

        [Fact]
        public void ParametersImportAndExport()
        {
            JalteZaApp app = NewApp();
            app.OpenDevice(Path.Combine(app.ConfigPath, "admodbus.xml"), 1);
            string[] list = { "[Info]", "MB100", "0", "0", "0", "0", "[Tabelle]", "100=300", "101=2", "102=-50", "103=900", "110=500", "111=20",
                "112=1800", "113=950", "120=Kessel=1", "130=3.5", "210=1", "[Ende]" };
            string dat = Path.Combine(Path.GetTempPath(), "mb100.dat");
            // The import file is the list without its final [Ende], plus registers 200 and 202,
            // then [Ende]. The export below writes neither of these registers back.
            File.WriteAllLines(dat, list.Take(list.Length - 1).Concat(new[] { "200=251", "202=17", "[Ende]" }));

            // File > Import parameters, below its file dialog
            DeviceAdModbusFile import = new DeviceAdModbusFile(app, dat);
            Assert.NotEqual("", import.FunctionSearchId(app.VariantNode.fwid));
            import.Upload();
            // Every register in the file, including 200 and 202, found a node.
            Assert.Empty(import.UnhandledModbusRegisters);
            Assert.Equal("300", Value(app, "//data[@id='setpoint']/value").InnerText);
            // The file's 3.5 is stored with a decimal comma.
            Assert.Equal("3,5", Value(app, "//data[@id='gain']/value").InnerText);
            // Register 200 set the actual value to 251.
            Assert.Equal("251", Value(app, "//data[@id='actual']/value").InnerText);

            // File > Export parameters, below its file dialog
            using (StreamWriter sw = new StreamWriter(dat)) foreach (string l in list.Take(7)) sw.WriteLine(l);
            // The file now holds only the lines up to [Tabelle]. Download appends the table from
            // the nodes, and [Ende] is added afterwards, so the result must equal the list line
            // for line and in the same order.
            new DeviceAdModbusFile(app, dat).Download();
            using (StreamWriter sw = new StreamWriter(dat, true)) sw.WriteLine("[Ende]");
            Assert.Equal(list, File.ReadAllLines(dat));

            // a date with time from the parameter list
            XmlNode name = Value(app, "//data[@id='name']");
            name["type"].InnerText = "datetime";
            File.WriteAllLines(dat, new[] { "[Info]", "MB100", "[Tabelle]", "120=01.01.2013 06:27:20", "[Ende]" });
            // Register 120 is read from the parameter list into the datetime node, with its
            // seconds kept.
            Assert.True(new DeviceAdModbusFile(app, dat).ReadNode(ref name));
            Assert.Equal("01.01.2013 06:27:20", name["value"].InnerText);
            File.Delete(dat);
        }

        [Fact]
        public void PrintPreviewAndPrint()
        {
            // The form opens admodbus.xml from the Data copy through its file= argument.
            JalteZa form = NewForm("file=" + Path.Combine(si.Data, "admodbus.xml"));
            // InitPrintJob must report success and fill PrintData with one TextBox per printed
            // line, and PrintDocData with the document header lines.
            Assert.True((bool)typeof(JalteZa).GetMethod("InitPrintJob", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null));
            ArrayList printData = Field<ArrayList>(form, "PrintData");
            List<string> lines = printData.Cast<TextBox>().Select(t => t.Text).ToList();
            Assert.Contains("Sollwert: 21,5 °C", lines);
            Assert.Contains("Betriebsart: 1(Automatik)", lines);
            Assert.Contains("Alarmgrenzen: 0,0...100,0 °C", lines);
            Assert.Equal(new[] { "MB100/MB200", "Anlage 1" }, Field<ArrayList>(form, "PrintDocData").Cast<TextBox>().Select(t => t.Text));

            // the pages as preview and print draw them, on bitmaps: Mono's print controllers need an installed printer
            PrintDocument doc = Field<PrintDocument>(form, "printDocument");
            // OnPrintPage and OnBeginPrint are protected, so they are called by reflection with
            // hand-made event args instead of through a print controller.
            MethodInfo onPrintPage = typeof(PrintDocument).GetMethod("OnPrintPage", BindingFlags.NonPublic | BindingFlags.Instance);
            // print preview draws all pages first, then print from it draws them again
            MethodInfo onBeginPrint = typeof(PrintDocument).GetMethod("OnBeginPrint", BindingFlags.NonPublic | BindingFlags.Instance);
            PrintPageEventArgs e;
            // 827 × 1169 is A4 in hundredths of an inch. Margins of 80 on each side leave the 667
            // × 1009 area, since 827 - 160 = 667 and 1169 - 160 = 1009.
            onBeginPrint.Invoke(doc, new object[] { new PrintEventArgs() });
            using (Graphics g = Graphics.FromImage(new Bitmap(827, 1169)))
                do onPrintPage.Invoke(doc, new object[] { e = new PrintPageEventArgs(g, new Rectangle(80, 80, 667, 1009), new Rectangle(0, 0, 827, 1169), null) });
                while (e.HasMorePages);
            // BeginPrint is raised again, so the second pass must draw the same pages from the
            // start.
            onBeginPrint.Invoke(doc, new object[] { new PrintEventArgs() });
            List<Bitmap> pages = new List<Bitmap>();
            do
            {
                Bitmap page = new Bitmap(827, 1169);
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    e = new PrintPageEventArgs(g, new Rectangle(80, 80, 667, 1009), new Rectangle(0, 0, 827, 1169), null);
                    onPrintPage.Invoke(doc, new object[] { e });
                }
                pages.Add(page);
            } while (e.HasMorePages && pages.Count < 5);
            // The loop stops at five pages so that a document that never ends cannot hang. Exactly
            // two pages are expected, and drawing uses up the print data.
            Assert.Equal(2, pages.Count);
            Assert.Empty(printData);
            // Each page must have a dark pixel (red below 128) somewhere in x 60 to 459 on row 200
            // or row 300, which a blank white page lacks.
            Assert.All(pages, p => Assert.Contains(Enumerable.Range(0, 400), y => p.GetPixel(60 + y, 200).R < 128 || p.GetPixel(60 + y, 300).R < 128));
        }

        [Fact]
        public void OptionsAndLanguage()
        {
            // The options form is built and shown as the program does, and pressing its accept
            // button saves the settings.
            using (JalteZaOptions options = new JalteZaOptions(3))
            {
                options.Show();
                ((CheckBox)options.Controls.Find("EditOnDeviceEnabled", true).Single()).Checked = true;
                ((TextBox)options.Controls.Find("SelectedPort", true).Single()).Text = ModbusPort;
                // The language box is the only combo box on the fourth tab.
                ComboBox language = options.Controls.OfType<TabControl>().Single().TabPages[3].Controls.OfType<ComboBox>().Single();
                Assert.Equal(new[] { "Deutsch", "English" }, language.Items.Cast<string>());
                language.SelectedIndex = 1;
                ((Button)options.AcceptButton).PerformClick();
            }
            // Reload reads the saved values back, so the asserts check what the accept button
            // stored rather than values held in memory.
            EvrerixStandIns.Settings.Reload();
            Assert.True((bool)EvrerixStandIns.Settings["EditOnDeviceEnabled"]);
            Assert.Equal(ModbusPort, EvrerixStandIns.Settings["SelectedPort"]);
            Assert.Equal(1, EvrerixStandIns.Settings["SelectedLanguage"]);
            // The short names keep their defaults because the fixture set them before any save.
            Assert.Equal("de;en", EvrerixStandIns.Settings["LanguageShortNames"]);
            // The language goes back to the first one for the other tests.
            Set("SelectedLanguage", 0);
        }

        [Fact]
        public void FirmwareCheckDownloadAndUpdate()
        {
            JalteZaApp mb = Select("MB200", ModbusPort, Slave);
            Assert.True(mb.Device.Connect(mb.VariantNode.fwids));
            // The available version comes from the header served by the local listener.
            Assert.Equal("1.1", mb.Device.DeviceFile.ControllerNode.AvailableFirmwareVersion);
            // The file returned must match the served MB.hex character for character.
            string hex = mb.DownloadHexFile("");
            Assert.Equal(File.ReadAllText(Path.Combine(EvrerixStandIns.Web, "firmware", "MB.hex")), File.ReadAllText(hex));

            JalteZaApp ad = Select("R232", Ad232Port, 1);
            // a hex file with a gap between its records: the bytes stay at their addresses
            string gap = Path.Combine(Path.GetTempPath(), "mb_gap.hex");
            // Keeping the first line and the lines from index 16 on drops fifteen records, which
            // leaves a gap in the addresses.
            File.WriteAllLines(gap, File.ReadAllLines(hex).Where((l, i) => i == 0 || i >= 16));
            foreach (var (app, file, standIn, flash) in new[] { (mb, hex, si.Modbus, 512), (ad, Path.Combine(EvrerixStandIns.Web, "firmware", "R232.hex"), si.Ad232, 384), (mb, gap, si.Modbus, 512) })
            {
                string aborted = null;
                int pages = 0;
                app.Device.AbortTransmitData += (s, e) => aborted = e.Message;
                // The last page number reported must equal the flash size divided by the
                // controller's page size.
                app.Device.Progress += (s, e) => pages = e.Current;
                Assert.True(app.Device.Connect(app.VariantNode.fwids));
                app.Device.UpdateFirmware(file);
                Assert.Null(aborted);
                Assert.Equal(flash / app.Device.DeviceFile.ControllerNode.PageSize, pages);
                EvrerixStandIns.Wait(() => standIn.Output.Contains($"application, flash image {flash} bytes"));
                Assert.True(app.TryConnect());
            }
        }

        [Fact]
        public void HelpInfoFileDatasheetAndManual()
        {
            JalteZa form = NewForm();
            // The form's own App is switched to the Data copy and the local server.
            JalteZaApp app = UseData(AppOf(form));
            app.OpenDevice(Path.Combine(app.ConfigPath, "ad232.xml"), 1);
            // Remote access is turned on before the info menu is used, and the menu's list then
            // reports each data file's version against the served ones.
            Set("RemoteHostEnabled", true);
            Field<ToolStripMenuItem>(form, "tsHelpInfo").PerformClick();
            // The splash form opened by the menu item is the last of its type in OpenForms.
            JalteZaSplash splash = Application.OpenForms.OfType<JalteZaSplash>().Last();
            Assert.Equal(new[] { "header.xml, Version 1.0 aktuell", "ad232.xml, Version 1.0 unbestimmt", "admodbus.xml, Version 1.0 Update vorhanden" },
                splash.Controls.OfType<ListBox>().Single().Items.Cast<string>());
            splash.Close();

            Assert.True(File.Exists(app.GetHelpFileName()));
            // The datasheet and manual come from the local server and are checked by the text that
            // pdftotext extracts from them.
            Assert.Equal("R232 Datenblatt", PdfText(app.DownloadDatasheet()));
            Assert.Equal("R232 Handbuch", PdfText(app.DownloadManual()));
        }

        static string PdfText(string file)
        {
            // With "-" as its output, pdftotext writes to standard output. The output is read to
            // the end before waiting, so the process cannot block on a full pipe.
            Process p = Process.Start(new ProcessStartInfo("pdftotext", $"{file} -") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = p.StandardOutput.ReadToEnd().Trim();
            p.WaitForExit();
            return text;
        }

        [Fact]
        public void BrowseEditAndApplyToDevice()
        {
            Set("EditOnDeviceEnabled", true);
            JalteZa form = NewForm();
            ChooseMb200(form);
            JalteZaApp app = AppOf(form);
            TreeView tree = (TreeView)Field<TabPage>(form, "tabPageDeviceData").Controls[0];
            // Selecting the first group fills panelEdit with editors for that group's nodes.
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            Control.ControlCollection edit = Field<Panel>(form, "panelEdit").Controls;
            // The text uses a decimal comma, and the file stores 305 for 30,5.
            edit.OfType<AdTextBox>().First(t => t.Node.Attributes["id"].Value == "setpoint").Text = "30,5";
            edit.OfType<AdComboBox>().Single().SelectedIndex = 2;
            AdDataGridView curve = edit.OfType<AdDataGridView>().Single();
            // Column 1, row 1 is the curve's second y, which is y[2] in XPath; 96 entered there is
            // stored as 960.
            curve.CurrentCell = curve[1, 1];
            curve.BeginEdit(false);
            curve.EditingControl.Text = "96";
            curve.EndEdit();
            Assert.Equal("960", Value(app, "//table[@id='curve']/y[2]").InnerText);
            // The toolbar button writes the parameters to the device, and DownloadRecursive writes
            // the curve table as well.
            Field<ToolStripButton>(form, "tbSetParameters").PerformClick();
            app.Device.DownloadRecursive(curve.Node);

            // The file values are zeroed, so the upload below can only restore them from the
            // device.
            Value(app, "//data[@id='setpoint']/value").InnerText = "0";
            Value(app, "//list[@id='mode']/value").InnerText = "0";
            Value(app, "//table[@id='curve']/y[2]").InnerText = "0";
            app.Device.UploadRecursive(app.Device.DeviceFile.DataGroupNode);
            Assert.Equal("305", Value(app, "//data[@id='setpoint']/value").InnerText);
            Assert.Equal("2", Value(app, "//list[@id='mode']/value").InnerText);
            Assert.Equal("960", Value(app, "//table[@id='curve']/y[2]").InnerText);

            // a value that does not fit its type is not written; a date before 1970 is no timestamp
            Value(app, "//data[@id='setpoint']/value").InnerText = "30,5";
            Assert.False(app.Device.WriteNode(Value(app, "//data[@id='setpoint']")));
            XmlNode hours = Value(app, "//data[@id='hours']");
            hours["type"].InnerText = "timestamp";
            // Parse runs on a worker task, and the test checks only that it returns within five
            // seconds, not what it returns.
            Assert.True(System.Threading.Tasks.Task.Run(() => app.Device.DeviceFile.Parse(hours, "01.01.1969 00:00:00", 0)).Wait(5000));
        }

        [Fact]
        public void CyclicReadWithCsvLog()
        {
            JalteZa form = NewForm();
            ChooseMb200(form);
            JalteZaApp app = AppOf(form);
            // Setpoint and mode are written to the device and then zeroed in the file, so the
            // logged values can only come from the device.
            foreach (XmlNode n in app.Device.DeviceFile.SelectNodes("//data[@id='setpoint'] | //list[@id='mode']"))
            {
                app.Device.WriteNode(n);
                n["value"].InnerText = "0";
            }
            TreeView tree = (TreeView)Field<TabPage>(form, "tabPageDeviceData").Controls[0];
            // Checking these tree nodes selects which values the cyclic read fetches and logs.
            foreach (TreeNode n in tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Where(n => n.Name == "setpoint" || n.Name == "mode")) n.Checked = true;

            string csv = Path.Combine(Path.GetTempPath(), "evrerix_log.csv");
            // Any log left from an earlier run is removed, so the rows checked below come from
            // this run.
            File.Delete(csv);
            app.CsvLogFile = new AdLog(csv);
            Field<ToolStripButton>(form, "tsbCsvLogfileEnable").PerformClick();
            ToolStripButton cyclic = Field<ToolStripButton>(form, "tbDynamicValues");
            cyclic.PerformClick();
            DataGridView log = Field<DataGridView>(form, "dgvLoggen");
            // Pumps messages for at most 300 × 20 ms, about six seconds, until the log grid has
            // two rows.
            for (int i = 0; i < 300 && log.Rows.Count < 2; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // A second click stops the cyclic reading.
            cyclic.PerformClick();
            Assert.Equal(new[] { "Zeit", "Sollwert", "Betriebsart" }, log.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            string[] rows = File.ReadAllLines(csv);
            Assert.True(rows.Length >= 2);
            // Every CSV line ends with the device's setpoint and mode rather than the zeroed file
            // values, after the time column.
            Assert.All(rows, r => Assert.EndsWith(";21,5;1(Automatik)", r));
            File.Delete(csv);
        }
    }
}
