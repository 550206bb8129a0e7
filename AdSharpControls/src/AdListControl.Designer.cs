namespace AdSharpControls;
partial class AdListControl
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
        comboBoxListItems = new ComboBox();
        tableLayoutPanel1 = new TableLayoutPanel();
        buttonUpdate = new Button();
        labelLabel = new Label();
        tableLayoutPanel1.SuspendLayout();
        SuspendLayout();
        // 
        // comboBoxListItems
        // 
        comboBoxListItems.Dock = DockStyle.Fill;
        comboBoxListItems.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxListItems.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
        comboBoxListItems.FormattingEnabled = true;
        comboBoxListItems.Location = new Point(180, 8);
        comboBoxListItems.Margin = new Padding(0, 8, 0, 0);
        comboBoxListItems.Name = "comboBoxListItems";
        comboBoxListItems.Size = new Size(240, 24);
        comboBoxListItems.TabIndex = 7;
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 4;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
        tableLayoutPanel1.Controls.Add(comboBoxListItems, 1, 0);
        tableLayoutPanel1.Controls.Add(buttonUpdate, 3, 0);
        tableLayoutPanel1.Controls.Add(labelLabel, 0, 0);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Location = new Point(0, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 1;
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.Size = new Size(600, 40);
        tableLayoutPanel1.TabIndex = 8;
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
        // AdListControl
        // 
        Controls.Add(tableLayoutPanel1);
        Name = "_AdListControl";
        Size = new Size(600, 40);
        tableLayoutPanel1.ResumeLayout(false);
        ResumeLayout(false);
    }

    private ComboBox comboBoxListItems;
    private TableLayoutPanel tableLayoutPanel1;
    protected Button buttonUpdate;
    protected Label labelLabel;
}
