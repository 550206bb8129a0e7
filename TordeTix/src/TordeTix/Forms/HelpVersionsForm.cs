/*
 * Shows update information for each file in a help window. It refreshes the grid each time the
 * window becomes visible, when the check button is clicked, and after all updates are downloaded.
 * Each refresh builds a new table, has the shared updater fill it, gives it to the binding source,
 * then logs the device update report and shows it as the subtitle. One shared form is exposed
 * through the static Instance field.
 */
using AdSharpControls;
using TordeTix.IO;
using TordeTix.Utils;
using TordeTix.Xml;
using Serilog.Sinks.File;

namespace TordeTix.Forms
{
    public class HelpVersionsForm : BaseForm
    {
        static HelpVersionsForm? instance;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private AdSharpControls.GroupButton buttonUpdate;
        private AdSharpControls.GroupButton buttonCheckUpdates;

        private garnolia.Net.Updater Updater => garnolia.Net.Updater.Instance;
        private static XmlHeaderFile XmlHeaderFile => XmlHeaderFile.Instance;

        /// <summary>
        /// Kept for the form's lifetime so the grid stays bound to one source; each refresh only
        /// swaps its DataSource.
        /// </summary>
        private BindingSource updateTableBindingSource = new BindingSource();

        public HelpVersionsForm()
        {
            InitializeComponent();

            buttonUpdate.Click += buttonDownloadUpdates_Click;
            // Data binding ties Enabled to InternetAvailable, so the download can be started from
            // here only while that property is true.
            buttonUpdate.DataBindings.Add("Enabled", garnolia.Net.NetUtils.Instance, nameof(garnolia.Net.NetUtils.Instance.InternetAvailable));

            buttonCheckUpdates.Click += buttonCheckUpdates_Click;
            buttonCheckUpdates.DataBindings.Add("Enabled", garnolia.Net.NetUtils.Instance, nameof(garnolia.Net.NetUtils.Instance.InternetAvailable));

            // Handle the VisibleChanged event
            VisibleChanged += HelpVersionsForm_VisibleChanged;

            Localize();
        }

        private void HelpVersionsForm_VisibleChanged(object? sender, EventArgs e)
        {
            // VisibleChanged also fires when the form is hidden, and this guard keeps hiding from
            // starting a check.
            if (Visible)
            {
                CheckUpdates();
            }
        }

        private void buttonDownloadUpdates_Click(object? sender, EventArgs e)
        {
            // A failed download of the update list is shown, not passed over.
            try { Updater.DownloadUpdates(XmlHeaderFile.Oem.UpdateUriScript, PathSettings.ProgramDataPath); }
            catch (Exception ex) { garnolia.Utils.MessageUtils.Error(ex, false); }
            // Refreshes right after downloading so the grid and subtitle reflect the newly stored
            // files.
            CheckUpdates();
        }

        private void buttonCheckUpdates_Click(object? sender, EventArgs e)
        {
            CheckUpdates();
        }

        public void CheckUpdates()
        {
            // A new table on every call, so rows from an earlier check never mix with the current
            // one.
            System.Data.DataTable updateTable = new System.Data.DataTable();
            updateTable.Columns.AddRange(new[]
            {
                new System.Data.DataColumn(AppStrings.File),
                new System.Data.DataColumn(AppStrings.Local),
                new System.Data.DataColumn("Host"),
                new System.Data.DataColumn("Status")
            });

            Updater.CreateUpdateInfos(XmlHeaderFile.Oem.UpdateUriScript, PathSettings.ProgramDataPath);
            // Passed by ref, so the updater may fill this table or replace it before it is bound.
            Updater.GetUpdateInfosTable(ref updateTable);
            updateTableBindingSource.DataSource = updateTable;
            // Bound once the source holds a table: Mono's grid makes no columns for a source bound while empty.
            dataGridView1.DataSource = updateTableBindingSource;

            string report = DeviceManager.GetUpdateReport(", ");
            Serilog.Log.Information(report);
            Subtitle = report;
        }

        public override void Localize()
        {
            buttonUpdate.Text = AppStrings.UpdateAll;
            SetToolTip(buttonUpdate, AppStrings.TooltipUpdateAll);
            buttonCheckUpdates.Text = AppStrings.UpdateCheck;
            SetToolTip(buttonCheckUpdates, AppStrings.TooltipUpdateCheck);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            dataGridView1 = new System.Windows.Forms.DataGridView();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            flowLayoutPanel1 = new FlowLayoutPanel();
            buttonUpdate = new AdSharpControls.GroupButton();
            buttonCheckUpdates = new AdSharpControls.GroupButton();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Size = new System.Drawing.Size(800, 415);
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Silver;
            dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView1.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridView1.ColumnHeadersHeight = 25;
            dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.Location = new System.Drawing.Point(0, 85);
            dataGridView1.Margin = new Padding(0);
            dataGridView1.MultiSelect = false;
            dataGridView1.Name = "dataGridView1";
            dataGridView1.ReadOnly = true;
            dataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle3;
            dataGridView1.RowTemplate.DefaultCellStyle.BackColor = SystemColors.Window;
            dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridView1.Size = new System.Drawing.Size(800, 365);
            dataGridView1.TabIndex = 7;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(buttonUpdate);
            flowLayoutPanel1.Controls.Add(buttonCheckUpdates);
            flowLayoutPanel1.Dock = DockStyle.Top;
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 35);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(800, 50);
            flowLayoutPanel1.TabIndex = 8;
            // 
            // buttonUpdate
            // 
            buttonUpdate.FlatAppearance.BorderSize = 0;
            buttonUpdate.FlatStyle = FlatStyle.Flat;
            buttonUpdate.IsIndependent = false;
            buttonUpdate.Location = new System.Drawing.Point(5, 5);
            buttonUpdate.Margin = new Padding(5);
            buttonUpdate.Name = "buttonUpdate";
            buttonUpdate.Size = new System.Drawing.Size(150, 40);
            buttonUpdate.TabIndex = 0;
            buttonUpdate.Text = "Update";
            buttonUpdate.UseVisualStyleBackColor = true;
            // 
            // buttonCheckUpdates
            // 
            buttonCheckUpdates.FlatAppearance.BorderSize = 0;
            buttonCheckUpdates.FlatStyle = FlatStyle.Flat;
            buttonCheckUpdates.IsIndependent = false;
            buttonCheckUpdates.Location = new System.Drawing.Point(165, 5);
            buttonCheckUpdates.Margin = new Padding(5);
            buttonCheckUpdates.Name = "buttonCheckUpdates";
            buttonCheckUpdates.Size = new System.Drawing.Size(150, 40);
            buttonCheckUpdates.TabIndex = 1;
            buttonCheckUpdates.Text = "Check";
            buttonCheckUpdates.UseVisualStyleBackColor = true;
            // 
            // HelpVersionsForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            BackColor = Color.FromArgb(248, 248, 248);
            ClientSize = new System.Drawing.Size(800, 450);
            Controls.Add(dataGridView1);
            Controls.Add(flowLayoutPanel1);
            Name = "HelpVersionsForm";
            TitleVisible = true;
            Controls.SetChildIndex(panel1, 0);
            Controls.SetChildIndex(flowLayoutPanel1, 0);
            Controls.SetChildIndex(dataGridView1, 0);
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Static initialization runs while instance is still null, so one form is created and both
        /// static fields refer to it.
        /// </summary>
        public static HelpVersionsForm Instance = instance ?? (instance = new HelpVersionsForm());
    }
}
