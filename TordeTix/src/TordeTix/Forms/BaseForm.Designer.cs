namespace TordeTix.Forms
{
    partial class BaseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            labelSubtitel = new Label();
            labelTitle = new Label();
            tlpTitle = new TableLayoutPanel();
            baseToolTip = new ToolTip(components);
            panel1 = new Panel();
            tlpTitle.SuspendLayout();
            SuspendLayout();
            // 
            // labelSubtitel
            // 
            labelSubtitel.AutoEllipsis = true;
            labelSubtitel.AutoSize = true;
            labelSubtitel.BackColor = SystemColors.WindowFrame;
            labelSubtitel.Dock = DockStyle.Fill;
            labelSubtitel.Font = new Font("Verdana", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
            labelSubtitel.ForeColor = SystemColors.HighlightText;
            labelSubtitel.ImageAlign = ContentAlignment.MiddleLeft;
            labelSubtitel.Location = new Point(72, 0);
            labelSubtitel.Margin = new Padding(0);
            labelSubtitel.Name = "labelSubtitel";
            labelSubtitel.Padding = new Padding(5, 0, 0, 0);
            labelSubtitel.Size = new Size(528, 35);
            labelSubtitel.TabIndex = 2;
            labelSubtitel.Text = "Subtitle";
            labelSubtitel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelTitle
            // 
            labelTitle.AutoSize = true;
            labelTitle.BackColor = SystemColors.WindowFrame;
            labelTitle.Dock = DockStyle.Fill;
            labelTitle.Font = new Font("Verdana", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            labelTitle.ForeColor = SystemColors.HighlightText;
            labelTitle.ImageAlign = ContentAlignment.MiddleLeft;
            labelTitle.Location = new Point(0, 0);
            labelTitle.Margin = new Padding(0);
            labelTitle.Name = "labelTitle";
            labelTitle.Padding = new Padding(10, 0, 10, 0);
            labelTitle.Size = new Size(72, 35);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "Title";
            labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // tlpTitle
            // 
            tlpTitle.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tlpTitle.BackColor = Color.Transparent;
            tlpTitle.ColumnCount = 2;
            tlpTitle.ColumnStyles.Add(new ColumnStyle());
            tlpTitle.ColumnStyles.Add(new ColumnStyle());
            tlpTitle.Controls.Add(labelTitle, 0, 0);
            tlpTitle.Controls.Add(labelSubtitel, 1, 0);
            tlpTitle.Dock = DockStyle.Top;
            tlpTitle.Location = new Point(0, 0);
            tlpTitle.Margin = new Padding(0);
            tlpTitle.Name = "tlpTitle";
            tlpTitle.RowCount = 1;
            tlpTitle.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpTitle.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tlpTitle.Size = new Size(600, 35);
            tlpTitle.TabIndex = 1;
            tlpTitle.Visible = false;
            // 
            // panel1
            // 
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 35);
            panel1.Name = "panel1";
            panel1.Padding = new Padding(5);
            panel1.Size = new Size(600, 415);
            panel1.TabIndex = 2;
            // 
            // BaseForm
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            ClientSize = new Size(600, 450);
            ControlBox = false;
            Controls.Add(panel1);
            Controls.Add(tlpTitle);
            DoubleBuffered = true;
            Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BaseForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Text = "BaseForm";
            tlpTitle.ResumeLayout(false);
            tlpTitle.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
        private Label labelSubtitel;
        private Label labelTitle;
        private TableLayoutPanel tlpTitle;
        private ToolTip baseToolTip;
        public Panel panel1;
    }
}
