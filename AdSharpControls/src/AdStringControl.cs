/*
 * Edits one text parameter in a TextBox tied by hand to an IStringParNode: edits raise
 * OnValueChanged, and Save stores the text only when its length is within the node's limits. With
 * isFunction set, the text is first read from the device, and the Update button writes it, reads
 * it back and shows the result.
 */
using System.ComponentModel;
using System.Windows.Forms;
using garnolia.Interfaces;

namespace AdSharpControls
{
    public class AdStringControl : AdBaseControl
    {
        private IContainer components;
        private TextBox textBox1;
        private TableLayoutPanel tableLayoutPanel1;
        protected Button buttonUpdate;

        protected Label labelLabel;

        public AdStringControl(IStringParNode stringParNode, IDeviceDriver deviceDriver, bool isFunction) : base(stringParNode, deviceDriver)
        {
            InitializeComponent();
            labelLabel.Text = stringParNode.Label;
            buttonUpdate.Visible = isFunction;
            // This first fill comes before TextChanged is hooked and raises no change.
            textBox1.Text = stringParNode.Value;
            textBox1.TextChanged += (s, e) => OnValueChanged();
            // TextChanged is already hooked at this point, so loading the device value also raises
            // OnValueChanged.
            if (isFunction)
            {
                // This read sits outside any try, so a failing driver call here throws out of the
                // constructor; the casts to ushort keep only the low 16 bits of each byte size.
                stringParNode.Value = DeviceDriver.ReadString(stringParNode.Address, (ushort)stringParNode.ReadByteSize);
                textBox1.Text = stringParNode.Value;
                buttonUpdate.Click += (s, e) =>
                {
                    try
                    {
                        DeviceDriver.Open();
                        // The box's text is written directly; the node's Value changes only from
                        // the read-back on the next line.
                        DeviceDriver.WriteString(stringParNode.Address, (ushort)stringParNode.WriteByteSize, textBox1.Text);
                        stringParNode.Value = DeviceDriver.ReadString(stringParNode.Address, (ushort)stringParNode.ReadByteSize);
                        // Setting the text raises TextChanged when it differs, so a completed
                        // update can also report a change.
                        textBox1.Text = stringParNode.Value;
                    }
                    catch (System.Exception)
                    {
                        // On any failure the box reverts to the node's last known value.
                        textBox1.Text = stringParNode.Value;
                    }
                };
            }
        }

        public override void Save()
        {
            IStringParNode stringParNode = BaseParNode as IStringParNode;
            // Text outside MinLen..MaxLen is rejected: with MinLen 1 and MaxLen 8, a 9-character
            // entry reverts to the stored value and the node stays unchanged.
            if (textBox1.Text.Length < stringParNode.MinLen || textBox1.Text.Length > stringParNode.MaxLen)
            {
                // Reverting raises TextChanged when the text differs, so OnValueChanged fires
                // again.
                textBox1.Text = stringParNode.Value;
                return;
            }
            // Only the node is updated; nothing goes to the device here.
            stringParNode.Value = textBox1.Text;
        }

        protected override void Dispose(bool disposing)
        {
            // components is released only on a managed dispose and only when it is not null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer text set here is replaced in the constructor before TextChanged is hooked;
        /// the label, text box and button sit in columns 0, 1 and 3 of a 30/40/15/15 split.
        /// </summary>
        private void InitializeComponent()
        {
            textBox1 = new TextBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            buttonUpdate = new Button();
            labelLabel = new Label();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // textBox1
            // 
            textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            textBox1.Location = new System.Drawing.Point(180, 8);
            textBox1.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(240, 23);
            textBox1.TabIndex = 9;
            textBox1.Text = "1234";
            textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            textBox1.WordWrap = false;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tableLayoutPanel1.Controls.Add(textBox1, 1, 0);
            tableLayoutPanel1.Controls.Add(buttonUpdate, 3, 0);
            tableLayoutPanel1.Controls.Add(labelLabel, 0, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(600, 40);
            tableLayoutPanel1.TabIndex = 10;
            // 
            // buttonUpdate
            // 
            buttonUpdate.BackColor = System.Drawing.Color.MediumSeaGreen;
            buttonUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            buttonUpdate.FlatAppearance.BorderSize = 0;
            buttonUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonUpdate.ForeColor = System.Drawing.SystemColors.ControlText;
            buttonUpdate.Location = new System.Drawing.Point(515, 5);
            buttonUpdate.Margin = new System.Windows.Forms.Padding(5);
            buttonUpdate.Name = "buttonUpdate";
            buttonUpdate.Size = new System.Drawing.Size(80, 30);
            buttonUpdate.TabIndex = 6;
            buttonUpdate.Text = "Update";
            buttonUpdate.UseVisualStyleBackColor = false;
            // 
            // labelLabel
            // 
            labelLabel.AutoEllipsis = true;
            labelLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            labelLabel.Location = new System.Drawing.Point(0, 0);
            labelLabel.Margin = new System.Windows.Forms.Padding(0);
            labelLabel.Name = "labelLabel";
            labelLabel.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            labelLabel.Size = new System.Drawing.Size(180, 40);
            labelLabel.TabIndex = 1;
            labelLabel.Text = "Label1";
            labelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _AdStringControl
            // 
            Controls.Add(tableLayoutPanel1);
            Name = "_AdStringControl";
            Size = new System.Drawing.Size(600, 40);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
