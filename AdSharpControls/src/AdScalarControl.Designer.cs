namespace AdSharpControls;
partial class AdScalarControl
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

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        labelLabel = new Label();
        contextMenuStrip1 = new ContextMenuStrip(components);
        labelUnit = new Label();
        buttonUpdate = new Button();
        tableLayoutPanel1 = new TableLayoutPanel();
        numericUpDown1 = new NumericUpDown();
        tableLayoutPanel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)numericUpDown1).BeginInit();
        SuspendLayout();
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
        // contextMenuStrip1
        // 
        contextMenuStrip1.Name = "contextMenuStrip1";
        contextMenuStrip1.Size = new Size(61, 4);
        // 
        // labelUnit
        // 
        labelUnit.Dock = DockStyle.Fill;
        labelUnit.Location = new Point(420, 0);
        labelUnit.Margin = new Padding(0);
        labelUnit.Name = "labelUnit";
        labelUnit.Padding = new Padding(5, 0, 0, 0);
        labelUnit.Size = new Size(90, 40);
        labelUnit.TabIndex = 5;
        labelUnit.Text = "Einheit";
        labelUnit.TextAlign = ContentAlignment.MiddleLeft;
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
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 4;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
        tableLayoutPanel1.Controls.Add(labelUnit, 2, 0);
        tableLayoutPanel1.Controls.Add(buttonUpdate, 3, 0);
        tableLayoutPanel1.Controls.Add(labelLabel, 0, 0);
        tableLayoutPanel1.Controls.Add(numericUpDown1, 1, 0);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Location = new Point(0, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 1;
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.Size = new Size(600, 40);
        tableLayoutPanel1.TabIndex = 7;
        // 
        // numericUpDown1
        // 
        numericUpDown1.BorderStyle = BorderStyle.FixedSingle;
        numericUpDown1.Dock = DockStyle.Fill;
        numericUpDown1.Location = new Point(180, 8);
        numericUpDown1.Margin = new Padding(0, 8, 0, 0);
        numericUpDown1.Name = "numericUpDown1";
        numericUpDown1.Size = new Size(240, 23);
        numericUpDown1.TabIndex = 7;
        numericUpDown1.TextAlign = HorizontalAlignment.Center;
        // 
        // AdScalarControl
        // 
        AutoScaleMode = AutoScaleMode.None;
        BackColor = SystemColors.ControlLight;
        Controls.Add(tableLayoutPanel1);
        Name = "AdScalarControl";
        Size = new Size(600, 40);
        tableLayoutPanel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)numericUpDown1).EndInit();
        ResumeLayout(false);
    }

    private ContextMenuStrip contextMenuStrip1;
    protected Label labelLabel;
    protected Label labelUnit;
    protected Button buttonUpdate;
    private TableLayoutPanel tableLayoutPanel1;
    private NumericUpDown numericUpDown1;
}
