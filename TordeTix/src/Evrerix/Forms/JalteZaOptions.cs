/*
 * Builds one tab per page from the PageSettings name lists and reads each setting's current value
 * by name. Bool settings become checkboxes; all others become a label plus a textbox, and each
 * input control is named after its setting. Pressing OK writes every checkbox and textbox back by
 * that name, converting text to the setting's current type, then stores the chosen language index
 * and saves. PageNames and PageSettings must stay index-aligned, and the constructor must build
 * the tabs before SaveSettings can find the controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Settings = Evrerix.Properties.JalteZa;

namespace Evrerix.Forms
{
    /// <summary>
    /// Settings dialog; page 0 options, 1 port, 2 internet, 3 language.
    /// </summary>
    public class JalteZaOptions : Form
    {
        /// <summary>
        /// Serve both as tab captions and, through the page argument, as the window title.
        /// </summary>
        private static readonly string[] PageNames = { "Optionen", "Schnittstelle", "Internet", "Sprache" };
        /// <summary>
        /// Every name must exist in the settings, since it is read when the dialog is built and
        /// written back through the control's Name. The language page has no generic entries.
        /// </summary>
        private static readonly string[][] PageSettings =
        {
            new string[] { "AutoConnectOnDeviceSelect", "EditOnDeviceEnabled", "MessageOnConnectionEnabled", "SecurityQueryOnLoadEnabled" },
            new string[] { "AutoPortSelectEnabled", "SelectedPort", "DeviceAdress" },
            new string[] { "RemoteHostEnabled", "SecurityQueryOnInternetAccessEnabled", "UriDeviceFiles", "UriFirmware", "UriProgram" },
            new string[] { }
        };

        private readonly TabControl tabControl = new TabControl { Dock = DockStyle.Fill };
        private readonly ComboBox comboLanguage = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(20, 20), Width = 200 };

        public JalteZaOptions(int page)
        {
            // The page argument must be 0 to 3; any other value throws here. It also selects the
            // tab shown first.
            Text = PageNames[page];
            ClientSize = new Size(520, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;

            for (int p = 0; p < PageNames.Length; p++)
            {
                TabPage tp = new TabPage(PageNames[p]);
                int top = 20;
                foreach (string name in PageSettings[p])
                {
                    object value = Settings.Default[name];
                    if (value is bool)
                    {
                        tp.Controls.Add(new CheckBox { Name = name, Text = name, Checked = (bool)value, Location = new Point(20, top), AutoSize = true });
                    }
                    else
                    {
                        tp.Controls.Add(new Label { Text = name, Location = new Point(20, top + 3), AutoSize = true });
                        tp.Controls.Add(new TextBox { Name = name, Text = value.ToString(), Location = new Point(200, top), Width = 290 });
                    }
                    // Rows are 30 pixels apart, so the third setting on a page sits at top 80 (20,
                    // 50, 80).
                    top += 30;
                }
                tabControl.TabPages.Add(tp);
            }
            comboLanguage.Items.AddRange(Settings.Default.LanguageNames.Split(';'));
            // A negative stored index such as -1 falls back to the first language; an index past
            // the end of the list throws.
            comboLanguage.SelectedIndex = Math.Max(0, Settings.Default.SelectedLanguage);
            // Index 3 is the language tab. The combo box is neither a CheckBox nor a TextBox, so
            // the loop in SaveSettings skips it and the index is saved separately.
            tabControl.TabPages[3].Controls.Add(comboLanguage);
            tabControl.SelectedIndex = page;

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(tabControl);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // Only OK saves; Cancel or Escape closes the dialog and leaves the settings unchanged.
            ok.Click += delegate (object sender, EventArgs e) { SaveSettings(); };
        }

        private void SaveSettings()
        {
            foreach (TabPage tp in tabControl.TabPages)
            {
                foreach (Control c in tp.Controls)
                {
                    // Controls are matched to settings by Name, and labels fall through both
                    // checks. Text is converted to the current value's type, e.g. "5" to an int;
                    // text that does not parse throws before Save is reached.
                    if (c is CheckBox)
                        Settings.Default[c.Name] = ((CheckBox)c).Checked;
                    else if (c is TextBox)
                        Settings.Default[c.Name] = Convert.ChangeType(c.Text, Settings.Default[c.Name].GetType());
                }
            }
            // The stored index must follow the order of the semicolon-separated LanguageNames used
            // to fill the combo box.
            Settings.Default.SelectedLanguage = comboLanguage.SelectedIndex;
            // Mono saves a string setting never set as empty: the language lists are set so that they are kept
            Settings.Default.LanguageNames = Settings.Default.LanguageNames;
            Settings.Default.LanguageShortNames = Settings.Default.LanguageShortNames;
            Settings.Default.Save();
        }
    }
}
