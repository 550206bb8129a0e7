namespace TordeTix.Forms
{
    partial class Main
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Initialise the forms components
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.panelMainWindow = new System.Windows.Forms.TableLayoutPanel();
            this.panelSeparator1 = new System.Windows.Forms.Panel();
            this.panelSeparator2 = new System.Windows.Forms.Panel();
            this.panelSeparator3 = new System.Windows.Forms.Panel();
            this.panelSeparator4 = new System.Windows.Forms.Panel();
            this.panWorkspace = new System.Windows.Forms.Panel();
            this.labelStartText = new System.Windows.Forms.Label();
            this.panLogo = new System.Windows.Forms.Panel();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.panMenu = new System.Windows.Forms.Panel();
            this.groupButtonHelp = new AdSharpControls.GroupButton();
            this.contextMenuStripHilfe = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiProgramHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiVersionen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLogfile = new System.Windows.Forms.ToolStripMenuItem();
            this.groupButtonExtras = new AdSharpControls.GroupButton();
            this.contextMenuStripExtras = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiGerätefunktionen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFirmware = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOptionen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDiagnose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiVarioView = new System.Windows.Forms.ToolStripMenuItem();
            this.groupButtonDeviceData = new AdSharpControls.GroupButton();
            this.groupButtonWriteDevice = new AdSharpControls.GroupButton();
            this.groupButtonReadDevice = new AdSharpControls.GroupButton();
            this.groupButtonVerbinden = new AdSharpControls.GroupButton();
            this.groupButtonGerätWählen = new AdSharpControls.GroupButton();
            this.groupButtonDatei = new AdSharpControls.GroupButton();
            this.contextMenuStripDatei = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiDateiÖffnen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDateiSpeichern = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiPDFSpeichern = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiProgrammBeenden = new System.Windows.Forms.ToolStripMenuItem();
            this.panDashboard = new System.Windows.Forms.Panel();
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.panelMainWindow.SuspendLayout();
            this.panWorkspace.SuspendLayout();
            this.panLogo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.panMenu.SuspendLayout();
            this.contextMenuStripHilfe.SuspendLayout();
            this.contextMenuStripExtras.SuspendLayout();
            this.contextMenuStripDatei.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMainWindow
            // 
            this.panelMainWindow.BackColor = System.Drawing.Color.Transparent;
            this.panelMainWindow.ColumnCount = 3;
            this.panelMainWindow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 211F));
            this.panelMainWindow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.panelMainWindow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelMainWindow.Controls.Add(this.panelSeparator1, 1, 2);
            this.panelMainWindow.Controls.Add(this.panelSeparator2, 1, 0);
            this.panelMainWindow.Controls.Add(this.panelSeparator3, 2, 1);
            this.panelMainWindow.Controls.Add(this.panelSeparator4, 0, 1);
            this.panelMainWindow.Controls.Add(this.panWorkspace, 2, 2);
            this.panelMainWindow.Controls.Add(this.panLogo, 0, 0);
            this.panelMainWindow.Controls.Add(this.panMenu, 0, 2);
            this.panelMainWindow.Controls.Add(this.panDashboard, 2, 0);
            this.panelMainWindow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMainWindow.Location = new System.Drawing.Point(0, 0);
            this.panelMainWindow.Margin = new System.Windows.Forms.Padding(0);
            this.panelMainWindow.Name = "panelMainWindow";
            this.panelMainWindow.RowCount = 3;
            this.panelMainWindow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 165F));
            this.panelMainWindow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.panelMainWindow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelMainWindow.Size = new System.Drawing.Size(827, 623);
            this.panelMainWindow.TabIndex = 0;
            // 
            // panelSeparator1
            // 
            this.panelSeparator1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.panelSeparator1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSeparator1.Location = new System.Drawing.Point(211, 165);
            this.panelSeparator1.Margin = new System.Windows.Forms.Padding(0);
            this.panelSeparator1.Name = "panelSeparator1";
            this.panelSeparator1.Size = new System.Drawing.Size(1, 458);
            this.panelSeparator1.TabIndex = 11;
            // 
            // panelSeparator2
            // 
            this.panelSeparator2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.panelSeparator2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSeparator2.Location = new System.Drawing.Point(211, 0);
            this.panelSeparator2.Margin = new System.Windows.Forms.Padding(0);
            this.panelSeparator2.Name = "panelSeparator2";
            this.panelSeparator2.Size = new System.Drawing.Size(1, 165);
            this.panelSeparator2.TabIndex = 8;
            // 
            // panelSeparator3
            // 
            this.panelSeparator3.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.panelSeparator3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSeparator3.Location = new System.Drawing.Point(211, 165);
            this.panelSeparator3.Margin = new System.Windows.Forms.Padding(0);
            this.panelSeparator3.Name = "panelSeparator3";
            this.panelSeparator3.Size = new System.Drawing.Size(616, 1);
            this.panelSeparator3.TabIndex = 13;
            // 
            // panelSeparator4
            // 
            this.panelSeparator4.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.panelSeparator4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSeparator4.Location = new System.Drawing.Point(0, 165);
            this.panelSeparator4.Margin = new System.Windows.Forms.Padding(0);
            this.panelSeparator4.Name = "panelSeparator4";
            this.panelSeparator4.Size = new System.Drawing.Size(211, 1);
            this.panelSeparator4.TabIndex = 12;
            // 
            // panWorkspace
            // 
            this.panWorkspace.Controls.Add(this.labelStartText);
            this.panWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panWorkspace.Location = new System.Drawing.Point(211, 165);
            this.panWorkspace.Margin = new System.Windows.Forms.Padding(0);
            this.panWorkspace.Name = "panWorkspace";
            this.panWorkspace.Size = new System.Drawing.Size(616, 458);
            this.panWorkspace.TabIndex = 5;
            // 
            // labelStartText
            // 
            this.labelStartText.BackColor = System.Drawing.SystemColors.Window;
            this.labelStartText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelStartText.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelStartText.Location = new System.Drawing.Point(0, 0);
            this.labelStartText.Margin = new System.Windows.Forms.Padding(0);
            this.labelStartText.Name = "labelStartText";
            this.labelStartText.Padding = new System.Windows.Forms.Padding(23, 17, 0, 0);
            this.labelStartText.Size = new System.Drawing.Size(616, 458);
            this.labelStartText.TabIndex = 0;
            this.labelStartText.Text = "Starttext";
            // 
            // panLogo
            // 
            this.panLogo.BackColor = System.Drawing.Color.Transparent;
            this.panLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panLogo.Controls.Add(this.picLogo);
            this.panLogo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLogo.Location = new System.Drawing.Point(0, 0);
            this.panLogo.Margin = new System.Windows.Forms.Padding(0);
            this.panLogo.Name = "panLogo";
            this.panLogo.Size = new System.Drawing.Size(211, 165);
            this.panLogo.TabIndex = 0;
            // 
            // picLogo
            // 
            this.picLogo.BackColor = System.Drawing.Color.Transparent;
            this.picLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picLogo.Location = new System.Drawing.Point(9, 9);
            this.picLogo.Margin = new System.Windows.Forms.Padding(0);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(191, 144);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLogo.TabIndex = 0;
            this.picLogo.TabStop = false;
            this.picLogo.Click += new System.EventHandler(this.picLogo_Click);
            // 
            // panMenu
            // 
            this.panMenu.AutoScroll = true;
            this.panMenu.AutoScrollMargin = new System.Drawing.Size(5, 5);
            this.panMenu.AutoSize = true;
            this.panMenu.BackColor = System.Drawing.Color.Transparent;
            this.panMenu.Controls.Add(this.groupButtonHelp);
            this.panMenu.Controls.Add(this.groupButtonExtras);
            this.panMenu.Controls.Add(this.groupButtonDeviceData);
            this.panMenu.Controls.Add(this.groupButtonWriteDevice);
            this.panMenu.Controls.Add(this.groupButtonReadDevice);
            this.panMenu.Controls.Add(this.groupButtonVerbinden);
            this.panMenu.Controls.Add(this.groupButtonGerätWählen);
            this.panMenu.Controls.Add(this.groupButtonDatei);
            this.panMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMenu.Location = new System.Drawing.Point(0, 165);
            this.panMenu.Margin = new System.Windows.Forms.Padding(0);
            this.panMenu.Name = "panMenu";
            this.panMenu.Size = new System.Drawing.Size(211, 458);
            this.panMenu.TabIndex = 1;
            // 
            // groupButtonHelp
            // 
            this.groupButtonHelp.ContextMenuStrip = this.contextMenuStripHilfe;
            this.groupButtonHelp.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupButtonHelp.FlatAppearance.BorderSize = 0;
            this.groupButtonHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupButtonHelp.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.groupButtonHelp.Image = global::AD_Studio_3.Properties.Resources.Pictogrammers_Material_Help_32;
            this.groupButtonHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.groupButtonHelp.IsIndependent = false;
            this.groupButtonHelp.Location = new System.Drawing.Point(0, 350);
            this.groupButtonHelp.Margin = new System.Windows.Forms.Padding(0);
            this.groupButtonHelp.MinimumSize = new System.Drawing.Size(0, 50);
            this.groupButtonHelp.Name = "groupButtonHelp";
            this.groupButtonHelp.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.groupButtonHelp.Size = new System.Drawing.Size(211, 50);
            this.groupButtonHelp.TabIndex = 8;
            this.groupButtonHelp.Text = "hilfe";
            this.groupButtonHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.groupButtonHelp.UseVisualStyleBackColor = false;
            // 
            // contextMenuStripHilfe
            // 
            this.contextMenuStripHilfe.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAbout,
            this.tsmiProgramHelp,
            this.tsmiVersionen,
            this.tsmiLogfile});
            this.contextMenuStripHilfe.Name = "contextMenuStripExtras";
            this.contextMenuStripHilfe.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.contextMenuStripHilfe.ShowImageMargin = false;
            this.contextMenuStripHilfe.Size = new System.Drawing.Size(107, 92);
            // 
            // tsmiAbout
            // 
            this.tsmiAbout.Name = "tsmiAbout";
            this.tsmiAbout.Size = new System.Drawing.Size(106, 22);
            this.tsmiAbout.Text = "Über";
            this.tsmiAbout.Click += new System.EventHandler(this.tmiAbout_Click);
            // 
            // tsmiProgramHelp
            // 
            this.tsmiProgramHelp.Name = "tsmiProgramHelp";
            this.tsmiProgramHelp.Size = new System.Drawing.Size(106, 22);
            this.tsmiProgramHelp.Text = "Programm";
            this.tsmiProgramHelp.Click += new System.EventHandler(this.tmiProgram_Click);
            // 
            // tsmiVersionen
            // 
            this.tsmiVersionen.Name = "tsmiVersionen";
            this.tsmiVersionen.Size = new System.Drawing.Size(106, 22);
            this.tsmiVersionen.Text = "Versionen";
            this.tsmiVersionen.Click += new System.EventHandler(this.tmiVersions_Click);
            // 
            // tsmiLogfile
            // 
            this.tsmiLogfile.Name = "tsmiLogfile";
            this.tsmiLogfile.Size = new System.Drawing.Size(106, 22);
            this.tsmiLogfile.Text = "Logdatei";
            this.tsmiLogfile.Click += new System.EventHandler(this.tmiLogfile_Click);
            // 
            // groupButtonExtras
            // 
            this.groupButtonExtras.ContextMenuStrip = this.contextMenuStripExtras;
            this.groupButtonExtras.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupButtonExtras.FlatAppearance.BorderSize = 0;
            this.groupButtonExtras.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupButtonExtras.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.groupButtonExtras.Image = global::AD_Studio_3.Properties.Resources.Ionic_Ionicons_Options_sharp_32;
            this.groupButtonExtras.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.groupButtonExtras.IsIndependent = false;
            this.groupButtonExtras.Location = new System.Drawing.Point(0, 300);
            this.groupButtonExtras.Margin = new System.Windows.Forms.Padding(0);
            this.groupButtonExtras.MinimumSize = new System.Drawing.Size(0, 50);
            this.groupButtonExtras.Name = "groupButtonExtras";
            this.groupButtonExtras.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.groupButtonExtras.Size = new System.Drawing.Size(211, 50);
            this.groupButtonExtras.TabIndex = 7;
            this.groupButtonExtras.Text = "Extras";
            this.groupButtonExtras.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.groupButtonExtras.UseVisualStyleBackColor = false;
            // 
            // contextMenuStripExtras
            // 
            this.contextMenuStripExtras.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiGerätefunktionen,
            this.tsmiFirmware,
            this.tsmiOptionen,
            this.tsmiDiagnose,
            this.toolStripSeparator2,
            this.tsmiVarioView});
            this.contextMenuStripExtras.Name = "contextMenuStripExtras";
            this.contextMenuStripExtras.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.contextMenuStripExtras.ShowImageMargin = false;
            this.contextMenuStripExtras.Size = new System.Drawing.Size(155, 120);
            // 
            // tsmiGerätefunktionen
            // 
            this.tsmiGerätefunktionen.Name = "tsmiGerätefunktionen";
            this.tsmiGerätefunktionen.Size = new System.Drawing.Size(154, 22);
            this.tsmiGerätefunktionen.Text = "Geräteeinstellungen";
            this.tsmiGerätefunktionen.Click += new System.EventHandler(this.tmiDeviceFunctions_Click);
            // 
            // tsmiFirmware
            // 
            this.tsmiFirmware.Name = "tsmiFirmware";
            this.tsmiFirmware.Size = new System.Drawing.Size(154, 22);
            this.tsmiFirmware.Text = "Firmware";
            this.tsmiFirmware.Click += new System.EventHandler(this.tmiFirmware_Click);
            // 
            // tsmiOptionen
            // 
            this.tsmiOptionen.Name = "tsmiOptionen";
            this.tsmiOptionen.Size = new System.Drawing.Size(154, 22);
            this.tsmiOptionen.Text = "Optionen";
            this.tsmiOptionen.Click += new System.EventHandler(this.tmiOptions_Click);
            // 
            // tsmiDiagnose
            // 
            this.tsmiDiagnose.Name = "tsmiDiagnose";
            this.tsmiDiagnose.Size = new System.Drawing.Size(154, 22);
            this.tsmiDiagnose.Text = "Diagnose";
            this.tsmiDiagnose.Click += new System.EventHandler(this.tsmiDiagnose_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(151, 6);
            // 
            // tsmiVarioView
            // 
            this.tsmiVarioView.Name = "tsmiVarioView";
            this.tsmiVarioView.Size = new System.Drawing.Size(154, 22);
            this.tsmiVarioView.Text = "VarioView";
            this.tsmiVarioView.Click += new System.EventHandler(this.tmiVarioView_Click);
            // 
            // groupButtonDeviceData
            // 
            this.groupButtonDeviceData.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupButtonDeviceData.FlatAppearance.BorderSize = 0;
            this.groupButtonDeviceData.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupButtonDeviceData.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.groupButtonDeviceData.Image = global::AD_Studio_3.Properties.Resources.Icons8_Ios7_Data_Flow_Chart_32;
            this.groupButtonDeviceData.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.groupButtonDeviceData.IsIndependent = false;
            this.groupButtonDeviceData.Location = new System.Drawing.Point(0, 250);
            this.groupButtonDeviceData.Margin = new System.Windows.Forms.Padding(0);
            this.groupButtonDeviceData.MinimumSize = new System.Drawing.Size(0, 50);
            this.groupButtonDeviceData.Name = "groupButtonDeviceData";
            this.groupButtonDeviceData.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.groupButtonDeviceData.Size = new System.Drawing.Size(211, 50);
            this.groupButtonDeviceData.TabIndex = 6;
            this.groupButtonDeviceData.Text = "Daten";
            this.groupButtonDeviceData.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.groupButtonDeviceData.UseVisualStyleBackColor = false;
            this.groupButtonDeviceData.Click += new System.EventHandler(this.tdbDeviceData_Click);
            // 
            // groupButtonWriteDevice
            // 
            this.groupButtonWriteDevice.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupButtonWriteDevice.FlatAppearance.BorderSize = 0;
            this.groupButtonWriteDevice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupButtonWriteDevice.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.groupButtonWriteDevice.Image = global::AD_Studio_3.Properties.Resources.Picol_Picol_Download_32;
            this.groupButtonWriteDevice.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.groupButtonWriteDevice.IsIndependent = false;
            this.groupButtonWriteDevice.Location = new System.Drawing.Point(0, 200);
            this.groupButtonWriteDevice.Margin = new System.Windows.Forms.Padding(0);
            this.groupButtonWriteDevice.MinimumSize = new System.Drawing.Size(0, 50);
            this.groupButtonWriteDevice.Name = "groupButtonWriteDevice";
            this.groupButtonWriteDevice.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.groupButtonWriteDevice.Size = new System.Drawing.Size(211, 50);
            this.groupButtonWriteDevice.TabIndex = 5;
            this.groupButtonWriteDevice.Text = "schreiben";
            this.groupButtonWriteDevice.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.groupButtonWriteDevice.UseVisualStyleBackColor = false;
            this.groupButtonWriteDevice.Click += new System.EventHandler(this.tbDeviceWrite_Click);
            // 
            // groupButtonReadDevice
            // 
            this.groupButtonReadDevice.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupButtonReadDevice.FlatAppearance.BorderSize = 0;
            this.groupButtonReadDevice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupButtonReadDevice.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.groupButtonReadDevice.Image = global::AD_Studio_3.Properties.Resources.Picol_Picol_Upload_32;
            this.groupButtonReadDevice.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.groupButtonReadDevice.IsIndependent = false;
            this.groupButtonReadDevice.Location = new System.Drawing.Point(0, 150);
            this.groupButtonReadDevice.Margin = new System.Windows.Forms.Padding(0);
            this.groupButtonReadDevice.MinimumSize = new System.Drawing.Size(0, 50);
            this.groupButtonReadDevice.Name = "groupButtonReadDevice";
            this.groupButtonReadDevice.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.groupButtonReadDevice.Size = new System.Drawing.Size(211, 50);
            this.groupButtonReadDevice.TabIndex = 4;
            this.groupButtonReadDevice.Text = "lesen";
            this.groupButtonReadDevice.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.groupButtonReadDevice.UseVisualStyleBackColor = false;
            this.groupButtonReadDevice.Click += new System.EventHandler(this.tbDeviceRead_Click);
            // 
            // groupButtonVerbinden
            // 
            this.groupButtonVerbinden.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupButtonVerbinden.FlatAppearance.BorderSize = 0;
            this.groupButtonVerbinden.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupButtonVerbinden.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.groupButtonVerbinden.Image = global::AD_Studio_3.Properties.Resources.Pictogrammers_Material_Connection_32;
            this.groupButtonVerbinden.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.groupButtonVerbinden.IsIndependent = false;
            this.groupButtonVerbinden.Location = new System.Drawing.Point(0, 100);
            this.groupButtonVerbinden.Margin = new System.Windows.Forms.Padding(0);
            this.groupButtonVerbinden.MinimumSize = new System.Drawing.Size(0, 50);
            this.groupButtonVerbinden.Name = "groupButtonVerbinden";
            this.groupButtonVerbinden.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.groupButtonVerbinden.Size = new System.Drawing.Size(211, 50);
            this.groupButtonVerbinden.TabIndex = 3;
            this.groupButtonVerbinden.Text = "Verbinden";
            this.groupButtonVerbinden.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.groupButtonVerbinden.UseVisualStyleBackColor = false;
            this.groupButtonVerbinden.Click += new System.EventHandler(this.tbDeviceConnect_Click);
            // 
            // groupButtonGerätWählen
            // 
            this.groupButtonGerätWählen.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupButtonGerätWählen.FlatAppearance.BorderSize = 0;
            this.groupButtonGerätWählen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupButtonGerätWählen.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.groupButtonGerätWählen.Image = global::AD_Studio_3.Properties.Resources.Aniket_Suvarna_Box_Regular_Bx_devices_32;
            this.groupButtonGerätWählen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.groupButtonGerätWählen.IsIndependent = false;
            this.groupButtonGerätWählen.Location = new System.Drawing.Point(0, 50);
            this.groupButtonGerätWählen.Margin = new System.Windows.Forms.Padding(0);
            this.groupButtonGerätWählen.MinimumSize = new System.Drawing.Size(0, 50);
            this.groupButtonGerätWählen.Name = "groupButtonGerätWählen";
            this.groupButtonGerätWählen.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.groupButtonGerätWählen.Size = new System.Drawing.Size(211, 50);
            this.groupButtonGerätWählen.TabIndex = 2;
            this.groupButtonGerätWählen.Text = "Gerät wählen";
            this.groupButtonGerätWählen.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.groupButtonGerätWählen.UseVisualStyleBackColor = false;
            this.groupButtonGerätWählen.Click += new System.EventHandler(this.tbDeviceSelect_Click);
            // 
            // groupButtonDatei
            // 
            this.groupButtonDatei.ContextMenuStrip = this.contextMenuStripDatei;
            this.groupButtonDatei.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupButtonDatei.FlatAppearance.BorderSize = 0;
            this.groupButtonDatei.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupButtonDatei.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.groupButtonDatei.Image = global::AD_Studio_3.Properties.Resources.Github_Octicons_File_24_32;
            this.groupButtonDatei.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.groupButtonDatei.IsIndependent = false;
            this.groupButtonDatei.Location = new System.Drawing.Point(0, 0);
            this.groupButtonDatei.Margin = new System.Windows.Forms.Padding(0);
            this.groupButtonDatei.MinimumSize = new System.Drawing.Size(0, 50);
            this.groupButtonDatei.Name = "groupButtonDatei";
            this.groupButtonDatei.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.groupButtonDatei.Size = new System.Drawing.Size(211, 50);
            this.groupButtonDatei.TabIndex = 0;
            this.groupButtonDatei.Text = "Datei";
            this.groupButtonDatei.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.groupButtonDatei.UseVisualStyleBackColor = false;
            // 
            // contextMenuStripDatei
            // 
            this.contextMenuStripDatei.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDateiÖffnen,
            this.tsmiDateiSpeichern,
            this.toolStripSeparator1,
            this.tsmiPDFSpeichern,
            this.tsmiProgrammBeenden});
            this.contextMenuStripDatei.Name = "contextMenuStripDatei";
            this.contextMenuStripDatei.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.contextMenuStripDatei.ShowImageMargin = false;
            this.contextMenuStripDatei.Size = new System.Drawing.Size(156, 98);
            // 
            // tsmiDateiÖffnen
            // 
            this.tsmiDateiÖffnen.Name = "tsmiDateiÖffnen";
            this.tsmiDateiÖffnen.Size = new System.Drawing.Size(155, 22);
            this.tsmiDateiÖffnen.Text = "Datei öffnen";
            this.tsmiDateiÖffnen.Click += new System.EventHandler(this.tmiFileOpen_Click);
            // 
            // tsmiDateiSpeichern
            // 
            this.tsmiDateiSpeichern.Name = "tsmiDateiSpeichern";
            this.tsmiDateiSpeichern.Size = new System.Drawing.Size(155, 22);
            this.tsmiDateiSpeichern.Text = "Datei speichern";
            this.tsmiDateiSpeichern.Click += new System.EventHandler(this.tmiFileSave_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(152, 6);
            // 
            // tsmiPDFSpeichern
            // 
            this.tsmiPDFSpeichern.Enabled = false;
            this.tsmiPDFSpeichern.Name = "tsmiPDFSpeichern";
            this.tsmiPDFSpeichern.Size = new System.Drawing.Size(155, 22);
            this.tsmiPDFSpeichern.Text = "PDF / Drucken";
            this.tsmiPDFSpeichern.Click += new System.EventHandler(this.tmiPrintPdf_Click);
            // 
            // tsmiProgrammBeenden
            // 
            this.tsmiProgrammBeenden.Name = "tsmiProgrammBeenden";
            this.tsmiProgrammBeenden.Size = new System.Drawing.Size(155, 22);
            this.tsmiProgrammBeenden.Text = "Programm beenden";
            this.tsmiProgrammBeenden.Click += new System.EventHandler(this.tmiExit_Click);
            // 
            // panDashboard
            // 
            this.panDashboard.BackColor = System.Drawing.Color.Transparent;
            this.panDashboard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDashboard.Location = new System.Drawing.Point(211, 0);
            this.panDashboard.Margin = new System.Windows.Forms.Padding(0);
            this.panDashboard.Name = "panDashboard";
            this.panDashboard.Size = new System.Drawing.Size(616, 165);
            this.panDashboard.TabIndex = 2;
            // 
            // imageListIcons
            // 
            this.imageListIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcons.Images.SetKeyName(0, "Adjust set value.ico");
            this.imageListIcons.Images.SetKeyName(1, "configuration.ico");
            this.imageListIcons.Images.SetKeyName(2, "Connected.ico");
            this.imageListIcons.Images.SetKeyName(3, "Connecting.ico");
            this.imageListIcons.Images.SetKeyName(4, "database.ico");
            this.imageListIcons.Images.SetKeyName(5, "DataSetUnequalDevice.ico");
            this.imageListIcons.Images.SetKeyName(6, "device diagnosis passiv.ico");
            this.imageListIcons.Images.SetKeyName(7, "device failure.ico");
            this.imageListIcons.Images.SetKeyName(8, "device maintenance required.ico");
            this.imageListIcons.Images.SetKeyName(9, "device off specification.ico");
            this.imageListIcons.Images.SetKeyName(10, "device ok.ico");
            this.imageListIcons.Images.SetKeyName(11, "device specific login function.ico");
            this.imageListIcons.Images.SetKeyName(12, "device under test.ico");
            this.imageListIcons.Images.SetKeyName(13, "device.ico");
            this.imageListIcons.Images.SetKeyName(14, "DeviceHelp.ico");
            this.imageListIcons.Images.SetKeyName(15, "DirectMode.ico");
            this.imageListIcons.Images.SetKeyName(16, "Disconnected.ico");
            this.imageListIcons.Images.SetKeyName(17, "DisconnectedDisturbed.ico");
            this.imageListIcons.Images.SetKeyName(18, "Disconnecting.ico");
            this.imageListIcons.Images.SetKeyName(19, "Display measured values.ico");
            this.imageListIcons.Images.SetKeyName(20, "Display-collect and archive trend data.ico");
            this.imageListIcons.Images.SetKeyName(21, "dynamic value.ico");
            this.imageListIcons.Images.SetKeyName(22, "Export device data to file-data base.ico");
            this.imageListIcons.Images.SetKeyName(23, "hide tree.ico");
            this.imageListIcons.Images.SetKeyName(24, "Import device data from file-data base.ico");
            this.imageListIcons.Images.SetKeyName(25, "insecure value.ico");
            this.imageListIcons.Images.SetKeyName(26, "invalide value.ico");
            this.imageListIcons.Images.SetKeyName(27, "load values from device.ico");
            this.imageListIcons.Images.SetKeyName(28, "Load-configure diagnosis parameters.ico");
            this.imageListIcons.Images.SetKeyName(29, "Locked.ico");
            this.imageListIcons.Images.SetKeyName(30, "stand by.ico");
            this.imageListIcons.Images.SetKeyName(31, "Start device calibration function.ico");
            this.imageListIcons.Images.SetKeyName(32, "Start device reset function.ico");
            this.imageListIcons.Images.SetKeyName(33, "Start device simulation function.ico");
            this.imageListIcons.Images.SetKeyName(34, "store values to device.ico");
            this.imageListIcons.Images.SetKeyName(35, "Synchronized.ico");
            this.imageListIcons.Images.SetKeyName(36, "value equal to source.ico");
            this.imageListIcons.Images.SetKeyName(37, "value is changed by user.ico");
            this.imageListIcons.Images.SetKeyName(38, "value not equal to source.ico");
            this.imageListIcons.Images.SetKeyName(39, "ValuesWithPassword.ico");
            this.imageListIcons.Images.SetKeyName(40, "acroread.ico");
            this.imageListIcons.Images.SetKeyName(41, "acroread-2.ico");
            this.imageListIcons.Images.SetKeyName(42, "acroread-3.ico");
            this.imageListIcons.Images.SetKeyName(43, "document-print.ico");
            this.imageListIcons.Images.SetKeyName(44, "help-2.ico");
            this.imageListIcons.Images.SetKeyName(45, "folder.ico");
            this.imageListIcons.Images.SetKeyName(46, "folder-2.ico");
            this.imageListIcons.Images.SetKeyName(47, "quickopen.ico");
            this.imageListIcons.Images.SetKeyName(48, "animals-ladybug.ico");
            this.imageListIcons.Images.SetKeyName(49, "applications-system.ico");
            this.imageListIcons.Images.SetKeyName(50, "applications-system-3.ico");
            this.imageListIcons.Images.SetKeyName(51, "system-settings-2.ico");
            this.imageListIcons.Images.SetKeyName(52, "stecker2.png");
            this.imageListIcons.Images.SetKeyName(53, "folder.png");
            this.imageListIcons.Images.SetKeyName(54, "edit-property.png");
            this.imageListIcons.Images.SetKeyName(55, "edit-property-1.png");
            this.imageListIcons.Images.SetKeyName(56, "edit-property-2.png");
            this.imageListIcons.Images.SetKeyName(57, "File2");
            this.imageListIcons.Images.SetKeyName(58, "File1");
            this.imageListIcons.Images.SetKeyName(59, "Help");
            this.imageListIcons.Images.SetKeyName(60, "ExtrasOptions");
            this.imageListIcons.Images.SetKeyName(61, "DataTree");
            this.imageListIcons.Images.SetKeyName(62, "Devices");
            this.imageListIcons.Images.SetKeyName(63, "Connection");
            this.imageListIcons.Images.SetKeyName(64, "Download");
            this.imageListIcons.Images.SetKeyName(65, "Upload");
            this.imageListIcons.Images.SetKeyName(66, "Expand");
            this.imageListIcons.Images.SetKeyName(67, "Search-Property");
            this.imageListIcons.Images.SetKeyName(68, "Contract");
            this.imageListIcons.Images.SetKeyName(69, "Delete");
            this.imageListIcons.Images.SetKeyName(70, "File32");
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(827, 623);
            this.Controls.Add(this.panelMainWindow);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ForeColor = System.Drawing.SystemColors.MenuText;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "Main";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.panelMainWindow.ResumeLayout(false);
            this.panelMainWindow.PerformLayout();
            this.panWorkspace.ResumeLayout(false);
            this.panLogo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.panMenu.ResumeLayout(false);
            this.contextMenuStripHilfe.ResumeLayout(false);
            this.contextMenuStripExtras.ResumeLayout(false);
            this.contextMenuStripDatei.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel panelMainWindow;
        private System.Windows.Forms.Panel panLogo;
        private System.Windows.Forms.Panel panMenu;
        private System.Windows.Forms.Panel panDashboard;
        private System.Windows.Forms.ImageList imageListIcons;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Panel panWorkspace;
        private System.Windows.Forms.Label labelStartText;
        private System.Windows.Forms.Panel panelSeparator2;
        private System.Windows.Forms.Panel panelSeparator1;
        private System.Windows.Forms.Panel panelSeparator3;
        private System.Windows.Forms.Panel panelSeparator4;
        private AdSharpControls.GroupButton groupButtonDatei;
        private AdSharpControls.GroupButton groupButtonWriteDevice;
        private AdSharpControls.GroupButton groupButtonReadDevice;
        private AdSharpControls.GroupButton groupButtonVerbinden;
        private AdSharpControls.GroupButton groupButtonGerätWählen;
        private AdSharpControls.GroupButton groupButtonHelp;
        private AdSharpControls.GroupButton groupButtonExtras;
        private AdSharpControls.GroupButton groupButtonDeviceData;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDatei;
        private System.Windows.Forms.ToolStripMenuItem tsmiDateiÖffnen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmiPDFSpeichern;
        private System.Windows.Forms.ToolStripMenuItem tsmiProgrammBeenden;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripExtras;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripHilfe;
        private System.Windows.Forms.ToolStripMenuItem tsmiAbout;
        private System.Windows.Forms.ToolStripMenuItem tsmiOptionen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmiVarioView;
        private System.Windows.Forms.ToolStripMenuItem tsmiProgramHelp;
        private System.Windows.Forms.ToolStripMenuItem tsmiLogfile;
        private System.Windows.Forms.ToolStripMenuItem tsmiDiagnose;
        private System.Windows.Forms.ToolStripMenuItem tsmiDateiSpeichern;
        private System.Windows.Forms.ToolStripMenuItem tsmiGerätefunktionen;
        private System.Windows.Forms.ToolStripMenuItem tsmiFirmware;
        private System.Windows.Forms.ToolStripMenuItem tsmiVersionen;
    }
}
