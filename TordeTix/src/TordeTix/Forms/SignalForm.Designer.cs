namespace TordeTix.Forms
{
    partial class SignalForm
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

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panSignals = new System.Windows.Forms.Panel();
            this.checkedListSignals = new System.Windows.Forms.CheckedListBox();
            this.treeViewParameter = new System.Windows.Forms.TreeView();
            this.panTreeMenu = new System.Windows.Forms.Panel();
            this.checkBoxAllSignals = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageMesswerte = new System.Windows.Forms.TabPage();
            this.dataGridViewMesswerte = new System.Windows.Forms.DataGridView();
            this.ColumnSignal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnAktuell = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMittelwert = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnStandardabweichung = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageTabelle = new System.Windows.Forms.TabPage();
            this.dataGridViewTable = new System.Windows.Forms.DataGridView();
            this.tabPageGrafik = new System.Windows.Forms.TabPage();
            this.scottPlot = new ScottPlot.FormsPlot();
            this.panBreadcrumbs = new System.Windows.Forms.Panel();
            this.buttonClear = new AdSharpControls.GroupButton();
            this.buttonStopLog = new AdSharpControls.GroupButton();
            this.linkLabelLogfile = new System.Windows.Forms.LinkLabel();
            this.buttonStartLog = new AdSharpControls.GroupButton();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panSignals.SuspendLayout();
            this.panTreeMenu.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageMesswerte.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMesswerte)).BeginInit();
            this.tabPageTabelle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTable)).BeginInit();
            this.tabPageGrafik.SuspendLayout();
            this.panBreadcrumbs.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 35);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.Panel1.Controls.Add(this.panSignals);
            this.splitContainer1.Panel1.Controls.Add(this.treeViewParameter);
            this.splitContainer1.Panel1.Controls.Add(this.panTreeMenu);
            this.splitContainer1.Panel1MinSize = 180;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Panel2.Controls.Add(this.panBreadcrumbs);
            this.splitContainer1.Size = new System.Drawing.Size(1087, 520);
            this.splitContainer1.SplitterDistance = 300;
            this.splitContainer1.SplitterIncrement = 10;
            this.splitContainer1.SplitterWidth = 3;
            this.splitContainer1.TabIndex = 0;
            // 
            // panSignals
            // 
            this.panSignals.BackColor = System.Drawing.SystemColors.Window;
            this.panSignals.Controls.Add(this.checkedListSignals);
            this.panSignals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panSignals.Location = new System.Drawing.Point(0, 40);
            this.panSignals.Margin = new System.Windows.Forms.Padding(0);
            this.panSignals.Name = "panSignals";
            this.panSignals.Padding = new System.Windows.Forms.Padding(9, 10, 0, 0);
            this.panSignals.Size = new System.Drawing.Size(300, 480);
            this.panSignals.TabIndex = 4;
            // 
            // checkedListSignals
            // 
            this.checkedListSignals.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.checkedListSignals.CheckOnClick = true;
            this.checkedListSignals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListSignals.FormattingEnabled = true;
            this.checkedListSignals.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
            this.checkedListSignals.Location = new System.Drawing.Point(9, 10);
            this.checkedListSignals.Margin = new System.Windows.Forms.Padding(0);
            this.checkedListSignals.Name = "checkedListSignals";
            this.checkedListSignals.Size = new System.Drawing.Size(291, 470);
            this.checkedListSignals.TabIndex = 3;
            // 
            // treeViewParameter
            // 
            this.treeViewParameter.BackColor = System.Drawing.Color.GhostWhite;
            this.treeViewParameter.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewParameter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewParameter.HideSelection = false;
            this.treeViewParameter.Indent = 19;
            this.treeViewParameter.Location = new System.Drawing.Point(0, 40);
            this.treeViewParameter.Name = "treeViewParameter";
            this.treeViewParameter.ShowLines = false;
            this.treeViewParameter.Size = new System.Drawing.Size(300, 480);
            this.treeViewParameter.TabIndex = 2;
            // 
            // panTreeMenu
            // 
            this.panTreeMenu.BackColor = System.Drawing.SystemColors.Control;
            this.panTreeMenu.Controls.Add(this.checkBoxAllSignals);
            this.panTreeMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTreeMenu.Location = new System.Drawing.Point(0, 0);
            this.panTreeMenu.Name = "panTreeMenu";
            this.panTreeMenu.Padding = new System.Windows.Forms.Padding(3);
            this.panTreeMenu.Size = new System.Drawing.Size(300, 40);
            this.panTreeMenu.TabIndex = 1;
            // 
            // checkBoxAllSignals
            // 
            this.checkBoxAllSignals.AutoSize = true;
            this.checkBoxAllSignals.Location = new System.Drawing.Point(10, 10);
            this.checkBoxAllSignals.Margin = new System.Windows.Forms.Padding(0);
            this.checkBoxAllSignals.Name = "checkBoxAllSignals";
            this.checkBoxAllSignals.Size = new System.Drawing.Size(123, 20);
            this.checkBoxAllSignals.TabIndex = 8;
            this.checkBoxAllSignals.Text = "Alle auswählen";
            this.checkBoxAllSignals.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageMesswerte);
            this.tabControl1.Controls.Add(this.tabPageTabelle);
            this.tabControl1.Controls.Add(this.tabPageGrafik);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ItemSize = new System.Drawing.Size(100, 35);
            this.tabControl1.Location = new System.Drawing.Point(0, 40);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(20, 3);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(784, 480);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl1.TabIndex = 3;
            // 
            // tabPageMesswerte
            // 
            this.tabPageMesswerte.Controls.Add(this.dataGridViewMesswerte);
            this.tabPageMesswerte.Location = new System.Drawing.Point(4, 39);
            this.tabPageMesswerte.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageMesswerte.Name = "tabPageMesswerte";
            this.tabPageMesswerte.Size = new System.Drawing.Size(776, 437);
            this.tabPageMesswerte.TabIndex = 2;
            this.tabPageMesswerte.Text = "Messwerte";
            this.tabPageMesswerte.UseVisualStyleBackColor = true;
            // 
            // dataGridViewMesswerte
            // 
            this.dataGridViewMesswerte.AllowUserToAddRows = false;
            this.dataGridViewMesswerte.AllowUserToDeleteRows = false;
            this.dataGridViewMesswerte.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            this.dataGridViewMesswerte.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewMesswerte.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewMesswerte.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewMesswerte.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridViewMesswerte.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewMesswerte.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewMesswerte.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewMesswerte.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnSignal,
            this.ColumnAktuell,
            this.ColumnMin,
            this.ColumnMax,
            this.ColumnMittelwert,
            this.ColumnStandardabweichung});
            this.dataGridViewMesswerte.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewMesswerte.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewMesswerte.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewMesswerte.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridViewMesswerte.Name = "dataGridViewMesswerte";
            this.dataGridViewMesswerte.ReadOnly = true;
            this.dataGridViewMesswerte.RowHeadersVisible = false;
            this.dataGridViewMesswerte.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewMesswerte.Size = new System.Drawing.Size(776, 437);
            this.dataGridViewMesswerte.TabIndex = 1;
            // 
            // ColumnSignal
            // 
            this.ColumnSignal.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnSignal.HeaderText = "Signal";
            this.ColumnSignal.Name = "ColumnSignal";
            this.ColumnSignal.ReadOnly = true;
            this.ColumnSignal.Width = 71;
            // 
            // ColumnAktuell
            // 
            this.ColumnAktuell.HeaderText = "Aktuell";
            this.ColumnAktuell.Name = "ColumnAktuell";
            this.ColumnAktuell.ReadOnly = true;
            // 
            // ColumnMin
            // 
            this.ColumnMin.HeaderText = "Min";
            this.ColumnMin.Name = "ColumnMin";
            this.ColumnMin.ReadOnly = true;
            // 
            // ColumnMax
            // 
            this.ColumnMax.HeaderText = "Max";
            this.ColumnMax.Name = "ColumnMax";
            this.ColumnMax.ReadOnly = true;
            // 
            // ColumnMittelwert
            // 
            this.ColumnMittelwert.HeaderText = "Mittelwert";
            this.ColumnMittelwert.Name = "ColumnMittelwert";
            this.ColumnMittelwert.ReadOnly = true;
            // 
            // ColumnStandardabweichung
            // 
            this.ColumnStandardabweichung.HeaderText = "Sigma";
            this.ColumnStandardabweichung.Name = "ColumnStandardabweichung";
            this.ColumnStandardabweichung.ReadOnly = true;
            // 
            // tabPageTabelle
            // 
            this.tabPageTabelle.Controls.Add(this.dataGridViewTable);
            this.tabPageTabelle.Location = new System.Drawing.Point(4, 39);
            this.tabPageTabelle.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageTabelle.Name = "tabPageTabelle";
            this.tabPageTabelle.Size = new System.Drawing.Size(776, 437);
            this.tabPageTabelle.TabIndex = 0;
            this.tabPageTabelle.Text = "Tabelle";
            this.tabPageTabelle.UseVisualStyleBackColor = true;
            // 
            // dataGridViewTable
            // 
            this.dataGridViewTable.AllowUserToAddRows = false;
            this.dataGridViewTable.AllowUserToDeleteRows = false;
            this.dataGridViewTable.AllowUserToResizeRows = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.AliceBlue;
            this.dataGridViewTable.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTable.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewTable.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewTable.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridViewTable.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewTable.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewTable.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridViewTable.Name = "dataGridViewTable";
            this.dataGridViewTable.ReadOnly = true;
            this.dataGridViewTable.RowHeadersVisible = false;
            this.dataGridViewTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewTable.Size = new System.Drawing.Size(776, 437);
            this.dataGridViewTable.TabIndex = 0;
            // 
            // tabPageGrafik
            // 
            this.tabPageGrafik.Controls.Add(this.scottPlot);
            this.tabPageGrafik.Location = new System.Drawing.Point(4, 34);
            this.tabPageGrafik.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageGrafik.Name = "tabPageGrafik";
            this.tabPageGrafik.Size = new System.Drawing.Size(776, 442);
            this.tabPageGrafik.TabIndex = 1;
            this.tabPageGrafik.Text = "Grafik";
            this.tabPageGrafik.UseVisualStyleBackColor = true;
            // 
            // scottPlot
            // 
            this.scottPlot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scottPlot.Location = new System.Drawing.Point(0, 0);
            this.scottPlot.Margin = new System.Windows.Forms.Padding(0);
            this.scottPlot.Name = "scottPlot";
            this.scottPlot.Size = new System.Drawing.Size(776, 442);
            this.scottPlot.TabIndex = 0;
            // 
            // panBreadcrumbs
            // 
            this.panBreadcrumbs.BackColor = System.Drawing.SystemColors.Control;
            this.panBreadcrumbs.Controls.Add(this.label1);
            this.panBreadcrumbs.Controls.Add(this.buttonClear);
            this.panBreadcrumbs.Controls.Add(this.buttonStopLog);
            this.panBreadcrumbs.Controls.Add(this.linkLabelLogfile);
            this.panBreadcrumbs.Controls.Add(this.buttonStartLog);
            this.panBreadcrumbs.Dock = System.Windows.Forms.DockStyle.Top;
            this.panBreadcrumbs.Location = new System.Drawing.Point(0, 0);
            this.panBreadcrumbs.Name = "panBreadcrumbs";
            this.panBreadcrumbs.Size = new System.Drawing.Size(784, 40);
            this.panBreadcrumbs.TabIndex = 2;
            // 
            // buttonClear
            // 
            this.buttonClear.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonClear.FlatAppearance.BorderSize = 0;
            this.buttonClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClear.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.buttonClear.IsIndependent = true;
            this.buttonClear.Location = new System.Drawing.Point(310, 5);
            this.buttonClear.Margin = new System.Windows.Forms.Padding(0);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(140, 30);
            this.buttonClear.TabIndex = 12;
            this.buttonClear.Text = "Löschen Logdaten";
            this.buttonClear.UseVisualStyleBackColor = false;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // buttonStopLog
            // 
            this.buttonStopLog.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonStopLog.Enabled = false;
            this.buttonStopLog.FlatAppearance.BorderSize = 0;
            this.buttonStopLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonStopLog.ForeColor = System.Drawing.Color.Red;
            this.buttonStopLog.IsIndependent = false;
            this.buttonStopLog.Location = new System.Drawing.Point(160, 5);
            this.buttonStopLog.Margin = new System.Windows.Forms.Padding(0);
            this.buttonStopLog.Name = "buttonStopLog";
            this.buttonStopLog.Size = new System.Drawing.Size(140, 30);
            this.buttonStopLog.TabIndex = 11;
            this.buttonStopLog.Text = "Stop Log";
            this.buttonStopLog.UseVisualStyleBackColor = false;
            this.buttonStopLog.Click += new System.EventHandler(this.buttonStopLog_Click);
            // 
            // linkLabelLogfile
            // 
            this.linkLabelLogfile.AutoSize = true;
            this.linkLabelLogfile.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelLogfile.LinkColor = System.Drawing.Color.Blue;
            this.linkLabelLogfile.Location = new System.Drawing.Point(525, 13);
            this.linkLabelLogfile.Name = "linkLabelLogfile";
            this.linkLabelLogfile.Size = new System.Drawing.Size(66, 14);
            this.linkLabelLogfile.TabIndex = 10;
            this.linkLabelLogfile.TabStop = true;
            this.linkLabelLogfile.Text = "LinkLabel";
            // 
            // buttonStartLog
            // 
            this.buttonStartLog.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonStartLog.FlatAppearance.BorderSize = 0;
            this.buttonStartLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonStartLog.ForeColor = System.Drawing.Color.Green;
            this.buttonStartLog.IsIndependent = false;
            this.buttonStartLog.Location = new System.Drawing.Point(10, 5);
            this.buttonStartLog.Margin = new System.Windows.Forms.Padding(0);
            this.buttonStartLog.Name = "buttonStartLog";
            this.buttonStartLog.Size = new System.Drawing.Size(140, 30);
            this.buttonStartLog.TabIndex = 7;
            this.buttonStartLog.Text = "Start Log";
            this.buttonStartLog.UseVisualStyleBackColor = false;
            this.buttonStartLog.Click += new System.EventHandler(this.ButtonStartLog_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(455, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 14);
            this.label1.TabIndex = 13;
            this.label1.Text = "Logdaten:";
            // 
            // SignalForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ClientSize = new System.Drawing.Size(1087, 555);
            this.Controls.Add(this.splitContainer1);
            this.Name = "SignalForm";
            this.Text = "SignalForm";
            this.TitleVisible = true;
            this.Controls.SetChildIndex(this.splitContainer1, 0);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panSignals.ResumeLayout(false);
            this.panTreeMenu.ResumeLayout(false);
            this.panTreeMenu.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageMesswerte.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMesswerte)).EndInit();
            this.tabPageTabelle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTable)).EndInit();
            this.tabPageGrafik.ResumeLayout(false);
            this.panBreadcrumbs.ResumeLayout(false);
            this.panBreadcrumbs.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panTreeMenu;
        private System.Windows.Forms.Panel panBreadcrumbs;
        private System.Windows.Forms.TreeView treeViewParameter;
        private System.Windows.Forms.DataGridView dataGridViewTable;
        private AdSharpControls.GroupButton buttonStartLog;
        private System.Windows.Forms.CheckedListBox checkedListSignals;
        private System.Windows.Forms.Panel panSignals;
        private System.Windows.Forms.CheckBox checkBoxAllSignals;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageTabelle;
        private System.Windows.Forms.TabPage tabPageGrafik;
        private ScottPlot.FormsPlot scottPlot;
        private System.Windows.Forms.LinkLabel linkLabelLogfile;
        private AdSharpControls.GroupButton buttonStopLog;
        private AdSharpControls.GroupButton buttonClear;
        private System.Windows.Forms.TabPage tabPageMesswerte;
        private System.Windows.Forms.DataGridView dataGridViewMesswerte;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSignal;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAktuell;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMin;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMax;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMittelwert;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnStandardabweichung;
        private System.Windows.Forms.Label label1;
    }
}
