/*
 * Shows a timestamp parameter node as editable text, with a label and an optional update button.
 * The text box is filled through the node's Format, and every text change raises OnValueChanged.
 * When isFunction is true, the constructor first reads the current value from the device into the
 * node. The button then writes the parsed text to the node's address and data type and reads the
 * value back into the node. Save parses the text into the node's Value, and on any parse failure
 * it restores the text from the stored value.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using garnolia.Interfaces;

namespace AdSharpControls
{
    /// <summary>
    /// Implements the <see cref="AdSharpControls.AdBaseControl" />
    /// </summary>
    /// <seealso cref="AdSharpControls.AdBaseControl" />
    public class AdTimestampControl : AdBaseControl
    {
        /// <summary>
        /// The components
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// The text box1
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;
        /// <summary>
        /// The table layout panel1
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// The button update
        /// </summary>
        protected System.Windows.Forms.Button buttonUpdate;
        /// <summary>
        /// The label label
        /// </summary>
        protected System.Windows.Forms.Label labelLabel;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdTimestampControl"/> class.
        /// </summary>
        /// <param name="timestampParNode">The timestamp par node.</param>
        /// <param name="deviceDriver">The device driver.</param>
        /// <param name="isFunction">if set to <c>true</c> [is function].</param>
        public AdTimestampControl(ITimestampParNode timestampParNode, IDeviceDriver deviceDriver, bool isFunction)
            : base(timestampParNode, deviceDriver)
        {
            // The child controls are created here, before the label, button and text box are set.
            InitializeComponent();
            labelLabel.Text = timestampParNode.Label;
            buttonUpdate.Visible = isFunction;
            textBox1.Text = timestampParNode.Format();

            // The handler is attached after the initial text is set, so filling the box does not
            // report a change.
            textBox1.TextChanged += (s, e) => OnValueChanged();

            if (isFunction)
            {
                // The device value is cast to uint, stored in the node and shown.
                timestampParNode.Value = (uint)DeviceDriver.Read(timestampParNode.Address, timestampParNode.DataType);
                textBox1.Text = timestampParNode.Format();
                buttonUpdate.Click += (s, e) =>
                {
                    // Open is called before each write, and the write and read-back use the same
                    // address and data type.
                    DeviceDriver.Open();
                    DeviceDriver.Write(timestampParNode.Address, timestampParNode.DataType, timestampParNode.Parse(textBox1.Text));
                    // Reading back after the write puts the value the device actually holds into
                    // the node and the box, rather than the typed text.
                    timestampParNode.Value = (uint)DeviceDriver.Read(timestampParNode.Address, timestampParNode.DataType);
                    textBox1.Text = timestampParNode.Format();
                };
            }

        }
        /// <summary>
        /// Saves this instance.
        /// </summary>
        public override void Save()
        {
            // The node passed to the constructor is recovered through BaseParNode, so that Parse
            // and Format are available.
            var timestampParNode = BaseParNode as ITimestampParNode;
            try
            {
                // When Parse succeeds, the node's Value is replaced. When it throws, Value keeps
                // its previous content.
                timestampParNode.Value = timestampParNode.Parse(textBox1.Text);
            }
            catch
            {
                // Any exception from Parse discards the typed text and shows the stored value
                // again. Setting Text here also raises TextChanged, and through it OnValueChanged.
                textBox1.Text = timestampParNode.Format();
            }
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the container is disposed here. Child controls are disposed by the base Control
            // disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            textBox1 = new System.Windows.Forms.TextBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            buttonUpdate = new System.Windows.Forms.Button();
            labelLabel = new System.Windows.Forms.Label();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // textBox1
            // 
            textBox1.BorderStyle = BorderStyle.FixedSingle;
            textBox1.Dock = DockStyle.Fill;
            textBox1.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            textBox1.Location = new Point(180, 8);
            textBox1.Margin = new Padding(0, 8, 0, 0);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(240, 25);
            textBox1.TabIndex = 10;
            textBox1.Text = "11.11.2011 11:11:11";
            textBox1.TextAlign = HorizontalAlignment.Center;
            textBox1.WordWrap = false;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));

            tableLayoutPanel1.Controls.Add(textBox1, 1, 0);
            tableLayoutPanel1.Controls.Add(buttonUpdate, 3, 0);
            tableLayoutPanel1.Controls.Add(labelLabel, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(600, 40);
            tableLayoutPanel1.TabIndex = 11;
            // 
            // buttonUpdate
            // 
            buttonUpdate.BackColor = Color.MediumSeaGreen;
            buttonUpdate.Dock = DockStyle.Fill;
            buttonUpdate.FlatAppearance.BorderSize = 0;
            buttonUpdate.FlatStyle = FlatStyle.Flat;
            buttonUpdate.ForeColor = SystemColors.ControlText;
            buttonUpdate.Location = new Point(515, 5);
            buttonUpdate.Margin = new Padding(5);
            buttonUpdate.Name = "buttonUpdate";
            buttonUpdate.Size = new Size(80, 30);
            buttonUpdate.TabIndex = 6;
            buttonUpdate.Text = "Update";
            buttonUpdate.UseVisualStyleBackColor = false;
            // 
            // labelLabel
            // 
            labelLabel.AutoEllipsis = true;
            labelLabel.Dock = DockStyle.Fill;
            labelLabel.Location = new Point(0, 0);
            labelLabel.Margin = new Padding(0);
            labelLabel.Name = "labelLabel";
            labelLabel.Padding = new Padding(0, 0, 5, 0);
            labelLabel.Size = new Size(180, 40);
            labelLabel.TabIndex = 1;
            labelLabel.Text = "Label1";
            labelLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // AdTimestampControl
            // 
            Controls.Add(tableLayoutPanel1);
            Margin = new Padding(0, 2, 0, 0);
            Name = "_AdTimestampControl";
            Size = new Size(600, 40);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
