/*
 * Main window for editing device parameters from an XML device file and exchanging them with a
 * connected device. Choosing a variant opens the file, its data groups become a checkbox tree, and
 * selecting a node lays out label, input and unit rows in the edit panel. UpdateGui is the switch
 * that decides which commands are enabled in each JalteZaStates state, driven by menus and by
 * device events. Committed edits go into the XML nodes and, with EditOnDeviceEnabled, to the
 * device. A timer re-reads the shown values and logs the checked ones, and printing drains line
 * queues built from the same tree.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.IO.Ports;
using System.Resources;
using System.Diagnostics;
using System.Globalization;
using System.Text;


using Evrerix.Properties;
using Evrerix.Classes;
using Settings = Evrerix.Properties.JalteZa;
#endregion

namespace Evrerix.Forms
{
    public class JalteZa : System.Windows.Forms.Form
    {
        #region private final constant parameter
        /// <summary>
        /// Fonts shared by the edit area, the description label and the printout. HeaderFont draws
        /// the page header line in EvrerixStudio_PrintPage, and LabelFont serves both the name
        /// labels and the unit labels of edit rows.
        /// </summary>
        private readonly Font HeaderFont = new Font("Verdana", 9, FontStyle.Italic | FontStyle.Bold);
        private readonly Font StandardFont = new Font("Verdana", 8, FontStyle.Regular);
        private readonly Font StandardFontBold = new Font("Verdana", 8, FontStyle.Bold);
        private readonly Font LabelFont = new Font("Verdana", 8, FontStyle.Italic | FontStyle.Bold);
        private readonly Font TextFont = new Font("Verdana", 8, FontStyle.Regular);
        /// <summary>
        /// PrintHeaderFont marks group titles and the caption of the cut-out field in the printout;
        /// PrintTextFont marks value lines.
        /// </summary>
        private readonly Font PrintHeaderFont = new Font("Verdana", 10, FontStyle.Bold);
        private readonly Font PrintTextFont = new Font("Verdana", 8, FontStyle.Regular);
        private readonly Font SignalFont = new Font("Courier New", 9, FontStyle.Bold);

        #endregion

        #region forms controls
        private System.ComponentModel.IContainer components;

        private ToolStrip toolStripDatenLoggen;
        private ToolStripMenuItem tsExtrasFirmwareFileUpdate;
        private ToolStripMenuItem tsExtrasFirmwareInternetUpdate;
        private ToolStripMenuItem tsExtrasFirmwareCheckInternetUpdate;
        private ToolStripMenuItem tsExtrasFirmware;
        private ToolStripSeparator toolStripSeparator13;
        /// <summary>
        /// Holds slave addresses 1 to 247, filled in the constructor. Its SelectedIndexChanged is
        /// routed to MenuEventHandler, which passes the new address to the loaded device.
        /// </summary>
        private ToolStripComboBox cbSlaveAdress;
        private ToolStripButton tbHandbuch;
        private ToolStripMenuItem tsFileExportParameter;
        private ToolStripMenuItem tsFileImportParameter;
        private ToolStripMenuItem tsDeviceFactorySettings;
        private ToolStripMenuItem tsDeviceReset;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem tsDeviceDownload;
        private ToolStripMenuItem tsDeviceUpload;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem tsDeviceConnect;
        private ToolStripMenuItem tsDevice;
        private ToolStripMenuItem tsHelpShow;
        private TabPage tabPageDeviceInfo;
        private TabPage tabPageDeviceData;
        private TabControl tabControlDevice;
        private ToolStripButton tbWerkswerte;
        private ToolStripButton tbReset;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem tsFileImportDeviceFile;
        private PropertyGrid propertyGridInfo;
        private TabPage tabPageLoggen;
        private DataGridView dgvLoggen;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem tsFileExportEvents;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripButton tbConnect;
        private ToolStripButton tbDynamicValues;
        private ToolStripTextBox toolStripTextBoxInterval;
        private ToolStripSeparator toolStripSeparator8;
        private SplitContainer splitContainer2;
        private ToolStripButton tbUpload;
        private ToolStripButton tbDownload;
        private ToolStripMenuItem tsHelpInfo;
        private ToolStripMenuItem hilfeToolStripMenuItem;
        private ToolStripMenuItem tsExtrasOptions;
        private ToolStripMenuItem tsExtras;
        private ToolStripButton tbDiscardParameters;
        private ToolStripButton tbSetParameters;
        private ToolStrip toolStrip2;
        private ListBox listBoxEvents;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem tsFileExit;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem tsFilePrint;
        private ToolStripMenuItem tsFilePrintPreview;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem tsFileSave;
        private ToolStripMenuItem tsFileOpen;
        private ToolStripMenuItem dateiToolStripMenuItem;
        private ToolStripButton tbFileOpen;
        private ToolStripButton tbFileSave;
        private ToolStripDropDownButton toolStripDropDownButtonSelectDevice;
        private Label labelName;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem druckenToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem3;
        private TabPage tabPageEdit;
        private TabPage tabPageLog;
        private Label labelDescription;
        private TabControl tabDetailBereich;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem speichernToolStripMenuItem;
        private ToolStripMenuItem öffnenToolStripMenuItem;
        private ToolStripMenuItem neuToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStrip toolStrip1;
        private MenuStrip menuStrip1;
        private ToolTip toolTip1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripStatusLabel toolStripStatusLabelConnectionState;
        private ToolStripProgressBar toolStripProgressBar;
        private ToolStripStatusLabel toolStripStatus;
        private SplitContainer splitContainer1;

        private ToolStripSeparator toolStripSeparator7;

        private ToolStripButton tbPdf;

        #endregion

        #region forms and user variables

        /// <summary>
        /// Created in SetupLanguage after the UI culture is set, so GetString returns text for the
        /// selected language. It must exist before JalteZaApp is built, because the constructor
        /// hands it over.
        /// </summary>
        private System.Resources.ResourceManager ResMan;
        /// <summary>
        /// Application object that owns the device, the header and device files and the log files;
        /// nearly every method reads through it. App.Device can be null before a device file is
        /// opened, which the constructor and the slave address branch check.
        /// </summary>
        private JalteZaApp App;

        /// <summary>
        /// Reused for both preview and print. Its BeginPrint handler reruns InitPrintJob, so each
        /// rendering starts from freshly built line queues.
        /// </summary>
        readonly PrintDocument printDocument = new PrintDocument();
        /// <summary>
        /// Page geometry in the Graphics units of PrintPageEventArgs, which default to hundredths
        /// of an inch. Group titles start at x 50 and values at x 70, and the body runs from 80
        /// below the top edge to 80 above the bottom edge.
        /// </summary>
        private float PrintHeaderLeft = 50;
        private float PrintTextLeft = 70;
        private float PrintTop = 80;
        private float PrintBottom = 80;
        /// <summary>
        /// Queue of TextBox objects used only as records of text, font and left offset.
        /// EvrerixStudio_PrintPage removes each entry as it draws it, so the list is empty after
        /// one full rendering.
        /// </summary>
        ArrayList PrintData = new ArrayList();
        /// <summary>
        /// Lines of the cut-out label field. Each TextBox.Tag holds that line's slot height as a
        /// float in hundredths of an inch.
        /// </summary>
        ArrayList PrintDocData = new ArrayList();
        /// <summary>
        /// Vertical drawing position, carried across PrintPage calls. PrintHeight below sums every
        /// line height added while the queues are built.
        /// </summary>
        float PrintCurrentY;
        float PrintHeight;
        int PrintPages;
        int PrintCurrentPage;
        /// <summary>
        /// EditControls aliases panelEdit.Controls and EditPanel aliases panelEdit. Both are
        /// assigned in the constructor before the first UpdateGui call, which already clears the
        /// edit area.
        /// </summary>
        Control.ControlCollection EditControls;
        Panel EditPanel;
        /// <summary>
        /// Five layout columns for one edit row: label, first input, second input or unit, unit for
        /// ranges, and function button. SetEditPositions resets them and IncrementEditTop moves
        /// them down.
        /// </summary>
        Size[] EditSize = new Size[5];
        Point[] EditLocation = new Point[5];
        private Panel panelEdit;
        private System.Windows.Forms.Timer timerInterval;

        private ToolStripStatusLabel tsslLogstatus;
        private ToolStripButton tsbCsvLogfileSelect;

        private ToolStripTextBox tstbLogfile;
        private ToolStripMenuItem tsExtrasDownloadAusInternet;

        private ToolStripButton tsbCsvLogfileEnable;

        /// <summary>
        /// Maps the combo index to an address: index 0 gives 1, and the last of the 247 entries
        /// gives 247. With no selection (index -1) it gives 0.
        /// </summary>
        private byte SlaveAddress
        {
            get { return (byte)(cbSlaveAdress.SelectedIndex + 1); }
        }
        #endregion


        #region File Handling



        /// <summary>
        /// Lets the user pick an XML device file and opens it for the given slave address. A
        /// cancelled dialog leaves FileName empty, so nothing is opened. Errors are logged and
        /// shown with their full text.
        /// </summary>
        private void OpenFile(byte slave_address)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            try
            {
                dlg.Filter = "*.xml|*.xml";
                dlg.DefaultExt = "xml";
                dlg.InitialDirectory = Environment.SpecialFolder.Personal.ToString();
                dlg.CheckPathExists = true;
                dlg.CheckFileExists = true;
                dlg.ShowDialog();
                if (dlg.FileName.Length > 0)
                {
                    App.OpenDevice(dlg.FileName, slave_address);
                }
            }
            catch (Exception ex)
            {
                App.EventLogFile.LogError(MethodBase.GetCurrentMethod(), ex.Message);
                AdUtils.ShowError(ex.ToString());
            }
        }
        /// <summary>
        /// Writes the current device data to a chosen XML file through App.SaveDeviceFile. An empty
        /// name from a cancelled dialog skips the save.
        /// </summary>
        private void SaveFile()
        {
            SaveFileDialog dlg = new SaveFileDialog();

            try
            {
                dlg.Filter = "*.xml|*.xml";
                dlg.DefaultExt = "xml";
                dlg.InitialDirectory = Environment.SpecialFolder.Personal.ToString();
                dlg.ShowDialog();
                if (dlg.FileName != "")
                {
                    App.SaveDeviceFile(dlg.FileName);
                }
            }
            catch (Exception ex)
            {
                App.EventLogFile.LogError(MethodBase.GetCurrentMethod(), ex.Message);
                AdUtils.ShowError(ex.ToString());
            }
        }
        #endregion


        #region GUI

        #region GUI edit functions
     
        /// <summary>
        /// Compares the connected device's firmware with the device file version and returns false
        /// only when the user declines to go on after a mismatch. A result of -1 is reported as
        /// device firmware below the file version and 1 as above it; any other value counts as a
        /// match. Both mismatch cases are logged as warnings.
        /// </summary>
        private bool CheckFirmware()
        {
            string msg = "";
            int result = App.CheckFirmwareVersion();
            switch (result)
            {
                case -1:
                    msg = ResMan.GetString("str_firmware_veraltet_meldung");
                    msg += "\r\n" + App.Device.FirmwareVersion + " < " + App.DeviceFileVersion;
                    App.EventLogFile.LogWarning(MethodBase.GetCurrentMethod(), App.Device.FirmwareVersion + " < " + App.DeviceFileVersion);
                    if (AdUtils.ShowQuery(msg) == DialogResult.No) { return false; }
                    break;
                case 1:
                    msg = ResMan.GetString("str_geraetedatei_veraltet_meldung");
                    msg += "\r\n" + App.Device.FirmwareVersion + " > " + App.DeviceFileVersion;
                    App.EventLogFile.LogWarning(MethodBase.GetCurrentMethod(), App.Device.FirmwareVersion + " > " + App.DeviceFileVersion);
                    if (AdUtils.ShowQuery(msg) == DialogResult.No) { return false; }
                    break;
                default:
                    msg = "Firmware matches devicefile.";
                    App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), msg);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Asks for confirmation first when SecurityQueryOnLoadEnabled is set, then runs the
        /// firmware check. App.TryUpload runs only if both pass. TryDownload below follows the same
        /// steps with its own question.
        /// </summary>
        private void TryUpload()
        {
            if (Settings.Default.SecurityQueryOnLoadEnabled)
            {
                if (AdUtils.ShowQuery(ResMan.GetString("str_programmdaten_ueberschreiben_frage")) == DialogResult.No)
                { return; }
            }
            if (CheckFirmware())
            {
                App.TryUpload();
            }
        }


        private void TryDownload()
        {
            if (Settings.Default.SecurityQueryOnLoadEnabled)
            {
                if (AdUtils.ShowQuery(ResMan.GetString("str_geraetedaten_ueberschreiben_frage")) == DialogResult.No)
                { return; }
            }
            if (CheckFirmware())
            {
                App.TryDownload();
            }
        }


        /// <summary>
        /// Removes every dynamic control from the edit panel and puts the layout cursor back on the
        /// first row, so the next AddEditControl calls start at the top.
        /// </summary>
        private void ClearEditArea()
        {
            EditControls.Clear();
            SetEditPositions();
        }


        /// <summary>
        /// The columns sit side by side: widths 220, 150, 150, 100 and 50 place them at x 20, 240,
        /// 390, 540 and 640. The local named left holds the starting y of 20 that every column
        /// shares.
        /// </summary>
        private void SetEditPositions()
        {
            int left = 20;
            EditSize[0] = new Size(220, 25);
            EditSize[1] = new Size(150, 25);
            EditSize[2] = new Size(150, 25);
            EditSize[3] = new Size(100, 25);
            EditSize[4] = new Size(50, 25);
            EditLocation[0] = new Point(20, left);
            for (int i = 1; i < EditLocation.Length; i++)
            {
                EditLocation[i] = new Point(EditLocation[i - 1].X + EditSize[i - 1].Width, left);
            }
        }

        /// <summary>
        /// Moves all columns down by the row height plus a 5 pixel gap. After a 25 pixel row
        /// starting at y 20, the next row starts at y 50.
        /// </summary>
        void IncrementEditTop(int inc)
        {
            for (int i = 0; i < EditLocation.Length; i++)
            {
                EditLocation[i].Y += inc + 5;
            }
        }

        /// <summary>
        /// Sets every descendant of treeNode to the given check state, depth first. Each assignment
        /// raises AfterCheck with action Unknown, so treeViewDevice_AfterCheck updates the log
        /// columns for each child without starting another cascade.
        /// </summary>
        void CheckAllChildNodes(TreeNode treeNode, bool nodeChecked)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                node.Checked = nodeChecked;
                if (node.Nodes.Count > 0)
                {
                    // If the current node has child nodes, call the CheckAllChildsNodes method recursively.
                    this.CheckAllChildNodes(node, nodeChecked);
                }
            }
        }
        #endregion

        #region GUI tree


        /// <summary>
        /// Builds the same tree as CreateDataTree, but takes the root label and the path to select
        /// as arguments instead of reading them from the current tree.
        /// </summary>
        void _CreateDataTree(string variantName, string fullPath)
        {
            TreeNode nd;

            #region create treeview;
            TabPage tp = tabPageDeviceData;
            TreeView tv = new TreeView
            {
                ShowLines = false,
                ShowRootLines = true,
                ShowPlusMinus = true,
                HideSelection = false,
                FullRowSelect = true,
                Dock = System.Windows.Forms.DockStyle.Fill,
                CheckBoxes = true,
                BorderStyle = BorderStyle.None,
                Visible = false
            };
            tp.Controls.Clear();
            tp.Controls.Add(tv);
            tv.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(treeViewDevice_AfterCheck);
            tv.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(TreeViewDeviceAfterSelect);
            #endregion

            tv.Nodes.Clear();
            TreeNode tn = tv.Nodes.Add(variantName);
            AddNode(App.Device.DeviceFile.DataGroupNode, tn);

            if (fullPath != "")
            {
                nd = FindNode(tv.Nodes, fullPath);
                if (nd != null)
                {
                    tv.SelectedNode = nd;
                    if (nd.Nodes.Count > 0)
                    {
                        nd.Nodes[0].EnsureVisible();
                    }
                }
            }
            else
            {
                tv.SelectedNode = tv.Nodes[0];
            }

            foreach (TreeNode tnv in tv.Nodes)
            {
                foreach (TreeNode tnvs in tnv.Nodes)
                {
                    tnvs.EnsureVisible();
                }
            }
            DllImport.SetTreeViewTheme(tv.Handle);
            tv.Visible = true;
            System.Windows.Forms.Application.DoEvents();

        }

        /// <summary>
        /// Rebuilds the device tree from the XML data groups. The FullPath of the old selection is
        /// saved first and looked up in the new tree; it is the node labels from the root down
        /// joined by backslashes, for example the variant label, a group label and a parameter
        /// label.
        /// </summary>
        void CreateDataTree() // parameter selektierter Knoten muss erhalten bleiben
        {
            TabPage tp = tabPageDeviceData;
            string variantName = App.VariantNode.label;

            TreeNode nd;


            string treeSelectedFullPath = "";
            // The data tab holds either nothing or the single TreeView built here, so Controls[0]
            // is that tree.
            if (tabPageDeviceData.Controls.Count > 0)
            {
                nd = ((TreeView)tabPageDeviceData.Controls[0])?.SelectedNode;

                treeSelectedFullPath = nd?.FullPath;
            }
            #region create treeview;
            // Built hidden and shown only after it is filled, so the nodes don't appear one by one
            // on screen.
            TreeView tv = new TreeView
            {
                ShowLines = false,
                ShowRootLines = true,
                ShowPlusMinus = true,
                HideSelection = false,
                FullRowSelect = true,
                Dock = System.Windows.Forms.DockStyle.Fill,
                CheckBoxes = true,
                BorderStyle = BorderStyle.None,
                Visible = false
            };
            // Replacing the tab's controls discards the old tree and its handlers. SetupEditArea
            // later relies on the new tree being Controls[0].
            tp.Controls.Clear();
            tp.Controls.Add(tv);
            tv.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(treeViewDevice_AfterCheck);
            tv.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(TreeViewDeviceAfterSelect);
            #endregion

            tv.Nodes.Clear();
            // The variant label forms the only root. It carries no Tag, and its children come from
            // the device file's data group node.
            TreeNode tn = tv.Nodes.Add(variantName);
            AddNode(App.Device.DeviceFile.DataGroupNode, tn);

            // With no earlier selection the root is selected. Because the handlers are already
            // attached, this raises AfterSelect and shows the device info. If the saved path no
            // longer exists, nothing is selected.
            if (treeSelectedFullPath != "")
            {
                nd = FindNode(tv.Nodes, treeSelectedFullPath);
                if (nd != null)
                {
                    // Selecting raises AfterSelect, which rebuilds the edit area for this node.
                    // EnsureVisible on its first child expands the node so its parameters show.
                    tv.SelectedNode = nd;
                    if (nd.Nodes.Count > 0)
                    {
                        nd.Nodes[0].EnsureVisible();
                    }
                }
            }
            else
            {
                tv.SelectedNode = tv.Nodes[0];
            }

            // EnsureVisible on each second-level node expands the root, so the top groups are
            // shown after every rebuild.
            foreach (TreeNode tnv in tv.Nodes)
            {
                foreach (TreeNode tnvs in tnv.Nodes)
                {
                    tnvs.EnsureVisible();
                }
            }
            DllImport.SetTreeViewTheme(tv.Handle);
            tv.Visible = true;
            System.Windows.Forms.Application.DoEvents();

        }
        /// <summary>
        /// Copies the XML element tree into TreeNodes recursively. Only child elements of the nine
        /// listed kinds are considered, and each must be enabled, belong to the current variant and
        /// not be a user element. The TreeNode's Name gets the XML id and its Tag the XmlNode
        /// itself, which SetupEditArea and SetupLogArea read back.
        /// </summary>
        void AddNode(XmlNode inXmlNode, TreeNode inTreeNode)
        {
            TreeNode tNode;

            XmlNodeList nodeList = inXmlNode.SelectNodes("datagroup | data | list | datarange | table | signal | doc | ip | timestamp");
            if (nodeList.Count > 0)
            {
                foreach (XmlNode childNode in nodeList)
                {
                    if (App.Device.DeviceFile.GetEnable(childNode) && App.Device.IsInVariant(childNode))
                        if (!AdUtils.IsUserElement(childNode))
                        {
                            tNode = inTreeNode.Nodes.Add(App.Device.DeviceFile.GetLabel(childNode));
                            // Every listed element is expected to carry an id attribute.
                            // SetupLogArea uses the same id as the key of its log column.
                            tNode.Name = childNode.Attributes["id"].Value;

                            tNode.Tag = childNode;
                            AddNode(childNode, tNode);
                            // DoEvents after each node keeps the window painting while large files
                            // are loaded; it also lets queued input run in the middle of the
                            // build.
                            System.Windows.Forms.Application.DoEvents();
                        }
                }
            }
            else
            {
                // A node with no matching children is a leaf. For data elements, the text of the
                // TreeNode created for it is set again from its label.
                if (AdUtils.IsDataElement(inXmlNode))
                {
                    inTreeNode.Text = App.Device.DeviceFile.GetLabel(inXmlNode);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }
        /// <summary>
        /// Depth-first search over the whole collection. Returns the first node whose FullPath
        /// equals the string exactly, or null when none does.
        /// </summary>
        TreeNode FindNode(TreeNodeCollection tncoll, string fullPath)
        {
            TreeNode found;

            foreach (TreeNode tn in tncoll)
            {
                if (tn.FullPath.Equals(fullPath))
                {
                    return tn;
                }
                found = FindNode(tn.Nodes, fullPath);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
        #endregion
        
        #region Configuration
        /// <summary>
        /// Each JalteZaStates value sets which commands are enabled and what the status bar says.
        /// Start, FileLoad, EndEdit and EndTransmit also rebuild menus, tree or edit area. States
        /// without a case, such as StartLogging and EndLogging sent by the Dynamic Values button,
        /// only pump messages at the end.
        /// </summary>
        void UpdateGui(JalteZaStates state)
        {
            switch (state)
            {

                // Start: nothing is loaded, so only connecting, choosing a device and the slave
                // address stay usable. The device menu is rebuilt from the header file, and a
                // failure to load the icon is ignored.
                case JalteZaStates.Start:
                    cbSlaveAdress.Enabled = true;

                    tsExtrasFirmwareCheckInternetUpdate.Enabled = false;
                    tsExtrasFirmwareFileUpdate.Enabled = false;
                    tsExtrasFirmwareInternetUpdate.Enabled = false;
                    tsExtrasDownloadAusInternet.Enabled = false;

                    UpdateStatusText(ResMan.GetString("str_bereit"));
                    UpdateStatusConnectionState(JalteZaStates.Disconnected);
                    tbDownload.Enabled = false;
                    tbUpload.Enabled = false;
                    tbFileSave.Enabled = false;
                    tbSetParameters.Enabled = false;
                    tbDiscardParameters.Enabled = false;
                    tbPdf.Enabled = false;
                    tbHandbuch.Enabled = false;
                    tbDynamicValues.Enabled = false;
                    tbDynamicValues.Checked = false;
                    toolStripTextBoxInterval.Enabled = false;
                    tbConnect.Enabled = true;
                    toolStripProgressBar.Visible = false;
                    tbReset.Enabled = false;
                    tbWerkswerte.Enabled = false;
                    tsDevice.Enabled = false;
                    tsFileImportParameter.Enabled = false;
                    tsFileExportParameter.Enabled = false;
                    tsFilePrintPreview.Enabled = false;
                    tsFilePrint.Enabled = false;
                    tsFileSave.Enabled = false;


                    CreateDevicesMenu();
                    Text = AdUtils.AppName + " " + System.Windows.Forms.Application.ProductVersion;
                    try
                    {
                        Icon = new Icon(App.IconFileName);
                    }
                    catch
                    {
                    }
                    labelName.Text = ResMan.GetString("str_geraet_waehlen");
                    ClearEditArea();

                    break;

                // FileLoad: a device file is open but there is no link yet. The data sheet and
                // manual buttons are enabled only when remote host access is on and App returns a
                // non-empty address for them.
                case JalteZaStates.FileLoad:
                    cbSlaveAdress.Enabled = true;
                    UpdateStatusText(ResMan.GetString("str_datei_geladen"));
                    tbFileSave.Enabled = true;
                    if (Settings.Default.RemoteHostEnabled)
                    {
                        tbPdf.Enabled = App.SelectedDeviceDataSheetUri() != "";
                        tbHandbuch.Enabled = App.SelectedDeviceManualUri() != "";
                    }
                    else
                    {
                        tbPdf.Enabled = false;
                        tbHandbuch.Enabled = false;
                    }
                    tbConnect.Enabled = true;
                    tbDynamicValues.Enabled = false;
                    tbDynamicValues.Checked = false;
                    tbDownload.Enabled = false;
                    tbUpload.Enabled = false;
                    tbReset.Enabled = false;
                    tbWerkswerte.Enabled = false;
                    toolStripTextBoxInterval.Enabled = false;
                    tsFileImportParameter.Enabled = true;
                    tsFileExportParameter.Enabled = true;
                    tsFilePrintPreview.Enabled = true;
                    tsFilePrint.Enabled = true;
                    tsFileSave.Enabled = true;

                    tsExtrasDownloadAusInternet.Enabled = true;

                    // Errors while showing the device info or building the tree are swallowed
                    // here, and the rest of the state is still applied.
                    try
                    {
                        Text = AdUtils.AppName + "(" + App.VariantNode.label + ")";

                        ShowDeviceInfo();
                        CreateDataTree();
                    }
                    catch { }

                   
                    // Resetting the log grid to the lone time column drops any previously checked
                    // parameters. TimerIntervalTick adds no rows while only this column exists.
                    dgvLoggen.Columns.Clear();
                    dgvLoggen.Columns.Add("time", "Zeit");
                    UpdateStatusConnectionState(JalteZaStates.Disconnected);
                    break;
                case JalteZaStates.FileError:
                    UpdateStatusText(ResMan.GetString("str_fehler_datei_oeffnen"));
                    tbDownload.Enabled = false;
                    tbUpload.Enabled = false;
                    tbConnect.Enabled = false;
                    tbDynamicValues.Enabled = false;
                    tbDynamicValues.Checked = false;
                    toolStripTextBoxInterval.Enabled = false;
                    break;
                // Connected: device commands, firmware menus and polling become available, and the
                // property grid shows the device object. The optional pop-up lists port, firmware
                // id, version, date and serial number.
                case JalteZaStates.Connected:
                    cbSlaveAdress.Enabled = true;

                    tsExtrasFirmwareInternetUpdate.Enabled = true;
                    tsExtrasFirmwareCheckInternetUpdate.Enabled = true;
                    tsExtrasFirmwareFileUpdate.Enabled = true;
                    tsExtrasDownloadAusInternet.Enabled = true;

                    UpdateStatusText(ResMan.GetString("str_geraet_verbunden") + " (" + App.Device.Port.PortName + ")");

                    UpdateStatusConnectionState(JalteZaStates.Connected);
                    tbDownload.Enabled = true;
                    tbUpload.Enabled = true;
                    tbReset.Enabled = true;
                    tbWerkswerte.Enabled = true;
                    tbDynamicValues.Enabled = true;
                    tbDynamicValues.Checked = false;
                    toolStripTextBoxInterval.Enabled = true;
                    tbConnect.Enabled = true;
                    tsDevice.Enabled = true;
                    propertyGridInfo.SelectedObject = App.Device;
                    
                    if (Settings.Default.MessageOnConnectionEnabled)
                        AdUtils.ShowInfo(string.Format("{0}\r\n\nPort: '{1}'\r\n{2}: '{3}'\r\n{4}: '{5}'\r\n{6}: '{7}'\r\n{8}: '{9}'", ResMan.GetString("str_geraet_verbunden"), App.Device.Port.PortName, ResMan.GetString("str_firmware_id"), App.Device.FirmwareId, ResMan.GetString("str_firmware_version"), App.Device.FirmwareVersionString, ResMan.GetString("str_firmware_datum"), App.Device.FirmwareDate, ResMan.GetString("str_fertigungsnummer"), App.Device.SerialNumber));
                    break;
                case JalteZaStates.Disconnected:
                    cbSlaveAdress.Enabled = true;

                    tsExtrasFirmwareInternetUpdate.Enabled = false;
                    tsExtrasFirmwareCheckInternetUpdate.Enabled = false;
                    tsExtrasFirmwareFileUpdate.Enabled = false;
                    tsExtrasDownloadAusInternet.Enabled = true;

                    UpdateStatusText(ResMan.GetString("str_geraet_getrennt"));
                    UpdateStatusConnectionState(JalteZaStates.Disconnected);
                    tbDownload.Enabled = false;
                    tbUpload.Enabled = false;
                    tbReset.Enabled = false;
                    tbWerkswerte.Enabled = false;
                    tbDynamicValues.Enabled = false;
                    tbDynamicValues.Checked = false;
                    toolStripTextBoxInterval.Enabled = false;
                    tsDevice.Enabled = false;
                    break;
                // StartEdit is raised by text and selection changes in the edit area and arms the
                // commit and discard buttons. EndEdit disarms them and rebuilds the edit area and
                // the tree so they show the committed values.
                case JalteZaStates.StartEdit:
                    UpdateStatusText("");
                    tbSetParameters.Enabled = true;
                    tbDiscardParameters.Enabled = true;
                    break;
                case JalteZaStates.EndEdit:
                    UpdateStatusText("");
                    tbSetParameters.Enabled = false;
                    tbDiscardParameters.Enabled = false;
                    tbFileSave.Enabled = true;
                    SetupEditArea();
                    CreateDataTree();
                    break;
                // BeginTransmit disables the whole form until EndTransmit, so no edits happen
                // during a transfer. The progress bar starts at its minimum.
                case JalteZaStates.BeginTransmit:
                    Enabled = false;
                    toolStripProgressBar.Value = toolStripProgressBar.Minimum;
                    toolStripProgressBar.Visible = true;
                    break;
                case JalteZaStates.EndTransmit:
                    // EditOnDeviceEnabled is turned off while the edit area is rebuilt, because
                    // CreateTextBox and CreateComboBox call UploadRecursive for each node when it
                    // is set. The saved value is restored afterwards.
                    bool eode = Settings.Default.EditOnDeviceEnabled;
                    Settings.Default.EditOnDeviceEnabled = false; // bei Upload darf kein "Edit on Device" gesetzt werden
                    Enabled = true;
                    toolStripProgressBar.Visible = false;
                    SetupEditArea();
                    CreateDataTree();
                    Settings.Default.EditOnDeviceEnabled = eode;
                    break;
                // OptionsChanged runs after the options dialog closes and re-evaluates the data
                // sheet, manual and internet firmware items, since remote host access may have
                // been switched.
                case JalteZaStates.OptionsChanged:
                    if (Settings.Default.RemoteHostEnabled)
                    {
                        tbPdf.Enabled = App.SelectedDeviceDataSheetUri() != "";
                        tbHandbuch.Enabled = App.SelectedDeviceManualUri() != "";
                        tsExtrasFirmwareInternetUpdate.Enabled = true;
                    }
                    else
                    {
                        tbPdf.Enabled = false;
                        tbHandbuch.Enabled = false;
                        tsExtrasFirmwareInternetUpdate.Enabled = false;
                    }
                    break;
                // FilesUpdated only asks App to reload the header.
                case JalteZaStates.FilesUpdated:
                    App.LoadHeader();
                    break;
                default:

                    break;
            }
            // Pumping messages after every state change lets the status bar and buttons repaint
            // while long operations still run on this thread.
            System.Windows.Forms.Application.DoEvents();
        }
        void UpdateStatusText(string info)
        {
            toolStripStatus.Text = info;
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// Shows the connected image for Connected and the other image for every other state.
        /// </summary>
        void UpdateStatusConnectionState(JalteZaStates state)
        {
            if (state == JalteZaStates.Connected)
            {
                toolStripStatusLabelConnectionState.Image = (Image)ResMan.GetObject("bmp_connected");
            }
            else
            {
                toolStripStatusLabelConnectionState.Image = (Image)ResMan.GetObject("bmp_no connection");
            }

        }
        void UpdateLogstatusText(string info)
        {
            tsslLogstatus.Text = info;
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// Builds the device drop-down from the header file. There is one item per device, labelled
        /// in the current short language, and one sub-item per variant whose Tag holds the variant
        /// for DeviceVariantItem_Click. Returns false after logging if reading the header fails,
        /// keeping any items already added.
        /// </summary>
        public bool CreateDevicesMenu()
        {
            try
            {
                int menuItemId = 0;
                toolStripDropDownButtonSelectDevice.DropDownItems.Clear();
                foreach (device dev in App.HeaderFile.devicelist)
                {
                    ToolStripMenuItem tsmi = new ToolStripMenuItem(dev.label[App.HeaderFile.LanguageShort]);
                    toolStripDropDownButtonSelectDevice.DropDownItems.Add(tsmi);
                    foreach (variant vari in dev.variantlist.variant)
                    {
                        ToolStripMenuItem tsmivari = new ToolStripMenuItem(vari.label);
                        tsmivari.Tag = vari;
                        tsmi.DropDownItems.Add(tsmivari);
                        tsmivari.Click += new System.EventHandler(DeviceVariantItem_Click);
                        menuItemId++;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                App.EventLogFile.LogError(MethodBase.GetCurrentMethod(), ex.Message);
                return false;
            }
        }
        #endregion

        #region GUI gets updated
        /// <summary>
        /// Fills the edit panel for the selected tree node. A single data element gets one row, and
        /// a group gets one row per direct child of the listed kinds. Nothing happens when no node
        /// is selected or its Tag is null, as for the root node.
        /// </summary>
        void SetupEditArea()
        {
            TreeView tv;
            XmlNode dn;
            tv = (TreeView)tabPageDeviceData.Controls[0];
            if (tv.SelectedNode != null)
            {
                dn = (XmlNode)tv.SelectedNode.Tag;
                try
                {

                    if (dn != null)
                    {
                        ClearEditArea();
                        if (AdUtils.IsDataElement(dn))
                        {
                            AddEditControl(dn);
                        }
                        else if (AdUtils.IsTreeViewElement(dn))
                        {
                            XmlNodeList nodeList = dn.SelectNodes("data|list|datarange|table|signal|doc|ip|timstamp");

                            foreach (XmlNode node in nodeList)
                            {
                                AddEditControl(node);
                            }
                        }

                        // The description comes from the node's help text, and the name label ends
                        // up showing the node's full tree path.
                        labelDescription.Text = App.Device.DeviceFile.GetText(dn);
                        labelName.Text = App.Device.DeviceFile.GetLabel(dn);
                        labelName.Text = tv.SelectedNode.FullPath;

                    }
                }
                catch (Exception ex)
                {
                    // On failure the panel is forced visible and the error is logged. Rows added
                    // before the exception stay in place.
                    EditPanel.Visible = true;
                    App.EventLogFile.LogError(MethodBase.GetCurrentMethod(), ex.Message);
                }
            }
        }

        /// <summary>
        /// Replaces the edit area with the variant picture and a generated device description. A
        /// missing or unreadable picture is ignored, and then only the text shows.
        /// </summary>
        private void ShowDeviceInfo()
        {
            ClearEditArea();
            try
            {
                PictureBox pictureBox = new PictureBox
                {
                    SizeMode = PictureBoxSizeMode.CenterImage,
                    Dock = DockStyle.Fill
                };
                pictureBox.Load(App.VariantPicFileName);
                EditControls.Add(pictureBox);
            }
            catch
            {
            }
            labelDescription.Text = App.CreateDeviceInfo();
            labelName.Text = App.VariantNode.label;
            System.Windows.Forms.Application.DoEvents();
        }

        #endregion
        #region GUI Action handling

        #region GUI Actions start the thread
        /// <summary>
        /// Click handler for most menu items and toolbar buttons, also hooked to the slave address
        /// combo's SelectedIndexChanged. It dispatches by comparing sender with each control, so a
        /// control wired here without a matching branch does nothing.
        /// </summary>
        private void MenuEventHandler(object sender, EventArgs e)
        {
            if (sender.Equals(tsFileOpen) || sender.Equals(tbFileOpen))
            {
                OpenFile(SlaveAddress);
            }
            else if (sender.Equals(tsFileSave) || sender.Equals(tbFileSave))
            {
                SaveFile();
            }
            else if (sender.Equals(tsFileImportParameter))
            {
                FileImportParameter();
            }
            else if (sender.Equals(tsFileImportDeviceFile))
            {
                FileImportDeviceFile();
            }
            else if (sender.Equals(tsFileExportEvents))
            {
                FileExportEvents();
            }
            else if (sender.Equals(tsFileExportParameter))
            {
                FileExportParameter();
            }
            else if (sender.Equals(tsFilePrintPreview))
            {
                FilePrintPreview();
            }
            else if (sender.Equals(tsFilePrint))
            {
                FilePrint();
            }
            else if (sender.Equals(tsFileExit))
            {
                Dispose();
            }
            else if (sender.Equals(tsDeviceConnect) || sender.Equals(tbConnect))
            {
                // Connecting tries App.TryConnect first and falls back to a device search at the
                // current slave address only when that returns false.
                if (!App.TryConnect())
                {
                    App.SearchDevice(SlaveAddress);
                }
            }
            else if (sender.Equals(tsDeviceUpload) || sender.Equals(tbUpload))
            {
                TryUpload();
            }
            else if (sender.Equals(tsDeviceDownload) || sender.Equals(tbDownload))
            {
                TryDownload();
            }
            else if (sender.Equals(tsDeviceFactorySettings) || sender.Equals(tbWerkswerte))
            {
                // Factory settings and reset each run only after the user answers Yes to a
                // confirmation.
                if (AdUtils.ShowQuery(ResMan.GetString("str_werkswerte_setzen_frage")) == DialogResult.Yes)
                {
                    App.Device.SetFactorySettings();
                }
            }
            else if (sender.Equals(tsDeviceReset) || sender.Equals(tbReset))
            {
                if (AdUtils.ShowQuery(ResMan.GetString("str_reset_ausfuehren_frage")) == DialogResult.Yes)
                {
                    App.Device.FunctionReset();
                }
            }
            else if (sender.Equals(tsExtrasOptions))
            {
                // JalteZaOptions is shown modally with argument 0; afterwards the items that
                // depend on remote host access are refreshed.
                JalteZaOptions formOptions = new JalteZaOptions(0);
                formOptions.ShowDialog();
                UpdateGui(JalteZaStates.OptionsChanged);
            }
            else if (sender.Equals(tsExtrasFirmwareCheckInternetUpdate))
            {
                CheckFirmwareUpdate();
            }
            else if (sender.Equals(tsExtrasFirmwareInternetUpdate))
            {
                FirmwareUpdateFromInternet();
            }
            else if (sender.Equals(tsExtrasFirmwareFileUpdate))
            {
                FirmwareUpdateFromFileSystem();
            }
            else if (sender.Equals(tsHelpInfo))
            {
                ShowProgramInfo(0);
            }
            else if (sender.Equals(tsHelpShow))
            {
                // The help file is opened with its associated program only if it exists; otherwise
                // the click does nothing.
                string helpfilename = App.GetHelpFileName();
                if (File.Exists(helpfilename))
                {
                    Process.Start(helpfilename);
                }
            }
            else if (sender.Equals(tbPdf))
            {
                try
                {
                    // Process.Start opens whatever DownloadDatasheet returns, and any exception
                    // shows a warning. The manual button below reuses the same warning text.
                    Process.Start(App.DownloadDatasheet());
                }
                catch
                {
                    AdUtils.ShowWarning(ResMan.GetString("str_datenblatt_laden_fehler"));
                }
            }
            else if (sender.Equals(tbHandbuch))
            {
                try
                {
                    Process.Start(App.DownloadManual());
                }
                catch
                {
                    AdUtils.ShowWarning(ResMan.GetString("str_datenblatt_laden_fehler"));
                }
            }
            else if (sender.Equals(tbSetParameters))
            {
                // Committing writes every edit control back to its XML node. EndEdit then rebuilds
                // the panel from those nodes.
                SetEditParameters();
                UpdateGui(JalteZaStates.EndEdit);
            }
            else if (sender.Equals(tbDiscardParameters))
            {
                // Discarding reruns Format on each text box, the same call that fills a box when
                // it is created. Combo boxes are left as they are, and EndEdit rebuilds them
                // anyway.
                foreach (Control ct in EditControls)
                {
                    string typeStr = ct.GetType().Name;
                    switch (typeStr)
                    {
                        case "DataGridView":
                            break;
                        case "AdTextBox":
                            ((AdTextBox)ct).Format();
                            break;
                        case "AdComboBox":
                            break;
                        default:
                            break;
                    }
                }
                UpdateGui(JalteZaStates.EndEdit);
            }
            else if (sender.Equals(cbSlaveAdress) && App.Device != null)
            {
                App.Device.SlaveAdress = SlaveAddress;
                UpdateGui(JalteZaStates.Disconnected);
            }
        }
        private void list_GotFocus(object sender, EventArgs e)
        {
            labelDescription.Text = GetComboDescription((AdComboBox)sender);
        }

        #region LOGGER Menu
        /// <summary>
        /// Starts a new CSV log. The chosen file is deleted first, so logging never appends to an
        /// older file. Three header records follow: the file name, the device label with its serial
        /// number, and one title per current log grid column, with a fixed date-time caption for
        /// the first. Columns checked later get logged values but no header entry. Errors are
        /// silently ignored.
        /// </summary>
        private void SetupCsvLogFile()
        {
            SaveFileDialog dlg = new SaveFileDialog
            {
                Filter = "*.csv|*.csv",
                OverwritePrompt = true,
                Title = "Logdaten speichern in",
                DefaultExt = "csv"
            };


            dlg.ShowDialog();
            if (dlg.FileName != "")
            {
                try
                {
                    File.Delete(dlg.FileName);

                    App.CsvLogFile = new AdLog(dlg.FileName);
                    string[] columnTags = new string[dgvLoggen.Columns.Count];
                    
                    columnTags[0] = "TT/MM/JJ hh:mm:ss";
                    for (int i = 1; i < dgvLoggen.Columns.Count; i++)
                    {
                        columnTags[i] = dgvLoggen.Columns[i].HeaderText;
                    }

                    App.CsvLogFile.LogCsv(new string[] { dlg.FileName });
                    App.CsvLogFile.LogCsv(new string[] { string.Format("Gerät: '{0}', FNr: '{1}'", App.VariantNode.label, App.Device.SerialNumber) });
                    App.CsvLogFile.LogCsv(columnTags);

                    tstbLogfile.Text = dlg.FileName;
                }
                catch
                {

                }
            }
        }
        #endregion
        #region Menu File
        /// <summary>
        /// Joins all event list entries with CRLF and writes them to a chosen text file. An empty
        /// list or a cancelled dialog writes nothing, and WriteLine adds one more line break after
        /// the last entry.
        /// </summary>
        private void FileExportEvents()
        {
            if (listBoxEvents.Items.Count == 0) { return; }
            SaveFileDialog dlg = new SaveFileDialog
            {
                Filter = "*.txt|*.txt",
                OverwritePrompt = true,
                DefaultExt = "txt"
            };
            
            
            dlg.ShowDialog();
            if (dlg.FileName != "")
            {
                StreamWriter sw = new StreamWriter(dlg.FileName);
                
                string s = "";
                
                for (int i = 0; i < listBoxEvents.Items.Count; i++)
                {
                    s = s + listBoxEvents.Items[i] + "\r\n";
                }
                
                sw.WriteLine(s);
                sw.Close();
            }
        }
        #endregion

        /// <summary>
        /// On focus, shows the node's help text followed by a line with the allowed minimum,
        /// maximum and unit, all read from the device file.
        /// </summary>
        private void txtBox_GotFocus(object sender, EventArgs e)
        {
            AdTextBox at = (AdTextBox)sender;
            labelDescription.Text = App.Device.DeviceFile.GetText(at.Node);
            labelDescription.Text += "\r\n" + ResMan.GetString("str_eingabebereich") + ": " + App.Device.DeviceFile.GetMinValueFromDataNode(at.Node) + " ... " + App.Device.DeviceFile.GetMaxValueFromDataNode(at.Node) + " " + App.Device.DeviceFile.GetUnit(at.Node);

        }

        #endregion

        #region Print Routinen
        /// <summary>
        /// Renders one page per call. Header and footer are drawn first. Queued value lines are
        /// then drawn and removed until one reaches the bottom limit; the page then ends with
        /// HasMorePages set, and the next call continues from the queue. The label field goes on a
        /// fresh page unless the current page is still empty, and is boxed in a fixed 177 by 157
        /// rectangle.
        /// </summary>
        void EvrerixStudio_PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            // staitsch Header
            string s = string.Format("{0} / {1} / {2}", App.VariantNode.label, DateTime.Now, App.Device.DeviceFile.GetPlantTag());
            g.DrawString(s, HeaderFont, Brushes.Black, PrintHeaderLeft, PrintTop - 3 * StandardFont.GetHeight());
            g.DrawLine(Pens.Black, PrintHeaderLeft, PrintTop - (1 * StandardFont.GetHeight()), e.PageBounds.Right - PrintHeaderLeft, PrintTop - (1 * StandardFont.GetHeight()));

            // statisch Footer
            PrintPages = (int)(PrintHeight) / e.PageBounds.Height + 1;
            // The page number is centred by measuring its width; on the second page it reads ' - 2
            // - '. The rule above it sits two text lines below the bottom margin line.
            s = " - " + PrintCurrentPage.ToString() + " - ";
            g.DrawString(s, StandardFont, Brushes.Black, (e.PageBounds.Width - e.Graphics.MeasureString(s, StandardFont).Width) / 2, e.PageBounds.Bottom - PrintBottom + (3 * StandardFont.GetHeight()));
            g.DrawLine(Pens.Black, PrintHeaderLeft, e.PageBounds.Bottom - PrintBottom + (2 * StandardFont.GetHeight()), e.PageBounds.Right - PrintHeaderLeft, e.PageBounds.Bottom - PrintBottom + (2 * StandardFont.GetHeight()));


            while (PrintData.Count > 0)
            {
                TextBox tb = (TextBox)PrintData[0];
                PrintData.RemoveAt(0);
                g.DrawString(tb.Text, tb.Font, Brushes.Black, tb.Left, PrintCurrentY);
                PrintCurrentY += tb.Font.GetHeight();
                // The check follows the draw, so the line that reaches the limit still lands on
                // this page. The next page restarts at PrintTop.
                if (PrintCurrentY >= e.PageBounds.Height - PrintBottom)
                {
                    PrintCurrentY = PrintTop;
                    PrintCurrentPage++;
                    e.HasMorePages = true;
                    return;
                }
            }
            if (PrintDocData.Count > 0)
            {
                // If any value line was printed on this page, the label field moves to a new page,
                // so it starts at the top and is drawn in one call.
                if (PrintCurrentY > PrintTop)
                {
                    PrintCurrentY = PrintTop;
                    PrintCurrentPage++;
                    e.HasMorePages = true;
                    return;
                }

                #region Druckbeschriftung
                // The box starts 9 units left of the first label line, and each line is drawn 9
                // units below the top of its slot. Tag supplies each slot's height, for example
                // about 19.69 for a height of 5.
                int XVal = ((TextBox)PrintDocData[0]).Left - 9;
                int WidthVal = 177;
                int HeightVal = 157;

                g.DrawString("Beschriftungsfeld zum Ausschneiden", PrintHeaderFont, Brushes.Black, XVal, PrintCurrentY);
                PrintCurrentY += 1.5f * PrintHeaderFont.GetHeight();

                int astartY = (int)(PrintCurrentY);
                for (int i = 0; i < PrintDocData.Count; i++)
                {
                    g.DrawString(((TextBox)PrintDocData[i]).Text, ((TextBox)PrintDocData[i]).Font, Brushes.Black, ((TextBox)PrintDocData[i]).Left, PrintCurrentY + 9);
                    PrintCurrentY += (float)((TextBox)PrintDocData[i]).Tag;
                }
                Rectangle rect = new Rectangle(XVal, astartY, WidthVal, HeightVal);
                g.DrawRectangle(Pens.Black, rect);
                #endregion
            }
            e.HasMorePages = false;
        }

        /// <summary>
        /// Preview and print both rebuild the queues first. PrintDocument.Print raises BeginPrint,
        /// which rebuilds them again, so the lines emptied during the preview are back for the real
        /// print. Nothing happens if InitPrintJob fails.
        /// </summary>
        void FilePrintPreview()
        {
            if (!InitPrintJob()) { return; }
            PrintPreviewDialog dlg = new PrintPreviewDialog
            {
                WindowState = FormWindowState.Maximized,
                Document = printDocument
            };
            
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                printDocument.Print();
            }
        }

        /// <summary>
        /// Shows the printer dialog and prints only when the user confirms with OK.
        /// </summary>
        void FilePrint()
        {
            if (!InitPrintJob()) { return; }
            PrintDialog dlg = new PrintDialog
            {
                Document = printDocument
            };
            
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                printDocument.Print();
            }
        }
        /// <summary>
        /// Resets the page position and counters, rebuilds both queues from the device file, and
        /// names the print job after the device file's BaseURI. Returns false only if setting that
        /// name throws; exceptions while building the queues are not caught here.
        /// </summary>
        bool InitPrintJob()
        {
            PrintCurrentY = PrintTop;
            PrintHeight = 0;
            PrintPages = 0;
            PrintCurrentPage = 1;
            PrintData.Clear();
            PrintDocData.Clear();

            CreatePrintData(App.Device.DeviceFile.DataGroupNode);
            // The XPath '//printdoc' searches the whole XML document, not just the data group, for
            // label field entries.
            CreatePrintDocData(App.Device.DeviceFile.DataGroupNode.SelectNodes("//printdoc"));

            try
            {
                printDocument.DocumentName = App.Device.DeviceFile.BaseURI;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Walks the XML tree recursively and skips nodes outside the variant or disabled. A data
        /// element adds one formatted line, and a table adds a title plus one line per row. A group
        /// element adds a blank line and a title line in the header font, then recurses into all
        /// its child nodes. Every added line also adds a font height to PrintHeight.
        /// </summary>
        void CreatePrintData(XmlNode printNode)
        {
            if (printNode == null) { return; }
            if (!App.Device.IsInVariant(printNode)) { return; }
            if (!App.Device.DeviceFile.GetEnable(printNode)) { return; }

            string title;
            string[] ReadValue = { "", "" };
            string[] units = { "", "" };
            int i;

            if (AdUtils.IsTreeViewElement(printNode))
            {
                title = App.Device.DeviceFile.GetLabel(printNode);

                AdDeviceXmlFile_2 df = App.Device.DeviceFile;
                if (AdUtils.IsDataElement(printNode))
                {
                    TextBox textBox = new TextBox();

                    switch (printNode.Name)
                    {
                        case "list":
                            // A list line prints the raw value and then its label in parentheses.
                            // The value must parse as an integer index into GetListLabel's array.
                            ReadValue[0] = df.Format(printNode);
                            textBox.Text = title + ": " + ReadValue[0] + "(" + df.GetListLabel(printNode)[int.Parse(ReadValue[0])] + ")";
                            textBox.Font = PrintTextFont;
                            textBox.Left = (int)PrintTextLeft;
                            PrintHeight += textBox.Font.GetHeight();
                            PrintData.Add(textBox);
                            break;
                        case "data":
                            ReadValue[0] = df.Format(printNode);
                            units[0] = df.GetUnit(printNode);
                            textBox.Text = title + ": " + ReadValue[0] + " " + units[0];
                            textBox.Font = PrintTextFont;
                            textBox.Left = (int)PrintTextLeft;
                            PrintHeight += textBox.Font.GetHeight();
                            PrintData.Add(textBox);
                            break;
                        case "doc":
                            ReadValue[0] = df.Format(printNode);
                            units[0] = df.GetUnit(printNode);
                            textBox.Text = title + ": " + ReadValue[0] + " " + units[0];
                            textBox.Font = PrintTextFont;
                            textBox.Left = (int)PrintTextLeft;
                            PrintHeight += textBox.Font.GetHeight();
                            PrintData.Add(textBox);
                            break;
                        case "datarange":
                            ReadValue[0] = df.GetValueFromDataRangeNode(printNode, 0);
                            ReadValue[1] = df.GetValueFromDataRangeNode(printNode, 1);
                            units[0] = df.GetUnit(printNode);
                            textBox.Text = title + ": " + ReadValue[0] + "..." + ReadValue[1] + " " + units[0];
                            textBox.Font = PrintTextFont;
                            textBox.Left = (int)PrintTextLeft;
                            PrintHeight += textBox.Font.GetHeight();
                            PrintData.Add(textBox);
                            break;
                        case "table":
                            ReadValue[0] = df.GetValueFromDataRangeNode(printNode, 0);
                            ReadValue[1] = df.GetValueFromDataRangeNode(printNode, 1);
                            units = df.GetUnits(printNode);

                            TextBox tb = new TextBox
                            {
                                Text = title,
                                Font = PrintTextFont,
                                Left = (int)PrintTextLeft
                            };
                            
                            PrintHeight += textBox.Font.GetHeight();
                            PrintData.Add(tb);
                            // Each table row prints as 'n: first/second unit1/unit2', numbered
                            // from 1 and indented 20 units more than plain values.
                            for (i = 0; i < AdUtils.GetTableValueCount(printNode); i++)
                            {
                                tb = new TextBox
                                {
                                    Text = (i + 1) + ": " + df.GetValueFromTableNode(printNode, 0, i) + "/" + df.GetValueFromTableNode(printNode, 1, i) + " " + units[0] + "/" + units[1],
                                    Font = PrintTextFont,
                                    Left = (int)PrintTextLeft + 20
                                };
                                
                                PrintHeight += tb.Font.GetHeight();
                                PrintData.Add(tb);

                            }
                            break;
                        // Data element kinds other than those above return without adding a line.
                        default:
                            return;
                    }
                }
                else
                {
                    // A group starts with an empty line in the header font as spacing before its
                    // title.
                    TextBox tb = new TextBox
                    {
                        Font = PrintHeaderFont,
                        Left = (int)PrintHeaderLeft
                    };
                    PrintHeight += tb.Font.GetHeight();
                    PrintData.Add(tb);
                    tb = new TextBox
                    {
                        Text = title,
                        Font = PrintHeaderFont,
                        Left = (int)PrintHeaderLeft
                    };
                    
                    PrintHeight += tb.Font.GetHeight();
                    PrintData.Add(tb);

                    foreach (XmlNode node in printNode.ChildNodes)
                    {
                        CreatePrintData(node);
                    }
                }
            }
        }
        /// <summary>
        /// Builds the label field lines from every printdoc node. Each slot height comes from the
        /// node's height child, converted by 100 × value / 25.4; a height of '5' gives 19.685, the
        /// same as the starting value. A node with an empty or unparsable height keeps the previous
        /// line's value, because the variable is not reset inside the loop.
        /// </summary>
        void CreatePrintDocData(XmlNodeList printNodes)
        {
            string title;
            float fontHeightInch = 19.68504f;
            AdDeviceXmlFile_2 df = App.Device.DeviceFile;

            if (printNodes == null) { return; }
            foreach (XmlNode node in printNodes)
            {
                TextBox textBox = new TextBox();
                string heightString = node.SelectSingleNode("height").InnerText;
                if (heightString.Length > 0)
                {
                    // Dots are turned into commas before float.TryParse, which uses the current
                    // culture. Under a culture with comma decimals, '2.5' becomes '2,5', parses as
                    // 2.5 and gives a slot of about 9.84.
                    heightString = heightString.Replace('.', ',');
                    if (float.TryParse(heightString, out float val))
                    {
                        fontHeightInch = (float)(100f * val / 25.4);
                    }
                }

                title = df.Format(node);
                textBox.Text = title;
                textBox.Font = StandardFontBold;
                textBox.Left = (int)PrintTextLeft;
                textBox.Tag = fontHeightInch;
                PrintHeight += fontHeightInch;
                PrintDocData.Add(textBox);
            }
        }
        /// <summary>
        /// Returns the node's help text plus, after a blank line, the list text for the current
        /// selection. If there is no selection or no list text at that index, the exception is
        /// swallowed and only the help text is returned.
        /// </summary>
        string GetComboDescription(AdComboBox adcb)
        {
            string description = App.Device.DeviceFile.GetText(adcb.Node);
            try
            {
                string[] listTexts = App.Device.DeviceFile.GetListText(adcb.Node);
                description += "\r\n\n" + listTexts[adcb.SelectedIndex];
            }
            catch { }
            return description;
        }
        #endregion

        #region Firware update

        /// <summary>
        /// Connects with the variant's firmware ids, then reports the device firmware and the
        /// version offered by the controller node. Nothing is shown when no device is loaded or the
        /// connection fails.
        /// </summary>
        void CheckFirmwareUpdate()
        {
            if (App.Device != null)
                if (App.Device.Connect(App.VariantNode.fwids))
                {
                    string gerf = string.Format("Firmware des Gerätes: '{0}'.", App.Device.FirmwareVersion);

                    string servf = App.Device.DeviceFile.ControllerNode.AvailableFirmwareVersion;
                    string servm = "";
                    if (servf != "")
                    {
                        servm = "Verfügbare Firmware: '" + App.Device.DeviceFile.ControllerNode.AvailableFirmwareVersion + "'.";
                    }
                    else
                    {
                        servm = "Keine Firmware auf dem Server zum Update verfügbar.";
                    }

                    App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), gerf + servm);
                    AdUtils.ShowInfo(gerf + "\n" + servm);
                }
        }

        /// <summary>
        /// Downloads the firmware file into a folder chosen by the user without flashing it. An
        /// empty file name from App.DownloadHexFile counts as failure.
        /// </summary>
        void FirmwareUpdateFromInternetOnlyDownload()
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            string filename = "";

            folderBrowserDialog1.ShowNewFolderButton = true;

            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                filename = App.DownloadHexFile(folderBrowserDialog1.SelectedPath);
                if (filename == "")
                {
                    AdUtils.ShowError("Download fehlgeschlagen.");
                }
                else
                {
                    AdUtils.ShowInfo(string.Format("Download erfolgreich.\r\n'{0}'", filename));
                }
            }
        }
        /// <summary>
        /// Downloads the firmware file with an empty folder argument and passes it to
        /// FirmwareUpdate with the controller node's available version. An empty returned name
        /// makes FirmwareUpdate skip everything after connecting.
        /// </summary>
        void FirmwareUpdateFromInternet()
        {

            string filename = App.DownloadHexFile("");

            FirmwareUpdate(filename, App.Device.DeviceFile.ControllerNode.AvailableFirmwareVersion);
        }

        /// <summary>
        /// Lets the user pick a hex or bin file. The target version is unknown here, so the
        /// confirmation shows '?' for it. Cancelling leaves the name empty, and no update runs.
        /// </summary>
        void FirmwareUpdateFromFileSystem()
        {
            string filename = "";
            {
                OpenFileDialog ofd = new OpenFileDialog
                {
                    DefaultExt = ".hex",
                    Filter = "Hex Files (*.hex)|*.hex|Binary Files (*.bin)|*.bin"
                };
                
                ofd.ShowDialog();
                filename = ofd.FileName;
            }
            FirmwareUpdate(filename, "?");
        }

        /// <summary>
        /// Connects with the variant's firmware ids and asks for confirmation, showing the file
        /// name and the current and new version. It then switches to the device info and event log
        /// tabs so progress messages are visible, and hands the file to Device.UpdateFirmware.
        /// </summary>
        void FirmwareUpdate(string filename, string updateversion)
        {
            if (App.Device.Connect(App.VariantNode.fwids))
            {
                if (filename != "")
                {
                    if (AdUtils.ShowQuery(ResMan.GetString("str_firmware_update_frage") + "\n\n" + Path.GetFileName(filename) + "\n\nVersion " + App.Device.FirmwareVersion + " -> Version " + updateversion) == DialogResult.No) { return; }
                    tabControlDevice.SelectedTab = tabPageDeviceInfo;
                    tabDetailBereich.SelectedTab = tabPageLog;
                    App.Device.UpdateFirmware(filename);
                }
            }
            return;
        }
        #endregion

        #endregion

        #region GUI Variables
        #region GUI Constructor


        #region GUI Init Language
        /// <summary>
        /// Detects the software and user language settings and loads the necessary ResourceManager. 
        /// </summary>
        void SetupLanguage()
        {
            // Shows JalteZaOptions with argument 3 again and again until SelectedLanguage is
            // non-negative; closing it without a choice brings it back.
            while (Settings.Default.SelectedLanguage < 0)
            {
                JalteZaOptions dlg = new JalteZaOptions(3);
                dlg.ShowDialog();
            }

            string isoLang = AdUtils.ShortLanguage;
            // Setting CurrentUICulture before the ResourceManager and InitializeComponent makes
            // both resource lookups use the chosen language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(isoLang);

            Assembly a = this.GetType().Assembly;
            ResMan = new System.Resources.ResourceManager("Evrerix.Resources.JalteZaRes", a);
        }

        #endregion

        #region GUI Main Constructor
        /// <summary>
        /// Order matters here: the language and ResMan must exist before JalteZaApp, the command
        /// line is parsed before the controls are built, and the controls must exist before
        /// handlers are attached. Any exception in the main setup block shows an error and disposes
        /// the form.
        /// </summary>
        public JalteZa(string[] args)
        {
            SetupLanguage();
            try
            {
                App = new JalteZaApp(args, ResMan);
            }
            catch (Exception ex)
            {
                AdUtils.ShowError("Error creating application object.\n" + ex.ToString());
            }

            try
            {
                App.ParseCommandline();
            }
            catch (Exception ex)
            {
                AdUtils.ShowError("Error on parsing commandline.\n" + ex.ToString());
            }
            
            InitializeComponent();
            try
            {
                // The splash screen stays up for 1000 ms while this thread sleeps, and is then
                // disposed.
                ShowProgramInfo(1000);

                #region dataGridViewLogger ändern
                dgvLoggen.AllowUserToAddRows = false;
                dgvLoggen.AllowUserToDeleteRows = false;
                dgvLoggen.AllowUserToOrderColumns = false;
                #endregion

                #region EventHandling App zu Gui
                // App errors are logged and echoed in the status bar.
                App.Error += delegate (object sender, AdErrorEventArgs e)
                {
                    App.EventLogFile.LogError(MethodBase.GetCurrentMethod(), e.Text);
                    UpdateStatusText(e.Text);
                };
                // A newly opened device moves the GUI to FileLoad, subscribes the form to that
                // device's events and shows the device in the property grid.
                App.DeviceChanged += delegate (object sender, AdDeviceChangedEventArgs e)
                {
                    UpdateGui(JalteZaStates.FileLoad);
                    RegisterDeviceEvents(e.Device);
                    propertyGridInfo.SelectedObject = e.Device;
                    propertyGridInfo.Update();
                    propertyGridInfo.Refresh();
                    System.Windows.Forms.Application.DoEvents();
                };
                #endregion

                // The interval box holds seconds, so '0.5' becomes 500 ms. It is applied only
                // while polling is stopped. Text that doesn't parse, or that gives less than the 1
                // ms the timer accepts, throws and is ignored.
                toolStripTextBoxInterval.TextChanged += delegate (object d, EventArgs e)
                {
                    try
                    {
                        if (!timerInterval.Enabled)
                        {
                            timerInterval.Interval = (int)(1000 * double.Parse(toolStripTextBoxInterval.Text));
                        }
                    }
                    catch { }
                };
                // Polling follows the Dynamic Values toggle, and the logging states it raises fall
                // through UpdateGui's default branch.
                tbDynamicValues.CheckedChanged += delegate (object d, EventArgs e)
                {
                    timerInterval.Enabled = tbDynamicValues.Checked;
                    if (timerInterval.Enabled)
                    {
                        UpdateGui(JalteZaStates.StartLogging);
                    }
                    else
                    {
                        UpdateGui(JalteZaStates.EndLogging);
                    }
                };

                #region Logging Funktionalität
                // The starting interval is parsed from the box's initial resource text; a parse
                // failure here aborts the whole setup block.
                timerInterval = new System.Windows.Forms.Timer();
                timerInterval.Tick += new EventHandler(TimerIntervalTick);
                timerInterval.Interval = (int)(1000 * double.Parse(toolStripTextBoxInterval.Text));

                #endregion

                #region verwaltung und update der EventLoggerGui
                listBoxEvents.SelectedIndexChanged += new System.EventHandler(listBoxEvents_SelectedIndexChanged);
                // Every logged event is appended to the event list through LogEvent.
                App.EventLogFile.EventLogged += delegate (object sender, AdEventLoggedEventArgs e) { LogEvent(e.LogEvent.LogText); };
                #endregion

                #region event transmitstate update

                printDocument.PrintPage += new PrintPageEventHandler(EvrerixStudio_PrintPage);
                // BeginPrint rebuilds the queues for each rendering, because drawing a page
                // consumes them.
                printDocument.BeginPrint += delegate (object sender, PrintEventArgs e) { InitPrintJob(); };

                #region Logging Button
                UpdateLogstatusText("");
                // This button only updates the status text. Whether rows actually go to the CSV
                // file is checked in TimerIntervalTick on every tick.
                tsbCsvLogfileEnable.Click += delegate (object sender, EventArgs e)
                {
                    if (tsbCsvLogfileEnable.Checked)
                    {
                        if (App.CsvLogFile != null)
                        {
                            UpdateLogstatusText(string.Format("Log: '{0}'", App.CsvLogFile.Filename));
                        }
                        else
                        {
                            UpdateLogstatusText("Keine Logdatei ausgewählt!");
                        }
                    }
                    else
                    {
                        UpdateLogstatusText("");
                    }
                };
                tsbCsvLogfileSelect.Click += delegate (object sender, EventArgs e) { SetupCsvLogFile(); };
                #endregion
                #region internet download
                tsExtrasDownloadAusInternet.Click += delegate (object sender, EventArgs e) { FirmwareUpdateFromInternetOnlyDownload(); };

                #endregion

                #endregion

                EditControls = panelEdit.Controls;   // für Zugriff aus dem Programm
                EditPanel = panelEdit;

                labelDescription.Font = TextFont;

                for (int devid = 1; devid < 248; devid++)
                {
                    cbSlaveAdress.Items.Add(devid.ToString());
                }
                cbSlaveAdress.SelectedIndex = 0;
                UpdateGui(JalteZaStates.Start);
                // A device opened from the command line gets its events and the FileLoad state
                // here, because the DeviceChanged handler was attached only after ParseCommandline
                // ran.
                if (App.Device != null) { RegisterDeviceEvents(App.Device); UpdateGui(JalteZaStates.FileLoad); }

                // On load, logs the executable name and folder, the config and temp paths, and
                // each header file entry with its version.
                Load += delegate (object s, EventArgs e)
                {
                    App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), "Start '" + Path.GetFileName(System.Windows.Forms.Application.ExecutablePath) + "'");
                    App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), "Program '" + Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "'");
                    App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), "Config '" + App.ConfigPath + "'");
                    App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), "Temp '" + App.TempPath + "'");
                    foreach (file fileListItem in App.HeaderFile.filelist)
                    {
                        string version = string.Format("{0}, Version {1}", fileListItem.name, fileListItem.version);
                        App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), version);
                    }

                };
            }
            catch (Exception ex)
            {
                AdUtils.ShowError("Error initialising GUI.\n" + ex.ToString());
                Dispose(true);
            }
        }
        #endregion
        /// <summary>
        /// Subscribes the form to the device's events. Disconnected and Timeout both drop the GUI
        /// to Disconnected, Progress feeds the status bar, and the transmit events switch the form
        /// between disabled and enabled.
        /// </summary>
        void RegisterDeviceEvents(Device device)
        {
            device.Connected += device_Connected;
            device.Disconnected += delegate (object sender, AdDisconnectedEventArgs e) { UpdateGui(JalteZaStates.Disconnected); };
            device.Progress += delegate (object sender, AdProgressEventArgs e) { UpdateProgress(e.Current, e.Total, e.Units); };
            device.Timeout += delegate (object sender, AdTimeoutEventArgs e) { UpdateGui(JalteZaStates.Disconnected); };
            device.BeginTransmit += device_BeginTransmit;
            device.EndTransmit += device_EndTransmit;
            device.AbortTransmitData += device_AbortTransmitData;
            device.TryConnect += device_TryConnect;
            device.Error += device_Error;
            device.Message += device_Message;
        }

        private void device_Message(object sender, AdMessageEventArgs e)
        {
            App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), e.Message);
        }

        private void device_Error(object sender, AdErrorEventArgs e)
        {
            App.EventLogFile.LogError(MethodBase.GetCurrentMethod(), e.ToString());
        }

        private void device_TryConnect(object sender, AdTryConnectEventArgs e)
        {
            UpdateStatusText(e.FwId);
            App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), e.ToString());
        }

        #region Update from Device effort
        #region Update Loggerbutton from device Datastate events
        /// <summary>
        /// An aborted transfer ends the transmit state like a normal end, then warns that the data
        /// is incomplete.
        /// </summary>
        private void device_AbortTransmitData(object sender, AdAbortTransmitEventArgs e)
        {
            App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), e.Message);
            UpdateGui(JalteZaStates.EndTransmit);
            AdUtils.ShowWarning(ResMan.GetString("str_datenuebertragung_unvollstaendig_fehler"));
        }

        /// <summary>
        /// The transfer counts as complete only when the device's progress count equals its total
        /// size; otherwise the same warning as for an abort is shown.
        /// </summary>
        private void device_EndTransmit(object sender, AdEndTransmitEventArgs e)
        {
            App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), e.Message);
            UpdateGui(JalteZaStates.EndTransmit);
            if (App.Device.DataSizeTotal == App.Device.DataSizeProgress)
            {
                AdUtils.ShowInfo(ResMan.GetString("str_vorgang_abgeschlossen"));
            }
            else
            {
                AdUtils.ShowWarning(ResMan.GetString("str_datenuebertragung_unvollstaendig_fehler"));
            }
        }

        private void device_BeginTransmit(object sender, AdBeginTransmitEventArgs e)
        {
            App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), e.Message);
            UpdateGui(JalteZaStates.BeginTransmit);
        }
        #endregion

        #region Update from Device connect effort
        /// <summary>
        /// Logs the link, switches to Connected and records the port both in App and in the
        /// SelectedPort setting.
        /// </summary>
        private void device_Connected(object sender, AdConnectedEventArgs e)
        {
            App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), string.Format("'{0}' on Port '{1}'.", App.VariantNode.label, App.Device.Port.PortName));
            UpdateGui(JalteZaStates.Connected);
            App.SetDetectedPort(e.Port.PortName);
            Settings.Default.SelectedPort = e.Port.PortName;
        }

        /// <summary>
        /// Invoke runs the update on the thread that owns the form and waits for it, whichever
        /// thread raised the event. Selecting the last entry keeps the newest event in view.
        /// </summary>
        private void LogEvent(string text)
        {
            this.Invoke(new MethodInvoker(
                delegate ()
                {
                    listBoxEvents.Items.Add(text);
                    listBoxEvents.SelectedIndex = listBoxEvents.Items.Count - 1;
                }
                )
            );
        }
        #endregion

        #region Update Statusbar Filter
        /// <summary>
        /// Maximum is set before Value so that a larger total is accepted; 40 of 100 shows the bar
        /// and '40/100' plus the units. When current equals total, the bar resets and hides. A
        /// value outside the range throws, and the catch only zeroes the bar.
        /// </summary>
        private void UpdateProgress(int current, int total, string units)
        {
            try
            {
                toolStripProgressBar.Maximum = total;
                toolStripProgressBar.Value = current;
                if (current == total)
                {
                    toolStripProgressBar.Value = 0;
                    toolStripProgressBar.Visible = false;
                }
                else
                {
                    toolStripProgressBar.Visible = true;
                }

                UpdateStatusText(string.Format("{0}/{1} {2}", current, total, units));
            }
            catch
            {
                toolStripProgressBar.Value = 0;
            }
            System.Windows.Forms.Application.DoEvents();
        }
        #endregion

        #endregion

        #region GUI Events queued
        /// <summary>
        /// A selection change counts as an edit and shows the description of the selected entry.
        /// </summary>
        private void combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateGui(JalteZaStates.StartEdit);
            labelDescription.Text = GetComboDescription((AdComboBox)sender);

        }
        /// <summary>
        /// Polling tick: the timer stays off while the work runs and is restarted only if Dynamic
        /// Values is still checked. Each grid, text box and combo box in the edit area is refreshed
        /// through UploadRecursive and redrawn. Then, if parameters are checked for logging, one
        /// row is added with the time and each checked node's value. Any exception stops polling
        /// and is logged.
        /// </summary>
        private void TimerIntervalTick(object sender, EventArgs e)
        {
            try
            {


                timerInterval.Enabled = false; // verhindert parallelen Aufruf
                foreach (Control c in EditControls)
                {
                    // Dispatch uses the runtime type name; labels and buttons fall to the default
                    // branch and are skipped.
                    string typestr = c.GetType().Name;



                    switch (typestr)
                    {
                        case "AdDataGridView":
                            AdDataGridView ag = (AdDataGridView)c;
                            App.Device.UploadRecursive(ag.Node);
                            ag.XmlToText();
                            break;

                        case "AdTextBox":
                            AdTextBox at = (AdTextBox)c;
                            App.Device.UploadRecursive(at.Node);
                            at.Format();
                            break;

                        case "AdComboBox":
                            AdComboBox ac = (AdComboBox)c;
                            App.Device.UploadRecursive(ac.Node);
                            ac.XmlToText();
                            break;

                        default:
                            break;
                    }


                }

                #region logging dgv mit tagged data
                if (dgvLoggen.Columns.Count > 1)    // wenn nur die Zeit in der dgv steht (1 Spalte) macht kein Logg-Informationc
                {

                    string[] vals = new string[dgvLoggen.Columns.Count];

                    vals[0] = DateTime.Now.ToString();
                    for (int i = 1; i < dgvLoggen.Columns.Count; i++)
                    {

                        // The column Tag holds the XmlNode set in SetupLogArea. Only data and list
                        // nodes get a value, and cells of other columns stay null.
                        XmlNode node = (XmlNode)dgvLoggen.Columns[i].Tag;
                        if (node != null)
                        {
                            App.Device.UploadRecursive(node);

                            if (node.Name.Equals("data"))
                            {
                                vals[i] = App.Device.DeviceFile.Format(node);
                            }
                            else if (node.Name.Equals("list"))
                            {
                                string val = App.Device.DeviceFile.GetValueFromListNode(node);
                                // A list cell shows the raw index followed by its label in
                                // parentheses, the same form as in the printout.
                                vals[i] = val + "(" + App.Device.DeviceFile.GetListLabel(node)[int.Parse(val)] + ")";
                            }
                        }
                    }
                    dgvLoggen.Rows.Add(vals);
                    if (App.CsvLogFile != null)
                    {
                        if (tsbCsvLogfileEnable.Checked)
                        {
                            App.CsvLogFile.LogCsv(vals);
                        }
                    }

                    // Scrolls so that the newest row is the first visible one.
                    dgvLoggen.FirstDisplayedScrollingRowIndex = dgvLoggen.Rows.Count - 1;
                }
                #endregion

                timerInterval.Enabled = tbDynamicValues.Checked;
            }
            catch (Exception ex)
            {
                timerInterval.Enabled = false;
                App.EventLogFile.LogError(MethodBase.GetCurrentMethod(), ex.Message);
            }
        }
        /// <summary>
        /// Shows the selected entry as a tooltip, so long lines can be read in full.
        /// </summary>
        private void listBoxEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(listBoxEvents, listBoxEvents.Text);
        }

        /// <summary>
        /// Sizes the window to 70 % of the working area's width and 80 % of its height, then
        /// centres it; a 1920×1040 area gives 1344×832.
        /// </summary>
        private void EvrerixStudioLoad(object sender, EventArgs e)
        {
            Rectangle rect = Screen.PrimaryScreen.WorkingArea;
            Width = rect.Width * 7 / 10;
            Height = rect.Height * 8 / 10;
            CenterToScreen();
        }
        #endregion

        #region GUI Constructor EventHandling

        /// <summary>
        /// Opens the variant stored in the menu item's Tag with the current slave address. A
        /// failure moves the GUI to FileError and is logged.
        /// </summary>
        private void DeviceVariantItem_Click(object sender, EventArgs e)
        {
            variant vari = (variant)((ToolStripMenuItem)sender).Tag;
            try
            {
                App.OpenDevice(vari, null, SlaveAddress);
            }
            catch (Exception ex)
            {
                UpdateGui(JalteZaStates.FileError);
                App.EventLogFile.LogError(MethodBase.GetCurrentMethod(), ex.Message);
            }

        }
        /// <summary>
        /// After a cell edit, the grid writes its text back to XML and at once redisplays from XML,
        /// so the cell shows the value as stored.
        /// </summary>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            AdDataGridView dgv = (AdDataGridView)sender;
            dgv.TextToXml();
            dgv.XmlToText();
            System.Windows.Forms.Application.DoEvents();
        }
        #endregion
        #endregion
        #endregion
        #endregion

        #region File Import/Export Parameters
        /// <summary>
        /// Imports a device file through App, then returns the GUI to Start, which rebuilds the
        /// device menu from the header file. Errors are only logged.
        /// </summary>
        void FileImportDeviceFile()
        {
            OpenFileDialog dlg = new OpenFileDialog();

            try
            {
                dlg.Filter = "*.xml|*.xml";
                dlg.DefaultExt = "xml";
                dlg.InitialDirectory = Environment.SpecialFolder.Personal.ToString();
                dlg.CheckPathExists = true;
                dlg.CheckFileExists = true;
                dlg.ShowDialog();
                if (dlg.FileName.Length > 0)
                {
                    App.ImportDeviceFile(dlg.FileName);
                    AdUtils.ShowInfo(string.Format("{0}'{1}'", ResMan.GetString("str_datei_importiert"), dlg.FileName));
                    UpdateGui(JalteZaStates.Start);
                }
            }
            catch (Exception ex)
            {
                App.EventLogFile.LogError(MethodBase.GetCurrentMethod(), ex.Message);
            }
        }
        /// <summary>
        /// Reads a parameter file and applies it only if it contains the loaded variant's firmware
        /// id. Each address left in UnhandledModbusRegisters is logged on its own line and turns
        /// the final message into a partial-import notice. A mismatch shows both keys, and nothing
        /// is applied.
        /// </summary>
        void FileImportParameter()
        {
            string msg = "";
            try
            {
                OpenFileDialog ofd = new OpenFileDialog()
                {
                    Filter = "*.dat|*.dat",
                    DefaultExt = "dat",
                    InitialDirectory = Environment.SpecialFolder.Personal.ToString(),
                    CheckPathExists = true,
                    CheckFileExists = true
                };
              
                ofd.ShowDialog();
                if (ofd.FileName.Length > 0)
                {
                    DeviceAdModbusFile dmf = new DeviceAdModbusFile(App, ofd.FileName);
                    if (dmf.FunctionSearchId(App.VariantNode.fwid) != "")
                    {
                        dmf.Upload();
                        foreach (string address in dmf.UnhandledModbusRegisters)
                        {
                            App.EventLogFile.LogWarning(MethodBase.GetCurrentMethod(), "UnhandledModbusRegister " + address);
                        }
                        if (dmf.UnhandledModbusRegisters.Count > 0)
                        {
                            msg = "Daten unvollständlig aus Parameterliste '" + ofd.FileName + "' importiert.";
                        }
                        else
                        {
                            msg = "Daten aus Parameterliste '" + ofd.FileName + "' importiert.";
                        }
                    }
                    else
                    {
                        msg = "Der Schlüssel der Datei stimmt nicht mit dem des geladenen Gerätes überein.\n\nDatei (" + ofd.FileName + "): '" + dmf.FunctionSearchId("C250") + "'.\nGerät (" + App.VariantNode.label + "): '" + App.VariantNode.fwid + "'.\n\nDie Daten wurden nicht importiert!";
                    }
                    dmf = null;
                    App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), msg);
                    AdUtils.ShowInfo(msg);
                }
            }
            catch (Exception ex)
            {
                App.EventLogFile.LogError(MethodBase.GetCurrentMethod(), ex.Message);
            }
        }
        /// <summary>
        /// Writes a parameter file in three steps: a header section with the variant's firmware id
        /// and four zero lines, then DeviceAdModbusFile.Download on the same file, then a closing
        /// section appended by a second writer in append mode. The header writer is disposed before
        /// dmf is created, so the file is not held open.
        /// </summary>
        void FileExportParameter()
        {
            string msg = "";
            try
            {
                SaveFileDialog ofd = new SaveFileDialog()
                {
                    Filter = "*.dat|*.dat",
                    DefaultExt = "dat",
                    InitialDirectory = Environment.SpecialFolder.Personal.ToString(),
                    OverwritePrompt = true

                };
             
                ofd.ShowDialog();
                if (ofd.FileName.Length > 0)
                {
                    using (StreamWriter sw = new StreamWriter(ofd.FileName))
                    {
                        sw.WriteLine("[Info]");
                        sw.WriteLine(App.VariantNode.fwid);
                        sw.WriteLine("0");
                        sw.WriteLine("0");
                        sw.WriteLine("0");
                        sw.WriteLine("0");
                        sw.WriteLine("[Tabelle]");
                        sw.Close();
                    }

                    DeviceAdModbusFile dmf = new DeviceAdModbusFile(App, ofd.FileName);
                    dmf.Download();
                    using (StreamWriter sw = new StreamWriter(ofd.FileName, true))
                    {
                        sw.WriteLine("[Ende]");
                        sw.Close();
                    }


                    msg = "Daten in Parameterliste '" + ofd.FileName + "' exportiert.";
                    AdUtils.ShowInfo(msg);
                    App.EventLogFile.LogInfo(MethodBase.GetCurrentMethod(), msg);
                }
            }
            catch (Exception ex)
            {
                App.EventLogFile.LogError(MethodBase.GetCurrentMethod(), ex.Message);
            }
        }


        #endregion

        /// <summary>
        /// Refreshes the file list and shows the splash with the OEM address and text in the
        /// current language, OS and runtime info, the logo, the file list and the readme. With a
        /// time above zero it blocks this thread for that many milliseconds and disposes the
        /// splash; with zero the splash stays open.
        /// </summary>
        void ShowProgramInfo(int time)
        {
            App.UpdateFileList();
            JalteZaSplash splash = new JalteZaSplash(
                App,
                App.HeaderFile.oem.adress[App.HeaderFile.LanguageShort],
                App.HeaderFile.oem.text[App.HeaderFile.LanguageShort],
                string.Format("OS Version: {0}\n.NET Framework: {1}\nCulture: {2}\nUICulture: {3}",
                System.Environment.OSVersion,
                System.Environment.Version,
                System.Globalization.CultureInfo.CurrentCulture,
                System.Globalization.CultureInfo.CurrentUICulture),
                App.LogoFileName,
                App.HeaderFile.filelist,
                App.GetReadme());

            splash.Show();
            System.Windows.Forms.Application.DoEvents();
            if (time > 0)
            {
                Thread.Sleep(time);
                splash.Dispose();
            }
        }
        /// <summary>
        /// Commits the edit panel. Every text box first parses its text into its node and redraws,
        /// then every combo writes its selected index into its list node. With EditOnDeviceEnabled
        /// each node is also sent through DownloadRecursive right away; otherwise only the XML
        /// changes.
        /// </summary>
        void SetEditParameters()
        {
            string typeStr;
            foreach (Control ct in EditControls)
            {
                typeStr = ct.GetType().Name;
                if (typeStr.Equals("AdTextBox"))
                {
                    AdTextBox atb = (AdTextBox)ct;
                    atb.Parse();
                    atb.Format();
                    if (Settings.Default.EditOnDeviceEnabled)
                    {
                        App.Device.DownloadRecursive(atb.Node);
                    }
                }
            }
            foreach (Control ct in EditControls)
            {
                typeStr = ct.GetType().Name;
                if (typeStr.Equals("AdComboBox"))
                {
                    AdComboBox acb = (AdComboBox)ct;
                    App.Device.DeviceFile.SetValueToListNode(acb.Node, acb.SelectedIndex);
                    if (Settings.Default.EditOnDeviceEnabled)
                    {
                        App.Device.DownloadRecursive(acb.Node);
                    }
                }
            }
        }
        /// <summary>
        /// Adds a log column keyed by the node's id when a data or list node is checked, and
        /// removes it when the node is unchecked; the null checks keep a column from being added
        /// twice. It recurses only into children that have children of their own, because leaf
        /// children get their own AfterCheck call when CheckAllChildNodes sets them.
        /// </summary>
        void SetupLogArea(TreeNode treeNode)
        {

            XmlNode xn = (XmlNode)treeNode.Tag;
            if (xn == null) { return; }
            if (xn.Name.Equals("data") || xn.Name.Equals("list"))
            {
                string id = xn.Attributes["id"].Value;
                if (treeNode.Checked)
                {
                    if (dgvLoggen.Columns[id] == null)
                    {
                        dgvLoggen.Columns.Add(id, App.Device.DeviceFile.GetLabel(xn));
                        dgvLoggen.Columns[id].Tag = xn;
                    }
                }
                else
                {
                    if (dgvLoggen.Columns[id] != null)
                    {
                        dgvLoggen.Columns.Remove(id);
                    }
                }
            }
            foreach (TreeNode node in treeNode.Nodes)
            {
                if (node.Nodes.Count > 0)
                {
                    SetupLogArea(node);
                }
            }
        }

        #region Control Creation
        private Label CreateLabel(Point pt, Size sz, string text)
        {
            return new Label
            {
                TextAlign = ContentAlignment.MiddleRight,
                Location = pt,
                Size = sz,
                Font = LabelFont,
                Text = text,
                AutoEllipsis = true
            };
        }
        private Label CreateUnit(Point pt, Size sz, string text)
        {
            return new Label
            {
                TextAlign = ContentAlignment.MiddleLeft,
                Location = pt,
                Size = sz,
                Font = LabelFont,
                Text = text
            };
        }
        /// <summary>
        /// Grid edits are committed cell by cell through dataGridView_CellEndEdit.
        /// </summary>
        private AdDataGridView CreateDataGridView(XmlNode xn)
        {
            AdDataGridView dgv = new AdDataGridView(xn, App.Device.DeviceFile)
            {
                Font = StandardFont
            };
            dgv.CellEndEdit += new DataGridViewCellEventHandler(dataGridView_CellEndEdit);
            return dgv;
        }
        /// <summary>
        /// idx selects which value of the node the box edits: 0 for single values, and 0 or 1 for
        /// the ends of a range. With EditOnDeviceEnabled the node is first refreshed through
        /// UploadRecursive, then formatted into the box.
        /// </summary>
        private AdTextBox CreateTextBox(XmlNode xn, int idx)
        {
            AdTextBox txtBox = new AdTextBox(idx, xn, App.Device.DeviceFile);
            if (Settings.Default.EditOnDeviceEnabled) { App.Device.UploadRecursive(xn); }
            txtBox.Format();
            txtBox.Font = StandardFont;
            txtBox.TextChanged += new EventHandler(txtBox_TextChanged);
            txtBox.GotFocus += new EventHandler(txtBox_GotFocus);
            return txtBox;
        }
        /// <summary>
        /// The combo is refreshed from the device only with EditOnDeviceEnabled; otherwise it shows
        /// what its constructor set from the node.
        /// </summary>
        private AdComboBox CreateComboBox(XmlNode xn)
        {
            AdComboBox cbBox = new AdComboBox(xn, App.Device.DeviceFile);
            if (Settings.Default.EditOnDeviceEnabled) { App.Device.UploadRecursive(xn); cbBox.XmlToText(); }
            cbBox.Font = StandardFont;
            cbBox.SelectedIndexChanged += new EventHandler(combo_SelectedIndexChanged);
            cbBox.GotFocus += new EventHandler(list_GotFocus);
            return cbBox;


        }

        #endregion

        #region Control AddEditControl
        /// <summary>
        /// List row: the label goes in column 0 and the combo in column 1.
        /// </summary>
        private AdComboBox AddListControl(XmlNode xn)
        {
            Label lbl = CreateLabel(EditLocation[0], EditSize[0], App.Device.DeviceFile.GetLabel(xn));
            EditControls.Add(lbl);
            AdComboBox cbBox = CreateComboBox(xn);
            cbBox.Location = EditLocation[1];
            cbBox.Size = EditSize[1];
            EditControls.Add(cbBox);
            return cbBox;
        }
        /// <summary>
        /// Data row: a label, one text box and the unit text from the node's 'unit' element.
        /// AddSignalControl below builds an identical row.
        /// </summary>
        private AdTextBox AddDataControl(XmlNode xn)
        {
            Label lbl;
            string s = "";
            s = App.Device.DeviceFile.GetLabel(xn);
            lbl = CreateLabel(EditLocation[0], EditSize[0], s);
            EditControls.Add(lbl);
            AdTextBox txtBox = CreateTextBox(xn, 0);
            txtBox.Location = EditLocation[1];
            txtBox.Size = EditSize[1];
            EditControls.Add(txtBox);
            s = App.Device.DeviceFile.GetExternElement(xn, "unit", "");
            Label lblUnit = CreateUnit(EditLocation[2], EditSize[2], s);
            EditControls.Add(lblUnit);
            return txtBox;
        }
        private AdTextBox AddSignalControl(XmlNode xn)
        {
            Label lbl;
            string s = "";
            s = App.Device.DeviceFile.GetLabel(xn);
            lbl = CreateLabel(EditLocation[0], EditSize[0], s);
            EditControls.Add(lbl);
            AdTextBox txtBox = CreateTextBox(xn, 0);
            txtBox.Location = EditLocation[1];
            txtBox.Size = EditSize[1];
            EditControls.Add(txtBox);
            s = App.Device.DeviceFile.GetExternElement(xn, "unit", "");
            Label lblUnit = CreateUnit(EditLocation[2], EditSize[2], s);
            EditControls.Add(lblUnit);
            return txtBox;
        }

        /// <summary>
        /// Range row: the two ends go in columns 1 and 2 with index 0 and 1, so the unit moves to
        /// column 3.
        /// </summary>
        private AdTextBox[] AddDataRangeControl(XmlNode xn)
        {
            Label lbl;
            string s = "";
            s = App.Device.DeviceFile.GetLabel(xn);
            lbl = CreateLabel(EditLocation[0], EditSize[0], s);
            EditControls.Add(lbl);
            AdTextBox[] txtBoxArray = new AdTextBox[2];

            txtBoxArray[0] = CreateTextBox(xn, 0);
            txtBoxArray[0].Location = EditLocation[1];
            txtBoxArray[0].Size = EditSize[1];
            txtBoxArray[1] = CreateTextBox(xn, 1);
            txtBoxArray[1].Location = EditLocation[2];
            txtBoxArray[1].Size = EditSize[2];
            EditControls.Add(txtBoxArray[0]);
            EditControls.Add(txtBoxArray[1]);
            s = App.Device.DeviceFile.GetExternElement(xn, "unit", "");
            Label lblUnit = CreateUnit(EditLocation[3], EditSize[3], s);
            EditControls.Add(lblUnit);
            return txtBoxArray;
        }

        /// <summary>
        /// Table row: only a label and the grid, which sits at column 1's position with its own
        /// size.
        /// </summary>
        private AdDataGridView AddTableControl(XmlNode xn)
        {
            Label lbl = CreateLabel(EditLocation[0], EditSize[0], App.Device.DeviceFile.GetLabel(xn));
            EditControls.Add(lbl);
            AdDataGridView dgv = CreateDataGridView(xn);
            dgv.Location = new Point(EditLocation[1].X, EditLocation[1].Y);
            EditControls.Add(dgv);
            return dgv;
        }


        /// <summary>
        /// Adds one row for an enabled node of the current variant and moves the cursor down by
        /// that row's height. The height comes from the created input control, or is 25 from the
        /// default size for other kinds. Nodes flagged as functions also get an OK button in column
        /// 4.
        /// </summary>
        private void AddEditControl(XmlNode xn)
        {
            if (App.Device.DeviceFile.GetEnable(xn) && App.Device.IsInVariant(xn))
            {
                int increase = EditSize[0].Height; ;
                switch (xn.Name)
                {

                    case "list":
                        increase = AddListControl(xn).Height;
                        break;
                    case "data":
                    case "doc":
                        increase = AddDataControl(xn).Height;
                        break;
                    case "datarange":
                        increase = AddDataRangeControl(xn)[0].Height;
                        break;
                    case "table":
                        increase = AddTableControl(xn).Height;
                        break;
                    default:
                        break;
                }
                if (App.Device.DeviceFile.GetFunction(xn))
                {
                    Button btn = new Button { Text = "OK", Tag = xn };
                    btn.Click += new EventHandler(FunctionButton_Click);
                    btn.Location = EditLocation[4];
                    btn.Size = EditSize[4];
                    EditControls.Add(btn);
                }
                IncrementEditTop(increase);
            }
            else
            {
                //Es gibt immer einen Childnoten pro Versionselement!!! Der ist nicht sichtbar und muss hier abgefangen werden
            }
        }
        #endregion

        /// <summary>
        /// All pending edits are committed before App.Device.WriteNode is called for the button's
        /// node, so that node holds the current panel values.
        /// </summary>
        void FunctionButton_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            XmlNode xn = (XmlNode)btn.Tag;
            SetEditParameters();

            App.Device.WriteNode(xn);
        }
        /// <summary>
        /// Any text change in an edit box arms commit and discard by moving to StartEdit.
        /// </summary>
        void txtBox_TextChanged(object sender, EventArgs e)
        {
            UpdateGui(JalteZaStates.StartEdit);
        }
        /// <summary>
        /// Only check changes made by the user (mouse or keyboard) cascade to children. The
        /// programmatic changes from that cascade arrive with action Unknown and stop there. Every
        /// change, either way, updates the log columns.
        /// </summary>
        void treeViewDevice_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Action != TreeViewAction.Unknown)
            {
                if (e.Node.Nodes.Count > 0)
                {
                    // Calls the CheckAllChildNodes method, passing in the current
                    // Checked value of the TreeNode whose checked state changed.
                    this.CheckAllChildNodes(e.Node, e.Node.Checked);
                }
            }
            SetupLogArea(e.Node);
        }

        /// <summary>
        /// The root node is the variant and carries no XmlNode, so it shows the device info instead
        /// of an edit area.
        /// </summary>
        void TreeViewDeviceAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Parent == null)
            {
                ShowDeviceInfo();

            }
            else
            {
                SetupEditArea();
            }

        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the menus, toolbars, split panes, tabs and status bar, applies localized text and
        /// images from the form's resources for the UI culture set earlier, and wires most clicks
        /// to MenuEventHandler. Items whose handlers are attached in the constructor, such as the
        /// CSV logging buttons and the download item, are only created here.
        /// </summary>
        public void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JalteZa));
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panelEdit = new System.Windows.Forms.Panel();
            this.labelName = new System.Windows.Forms.Label();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tbDiscardParameters = new System.Windows.Forms.ToolStripButton();
            this.tbSetParameters = new System.Windows.Forms.ToolStripButton();
            this.labelDescription = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControlDevice = new System.Windows.Forms.TabControl();
            this.tabPageDeviceData = new System.Windows.Forms.TabPage();
            this.tabPageDeviceInfo = new System.Windows.Forms.TabPage();
            this.propertyGridInfo = new System.Windows.Forms.PropertyGrid();
            this.tabDetailBereich = new System.Windows.Forms.TabControl();
            this.tabPageEdit = new System.Windows.Forms.TabPage();
            this.tabPageLoggen = new System.Windows.Forms.TabPage();
            this.dgvLoggen = new System.Windows.Forms.DataGridView();
            this.toolStripDatenLoggen = new System.Windows.Forms.ToolStrip();
            this.tsbCsvLogfileEnable = new System.Windows.Forms.ToolStripButton();
            this.tstbLogfile = new System.Windows.Forms.ToolStripTextBox();
            this.tsbCsvLogfileSelect = new System.Windows.Forms.ToolStripButton();
            this.tabPageLog = new System.Windows.Forms.TabPage();
            this.listBoxEvents = new System.Windows.Forms.ListBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelConnectionState = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslLogstatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsFileImportParameter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsFileImportDeviceFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsFileExportEvents = new System.Windows.Forms.ToolStripMenuItem();
            this.tsFileExportParameter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tsFilePrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.tsFilePrint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDeviceConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.tsDeviceUpload = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDeviceDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.tsDeviceReset = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDeviceFactorySettings = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExtras = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExtrasOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExtrasFirmware = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExtrasFirmwareCheckInternetUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExtrasDownloadAusInternet = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExtrasFirmwareInternetUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExtrasFirmwareFileUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.hilfeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsHelpInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsHelpShow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbFileOpen = new System.Windows.Forms.ToolStripButton();
            this.tbFileSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButtonSelectDevice = new System.Windows.Forms.ToolStripDropDownButton();
            this.tbConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tbUpload = new System.Windows.Forms.ToolStripButton();
            this.tbDownload = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tbReset = new System.Windows.Forms.ToolStripButton();
            this.tbWerkswerte = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripTextBoxInterval = new System.Windows.Forms.ToolStripTextBox();
            this.tbDynamicValues = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.cbSlaveAdress = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.tbPdf = new System.Windows.Forms.ToolStripButton();
            this.tbHandbuch = new System.Windows.Forms.ToolStripButton();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.neuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.öffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.speichernToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.druckenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControlDevice.SuspendLayout();
            this.tabPageDeviceInfo.SuspendLayout();
            this.tabDetailBereich.SuspendLayout();
            this.tabPageEdit.SuspendLayout();
            this.tabPageLoggen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLoggen)).BeginInit();
            this.toolStripDatenLoggen.SuspendLayout();
            this.tabPageLog.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripProgressBar1
            // 
            resources.ApplyResources(toolStripProgressBar1, "toolStripProgressBar1");
            toolStripProgressBar1.ForeColor = System.Drawing.SystemColors.ControlText;
            toolStripProgressBar1.Margin = new System.Windows.Forms.Padding(10);
            toolStripProgressBar1.Name = "toolStripProgressBar1";
            toolStripProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            toolStripProgressBar1.Value = 50;
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
            this.splitContainer2.Panel1.Controls.Add(this.panelEdit);
            this.splitContainer2.Panel1.Controls.Add(this.labelName);
            this.splitContainer2.Panel1.Controls.Add(this.toolStrip2);
            this.toolTip1.SetToolTip(this.splitContainer2.Panel1, resources.GetString("splitContainer2.Panel1.ToolTip"));
            // 
            // splitContainer2.Panel2
            // 
            resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
            this.splitContainer2.Panel2.Controls.Add(this.labelDescription);
            this.toolTip1.SetToolTip(this.splitContainer2.Panel2, resources.GetString("splitContainer2.Panel2.ToolTip"));
            this.toolTip1.SetToolTip(this.splitContainer2, resources.GetString("splitContainer2.ToolTip"));
            // 
            // panelEdit
            // 
            resources.ApplyResources(this.panelEdit, "panelEdit");
            this.panelEdit.BackColor = System.Drawing.SystemColors.Control;
            this.panelEdit.Name = "panelEdit";
            this.toolTip1.SetToolTip(this.panelEdit, resources.GetString("panelEdit.ToolTip"));
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.labelName.ForeColor = System.Drawing.SystemColors.InfoText;
            this.labelName.Name = "labelName";
            this.toolTip1.SetToolTip(this.labelName, resources.GetString("labelName.ToolTip"));
            // 
            // toolStrip2
            // 
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbDiscardParameters,
            this.tbSetParameters});
            this.toolStrip2.Name = "toolStrip2";
            this.toolTip1.SetToolTip(this.toolStrip2, resources.GetString("toolStrip2.ToolTip"));
            // 
            // tbDiscardParameters
            // 
            resources.ApplyResources(this.tbDiscardParameters, "tbDiscardParameters");
            this.tbDiscardParameters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbDiscardParameters.Name = "tbDiscardParameters";
            this.tbDiscardParameters.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tbSetParameters
            // 
            resources.ApplyResources(this.tbSetParameters, "tbSetParameters");
            this.tbSetParameters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbSetParameters.Name = "tbSetParameters";
            this.tbSetParameters.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            this.toolTip1.SetToolTip(this.labelDescription, resources.GetString("labelDescription.ToolTip"));
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.CausesValidation = false;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.tabControlDevice);
            this.toolTip1.SetToolTip(this.splitContainer1.Panel1, resources.GetString("splitContainer1.Panel1.ToolTip"));
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.tabDetailBereich);
            this.toolTip1.SetToolTip(this.splitContainer1.Panel2, resources.GetString("splitContainer1.Panel2.ToolTip"));
            this.toolTip1.SetToolTip(this.splitContainer1, resources.GetString("splitContainer1.ToolTip"));
            // 
            // tabControlDevice
            // 
            resources.ApplyResources(this.tabControlDevice, "tabControlDevice");
            this.tabControlDevice.Controls.Add(this.tabPageDeviceData);
            this.tabControlDevice.Controls.Add(this.tabPageDeviceInfo);
            this.tabControlDevice.Name = "tabControlDevice";
            this.tabControlDevice.SelectedIndex = 0;
            this.toolTip1.SetToolTip(this.tabControlDevice, resources.GetString("tabControlDevice.ToolTip"));
            // 
            // tabPageDeviceData
            // 
            resources.ApplyResources(this.tabPageDeviceData, "tabPageDeviceData");
            this.tabPageDeviceData.Name = "tabPageDeviceData";
            this.toolTip1.SetToolTip(this.tabPageDeviceData, resources.GetString("tabPageDeviceData.ToolTip"));
            this.tabPageDeviceData.UseVisualStyleBackColor = true;
            // 
            // tabPageDeviceInfo
            // 
            resources.ApplyResources(this.tabPageDeviceInfo, "tabPageDeviceInfo");
            this.tabPageDeviceInfo.Controls.Add(this.propertyGridInfo);
            this.tabPageDeviceInfo.Name = "tabPageDeviceInfo";
            this.toolTip1.SetToolTip(this.tabPageDeviceInfo, resources.GetString("tabPageDeviceInfo.ToolTip"));
            this.tabPageDeviceInfo.UseVisualStyleBackColor = true;
            // 
            // propertyGridInfo
            // 
            resources.ApplyResources(this.propertyGridInfo, "propertyGridInfo");
            this.propertyGridInfo.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.propertyGridInfo.Name = "propertyGridInfo";
            this.toolTip1.SetToolTip(this.propertyGridInfo, resources.GetString("propertyGridInfo.ToolTip"));
            // 
            // tabDetailBereich
            // 
            resources.ApplyResources(this.tabDetailBereich, "tabDetailBereich");
            this.tabDetailBereich.Controls.Add(this.tabPageEdit);
            this.tabDetailBereich.Controls.Add(this.tabPageLoggen);
            this.tabDetailBereich.Controls.Add(this.tabPageLog);
            this.tabDetailBereich.Name = "tabDetailBereich";
            this.tabDetailBereich.SelectedIndex = 0;
            this.toolTip1.SetToolTip(this.tabDetailBereich, resources.GetString("tabDetailBereich.ToolTip"));
            // 
            // tabPageEdit
            // 
            resources.ApplyResources(this.tabPageEdit, "tabPageEdit");
            this.tabPageEdit.BackColor = System.Drawing.Color.Transparent;
            this.tabPageEdit.Controls.Add(this.splitContainer2);
            this.tabPageEdit.Name = "tabPageEdit";
            this.toolTip1.SetToolTip(this.tabPageEdit, resources.GetString("tabPageEdit.ToolTip"));
            this.tabPageEdit.UseVisualStyleBackColor = true;
            // 
            // tabPageLoggen
            // 
            resources.ApplyResources(this.tabPageLoggen, "tabPageLoggen");
            this.tabPageLoggen.Controls.Add(this.dgvLoggen);
            this.tabPageLoggen.Controls.Add(this.toolStripDatenLoggen);
            this.tabPageLoggen.Name = "tabPageLoggen";
            this.toolTip1.SetToolTip(this.tabPageLoggen, resources.GetString("tabPageLoggen.ToolTip"));
            this.tabPageLoggen.UseVisualStyleBackColor = true;
            // 
            // dgvLoggen
            // 
            resources.ApplyResources(this.dgvLoggen, "dgvLoggen");
            this.dgvLoggen.AllowUserToAddRows = false;
            this.dgvLoggen.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvLoggen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLoggen.Name = "dgvLoggen";
            this.dgvLoggen.ShowEditingIcon = false;
            this.toolTip1.SetToolTip(this.dgvLoggen, resources.GetString("dgvLoggen.ToolTip"));
            // 
            // toolStripDatenLoggen
            // 
            resources.ApplyResources(this.toolStripDatenLoggen, "toolStripDatenLoggen");
            this.toolStripDatenLoggen.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripDatenLoggen.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStripDatenLoggen.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCsvLogfileEnable,
            this.tstbLogfile,
            this.tsbCsvLogfileSelect});
            this.toolStripDatenLoggen.Name = "toolStripDatenLoggen";
            this.toolTip1.SetToolTip(this.toolStripDatenLoggen, resources.GetString("toolStripDatenLoggen.ToolTip"));
            // 
            // tsbCsvLogfileEnable
            // 
            resources.ApplyResources(this.tsbCsvLogfileEnable, "tsbCsvLogfileEnable");
            this.tsbCsvLogfileEnable.CheckOnClick = true;
            this.tsbCsvLogfileEnable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCsvLogfileEnable.Name = "tsbCsvLogfileEnable";
            // 
            // tstbLogfile
            // 
            resources.ApplyResources(this.tstbLogfile, "tstbLogfile");
            this.tstbLogfile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tstbLogfile.Name = "tstbLogfile";
            // 
            // tsbCsvLogfileSelect
            // 
            resources.ApplyResources(this.tsbCsvLogfileSelect, "tsbCsvLogfileSelect");
            this.tsbCsvLogfileSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbCsvLogfileSelect.Name = "tsbCsvLogfileSelect";
            // 
            // tabPageLog
            // 
            resources.ApplyResources(this.tabPageLog, "tabPageLog");
            this.tabPageLog.Controls.Add(this.listBoxEvents);
            this.tabPageLog.Name = "tabPageLog";
            this.toolTip1.SetToolTip(this.tabPageLog, resources.GetString("tabPageLog.ToolTip"));
            this.tabPageLog.UseVisualStyleBackColor = true;
            // 
            // listBoxEvents
            // 
            resources.ApplyResources(this.listBoxEvents, "listBoxEvents");
            this.listBoxEvents.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBoxEvents.FormattingEnabled = true;
            this.listBoxEvents.Name = "listBoxEvents";
            this.toolTip1.SetToolTip(this.listBoxEvents, resources.GetString("listBoxEvents.ToolTip"));
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelConnectionState,
            this.toolStripProgressBar,
            this.toolStripStatus,
            this.tsslLogstatus});
            this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolTip1.SetToolTip(this.statusStrip1, resources.GetString("statusStrip1.ToolTip"));
            // 
            // toolStripStatusLabelConnectionState
            // 
            resources.ApplyResources(this.toolStripStatusLabelConnectionState, "toolStripStatusLabelConnectionState");
            this.toolStripStatusLabelConnectionState.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabelConnectionState.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.toolStripStatusLabelConnectionState.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripStatusLabelConnectionState.Name = "toolStripStatusLabelConnectionState";
            // 
            // toolStripProgressBar
            // 
            resources.ApplyResources(this.toolStripProgressBar, "toolStripProgressBar");
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Step = 1;
            this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // toolStripStatus
            // 
            resources.ApplyResources(this.toolStripStatus, "toolStripStatus");
            this.toolStripStatus.Name = "toolStripStatus";
            // 
            // tsslLogstatus
            // 
            resources.ApplyResources(this.tsslLogstatus, "tsslLogstatus");
            this.tsslLogstatus.Name = "tsslLogstatus";
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem,
            this.tsDevice,
            this.tsExtras,
            this.hilfeToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            this.toolTip1.SetToolTip(this.menuStrip1, resources.GetString("menuStrip1.ToolTip"));
            // 
            // dateiToolStripMenuItem
            // 
            resources.ApplyResources(this.dateiToolStripMenuItem, "dateiToolStripMenuItem");
            this.dateiToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsFileOpen,
            this.tsFileSave,
            this.toolStripSeparator4,
            this.toolStripMenuItem5,
            this.toolStripMenuItem4,
            this.toolStripSeparator9,
            this.tsFilePrintPreview,
            this.tsFilePrint,
            this.toolStripSeparator5,
            this.tsFileExit});
            this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
            // 
            // tsFileOpen
            // 
            resources.ApplyResources(this.tsFileOpen, "tsFileOpen");
            this.tsFileOpen.Name = "tsFileOpen";
            this.tsFileOpen.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tsFileSave
            // 
            resources.ApplyResources(this.tsFileSave, "tsFileSave");
            this.tsFileSave.Name = "tsFileSave";
            this.tsFileSave.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStripSeparator4
            // 
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // toolStripMenuItem5
            // 
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            this.toolStripMenuItem5.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsFileImportParameter,
            this.tsFileImportDeviceFile});
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            // 
            // tsFileImportParameter
            // 
            resources.ApplyResources(this.tsFileImportParameter, "tsFileImportParameter");
            this.tsFileImportParameter.Name = "tsFileImportParameter";
            this.tsFileImportParameter.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tsFileImportDeviceFile
            // 
            resources.ApplyResources(this.tsFileImportDeviceFile, "tsFileImportDeviceFile");
            this.tsFileImportDeviceFile.Name = "tsFileImportDeviceFile";
            this.tsFileImportDeviceFile.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStripMenuItem4
            // 
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            this.toolStripMenuItem4.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsFileExportEvents,
            this.tsFileExportParameter});
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            // 
            // tsFileExportEvents
            // 
            resources.ApplyResources(this.tsFileExportEvents, "tsFileExportEvents");
            this.tsFileExportEvents.Name = "tsFileExportEvents";
            this.tsFileExportEvents.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tsFileExportParameter
            // 
            resources.ApplyResources(this.tsFileExportParameter, "tsFileExportParameter");
            this.tsFileExportParameter.Name = "tsFileExportParameter";
            this.tsFileExportParameter.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStripSeparator9
            // 
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            // 
            // tsFilePrintPreview
            // 
            resources.ApplyResources(this.tsFilePrintPreview, "tsFilePrintPreview");
            this.tsFilePrintPreview.Name = "tsFilePrintPreview";
            this.tsFilePrintPreview.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tsFilePrint
            // 
            resources.ApplyResources(this.tsFilePrint, "tsFilePrint");
            this.tsFilePrint.Name = "tsFilePrint";
            this.tsFilePrint.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStripSeparator5
            // 
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // tsFileExit
            // 
            resources.ApplyResources(this.tsFileExit, "tsFileExit");
            this.tsFileExit.Name = "tsFileExit";
            this.tsFileExit.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tsDevice
            // 
            resources.ApplyResources(this.tsDevice, "tsDevice");
            this.tsDevice.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsDeviceConnect,
            this.toolStripSeparator11,
            this.tsDeviceUpload,
            this.tsDeviceDownload,
            this.toolStripSeparator12,
            this.tsDeviceReset,
            this.tsDeviceFactorySettings});
            this.tsDevice.Name = "tsDevice";
            // 
            // tsDeviceConnect
            // 
            resources.ApplyResources(this.tsDeviceConnect, "tsDeviceConnect");
            this.tsDeviceConnect.Name = "tsDeviceConnect";
            this.tsDeviceConnect.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStripSeparator11
            // 
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            // 
            // tsDeviceUpload
            // 
            resources.ApplyResources(this.tsDeviceUpload, "tsDeviceUpload");
            this.tsDeviceUpload.Name = "tsDeviceUpload";
            this.tsDeviceUpload.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tsDeviceDownload
            // 
            resources.ApplyResources(this.tsDeviceDownload, "tsDeviceDownload");
            this.tsDeviceDownload.Name = "tsDeviceDownload";
            this.tsDeviceDownload.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStripSeparator12
            // 
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            // 
            // tsDeviceReset
            // 
            resources.ApplyResources(this.tsDeviceReset, "tsDeviceReset");
            this.tsDeviceReset.Name = "tsDeviceReset";
            this.tsDeviceReset.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tsDeviceFactorySettings
            // 
            resources.ApplyResources(this.tsDeviceFactorySettings, "tsDeviceFactorySettings");
            this.tsDeviceFactorySettings.Name = "tsDeviceFactorySettings";
            this.tsDeviceFactorySettings.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tsExtras
            // 
            resources.ApplyResources(this.tsExtras, "tsExtras");
            this.tsExtras.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsExtrasOptions,
            this.tsExtrasFirmware});
            this.tsExtras.Name = "tsExtras";
            // 
            // tsExtrasOptions
            // 
            resources.ApplyResources(this.tsExtrasOptions, "tsExtrasOptions");
            this.tsExtrasOptions.Name = "tsExtrasOptions";
            this.tsExtrasOptions.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tsExtrasFirmware
            // 
            resources.ApplyResources(this.tsExtrasFirmware, "tsExtrasFirmware");
            this.tsExtrasFirmware.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsExtrasFirmwareCheckInternetUpdate,
            this.tsExtrasDownloadAusInternet,
            this.tsExtrasFirmwareInternetUpdate,
            this.tsExtrasFirmwareFileUpdate});
            this.tsExtrasFirmware.Name = "tsExtrasFirmware";
            // 
            // tsExtrasFirmwareCheckInternetUpdate
            // 
            resources.ApplyResources(this.tsExtrasFirmwareCheckInternetUpdate, "tsExtrasFirmwareCheckInternetUpdate");
            this.tsExtrasFirmwareCheckInternetUpdate.Name = "tsExtrasFirmwareCheckInternetUpdate";
            this.tsExtrasFirmwareCheckInternetUpdate.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tsExtrasDownloadAusInternet
            // 
            resources.ApplyResources(this.tsExtrasDownloadAusInternet, "tsExtrasDownloadAusInternet");
            this.tsExtrasDownloadAusInternet.Name = "tsExtrasDownloadAusInternet";
            // 
            // tsExtrasFirmwareInternetUpdate
            // 
            resources.ApplyResources(this.tsExtrasFirmwareInternetUpdate, "tsExtrasFirmwareInternetUpdate");
            this.tsExtrasFirmwareInternetUpdate.Name = "tsExtrasFirmwareInternetUpdate";
            this.tsExtrasFirmwareInternetUpdate.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tsExtrasFirmwareFileUpdate
            // 
            resources.ApplyResources(this.tsExtrasFirmwareFileUpdate, "tsExtrasFirmwareFileUpdate");
            this.tsExtrasFirmwareFileUpdate.Name = "tsExtrasFirmwareFileUpdate";
            this.tsExtrasFirmwareFileUpdate.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // hilfeToolStripMenuItem
            // 
            resources.ApplyResources(this.hilfeToolStripMenuItem, "hilfeToolStripMenuItem");
            this.hilfeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsHelpInfo,
            this.tsHelpShow});
            this.hilfeToolStripMenuItem.Name = "hilfeToolStripMenuItem";
            // 
            // tsHelpInfo
            // 
            resources.ApplyResources(this.tsHelpInfo, "tsHelpInfo");
            this.tsHelpInfo.Name = "tsHelpInfo";
            this.tsHelpInfo.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tsHelpShow
            // 
            resources.ApplyResources(this.tsHelpShow, "tsHelpShow");
            this.tsHelpShow.Name = "tsHelpShow";
            this.tsHelpShow.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbFileOpen,
            this.tbFileSave,
            this.toolStripSeparator2,
            this.toolStripDropDownButtonSelectDevice,
            this.tbConnect,
            this.toolStripSeparator6,
            this.tbUpload,
            this.tbDownload,
            this.toolStripSeparator10,
            this.tbReset,
            this.tbWerkswerte,
            this.toolStripSeparator7,
            this.toolStripTextBoxInterval,
            this.tbDynamicValues,
            this.toolStripSeparator8,
            this.cbSlaveAdress,
            this.toolStripSeparator13,
            this.tbPdf,
            this.tbHandbuch});
            this.toolStrip1.Name = "toolStrip1";
            this.toolTip1.SetToolTip(this.toolStrip1, resources.GetString("toolStrip1.ToolTip"));
            // 
            // tbFileOpen
            // 
            resources.ApplyResources(this.tbFileOpen, "tbFileOpen");
            this.tbFileOpen.Name = "tbFileOpen";
            this.tbFileOpen.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tbFileSave
            // 
            resources.ApplyResources(this.tbFileSave, "tbFileSave");
            this.tbFileSave.Name = "tbFileSave";
            this.tbFileSave.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // toolStripDropDownButtonSelectDevice
            // 
            resources.ApplyResources(this.toolStripDropDownButtonSelectDevice, "toolStripDropDownButtonSelectDevice");
            this.toolStripDropDownButtonSelectDevice.Name = "toolStripDropDownButtonSelectDevice";
            // 
            // tbConnect
            // 
            resources.ApplyResources(this.tbConnect, "tbConnect");
            this.tbConnect.Name = "tbConnect";
            this.tbConnect.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStripSeparator6
            // 
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // 
            // tbUpload
            // 
            resources.ApplyResources(this.tbUpload, "tbUpload");
            this.tbUpload.Name = "tbUpload";
            this.tbUpload.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tbDownload
            // 
            resources.ApplyResources(this.tbDownload, "tbDownload");
            this.tbDownload.Name = "tbDownload";
            this.tbDownload.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStripSeparator10
            // 
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            // 
            // tbReset
            // 
            resources.ApplyResources(this.tbReset, "tbReset");
            this.tbReset.Name = "tbReset";
            this.tbReset.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tbWerkswerte
            // 
            resources.ApplyResources(this.tbWerkswerte, "tbWerkswerte");
            this.tbWerkswerte.Name = "tbWerkswerte";
            this.tbWerkswerte.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStripSeparator7
            // 
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // toolStripTextBoxInterval
            // 
            resources.ApplyResources(this.toolStripTextBoxInterval, "toolStripTextBoxInterval");
            this.toolStripTextBoxInterval.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolStripTextBoxInterval.Name = "toolStripTextBoxInterval";
            // 
            // tbDynamicValues
            // 
            resources.ApplyResources(this.tbDynamicValues, "tbDynamicValues");
            this.tbDynamicValues.CheckOnClick = true;
            this.tbDynamicValues.Name = "tbDynamicValues";
            // 
            // toolStripSeparator8
            // 
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // cbSlaveAdress
            // 
            resources.ApplyResources(this.cbSlaveAdress, "cbSlaveAdress");
            this.cbSlaveAdress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSlaveAdress.DropDownWidth = 40;
            this.cbSlaveAdress.Name = "cbSlaveAdress";
            this.cbSlaveAdress.SelectedIndexChanged += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStripSeparator13
            // 
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            // 
            // tbPdf
            // 
            resources.ApplyResources(this.tbPdf, "tbPdf");
            this.tbPdf.Name = "tbPdf";
            this.tbPdf.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // tbHandbuch
            // 
            resources.ApplyResources(this.tbHandbuch, "tbHandbuch");
            this.tbHandbuch.Name = "tbHandbuch";
            this.tbHandbuch.Click += new System.EventHandler(this.MenuEventHandler);
            // 
            // toolStripStatusLabel1
            // 
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Spring = true;
            // 
            // toolStripStatusLabel2
            // 
            resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Spring = true;
            // 
            // toolStripStatusLabel3
            // 
            resources.ApplyResources(this.toolStripStatusLabel3, "toolStripStatusLabel3");
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Spring = true;
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neuToolStripMenuItem,
            this.öffnenToolStripMenuItem,
            this.speichernToolStripMenuItem,
            this.toolStripSeparator1,
            this.toolStripMenuItem3,
            this.druckenToolStripMenuItem,
            this.toolStripSeparator3,
            this.toolStripMenuItem2});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // neuToolStripMenuItem
            // 
            resources.ApplyResources(this.neuToolStripMenuItem, "neuToolStripMenuItem");
            this.neuToolStripMenuItem.Name = "neuToolStripMenuItem";
            // 
            // öffnenToolStripMenuItem
            // 
            resources.ApplyResources(this.öffnenToolStripMenuItem, "öffnenToolStripMenuItem");
            this.öffnenToolStripMenuItem.Name = "öffnenToolStripMenuItem";
            // 
            // speichernToolStripMenuItem
            // 
            resources.ApplyResources(this.speichernToolStripMenuItem, "speichernToolStripMenuItem");
            this.speichernToolStripMenuItem.Name = "speichernToolStripMenuItem";
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // toolStripMenuItem3
            // 
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // druckenToolStripMenuItem
            // 
            resources.ApplyResources(this.druckenToolStripMenuItem, "druckenToolStripMenuItem");
            this.druckenToolStripMenuItem.Name = "druckenToolStripMenuItem";
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // toolStripMenuItem2
            // 
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // JalteZa
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Name = "JalteZa";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.EvrerixStudioLoad);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControlDevice.ResumeLayout(false);
            this.tabPageDeviceInfo.ResumeLayout(false);
            this.tabDetailBereich.ResumeLayout(false);
            this.tabPageEdit.ResumeLayout(false);
            this.tabPageLoggen.ResumeLayout(false);
            this.tabPageLoggen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLoggen)).EndInit();
            this.toolStripDatenLoggen.ResumeLayout(false);
            this.toolStripDatenLoggen.PerformLayout();
            this.tabPageLog.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
