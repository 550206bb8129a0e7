/*
 * Shows a doc parameter node's text in a labelled text box. Edits raise OnValueChanged, and Save
 * copies the text into the node's Value. A doc node lives only in the file, so no device driver
 * is used.
 */
using garnolia.Interfaces;

namespace AdSharpControls;
public class AdDocControl : AdBaseControl
{
    private TextBox textBox1;
    private TableLayoutPanel tableLayoutPanel1;
    protected Label labelLabel;

    /// <summary>
    /// Passes null as the driver, so DeviceDriver is null for this control.
    /// </summary>
    public AdDocControl(IDocParNode docParNode) : base(docParNode, null)
    {
        InitializeComponent();
        labelLabel.Text = docParNode.Label;
        // Filled before TextChanged is hooked, so loading raises no change.
        textBox1.Text = docParNode.Value;
        textBox1.TextChanged += (s, e) => OnValueChanged();
    }

    /// <summary>
    /// The text is stored as typed, with no length or format check.
    /// </summary>
    public override void Save()
    {
        ((IDocParNode)BaseParNode).Value = textBox1.Text;
    }

    private void InitializeComponent()
    {
        textBox1 = new TextBox();
        tableLayoutPanel1 = new TableLayoutPanel();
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
        textBox1.TabIndex = 9;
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
        tableLayoutPanel1.Controls.Add(labelLabel, 0, 0);
        tableLayoutPanel1.SetColumnSpan(textBox1, 2);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 1;
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.TabIndex = 10;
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
        // AdDocControl
        // 
        Controls.Add(tableLayoutPanel1);
        Name = "_AdDocControl";
        Size = new Size(600, 40);
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ResumeLayout(false);
    }
}
