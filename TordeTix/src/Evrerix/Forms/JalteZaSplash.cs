/*
 * Shows a fixed, centered window with no control box. From top to bottom it stacks a logo, a label
 * with text, address and system info, a list of files with version and status, and a read-only
 * readme filling the rest. Clicking the form or any of its direct child controls closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evrerix.Classes;

namespace Evrerix.Forms
{
    /// <summary>
    /// Start and info window: logo, OEM address and text, system info, file list and readme. A click closes it.
    /// </summary>
    public class JalteZaSplash : Form
    {
        public JalteZaSplash(JalteZaApp app, string adress, string text, string sysinfo, string logoFile, filelist filelist, string readme)
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(560, 420);
            BackColor = Color.White;

            PictureBox logo = new PictureBox { Dock = DockStyle.Top, Height = 80, SizeMode = PictureBoxSizeMode.Zoom };
            try
            {
                // Any failure to load the logo is swallowed, and the picture box stays empty.
                logo.Load(logoFile);
            }
            catch
            {
            }
            Label info = new Label { Dock = DockStyle.Top, Height = 130, Text = string.Format("{0}\n\n{1}\n\n{2}", text, adress, sysinfo) };
            ListBox files = new ListBox { Dock = DockStyle.Top, Height = 90, BorderStyle = BorderStyle.None };
            foreach (file f in filelist)
            {
                files.Items.Add(string.Format("{0}, Version {1} {2}", f.name, f.version, f.status));
            }
            TextBox readmeBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Text = readme };

            // Docked controls are laid out from the last added, so the logo added last ends up on
            // top and the readme fills what remains.
            Controls.Add(readmeBox);
            Controls.Add(files);
            Controls.Add(info);
            Controls.Add(logo);
            Click += delegate (object sender, EventArgs e) { Close(); };
            // The direct children cover the whole client area, so a click anywhere closes the
            // window.
            foreach (Control c in Controls)
            {
                c.Click += delegate (object sender, EventArgs e) { Close(); };
            }
        }
    }
}
