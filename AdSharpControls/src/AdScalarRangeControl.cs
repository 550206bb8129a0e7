/*
 * Shows one range parameter as two numeric spinners for start and end, which share the node's
 * display limits, unit and labels, and keeps them in step with an IScalarRangeParNode. The
 * constructor fills the spinners from the node and hooks change notification. Save copies the
 * spinners into the node and reloads them from it. With isFunction set, the node is first read
 * from the device, and the Update button writes both values and shows what the device reports
 * back.
 */
using System.ComponentModel;
using System.Windows.Forms;
using garnolia.Interfaces;
using garnolia.Utils;

namespace AdSharpControls
{
    public class AdScalarRangeControl : AdBaseControl
    {
        private NumericUpDown numericUpDown0;
        private NumericUpDown numericUpDown1;
        private IContainer components;
        private Label labelBegin;
        private Label labelEnd;
        private TableLayoutPanel tableLayoutPanel1;
        protected Label labelLabel;
        protected Label labelUnit;
        protected Button buttonUpdate;

        public AdScalarRangeControl(IScalarRangeParNode scalarRangeParNode, IDeviceDriver deviceDriver, bool isFunction) : base(scalarRangeParNode, deviceDriver)
        {
            InitializeComponent();
            labelUnit.DataBindings.Add("Text", scalarRangeParNode, "Unit");
            labelLabel.Text = scalarRangeParNode.Label;
            buttonUpdate.Visible = isFunction;
            // Each limit is set on its own: if reading a display limit or applying it throws, that
            // side falls back to the decimal extreme and leaves the spinner unbounded there.
            try
            {
                numericUpDown0.Minimum = scalarRangeParNode.DisplayMin;
            }
            catch
            {
                numericUpDown0.Minimum = decimal.MinValue;
            }
            try
            {
                numericUpDown0.Maximum = scalarRangeParNode.DisplayMax;
            }
            catch
            {
                numericUpDown0.Maximum = decimal.MaxValue;
            }
            try
            {
                numericUpDown1.Minimum = scalarRangeParNode.DisplayMin;
            }
            catch
            {
                numericUpDown1.Minimum = decimal.MinValue;
            }
            try
            {
                numericUpDown1.Maximum = scalarRangeParNode.DisplayMax;
            }
            catch
            {
                numericUpDown1.Maximum = decimal.MaxValue;
            }
            // The spinner's DecimalPlaces is bound to its own Value, and the Format handler turns
            // that value into a precision using the node's data type and factor. Never stops the
            // binding from writing back into Value.
            numericUpDown0.DataBindings.Add("DecimalPlaces", numericUpDown0, "Value", true, DataSourceUpdateMode.Never).Format += (s, e) =>
            {
                e.Value = DataUtils.GetDecimalPlaces(numericUpDown0.Value, scalarRangeParNode.DataType, scalarRangeParNode.Factor);
            };
            numericUpDown1.DataBindings.Add("DecimalPlaces", numericUpDown1, "Value", true, DataSourceUpdateMode.Never).Format += (s, e) =>
            {
                e.Value = DataUtils.GetDecimalPlaces(numericUpDown1.Value, scalarRangeParNode.DataType, scalarRangeParNode.Factor);
            };
            numericUpDown0.Enabled = scalarRangeParNode.Write;
            numericUpDown1.Enabled = scalarRangeParNode.Write;
            if (isFunction)
            {
                // The device is read before the spinners are filled below, so they start with the
                // device's values.
                DeviceDriver.ReadParNode(scalarRangeParNode);
                buttonUpdate.Click += (s, e) =>
                {
                    // The edited values go into the node, the node is written, and then it is read
                    // back so the spinners show what the device accepted.
                    scalarRangeParNode.DisplayValue0 = numericUpDown0.Value;
                    scalarRangeParNode.DisplayValue1 = numericUpDown1.Value;
                    DeviceDriver.Open();
                    DeviceDriver.WriteParNode(scalarRangeParNode);
                    DeviceDriver.ReadParNode(scalarRangeParNode);
                    numericUpDown0.Value = scalarRangeParNode.DisplayValue0;
                    numericUpDown1.Value = scalarRangeParNode.DisplayValue1;
                };
            }
            // Initial values are set before the change handlers are attached, so loading does not
            // report a change. KeyPress is hooked as well because typed text reaches Value only
            // when it is committed.
            numericUpDown0.Value = scalarRangeParNode.DisplayValue0;
            numericUpDown1.Value = scalarRangeParNode.DisplayValue1;
            numericUpDown0.ValueChanged += (s, e) => OnValueChanged();
            numericUpDown0.KeyPress += (s, e) => OnValueChanged();
            numericUpDown1.ValueChanged += (s, e) => OnValueChanged();
            numericUpDown1.KeyPress += (s, e) => OnValueChanged();
            SetLabels(scalarRangeParNode.Label0, scalarRangeParNode.Label1);
        }

        public string LabelBegin { get => labelBegin.Text; set => SetLabels(value, labelEnd.Text); }
        public string LabelEnd { get => labelEnd.Text; set => SetLabels(labelBegin.Text, value); }

        public void SetLabels(string begin, string end)
        {
            // With no header text at all, the header row collapses to zero and the control shrinks
            // to the 40-pixel input row; header text brings back the 20-pixel header row.
            if (string.IsNullOrEmpty(begin) && string.IsNullOrEmpty(end))
            {
                labelBegin.Visible = false;
                labelEnd.Visible = false;
                tableLayoutPanel1.RowStyles[0].Height = 0;
                tableLayoutPanel1.RowStyles[1].Height = 40;
                Height = 40;
            }
            else
            {
                labelBegin.Visible = labelEnd.Visible = true;
                tableLayoutPanel1.RowStyles[0].Height = 20;
                Height = 58;
            }
            labelBegin.Text = begin;
            labelEnd.Text = end;
        }

        public override void Save()
        {
            ((IScalarRangeParNode)BaseParNode).DisplayValue0 = numericUpDown0.Value;
            ((IScalarRangeParNode)BaseParNode).DisplayValue1 = numericUpDown1.Value;
            // Reloading from the node after writing makes the spinners show whatever the node now
            // holds.
            numericUpDown0.Value = ((IScalarRangeParNode)BaseParNode).DisplayValue0;
            numericUpDown1.Value = ((IScalarRangeParNode)BaseParNode).DisplayValue1;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row 0 holds the begin and end headers above columns 1 and 2. Row 1 holds the label,
        /// start, end, unit and the Update button.
        /// </summary>
        private void InitializeComponent()
        {
            numericUpDown0 = new NumericUpDown();
            numericUpDown1 = new NumericUpDown();
            labelBegin = new Label();
            labelEnd = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            buttonUpdate = new Button();
            labelUnit = new Label();
            labelLabel = new Label();
            ((ISupportInitialize)numericUpDown0).BeginInit();
            ((ISupportInitialize)numericUpDown1).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // numericUpDown0
            // 
            numericUpDown0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numericUpDown0.DecimalPlaces = 2;
            numericUpDown0.Dock = System.Windows.Forms.DockStyle.Fill;
            numericUpDown0.Location = new System.Drawing.Point(180, 28);
            numericUpDown0.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            numericUpDown0.Name = "numericUpDown0";
            numericUpDown0.Size = new System.Drawing.Size(120, 23);
            numericUpDown0.TabIndex = 8;
            numericUpDown0.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // numericUpDown1
            // 
            numericUpDown1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numericUpDown1.DecimalPlaces = 2;
            numericUpDown1.Dock = System.Windows.Forms.DockStyle.Fill;
            numericUpDown1.Location = new System.Drawing.Point(300, 28);
            numericUpDown1.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.Size = new System.Drawing.Size(120, 23);
            numericUpDown1.TabIndex = 9;
            numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            numericUpDown1.Value = new decimal(new int[] { 2000, 0, 0, 131072 });
            // 
            // labelBegin
            // 
            labelBegin.Dock = System.Windows.Forms.DockStyle.Fill;
            labelBegin.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelBegin.Location = new System.Drawing.Point(183, 0);
            labelBegin.Name = "labelBegin";
            labelBegin.Size = new System.Drawing.Size(114, 20);
            labelBegin.TabIndex = 10;
            labelBegin.Text = "Anfang";
            labelBegin.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // labelEnd
            // 
            labelEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            labelEnd.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelEnd.Location = new System.Drawing.Point(303, 0);
            labelEnd.Name = "labelEnd";
            labelEnd.Size = new System.Drawing.Size(114, 20);
            labelEnd.TabIndex = 11;
            labelEnd.Text = "Ende";
            labelEnd.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 5;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            tableLayoutPanel1.Controls.Add(buttonUpdate, 4, 1);
            tableLayoutPanel1.Controls.Add(labelUnit, 3, 1);
            tableLayoutPanel1.Controls.Add(labelLabel, 0, 1);
            tableLayoutPanel1.Controls.Add(numericUpDown1, 2, 1);
            tableLayoutPanel1.Controls.Add(labelEnd, 2, 0);
            tableLayoutPanel1.Controls.Add(numericUpDown0, 1, 1);
            tableLayoutPanel1.Controls.Add(labelBegin, 1, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.Size = new System.Drawing.Size(600, 58);
            tableLayoutPanel1.TabIndex = 12;
            // 
            // buttonUpdate
            // 
            buttonUpdate.BackColor = System.Drawing.Color.MediumSeaGreen;
            buttonUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            buttonUpdate.FlatAppearance.BorderSize = 0;
            buttonUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonUpdate.ForeColor = System.Drawing.SystemColors.ControlText;
            buttonUpdate.Location = new System.Drawing.Point(515, 25);
            buttonUpdate.Margin = new System.Windows.Forms.Padding(5);
            buttonUpdate.Name = "buttonUpdate";
            buttonUpdate.Size = new System.Drawing.Size(80, 30);
            buttonUpdate.TabIndex = 13;
            buttonUpdate.Text = "Update";
            buttonUpdate.UseVisualStyleBackColor = false;
            // 
            // labelUnit
            // 
            labelUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            labelUnit.Location = new System.Drawing.Point(420, 20);
            labelUnit.Margin = new System.Windows.Forms.Padding(0);
            labelUnit.Name = "labelUnit";
            labelUnit.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            labelUnit.Size = new System.Drawing.Size(90, 40);
            labelUnit.TabIndex = 12;
            labelUnit.Text = "Einheit";
            labelUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelLabel
            // 
            labelLabel.AutoEllipsis = true;
            labelLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            labelLabel.Location = new System.Drawing.Point(0, 20);
            labelLabel.Margin = new System.Windows.Forms.Padding(0);
            labelLabel.Name = "labelLabel";
            labelLabel.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            labelLabel.Size = new System.Drawing.Size(180, 40);
            labelLabel.TabIndex = 2;
            labelLabel.Text = "Label1";
            labelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _AdScalarRangeControl
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(tableLayoutPanel1);
            Name = "_AdScalarRangeControl";
            Size = new System.Drawing.Size(600, 58);
            ((ISupportInitialize)numericUpDown0).EndInit();
            ((ISupportInitialize)numericUpDown1).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
