namespace TordeTix.Forms
{
    partial class ButtonTextForm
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
            flpButtons = new FlowLayoutPanel();
            button1 = new AdSharpControls.GroupButton();
            panWorkspace = new Panel();
            textMessage = new RichTextBox();
            flpButtons.SuspendLayout();
            panWorkspace.SuspendLayout();
            SuspendLayout();
            // 
            // flpButtons
            // 
            flpButtons.AutoSize = true;
            flpButtons.BackColor = SystemColors.Control;
            flpButtons.Controls.Add(button1);
            flpButtons.Dock = DockStyle.Top;
            flpButtons.Location = new Point(0, 35);
            flpButtons.Name = "flpButtons";
            flpButtons.Size = new Size(752, 6);
            flpButtons.TabIndex = 2;
            // 
            // button1
            // 
            button1.BackColor = Color.SeaGreen;
            button1.Dock = DockStyle.Fill;
            button1.FlatAppearance.BorderSize = 0;
            button1.FlatStyle = FlatStyle.Flat;
            button1.ForeColor = SystemColors.HighlightText;
            button1.IsIndependent = false;
            button1.Location = new Point(3, 3);
            button1.Name = "button1";
            button1.Size = new Size(75, 0);
            button1.TabIndex = 0;
            button1.Text = "button1";
            button1.UseVisualStyleBackColor = false;
            // 
            // panWorkspace
            // 
            panWorkspace.BackColor = Color.Transparent;
            panWorkspace.Controls.Add(textMessage);
            panWorkspace.Dock = DockStyle.Fill;
            panWorkspace.Location = new Point(0, 41);
            panWorkspace.Margin = new Padding(0);
            panWorkspace.Name = "panWorkspace";
            panWorkspace.Padding = new Padding(10);
            panWorkspace.Size = new Size(752, 372);
            panWorkspace.TabIndex = 3;
            // 
            // textMessage
            // 
            textMessage.BackColor = SystemColors.Window;
            textMessage.BorderStyle = BorderStyle.None;
            textMessage.Dock = DockStyle.Fill;
            textMessage.Location = new Point(10, 10);
            textMessage.Name = "textMessage";
            textMessage.ReadOnly = true;
            textMessage.Size = new Size(732, 352);
            textMessage.TabIndex = 0;
            textMessage.Text = "abc";
            // 
            // ButtonTextForm
            // 
            ClientSize = new Size(752, 413);
            Controls.Add(panWorkspace);
            Controls.Add(flpButtons);
            Name = "ButtonTextForm";
            TitleVisible = true;
            Controls.SetChildIndex(flpButtons, 0);
            Controls.SetChildIndex(panWorkspace, 0);
            flpButtons.ResumeLayout(false);
            panWorkspace.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private FlowLayoutPanel flpButtons;
        private AdSharpControls.GroupButton button1;
        private Panel panWorkspace;
        private RichTextBox textMessage;
    }
}
