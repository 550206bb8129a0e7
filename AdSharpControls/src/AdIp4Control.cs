/*
 * Shows an IPv4 parameter node as editable text, with a label and an optional update button. The
 * text box is filled through the node's Format, and every text change raises OnValueChanged. For
 * function rows the node is first read from the device; the button writes the parsed text and
 * reads the value back. Save parses the text into the node's Value, and on a parse failure it
 * restores the text from the stored value.
 */
using garnolia.Interfaces;

namespace AdSharpControls;
public class AdIp4Control : AdBaseControl
{
    private TextBox textBox1;
    private TableLayoutPanel tableLayoutPanel1;
    protected Button buttonUpdate;
    protected Label labelLabel;

    public AdIp4Control(IIp4ParNode ip4ParNode, IDeviceDriver deviceDriver, bool isFunction) : base(ip4ParNode, deviceDriver)
    {
        InitializeComponent();
        labelLabel.Text = ip4ParNode.Label;
        buttonUpdate.Visible = isFunction;
        if (isFunction)
        {
            // Reading before the Format call below makes the box start with the device's value.
            DeviceDriver?.ReadParNode(ip4ParNode);
            buttonUpdate.Click += (s, e) => {
                DeviceDriver?.Open();
                // If Parse throws here, Value stays as it was and nothing is written, though Open
                // has already run.
                ip4ParNode.Value = ip4ParNode.Parse(textBox1.Text);
                DeviceDriver?.WriteParNode(ip4ParNode);
                DeviceDriver?.ReadParNode(ip4ParNode);
                textBox1.Text = ip4ParNode.Format();
            };
        }
        // Filled before TextChanged is hooked, so loading raises no change; the Update click's
        // later refill does raise it.
        textBox1.Text = ip4ParNode.Format();
        textBox1.TextChanged += (s, e) => OnValueChanged();
    }

    public override void Save()
    {
        var ip4ParNode = (IIp4ParNode)BaseParNode;
        try
        {
            // Value is assigned only when Parse returns, so a failed parse leaves the node
            // unchanged.
            ip4ParNode.Value = ip4ParNode.Parse(textBox1.Text);
        }
        catch
        {
            // Restoring the text raises TextChanged when it differs, so OnValueChanged fires
            // again.
            textBox1.Text = ip4ParNode.Format();
        }
    }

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
        textBox1.BorderStyle = BorderStyle.FixedSingle;
        textBox1.Dock = DockStyle.Fill;
        textBox1.Margin = new Padding(0, 8, 0, 0);
        textBox1.Name = "textBox1";
        textBox1.TabIndex = 10;
        textBox1.TextAlign = HorizontalAlignment.Center;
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
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 1;
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.TabIndex = 11;
        // 
        // buttonUpdate
        // 
        buttonUpdate.BackColor = Color.MediumSeaGreen;
        buttonUpdate.Dock = DockStyle.Fill;
        buttonUpdate.FlatAppearance.BorderSize = 0;
        buttonUpdate.FlatStyle = FlatStyle.Flat;
        buttonUpdate.ForeColor = SystemColors.ControlText;
        buttonUpdate.Margin = new Padding(5);
        buttonUpdate.Name = "buttonUpdate";
        buttonUpdate.TabIndex = 6;
        buttonUpdate.Text = "Update";
        buttonUpdate.UseVisualStyleBackColor = false;
        // 
        // labelLabel
        // 
        labelLabel.AutoEllipsis = true;
        labelLabel.Dock = DockStyle.Fill;
        labelLabel.Margin = new Padding(0);
        labelLabel.Name = "labelLabel";
        labelLabel.Padding = new Padding(0, 0, 5, 0);
        labelLabel.TabIndex = 1;
        labelLabel.Text = "Label1";
        labelLabel.TextAlign = ContentAlignment.MiddleRight;
        // 
        // AdIp4Control
        // 
        Controls.Add(tableLayoutPanel1);
        Margin = new Padding(0, 2, 0, 0);
        Name = "_AdIp4Control";
        Size = new Size(600, 40);
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ResumeLayout(false);
    }
}
