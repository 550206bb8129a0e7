/*
 * Main window of the tool. Group buttons and context menus in the side column open singleton forms
 * in the workspace panel, and a dashboard form fills the top panel. At construction it checks the
 * network, internet access and pending program updates, then wires the DeviceManager events and
 * requests the start state. DeviceManager_StateChanged is the one place that enables or disables
 * buttons and menu items by manager state, so user actions go through DeviceManager and come back
 * as state changes. Open, connect and close first offer to export unsaved changes of the current
 * device file, and read and write consult bit flags in the settings for confirmation and success
 * messages.
 */
using TordeTix;
using garnolia.Utils;
using garnolia.Net;
using TordeTix.IO;
using TordeTix.Utils;
using garnolia;
using garnolia.Events;
using garnolia.Interfaces;
using TordeTix.Xml;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TordeTix.Forms
{
    public partial class Main : Form
    {
        /// <summary>
        /// Save dialog set up at construction with the XML file filter.
        /// </summary>
        readonly SaveFileDialog dlgSave;
        readonly XmlAppSettings Settings;
        /// <summary>
        /// Singleton forms taken from their Instance properties before InitializeComponent runs.
        /// </summary>
        readonly ParameterDataTreeViewForm parameterForm;
        readonly SignalForm signalForm;
        readonly FunctionDataTreeViewForm functionForm;
        readonly DocDataTreeViewForm docForm;
        readonly DeviceDataTabForm deviceDataTabForm;
        readonly DashboardForm dashboardForm;
        readonly DeviceTreeViewForm deviceSelectForm;
        readonly DeviceSearchForm deviceSearchForm;
        readonly FirmwareForm firmwareForm;
        /// <summary>
        /// Shared device manager singleton. Its events go to the log and to message boxes, and its
        /// state transitions drive which buttons and menu items are enabled.
        /// </summary>
        readonly DeviceManager DeviceManager;

        public Main()
        {
            dlgSave = new SaveFileDialog
            {
                Filter = AppStrings.FilterXmlFiles,
            };
            Settings = XmlAppSettings.Instance;
            parameterForm = ParameterDataTreeViewForm.Instance;
            signalForm = SignalForm.Instance;
            functionForm = FunctionDataTreeViewForm.Instance;
            docForm = DocDataTreeViewForm.Instance;
            deviceDataTabForm = DeviceDataTabForm.Instance;
            dashboardForm = DashboardForm.Instance;
            deviceSelectForm = DeviceTreeViewForm.Instance;
            deviceSearchForm = DeviceSearchForm.Instance;
            firmwareForm = FirmwareForm.Instance;

            DeviceManager = DeviceManager.Instance;
            // InitializeComponent must run before SetupForm, because SetupForm writes texts, the
            // icon and the logo into the designer controls.
            InitializeComponent();
            AutoScaleMode = AutoScaleMode.Dpi;
            // Runs inside the constructor, so network checks and any update dialogs block until
            // answered, before the window is shown and before the start transition is requested.
            CheckInternetAndUpdateStatus();
            Log.Information($"Diagnose:\n{DeviceManager.Diagnose()}");
            SetupForm();
        }

        /// <summary>
        /// Checks in three stages: a local network first, then internet reachability tested against
        /// the OEM update script URI, then pending update files in ProgramData.
        /// NetUtils.InternetAvailable, read here after CheckInternetAvailable, is read again by
        /// DeviceManager_StateChanged to enable the versions menu item.
        /// </summary>
        private static void CheckInternetAndUpdateStatus()
        {
            string info = "";
            try
            {
                if (NetUtils.Instance.IsNetworkAvailable())
                {
                    string uriScript = XmlHeaderFile.Instance.Oem.UpdateUriScript;
                    NetUtils.Instance.CheckInternetAvailable(uriScript);
                    string updatePath = PathSettings.ProgramDataPath;

                    if (NetUtils.Instance.InternetAvailable)
                    {
                        Updater.Instance.CreateUpdateInfos(uriScript, updatePath);
                        if (Updater.Instance.UpdateFilesAvailable())
                        {
                            // The report lists the updates with CRLF line breaks. Answering yes
                            // downloads them, and the update infos are then built again so they
                            // describe the state after the download.
                            info = DeviceManager.Instance.GetUpdateReport("\r\n");
                            if (MessageUtils.Info(AppStrings.TemplateUpdatesAvailable, info, true))
                            {
                                Updater.Instance.DownloadUpdates(uriScript, updatePath);
                                Updater.Instance.CreateUpdateInfos(uriScript, updatePath);
                            }
                        }
                    }
                    else
                    {
                        MessageUtils.Warning(AppStrings.InternetNotAvailable);
                        Log.Warning(AppStrings.MissingInternetConnection);
                    }
                }
                else
                {
                    MessageUtils.Warning(AppStrings.NoNetworkAvailable);
                    Log.Warning(AppStrings.NoNetworkAvailable);
                }
            }
            catch (Exception ex)
            {
                // Any exception from network or update handling is logged, unpacked into one
                // message and shown. The constructor then carries on with SetupForm, so startup
                // never stops here.
                Log.Error(ex, nameof(CheckInternetAndUpdateStatus) + "()");
                MessageUtils.Error(ExceptionUtils.UnpackExceptions(ex, ""));
            }
        }

        /// <summary>
        /// Appends one line to the start label, which serves as a plain text console. OpenForm
        /// clears panWorkspace and so removes this label, which means console text is only visible
        /// until the first form is opened in the workspace.
        /// </summary>
        private void WriteConsole(string text)
        {
            labelStartText.Text += $@"{text}" + "\n";
        }

        /// <summary>
        /// Removes the designer's placeholder text before the status report is written.
        /// </summary>
        private void ClearConsole()
        {
            labelStartText.Text = "";
        }

        private void SetupForm()
        {
            // Replaces the captions set in the designer before anything is shown.
            Localize();
            this.FormClosing += Main_FormClosing;
            Icon = XmlHeaderFile.Instance.Oem.Icon;
            picLogo.BackgroundImage = XmlHeaderFile.Instance.Oem.Logo;

            // No caller is passed, so the dashboard gets an empty title.
            OpenForm(DashboardForm.Instance, panDashboard);

            Text = PathSettings.ExeNameWithoutExtension + " " + Updater.Instance.GetAssemblyVersion();
            // The handlers are attached before the start transition is requested at the end. Any
            // StateChanged raised by that transition therefore reaches DeviceManager_StateChanged
            // and sets the initial enable state of every button.
            DeviceManager.StateChanged += DeviceManager_StateChanged;
            DeviceManager.DeviceDriverFound += (s, e) => { Log.Information($"Gerät gefunden '{e.DeviceDriver}'"); };
            DeviceManager.Info += (s, e) => { Log.Information($"{e.Message}"); };
            // Warnings and errors are both logged and shown in a message box. Info messages and
            // found drivers go only to the log.
            DeviceManager.Warning += (s, e) => { Log.Warning($"{e.Message}"); MessageUtils.Warning(e.Message); };
            DeviceManager.Error += (s, e) => { Log.Error($"{e.Message}"); MessageUtils.Error(e.Message); };
            ClearConsole();
            DeviceManager.ExecuteTransition(DeviceManager.DeviceManagerStateStart);
            WriteConsole(GetStatusReport());
        }

        /// <summary>
        /// Joins five entries with \n: a heading, a blank line, the diagnose text, a blank line and
        /// the prompt to select a device or open a file. Five entries give four separators, so the
        /// text ends without a newline, and WriteConsole adds that newline.
        /// </summary>
        private string GetStatusReport()
        {
            List<string> list = new List<string>();
            list.Add("Programmstatus");
            list.Add("");
            list.Add(DeviceManager.Diagnose());
            list.Add("");
            list.Add(AppStrings.SelectDeviceOrOpenFile);

            return string.Join("\n", list);
        }

        /// <summary>
        /// Offers to export the device file only when one exists and has unsaved changes. The close
        /// itself is never cancelled here, whatever the user answers to the prompt or the dialog.
        /// </summary>
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DeviceManager.DeviceFile != null) // Programm läuft ohne File
            {
                if (DeviceManager.DeviceFile.Changed)
                {
                    if (MessageUtils.Warning(AppStrings.SaveChangedData, true))
                    {
                        // Uses its own dialog prefilled with the current file name, so no XML
                        // filter is set here, unlike SaveFileAs.
                        SaveFileDialog dlg = new SaveFileDialog
                        {
                            FileName = DeviceManager.DeviceFile.FileName
                        };
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            DeviceManager.DeviceFile.Export(dlg.FileName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each manager state to an enable pattern. Start allows only the file menu, device
        /// selection and connecting. File adds save, PDF, the data view and firmware. Searching
        /// disables everything and shows the wait cursor. Connected enables all of them. Transmit
        /// leaves only the data view usable. Any other state resets the cursor and keeps the
        /// previous enable state.
        /// </summary>
        private void DeviceManager_StateChanged(object sender, TransitionEventArgs e)
        {
            switch (e.Transition.To)
            {
                case DevManStateStart _:
                    Cursor = Cursors.Default; 
                    groupButtonDatei.Enabled = true; 
                    tsmiDateiSpeichern.Enabled = false; 
                    tsmiPDFSpeichern.Enabled = false; 
                    groupButtonGerätWählen.Enabled = true; 
                    groupButtonVerbinden.Enabled = true; 
                    groupButtonReadDevice.Enabled = false; 
                    groupButtonWriteDevice.Enabled = false; 
                    groupButtonDeviceData.Enabled = false; 
                    tsmiFirmware.Enabled = false; 
                    tsmiGerätefunktionen.Enabled = false; 
                    // The versions item is set only in this case, from the internet check made at
                    // startup. The other states leave it as it was.
                    tsmiVersionen.Enabled = NetUtils.Instance.InternetAvailable; 
                    break;
                case DevManStateFile _:
                    Cursor = Cursors.Default; 
                    groupButtonDatei.Enabled = true; 
                    tsmiDateiSpeichern.Enabled = true; 
                    tsmiPDFSpeichern.Enabled = true; 
                    groupButtonGerätWählen.Enabled = true; 
                    groupButtonVerbinden.Enabled = true; 
                    groupButtonReadDevice.Enabled = false; 
                    groupButtonWriteDevice.Enabled = false; 
                    groupButtonDeviceData.Enabled = true; 
                    tsmiFirmware.Enabled = true; 
                    tsmiGerätefunktionen.Enabled = false; 
                    break;
                case DevManStateSearching _:
                    Cursor = Cursors.WaitCursor; 
                    groupButtonDatei.Enabled = false; 
                    tsmiDateiSpeichern.Enabled = false; 
                    tsmiPDFSpeichern.Enabled = false; 
                    groupButtonGerätWählen.Enabled = false; 
                    groupButtonVerbinden.Enabled = false; 
                    groupButtonReadDevice.Enabled = false; 
                    groupButtonWriteDevice.Enabled = false; 
                    groupButtonDeviceData.Enabled = false; 
                    tsmiFirmware.Enabled = false; 
                    tsmiGerätefunktionen.Enabled = false; 
                    break;
                case DevManStateConnected _:
                    Cursor = Cursors.Default; 
                    groupButtonDatei.Enabled = true; 
                    tsmiDateiSpeichern.Enabled = true; 
                    tsmiPDFSpeichern.Enabled = true; 
                    groupButtonGerätWählen.Enabled = true; 
                    groupButtonVerbinden.Enabled = true; 
                    groupButtonReadDevice.Enabled = true; 
                    groupButtonWriteDevice.Enabled = true; 
                    groupButtonDeviceData.Enabled = true; 
                    tsmiFirmware.Enabled = true; 
                    tsmiGerätefunktionen.Enabled = true; 
                    break;
                case DevManStateTransmit _:
                    Cursor = Cursors.Default; 
                    groupButtonDatei.Enabled = false; 
                    tsmiDateiSpeichern.Enabled = false; 
                    tsmiPDFSpeichern.Enabled = false; 
                    groupButtonGerätWählen.Enabled = false; 
                    groupButtonVerbinden.Enabled = false; 
                    groupButtonReadDevice.Enabled = false; 
                    groupButtonWriteDevice.Enabled = false; 
                    groupButtonDeviceData.Enabled = true; 
                    tsmiFirmware.Enabled = false; 
                    tsmiGerätefunktionen.Enabled = false; 
                    break;

                default:
                    Cursor = Cursors.Default;
                    break;
            }
        }

        /// <summary>
        /// Shows one form at a time in a panel: the panel is cleared, then the form is docked to
        /// fill it and titled from the caller. A TreeViewForm whose tree has no items is not shown
        /// at all, and the panel keeps its current content.
        /// </summary>
        private void OpenForm(BaseForm form, Panel panel, object caller = null)
        {
            if (form is TreeViewForm treeViewForm)
            {
                if (!treeViewForm.Tree.HasItems)
                {
                    return;
                }
            }

            panel.Controls.Clear();
            form.Dock = DockStyle.Fill;
            form.Title = GetPath(caller);
            panel.Controls.Add(form);
            form.Activate();
            form.Show();
        }

        /// <summary>
        /// Builds a title from the control that started the action. A button yields its text. A
        /// context menu item yields the text of the control the menu was opened from, then " / ",
        /// then its own text, e.g. "Extras / Firmware". Anything else, including null from a failed
        /// cast, yields an empty title.
        /// </summary>
        private string GetPath(object caller)
        {
            string path = "";
            if (caller is Button button)
            {
                path = button.Text;
            }
            else if (caller is ToolStripMenuItem menuItem)
            {
                ContextMenuStrip ctxMenu = menuItem?.Owner as ContextMenuStrip;
                // When the menu has no source control, the null text concatenates as empty, which
                // gives " / Firmware".
                path = ctxMenu?.SourceControl?.Text + " / " + menuItem?.Text;
            }
            return path;
        }

        private void picLogo_Click(object sender, EventArgs e)
        {
            // The null-conditional chain passes null when no OEM data or homepage URI is present.
            // The status from TryOpenFile is discarded.
            FileUtils.TryOpenFile(XmlHeaderFile.Instance.Oem?.HomepageUri?.ToString(), out _);
        }

        private void tmiFileOpen_Click(object sender, EventArgs e)
        {
            // Declining the save prompt, or cancelling the save dialog, still leads on to the open
            // dialog.
            if (DeviceManager.DeviceFile != null) // null kommt beim Programmstart vor
            {
                if (DeviceManager.DeviceFile.Changed)
                {
                    if (MessageUtils.Warning(AppStrings.SaveChangedData, true))
                    {
                        SaveFileAs();
                    }
                }
            }

            OpenFileDialog dlg = new OpenFileDialog
            {
                Filter = AppStrings.FilterXmlFiles,
            };

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The chosen file is handed to DeviceManager, and a failure to load it is
                    // shown and logged.
                    DeviceManager.OpenFileFromFilesystem(dlg.FileName);
                }
                catch (Exception ex)
                {
                    MessageUtils.Error(ex);
                    Log.Error(ex, "tmiFileOpen_Click");
                }
            }
        }

        private void tmiFileSave_Click(object sender, EventArgs e)
        {
            SaveFileAs();
        }

        private void SaveFileAs()
        {
            // Suggests the current file name. A null path means nothing is exported, and without a
            // device file the export is skipped.
            string path = MessageUtils.SaveFileAs(AppStrings.FilterXmlFiles, DeviceManager.DeviceFile?.FileName);
            if (path != null)
            {
                DeviceManager.DeviceFile?.Export(path);
            }
        }

        /// <summary>
        /// Flattens a tree into PDF categories in pre-order. Every enabled group that is in the
        /// variants opens its own category, and enabled leaves go into the category passed down
        /// from the nearest such group. Because category is a by-value parameter, a nested group
        /// does not change its parent's current category. For example, group A with children x,
        /// group B holding y, and z yields A:[x, z] followed by B:[y].
        /// </summary>
        private void GetSpecCategoriesRecursiv(IGroupNode tree, List<SpecCategory> categories, SpecCategory category)
        {
            if (tree == null)
            {
                return;
            }

            if (tree.Enable && tree.IsInVariants())
            {
                category = new SpecCategory
                {
                    CategoryName = tree.Label,
                    Items = new List<SpecItem>()
                };
                categories.Add(category);
            }

            // An exception while walking the children is logged as a warning. Categories already
            // added stay in the list, and the remaining children of this group are skipped.
            try
            {
                if (tree.Childs != null)
                {
                    foreach (IBaseParNode branch in tree.Childs)
                    {
                        // Disabled nodes and nodes outside the active variants are skipped
                        // together with their whole subtree.
                        if (branch.Enable && branch.IsInVariants())
                        {
                            if (branch is IGroupNode nextNode)
                            {
                                GetSpecCategoriesRecursiv(nextNode, categories, category);
                            }
                            else // is IBaseParNode
                            {
                                SpecItem item = new SpecItem
                                {
                                    Name = branch.Label,
                                    Value = branch.GetDoc(),
                                };
                                if (item != null)
                                {
                                    category.Items.Add(item);

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warning(ex, $"{nameof(GetSpecCategoriesRecursiv)}()");
            }
        }

        /// <summary>
        /// Builds a temporary PDF path from the device file and deletes any earlier file there.
        /// Only when the delete succeeds does it collect categories, from the parameter tree and
        /// then the doc tree, so parameter categories come first. The PDF is titled with the device
        /// file label and opened with FileUtils.TryOpenFile. If the delete fails, no PDF is
        /// produced and no message is shown.
        /// </summary>
        private void tmiPrintPdf_Click(object sender, EventArgs e)
        {
            try
            {
                string nextStatus = "";
                string path = FileUtils.CreateTempFileName(DeviceManager.DeviceFile);
                if (FileUtils.TryDeleteFile(path, out nextStatus))
                {
                    List<SpecCategory> categories = new List<SpecCategory>();
                    GetSpecCategoriesRecursiv(DeviceManager.DeviceFile?.ParameterTree, categories, null);
                    GetSpecCategoriesRecursiv(DeviceManager.DeviceFile?.DocTree, categories, null);
                    TordeTix.IO.QuestPdfFile.CreatePdf(DeviceManager.DeviceFile?.Label, path, categories);
                    FileUtils.TryOpenFile(path, out _);
                }
            }
            catch (Exception ex)
            {
                MessageUtils.Error(ex);
            }
        }

        private void tmiExit_Click(object sender, EventArgs e)
        {
            // Application.Exit raises FormClosing, so the unsaved-changes prompt in
            // Main_FormClosing still runs.
            Application.Exit();
        }

        private void tbDeviceSelect_Click(object sender, EventArgs e)
        {
            OpenForm(DeviceTreeViewForm.Instance, panWorkspace, sender as Button);
        }

        private void tbDeviceConnect_Click(object sender, EventArgs e)
        {
            // Shows the search form first, then offers to export unsaved changes, then starts the
            // search. Search errors are unpacked, logged and shown, and the search form stays in
            // the workspace.
            OpenForm(DeviceSearchForm.Instance, panWorkspace, sender as Button);
            if (DeviceManager.DeviceFile != null) // null kommt beim Programmstart vor
            {
                if (DeviceManager.DeviceFile.Changed)
                {
                    if (MessageUtils.Warning(AppStrings.SaveChangedData, true))
                    {
                        SaveFileAs();
                    }
                }
            }

            try
            {
                DeviceManager.Search();
            }
            catch (Exception ex)
            {
                string message = ExceptionUtils.UnpackExceptions(ex, "");
                Log.Error(message);
                MessageUtils.Error(message);
            }
        }

        private void tbDeviceRead_Click(object sender, EventArgs e)
        {
            ReadDevice();
        }

        private void tbDeviceWrite_Click(object sender, EventArgs e)
        {
            // Bit 2 of ConfirmationMessage asks before the device is overwritten, and bit 2 of
            // InfoMessage reports success. For example, ConfirmationMessage = 3 asks before both
            // reading and writing, while 1 asks only before reading.
            if ((Settings.ConfirmationMessage & 2) == 2)
            {
                if (!MessageUtils.Warning(AppStrings.OverwriteDeviceData, true))
                {
                    return;
                }
            }

            try
            {
                DeviceManager.StartTransmit(TransmitRequest.Write, "");
                if ((Settings.InfoMessage & 2) == 2) 
                {
                    MessageUtils.Info(AppStrings.DeviceWriteSuccessfully);
                }
            }
            catch (Exception ex)
            {
                string msg = ExceptionUtils.UnpackExceptions(ex, "");
                msg = AppStrings.DeviceWriteCanceled + "\n\nDetails:\n" + msg + "\n\nErneut versuchen ?";
                Log.Error(msg);
                // Answering yes retries by calling this handler again, which asks for confirmation
                // again when bit 2 is set. When the retry is declined, the device is disconnected.
                if (MessageUtils.Error(msg, true))
                {
                    tbDeviceWrite_Click(null, null);
                }
                else
                {
                    DeviceManager.Disconnect();
                }
            }
        }

        private void tmiDeviceFunctions_Click(object sender, EventArgs e)
        {
            OpenForm(DeviceFunctionForm.Instance, panWorkspace, sender as ToolStripMenuItem);
        }

        private void tmiFirmware_Click(object sender, EventArgs e)
        {
            // Clears messages from the previous use before the firmware form is shown.
            FirmwareForm.Instance.ClearMessage();
            OpenForm(FirmwareForm.Instance, panWorkspace, sender as ToolStripMenuItem);
        }

        private void tmiOptions_Click(object sender, EventArgs e)
        {
            OpenForm(OptionsTreeViewForm.Instance, panWorkspace, sender as ToolStripMenuItem);
        }

        private void tmiAbout_Click(object sender, EventArgs e)
        {
            // The about text combines the OEM text and address, the ProgramData, documents and
            // download paths, and the contents of version.txt from ProgramData. The subtitle
            // carries the assembly version.
            string path = Path.Combine(PathSettings.ProgramDataPath, "version.txt");
            string content = File.ReadAllText(path);
            string version = Updater.Instance.GetAssemblyVersion();
            TextForm.Instance.Subtitle = PathSettings.ExeNameWithoutExtension + " Version " + version;
            TextForm.Instance.Content = $"{XmlHeaderFile.Instance.Oem.Text}\r\n\r\nProgramData: '{PathSettings.ProgramDataPath}'\r\nDokumente: '{PathSettings.DocumentsPath}'\r\nDownloads: '{PathSettings.DownloadPath}'\r\n\r\n{XmlHeaderFile.Instance.Oem.Address}\r\n\r\n{content}\r\n";
            OpenForm(TextForm.Instance, panWorkspace, sender as ToolStripMenuItem);
        }

        private void tmiProgram_Click(object sender, EventArgs e)
        {
            try
            {
                string status;
                // Opens the help file from ProgramData. The status text is discarded, and
                // exceptions are shown and logged.
                FileUtils.TryOpenFile(Path.Combine(PathSettings.ProgramDataPath, PathSettings.HelpFilename), out status);
            }
            catch (Exception ex)
            {
                MessageUtils.Error(ex);
                Log.Error(ex, "tmiProgram_Click");
            }
        }

        private void tmiVersions_Click(object sender, EventArgs e)
        {
            // The sender is passed untyped, and GetPath resolves it as a menu item for the title.
            OpenForm(HelpVersionsForm.Instance, panWorkspace, sender);
        }

        private void tmiLogfile_Click(object sender, EventArgs e)
        {
            TextForm.Instance.Subtitle = Path.GetFileName(PathSettings.LogFilename);
            TextForm.Instance.Subtitle = PathSettings.LogFilename;

            // Log.CloseAndFlush writes pending entries and disposes the static Serilog logger
            // before the file is read. After that, Log is a silent logger until
            // Program.CreateLogger sets up a new one, so nothing logged between these two calls
            // reaches the file.
            Log.CloseAndFlush();
            // read complete file
            TextForm.Instance.Content = File.ReadAllText(PathSettings.LogFilename);
            // The text box is hidden while the three highlight passes run and shown again
            // afterwards. Each level tag gets its own colour.
            TextForm.Instance.ContentTextBox.Visible = false;
            TextForm.Instance.HighlightPhrase("[ERR]", Color.Red);
            TextForm.Instance.HighlightPhrase("[WRN]", Color.Orange);
            TextForm.Instance.HighlightPhrase("[INF]", Color.Green);
            TextForm.Instance.ContentTextBox.Visible = true;

            Program.CreateLogger();

            OpenForm(TextForm.Instance, panWorkspace, sender);
        }

        private void tdbDeviceData_Click(object sender, EventArgs e)
        {
            OpenForm(DeviceDataTabForm.Instance, panWorkspace, sender as Button);
        }

        private void tmiVarioView_Click(object sender, EventArgs e)
        {
            OpenForm(VarioViewForm.Instance, panWorkspace, sender as ToolStripMenuItem);
        }

        private void tsmiDiagnose_Click(object sender, EventArgs e)
        {
            // Shows the same diagnose text that was logged at startup, computed again at the time
            // of the click.
            MessageUtils.Info("Diagnose\n\n" + DeviceManager.Diagnose());
        }

        /// <summary>
        /// Follows the same pattern as writing, using bit 1 of ConfirmationMessage and InfoMessage.
        /// A failure is logged as a warning, and answering yes to the retry question calls
        /// ReadDevice again, confirmation prompt included. Unlike writing, a failed read does not
        /// disconnect.
        /// </summary>
        private void ReadDevice()
        {
            if ((Settings.ConfirmationMessage & 1) == 1)
            {
                if (!MessageUtils.Warning(AppStrings.OverwriteApplicationData, true))
                {
                    return;
                }
            }
            try
            {
                DeviceManager.StartTransmit(TransmitRequest.Read, "");
                if ((Settings.InfoMessage & 1) == 1) 
                {
                    MessageUtils.Info(AppStrings.DeviceReadSuccessfully);
                }
            }
            catch (Exception ex)
            {
                string msg = ExceptionUtils.UnpackExceptions(ex, "");
                Log.Warning(msg);
                msg = AppStrings.DeviceReadIncomplete + "\n\n" + msg + "\n\nWiederholen?";
                if (MessageUtils.Error(msg, true))
                {
                    ReadDevice();
                }
            }
        }

        /// <summary>
        /// Replaces the captions set in the designer with AppStrings texts. Menu items not listed
        /// here, such as Diagnose and VarioView, keep their designer text.
        /// </summary>
        private void Localize()
        {
            groupButtonDatei.Text = AppStrings.File;
            groupButtonGerätWählen.Text = AppStrings.SelectDevice;
            groupButtonVerbinden.Text = AppStrings.Connect;
            groupButtonReadDevice.Text = AppStrings.ReadDevice;
            groupButtonWriteDevice.Text = AppStrings.WriteDevice;
            groupButtonDeviceData.Text = AppStrings.DeviceData;
            groupButtonExtras.Text = AppStrings.Extras;
            groupButtonHelp.Text = AppStrings.Help;

            tsmiDateiÖffnen.Text = AppStrings.Open;
            tsmiDateiSpeichern.Text = AppStrings.Save;
            tsmiPDFSpeichern.Text = AppStrings.PrintAsPdf; // hier Print und Pdf
            tsmiProgrammBeenden.Text = AppStrings.Exit;

            tsmiGerätefunktionen.Text = AppStrings.DeviceFunctions;
            tsmiFirmware.Text = AppStrings.Firmware;
            tsmiOptionen.Text = AppStrings.Options;

            tsmiAbout.Text = AppStrings.About;
            tsmiProgramHelp.Text = AppStrings.Program;
            tsmiVersionen.Text = AppStrings.Versions;
            tsmiLogfile.Text = AppStrings.LogFile;
        }
    }
}
