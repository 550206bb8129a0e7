/*
 * Shows the current device on a dashboard that has one instance, and keeps it current by reacting
 * to the device manager's state and progress events. The constructor binds the file name, the
 * changed and synchronized flags, the device label and text, and the connection info to two
 * BindingSources. The state handler later puts the real file and driver objects into those
 * sources. On each state change the handler rebuilds the link list through CreateLink, reloads the
 * device picture and shows or hides the progress panel. Clicking a link downloads a PDF or text
 * file into the download folder before opening it, or opens any other address directly.
 */
using garnolia.Interfaces;
using garnolia.Net;
using garnolia.Utils;
using TordeTix.IO;
using TordeTix.Utils;
using TordeTix.Xml;
using System;
using System.Drawing;
using System.Windows.Forms;

using DeviceManager = TordeTix.IO.DeviceManager;
using TextBox = System.Windows.Forms.TextBox;
using Label = System.Windows.Forms.Label;
using Dictionary = System.Collections.Generic.Dictionary<string, string>;

namespace TordeTix.Forms
{
    public class DashboardForm
        : BaseForm
    {
        /// <summary>
        /// One tooltip shared by every label that uses labelFileName_MouseEnter.
        /// </summary>
        private ToolTip toolTip = new ToolTip();

        #region Fields

        /// <summary>
        /// Backing field for Instance; it stays null until the first read creates the form.
        /// </summary>
        private static DashboardForm instance = null;

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel panelDashboard;
        private Panel panelDashboardPicture;
        private PictureBox pictureboxDevice;
        private Panel panelDashboardProgress;
        private Panel panelDashboardLinks;
        private Label lblLinks;
        private Panel panelDashboardConnection;
        private Label lblConnection;
        private Label lblDeviceName;
        private Panel panelLinks;
        private Label labelInterface;
        private Label lblProgress;
        private RichTextBox richTextDeviceConnection;
        private Label lblData;
        private AdSharpControls.AdProgressControl progressControl1;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblSync;
        private Label lblSaved;
        private Label lblFileName;
        public Label labelFileName;
        public Label labelSync;
        public Label labelChanged;
        private FlowLayoutPanel flowLayoutPanelOtherLinks;
        private Label labelDeviceText;
        private BindingSource DeviceFileBindingSource = new BindingSource();
        private BindingSource DeviceDriverBindingSource = new BindingSource();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Private, so the form can only be created through Instance.
        /// </summary>
        private DashboardForm()
        {
            // TitleVisible is set to false after InitializeComponent, so it overrides the true
            // value that the layout code assigns.
            InitializeComponent(); TitleVisible = false;
            DeviceManager.StateChanged += DeviceManager_StateChanged;
            DeviceManager.ProgressChanged += DeviceManager_ProgressChanged;
            labelInterface.DataBindings.Add("Text", Settings.CommunicationInterfaceNode, "SelectedListlabel");
            // Typed data sources let the bindings below resolve their property names before any
            // device file or driver exists. DeviceManager_StateChanged later assigns the real
            // instances.
            DeviceFileBindingSource.DataSource = typeof(IDeviceFile);
            DeviceDriverBindingSource.DataSource = typeof(IDeviceDriver);
            // Format turns the bound Changed flag into the localized Yes or No text. While
            // DeviceFile is null, the raw value passes through unchanged.
            labelChanged.DataBindings.Add("Text", DeviceFileBindingSource, "Changed", true).Format += (s, e) =>
            {
                if (DeviceFile != null)
                    e.Value = DeviceFile.Changed ? AppStrings.Yes : AppStrings.No;
            };
            labelFileName.DataBindings.Add("Text", DeviceFileBindingSource, "FileName", true);
            labelSync.DataBindings.Add("Text", DeviceFileBindingSource, "Synchronized", true).Format += (s, e) =>
            {
                if(DeviceFile != null)
                    e.Value = DeviceFile.Synchronized ? AppStrings.Yes : AppStrings.No;
            };
            lblDeviceName.DataBindings.Add("Text", DeviceFileBindingSource, "Label");
            labelDeviceText.DataBindings.Add("Text", DeviceFileBindingSource, "Text");
            richTextDeviceConnection.DataBindings.Add("Text", DeviceDriverBindingSource, "ConnectionInfo");
            // Links in the connection info open through FileUtils.TryOpenFile. Its error text is
            // ignored, and any exception is only logged, so a bad link cannot end the click
            // handler with an exception.
            richTextDeviceConnection.LinkClicked += (s, e) =>
            {
                try
                {
                    if (e.LinkText != null)
                        FileUtils.TryOpenFile(e.LinkText, out var error_text);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "LinkClicked");
                }
            };
            Localize();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Creates the form on the first read and returns that same form on every later read.
        /// </summary>
        public static DashboardForm Instance
        {
            get => instance ?? (instance = new DashboardForm());
        }

        private XmlAppSettings Settings { get => XmlAppSettings.Instance; }

        private Image DeviceImage { get => pictureboxDevice.Image; set => pictureboxDevice.Image = value;}
        #endregion Properties

        #region Methods

        /// <summary>
        /// Refreshes the dashboard for the state that the transition leads to. Start and Searching
        /// clear the links and hide the progress panel. File and Connected bind the file (Connected
        /// binds the driver too), rebuild the links and reload the picture. Transmit only shows the
        /// progress panel. Any other state throws NotImplementedException, so every new state needs
        /// a case here.
        /// </summary>
        private void DeviceManager_StateChanged(object sender, TransitionEventArgs e)
        {
            switch (e.Transition.To)
            {
                case DevManStateStart:
                    flowLayoutPanelOtherLinks.Controls.Clear();
                    panelDashboardProgress.Visible = false;
                    break;
                case DevManStateFile:
                    flowLayoutPanelOtherLinks.Controls.Clear();
                    // With no connection, the driver source is emptied so that old connection info
                    // disappears.
                    if (!DeviceManager.CheckConnection())
                        DeviceDriverBindingSource.Clear();
                    if(DeviceFile != null) 
                    {
                        DeviceFileBindingSource.DataSource = DeviceFile;
                        // CreateLink returns null when the address is missing, and
                        // ControlCollection.Add ignores null, so that link is simply left out.
                        flowLayoutPanelOtherLinks.Controls.Add(CreateLink(AppStrings.DataSheet, DeviceFile.VariantInfo.DatasheetUri));
                        flowLayoutPanelOtherLinks.Controls.Add(CreateLink(AppStrings.Manual, DeviceFile.VariantInfo.ManualUri));
                        flowLayoutPanelOtherLinks.Controls.Add(CreateLink(AppStrings.Website, DeviceFile.VariantInfo.HomepageUri));

                        // The comparison with a null-conditional Count is false when any part is
                        // null, so the loop then runs zero times. With two OtherUri entries it
                        // adds two links, labelled by OtherUriLabel[0] and [1], or by the address
                        // itself when the label list is null.
                        for (int i = 0; i < DeviceFile?.VariantInfo?.OtherUri?.Count; i++)
                        {
                            flowLayoutPanelOtherLinks.Controls.Add(CreateLink(DeviceFile?.VariantInfo?.OtherUriLabel?[i], DeviceFile?.VariantInfo.OtherUri[i]));
                        }

                        try
                        {
                            var picturePath = DeviceFile?.VariantInfo?.Pic;
                            // A null picture path clears the image. A failed load is logged as a
                            // warning and leaves the previous image in place.
                            this.DeviceImage = picturePath is not null ? Image.FromFile(picturePath) : null;
                        }
                        catch(Exception ex)
                        {
                            Serilog.Log.Warning(ex, "DeviceManager_StateChanged");
                        }
                    }
                    panelDashboardProgress.Visible = true;
                    break;
                case DevManStateSearching:
                    flowLayoutPanelOtherLinks.Controls.Clear();
                    // Resets the progress control so the next transfer starts from empty values.
                    progressControl1.Init("", "", 0);
                    panelDashboardProgress.Visible = false;
                    break;
                case DevManStateConnected:
                    flowLayoutPanelOtherLinks.Controls.Clear();
                    DeviceDriverBindingSource.DataSource = DeviceDriver;
                    DeviceFileBindingSource.DataSource = DeviceFile;


                    flowLayoutPanelOtherLinks.Controls.Add(CreateLink(AppStrings.DataSheet, DeviceFile?.VariantInfo?.DatasheetUri));
                    flowLayoutPanelOtherLinks.Controls.Add(CreateLink(AppStrings.Manual, DeviceFile?.VariantInfo?.ManualUri));
                    flowLayoutPanelOtherLinks.Controls.Add(CreateLink(AppStrings.Website, DeviceFile?.VariantInfo?.HomepageUri));
                    for (int i = 0; i < DeviceFile?.VariantInfo?.OtherUri?.Count; i++)
                    {
                        flowLayoutPanelOtherLinks.Controls.Add(CreateLink(DeviceFile?.VariantInfo.OtherUriLabel?[i], DeviceFile?.VariantInfo.OtherUri[i]));
                    }

                    // Unlike the File state, this assumes DeviceFile and VariantInfo are present.
                    // Any exception, including a null one, is swallowed and the old image stays.
                    try { this.DeviceImage = Image.FromFile(DeviceFile.VariantInfo.Pic); } catch { }

                    panelDashboardProgress.Visible = true;
                    break;
                case DevManStateTransmit:
                    panelDashboardProgress.Visible = true;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Copies the progress snapshot onto the progress control. DoEvents then processes pending
        /// window messages, such as repaints, before the handler returns.
        /// </summary>
        private void DeviceManager_ProgressChanged(object sender, garnolia.Events.ProgressEventArgs e)
        {
            progressControl1.Title = e.Progress.Title;
            progressControl1.Progress = e.Progress.Value;
            progressControl1.Total = e.Progress.Total;
            progressControl1.Unit = e.Progress.Unit;
            Application.DoEvents();
        }
        /// <summary>
        /// Sets the full text as a tooltip only when the measured text is wider than the label,
        /// that is, when AutoEllipsis has cut it off. Text that measures 180 pixels in a 149-pixel
        /// label gets a tooltip; narrower text clears it.
        /// </summary>
        private void labelFileName_MouseEnter(object sender, EventArgs e)
        {
            Label label = (Label)sender;
            if (TextRenderer.MeasureText(label.Text, label.Font).Width > label.Width)
                toolTip.SetToolTip(label, label.Text);
            else
                toolTip.SetToolTip(label, "");
        }

        /// <summary>
        /// Builds an underlined blue link, or returns null when there is no address. When the text
        /// is null, the absolute URI is used as the link text.
        /// </summary>
        private LinkLabel CreateLink(string text, Uri uri)
        {
            if (uri == null) return null;
            if (text == null) text = uri.AbsoluteUri;
            string ext;
            LinkLabel link = new()
            {
                Text = text,
                AutoSize = true,
                Font = new System.Drawing.Font(Font.FontFamily, Font.Size, System.Drawing.FontStyle.Underline),
                LinkColor = System.Drawing.Color.Blue,
                Cursor = Cursors.Hand,
                Margin = new Padding(0, 0, 0, 5)
            };
            link.LinkClicked += new LinkLabelLinkClickedEventHandler((s, e) =>
            {
                string file = "";

                // The lowercased extension of the last path segment picks the action. For
                // ".../Manual.PDF" the extension is ".pdf": any earlier copy in the download
                // folder is deleted, the file is downloaded under that segment's name, and then it
                // is opened. For .html, and for any other extension such as a site root ending
                // in a slash, the address itself is opened.
                ext = System.IO.Path.GetExtension(uri.Segments[uri.Segments.Length - 1]).ToLower();
                switch (ext)
                {
                    case ".pdf":
                    case ".txt":
                        try
                        {
                            file = System.IO.Path.Combine(PathSettings.DownloadPath, uri.Segments[uri.Segments.Length - 1]);
                            System.IO.File.Delete(file);
                            Updater.Instance.DownloadFile(uri, file);
                        }
                        catch { }
                        break;
                    case ".html":
                    default:
                        file = uri.AbsoluteUri;
                        break;
                }
                try { FileUtils.TryOpenFile(file, out var error_text); } 
                catch (Exception ex) { MessageUtils.Error(ex, false); }
            });
            return link;
        }
        /// <summary>
        /// Removes each control's data bindings before removing the controls, so no binding stays
        /// attached to a removed control.
        /// </summary>
        public void ClearLinks()
        {
            foreach (Control control in panelLinks.Controls)
            {
                control.DataBindings.Clear();
            }
            panelLinks.Controls.Clear();
        }
        /// <summary>
        /// Sets the caption labels from AppStrings, replacing the text assigned in the layout code.
        /// It runs at the end of construction.
        /// </summary>
        public override void Localize()
        {
            lblConnection.Text = AppStrings.Connection;
            lblData.Text = AppStrings.Data;
            lblDeviceName.Text = AppStrings.DeviceName;
            lblLinks.Text = AppStrings.Links;
            lblProgress.Text = AppStrings.Progress;
            lblFileName.Text = AppStrings.FileName;
            lblSaved.Text = AppStrings.FileChanged;
            lblSync.Text = AppStrings.Synchronized;
        }
        /// <summary>
        /// Disposes the designer container only when called with disposing true, then lets the base
        /// form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the four-column, one-row layout: picture with device name and text, links,
        /// connection, and the progress panel. The progress panel starts hidden until a file or
        /// connected state shows it.
        /// </summary>
        private void InitializeComponent()
        {
            panelDashboard = new TableLayoutPanel();
            panelDashboardLinks = new Panel();
            panelLinks = new Panel();
            flowLayoutPanelOtherLinks = new FlowLayoutPanel();
            lblLinks = new Label();
            panelDashboardConnection = new Panel();
            richTextDeviceConnection = new RichTextBox();
            labelInterface = new Label();
            lblConnection = new Label();
            panelDashboardProgress = new Panel();
            progressControl1 = new AdSharpControls.AdProgressControl();
            lblProgress = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            lblSync = new Label();
            lblSaved = new Label();
            lblFileName = new Label();
            labelFileName = new Label();
            labelSync = new Label();
            labelChanged = new Label();
            lblData = new Label();
            panelDashboardPicture = new Panel();
            pictureboxDevice = new PictureBox();
            labelDeviceText = new Label();
            lblDeviceName = new Label();
            panelDashboard.SuspendLayout();
            panelDashboardLinks.SuspendLayout();
            panelLinks.SuspendLayout();
            panelDashboardConnection.SuspendLayout();
            panelDashboardProgress.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panelDashboardPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureboxDevice).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = Color.Transparent;
            panel1.Margin = new Padding(12, 24, 12, 24);
            panel1.Padding = new Padding(11, 27, 11, 27);
            panel1.Size = new Size(800, 229);
            // 
            // panelDashboard
            // 
            panelDashboard.BackColor = SystemColors.Control;
            panelDashboard.ColumnCount = 4;
            panelDashboard.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            panelDashboard.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 10.67236F));
            panelDashboard.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 28.4952F));
            panelDashboard.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 31.05656F));
            panelDashboard.Controls.Add(panelDashboardLinks, 1, 0);
            panelDashboard.Controls.Add(panelDashboardConnection, 1, 0);
            panelDashboard.Controls.Add(panelDashboardProgress, 3, 0);
            panelDashboard.Controls.Add(panelDashboardPicture, 0, 0);
            panelDashboard.Dock = DockStyle.Fill;
            panelDashboard.Location = new Point(0, 35);
            panelDashboard.Margin = new Padding(0);
            panelDashboard.Name = "panelDashboard";
            panelDashboard.RowCount = 1;
            panelDashboard.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            panelDashboard.Size = new Size(800, 229);
            panelDashboard.TabIndex = 0;
            // 
            // panelDashboardLinks
            // 
            panelDashboardLinks.BackColor = Color.Transparent;
            panelDashboardLinks.Controls.Add(panelLinks);
            panelDashboardLinks.Controls.Add(lblLinks);
            panelDashboardLinks.Dock = DockStyle.Fill;
            panelDashboardLinks.ForeColor = SystemColors.GrayText;
            panelDashboardLinks.Location = new Point(239, 0);
            panelDashboardLinks.Margin = new Padding(0);
            panelDashboardLinks.Name = "panelDashboardLinks";
            panelDashboardLinks.Size = new Size(85, 229);
            panelDashboardLinks.TabIndex = 3;
            // 
            // panelLinks
            // 
            panelLinks.AutoScroll = true;
            panelLinks.BackColor = Color.Transparent;
            panelLinks.Controls.Add(flowLayoutPanelOtherLinks);
            panelLinks.Dock = DockStyle.Fill;
            panelLinks.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            panelLinks.ForeColor = SystemColors.GrayText;
            panelLinks.Location = new Point(0, 16);
            panelLinks.Margin = new Padding(0);
            panelLinks.Name = "panelLinks";
            panelLinks.Size = new Size(85, 213);
            panelLinks.TabIndex = 1;
            // 
            // flowLayoutPanelOtherLinks
            // 
            flowLayoutPanelOtherLinks.Dock = DockStyle.Fill;
            flowLayoutPanelOtherLinks.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanelOtherLinks.Location = new Point(0, 0);
            flowLayoutPanelOtherLinks.Margin = new Padding(0);
            flowLayoutPanelOtherLinks.Name = "flowLayoutPanelOtherLinks";
            flowLayoutPanelOtherLinks.Size = new Size(85, 213);
            flowLayoutPanelOtherLinks.TabIndex = 4;
            // 
            // lblLinks
            // 
            lblLinks.AutoSize = true;
            lblLinks.BackColor = Color.Transparent;
            lblLinks.Dock = DockStyle.Top;
            lblLinks.Font = new Font("Verdana", 9.75F, FontStyle.Bold);
            lblLinks.Location = new Point(0, 0);
            lblLinks.Margin = new Padding(0);
            lblLinks.Name = "lblLinks";
            lblLinks.Size = new Size(44, 16);
            lblLinks.TabIndex = 0;
            lblLinks.Text = "Links";
            lblLinks.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panelDashboardConnection
            // 
            panelDashboardConnection.AutoScroll = true;
            panelDashboardConnection.BackColor = Color.Transparent;
            panelDashboardConnection.Controls.Add(richTextDeviceConnection);
            panelDashboardConnection.Controls.Add(labelInterface);
            panelDashboardConnection.Controls.Add(lblConnection);
            panelDashboardConnection.Dock = DockStyle.Fill;
            panelDashboardConnection.ForeColor = SystemColors.GrayText;
            panelDashboardConnection.Location = new Point(324, 0);
            panelDashboardConnection.Margin = new Padding(0);
            panelDashboardConnection.Name = "panelDashboardConnection";
            panelDashboardConnection.Size = new Size(227, 229);
            panelDashboardConnection.TabIndex = 2;
            // 
            // richTextDeviceConnection
            // 
            richTextDeviceConnection.BackColor = SystemColors.Control;
            richTextDeviceConnection.BorderStyle = BorderStyle.None;
            richTextDeviceConnection.Dock = DockStyle.Fill;
            richTextDeviceConnection.ForeColor = SystemColors.GrayText;
            richTextDeviceConnection.Location = new Point(0, 34);
            richTextDeviceConnection.Name = "richTextDeviceConnection";
            richTextDeviceConnection.ReadOnly = true;
            richTextDeviceConnection.Size = new Size(227, 195);
            richTextDeviceConnection.TabIndex = 7;
            richTextDeviceConnection.Text = "";
            // 
            // labelInterface
            // 
            labelInterface.BackColor = Color.Transparent;
            labelInterface.Dock = DockStyle.Top;
            labelInterface.Location = new Point(0, 16);
            labelInterface.Margin = new Padding(3);
            labelInterface.Name = "labelInterface";
            labelInterface.Size = new Size(227, 18);
            labelInterface.TabIndex = 6;
            // 
            // lblConnection
            // 
            lblConnection.AutoSize = true;
            lblConnection.BackColor = Color.Transparent;
            lblConnection.Dock = DockStyle.Top;
            lblConnection.Font = new Font("Verdana", 9.75F, FontStyle.Bold);
            lblConnection.Location = new Point(0, 0);
            lblConnection.Margin = new Padding(0);
            lblConnection.Name = "lblConnection";
            lblConnection.Size = new Size(90, 16);
            lblConnection.TabIndex = 0;
            lblConnection.Text = "Verbindung";
            lblConnection.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panelDashboardProgress
            // 
            panelDashboardProgress.AutoScroll = true;
            panelDashboardProgress.BackColor = Color.Transparent;
            panelDashboardProgress.Controls.Add(progressControl1);
            panelDashboardProgress.Controls.Add(lblProgress);
            panelDashboardProgress.Controls.Add(tableLayoutPanel1);
            panelDashboardProgress.Controls.Add(lblData);
            panelDashboardProgress.Dock = DockStyle.Fill;
            panelDashboardProgress.ForeColor = SystemColors.GrayText;
            panelDashboardProgress.Location = new Point(551, 0);
            panelDashboardProgress.Margin = new Padding(0);
            panelDashboardProgress.Name = "panelDashboardProgress";
            panelDashboardProgress.Size = new Size(249, 229);
            panelDashboardProgress.TabIndex = 1;
            panelDashboardProgress.Visible = false;
            // 
            // progressControl1
            // 
            progressControl1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            progressControl1.Dock = DockStyle.Fill;
            progressControl1.Location = new Point(0, 94);
            progressControl1.Margin = new Padding(4, 5, 4, 5);
            progressControl1.Name = "progressControl1";
            progressControl1.Progress = 0;
            progressControl1.ProgressText = "0 / 0 ";
            progressControl1.Size = new Size(249, 135);
            progressControl1.TabIndex = 17;
            progressControl1.Title = "";
            progressControl1.Total = 0;
            progressControl1.Unit = "";
            // 
            // lblProgress
            // 
            lblProgress.AutoSize = true;
            lblProgress.BackColor = Color.Transparent;
            lblProgress.Dock = DockStyle.Top;
            lblProgress.Font = new Font("Verdana", 9.75F, FontStyle.Bold);
            lblProgress.Location = new Point(0, 73);
            lblProgress.Margin = new Padding(0);
            lblProgress.Name = "lblProgress";
            lblProgress.Padding = new Padding(0, 5, 0, 0);
            lblProgress.Size = new Size(84, 21);
            lblProgress.TabIndex = 9;
            lblProgress.Text = "Fortschritt";
            lblProgress.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(lblSync, 0, 2);
            tableLayoutPanel1.Controls.Add(lblSaved, 0, 1);
            tableLayoutPanel1.Controls.Add(lblFileName, 0, 0);
            tableLayoutPanel1.Controls.Add(labelFileName, 1, 0);
            tableLayoutPanel1.Controls.Add(labelSync, 1, 2);
            tableLayoutPanel1.Controls.Add(labelChanged, 1, 1);
            tableLayoutPanel1.Dock = DockStyle.Top;
            tableLayoutPanel1.Location = new Point(0, 16);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.333332F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.333332F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.333332F));
            tableLayoutPanel1.Size = new Size(249, 57);
            tableLayoutPanel1.TabIndex = 18;
            // 
            // lblSync
            // 
            lblSync.AutoSize = true;
            lblSync.BackColor = Color.Transparent;
            lblSync.Dock = DockStyle.Top;
            lblSync.Location = new Point(0, 36);
            lblSync.Margin = new Padding(0);
            lblSync.Name = "lblSync";
            lblSync.Size = new Size(100, 21);
            lblSync.TabIndex = 19;
            lblSync.Text = "Synchronisiert";
            lblSync.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSaved
            // 
            lblSaved.AutoSize = true;
            lblSaved.BackColor = Color.Transparent;
            lblSaved.Dock = DockStyle.Top;
            lblSaved.Location = new Point(0, 18);
            lblSaved.Margin = new Padding(0);
            lblSaved.Name = "lblSaved";
            lblSaved.Size = new Size(100, 16);
            lblSaved.TabIndex = 18;
            lblSaved.Text = "Gespeichert";
            lblSaved.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFileName
            // 
            lblFileName.AutoSize = true;
            lblFileName.BackColor = Color.Transparent;
            lblFileName.Dock = DockStyle.Top;
            lblFileName.Location = new Point(0, 0);
            lblFileName.Margin = new Padding(0);
            lblFileName.Name = "lblFileName";
            lblFileName.Size = new Size(100, 16);
            lblFileName.TabIndex = 17;
            lblFileName.Text = "Dateiname";
            lblFileName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelFileName
            // 
            labelFileName.AutoEllipsis = true;
            labelFileName.AutoSize = true;
            labelFileName.BackColor = Color.Transparent;
            labelFileName.Dock = DockStyle.Top;
            labelFileName.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelFileName.Location = new Point(100, 0);
            labelFileName.Margin = new Padding(0);
            labelFileName.Name = "labelFileName";
            labelFileName.Size = new Size(149, 14);
            labelFileName.TabIndex = 13;
            labelFileName.Text = "...";
            labelFileName.TextAlign = ContentAlignment.MiddleLeft;
            labelFileName.MouseEnter += labelFileName_MouseEnter;
            // 
            // labelSync
            // 
            labelSync.AutoEllipsis = true;
            labelSync.AutoSize = true;
            labelSync.BackColor = Color.Transparent;
            labelSync.Dock = DockStyle.Top;
            labelSync.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelSync.Location = new Point(100, 36);
            labelSync.Margin = new Padding(0);
            labelSync.Name = "labelSync";
            labelSync.Size = new Size(149, 14);
            labelSync.TabIndex = 16;
            labelSync.Text = "...";
            labelSync.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelChanged
            // 
            labelChanged.AutoEllipsis = true;
            labelChanged.AutoSize = true;
            labelChanged.BackColor = Color.Transparent;
            labelChanged.Dock = DockStyle.Top;
            labelChanged.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelChanged.Location = new Point(100, 18);
            labelChanged.Margin = new Padding(0);
            labelChanged.Name = "labelChanged";
            labelChanged.Size = new Size(149, 14);
            labelChanged.TabIndex = 15;
            labelChanged.Text = "...";
            labelChanged.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblData
            // 
            lblData.AutoSize = true;
            lblData.BackColor = Color.Transparent;
            lblData.Dock = DockStyle.Top;
            lblData.Font = new Font("Verdana", 9.75F, FontStyle.Bold);
            lblData.Location = new Point(0, 0);
            lblData.Margin = new Padding(0);
            lblData.Name = "lblData";
            lblData.Size = new Size(50, 16);
            lblData.TabIndex = 14;
            lblData.Text = "Daten";
            lblData.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panelDashboardPicture
            // 
            panelDashboardPicture.BackColor = Color.Transparent;
            panelDashboardPicture.Controls.Add(pictureboxDevice);
            panelDashboardPicture.Controls.Add(labelDeviceText);
            panelDashboardPicture.Controls.Add(lblDeviceName);
            panelDashboardPicture.Dock = DockStyle.Fill;
            panelDashboardPicture.ForeColor = SystemColors.GrayText;
            panelDashboardPicture.Location = new Point(0, 0);
            panelDashboardPicture.Margin = new Padding(0);
            panelDashboardPicture.Name = "panelDashboardPicture";
            panelDashboardPicture.Size = new Size(239, 229);
            panelDashboardPicture.TabIndex = 0;
            // 
            // pictureboxDevice
            // 
            pictureboxDevice.BackColor = Color.Transparent;
            pictureboxDevice.Dock = DockStyle.Fill;
            pictureboxDevice.Location = new Point(0, 52);
            pictureboxDevice.Margin = new Padding(0);
            pictureboxDevice.Name = "pictureboxDevice";
            pictureboxDevice.Padding = new Padding(0, 0, 0, 5);
            pictureboxDevice.Size = new Size(239, 177);
            pictureboxDevice.SizeMode = PictureBoxSizeMode.Zoom;
            pictureboxDevice.TabIndex = 2;
            pictureboxDevice.TabStop = false;
            // 
            // labelDeviceText
            // 
            labelDeviceText.Dock = DockStyle.Top;
            labelDeviceText.Location = new Point(0, 16);
            labelDeviceText.Name = "labelDeviceText";
            labelDeviceText.Size = new Size(239, 36);
            labelDeviceText.TabIndex = 4;
            // 
            // lblDeviceName
            // 
            lblDeviceName.AutoSize = true;
            lblDeviceName.BackColor = Color.Transparent;
            lblDeviceName.Dock = DockStyle.Top;
            lblDeviceName.Font = new Font("Verdana", 9.75F, FontStyle.Bold);
            lblDeviceName.Location = new Point(0, 0);
            lblDeviceName.Margin = new Padding(0);
            lblDeviceName.Name = "lblDeviceName";
            lblDeviceName.Size = new Size(97, 16);
            lblDeviceName.TabIndex = 3;
            lblDeviceName.Text = "Gerätename";
            lblDeviceName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // DashboardForm
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            BackColor = SystemColors.Control;
            ClientSize = new Size(800, 264);
            Controls.Add(panelDashboard);
            Name = "DashboardForm";
            Text = "";
            TitleVisible = true;
            Controls.SetChildIndex(panel1, 0);
            Controls.SetChildIndex(panelDashboard, 0);
            panelDashboard.ResumeLayout(false);
            panelDashboardLinks.ResumeLayout(false);
            panelDashboardLinks.PerformLayout();
            panelLinks.ResumeLayout(false);
            panelDashboardConnection.ResumeLayout(false);
            panelDashboardConnection.PerformLayout();
            panelDashboardProgress.ResumeLayout(false);
            panelDashboardProgress.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panelDashboardPicture.ResumeLayout(false);
            panelDashboardPicture.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureboxDevice).EndInit();
            ResumeLayout(false);
        }
        
        #endregion Methods
    }
}
