namespace AdSharpControls;
partial class AdProgressControl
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
        labelTitle = new Label();
        panelContent = new Panel();
        panelProgress = new Panel();
        labelProgress = new Label();
        panelContent.SuspendLayout();
        SuspendLayout();
        // 
        // labelTitle
        // 
        labelTitle.Dock = DockStyle.Top;
        labelTitle.Location = new Point(0, 0);
        labelTitle.Margin = new Padding(4, 0, 4, 0);
        labelTitle.Name = "labelTitle";
        labelTitle.Padding = new Padding(6, 0, 0, 5);
        labelTitle.Size = new Size(512, 23);
        labelTitle.TabIndex = 0;
        labelTitle.Text = "label1";
        labelTitle.TextAlign = ContentAlignment.BottomLeft;
        // 
        // panelContent
        // 
        panelContent.BackColor = SystemColors.ControlLight;
        panelContent.Controls.Add(panelProgress);
        panelContent.Dock = DockStyle.Top;
        panelContent.Location = new Point(0, 23);
        panelContent.Margin = new Padding(4, 3, 4, 3);
        panelContent.Name = "panelContent";
        panelContent.Size = new Size(512, 15);
        panelContent.TabIndex = 1;
        // 
        // panelProgress
        // 
        panelProgress.BackColor = Color.Green;
        panelProgress.Dock = DockStyle.Left;
        panelProgress.Location = new Point(0, 0);
        panelProgress.Margin = new Padding(4, 3, 4, 3);
        panelProgress.Name = "panelProgress";
        panelProgress.Size = new Size(233, 15);
        panelProgress.TabIndex = 0;
        // 
        // labelProgress
        // 
        labelProgress.Dock = DockStyle.Fill;
        labelProgress.Location = new Point(0, 38);
        labelProgress.Margin = new Padding(4, 0, 4, 0);
        labelProgress.Name = "labelProgress";
        labelProgress.Padding = new Padding(0, 4, 0, 0);
        labelProgress.Size = new Size(512, 22);
        labelProgress.TabIndex = 2;
        labelProgress.Text = "label2";
        labelProgress.TextAlign = ContentAlignment.TopCenter;
        // 
        // AdProgressControl
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Controls.Add(labelProgress);
        Controls.Add(panelContent);
        Controls.Add(labelTitle);
        DoubleBuffered = true;
        Margin = new Padding(4, 3, 4, 3);
        Name = "AdProgressControl";
        Size = new Size(512, 60);
        panelContent.ResumeLayout(false);
        ResumeLayout(false);
    }

    private Label labelTitle;
    private Panel panelContent;
    private Panel panelProgress;
    private Label labelProgress;
}
