using System.Drawing;
using System.Windows.Forms;

namespace TordeTix.Forms;

partial class TextForm
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer? components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
    private void InitializeComponent() {
        textBoxContent = new RichTextBox();
        panel1.SuspendLayout();
        SuspendLayout();
        // 
        // panel1
        // 
        panel1.Controls.Add(textBoxContent);
        panel1.Padding = new Padding(10);
        panel1.Size = new Size(760, 386);
        // 
        // textBoxContent
        // 
        textBoxContent.BackColor = SystemColors.Window;
        textBoxContent.BorderStyle = BorderStyle.None;
        textBoxContent.Dock = DockStyle.Fill;
        textBoxContent.ForeColor = Color.MidnightBlue;
        textBoxContent.Location = new Point(10, 10);
        textBoxContent.Margin = new Padding(10, 10, 10, 10);
        textBoxContent.Name = "textBoxContent";
        textBoxContent.ReadOnly = true;
        textBoxContent.Size = new Size(740, 366);
        textBoxContent.TabIndex = 3;
        textBoxContent.Text = "about...";
        textBoxContent.LinkClicked += textBoxContent_LinkClicked;
        // 
        // TextForm
        // 
        AutoScaleDimensions = new SizeF(8F, 16F);
        BackColor = SystemColors.Window;
        ClientSize = new Size(760, 421);
        Name = "TextForm";
        TitleVisible = true;
        panel1.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

    private RichTextBox textBoxContent;
}
