/*
 * Hosts four singleton forms (parameters, device settings, signals and documentation), each docked
 * in its own tab, and is itself created lazily as a singleton. The constructor builds the tabs,
 * places the forms with their own titles hidden, and subscribes to DeviceManager.StateChanged. On
 * each state transition, the handler sets the hosted forms' visibility and enabled state according
 * to the target state. With a file loaded, only parameters and documentation are usable; once
 * connected, all four are. The start, searching and transmit states change nothing.
 */
using System.Windows.Forms;
using TordeTix.IO;
using TordeTix.Utils;

namespace TordeTix.Forms
{
    public class DeviceDataTabForm : BaseForm
    {
        /// <summary>
        /// Created on the first read of Instance; later reads return the same form.
        /// </summary>
        private static DeviceDataTabForm instance;

        public static DeviceDataTabForm Instance
        {
            get
            {
                if (DeviceDataTabForm.instance == null)
                {
                    DeviceDataTabForm.instance = new DeviceDataTabForm();
                }
                return DeviceDataTabForm.instance;
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TabControl tabControl1;
        private TabPage tabPageParameter;
        private TabPage tabPageFunctions;
        private TabPage tabPageSignals;
        private TabPage tabPageDoc;

        public DeviceDataTabForm()
        {
            this.InitializeComponent();

            // The hosted forms are singletons, so these tabs hold their only instances. Adding one
            // of them to another parent would move it out of its tab, since a WinForms control has
            // one parent.
            this.AddForm(this.tabPageParameter, ParameterDataTreeViewForm.Instance);
            this.AddForm(this.tabPageFunctions, FunctionDataTreeViewForm.Instance);
            this.AddForm(this.tabPageSignals, SignalForm.Instance);
            this.AddForm(this.tabPageDoc, DocDataTreeViewForm.Instance);

            // From here on, every device manager state transition updates the hosted forms.
            DeviceManager.StateChanged += this.DeviceManager_StateChanged;

            this.Localize();
        }

        private void AddForm(TabPage tab, BaseForm form)
        {
            // The title is hidden because the tab header already names the page; docking makes the
            // form fill the page.
            form.TitleVisible = false;
            form.Dock = DockStyle.Fill;

            tab.Controls.Add(form);
        }

        /// <summary>
        /// Finds the tab whose first control is the given form; a form not hosted here selects
        /// nothing. Controls[0] assumes every page holds a control, which the constructor provides.
        /// </summary>
        public void SelectForm(BaseForm form)
        {
            foreach (TabPage tab in this.tabControl1.TabPages)
            {
                if (form.Equals(tab.Controls[0]))
                {
                    this.tabControl1.SelectedTab = tab;
                    return;
                }
            }
        }

        private void DeviceManager_StateChanged(object sender, TransitionEventArgs e)
        {
            var paramForm = this.tabControl1.TabPages[0].Controls[0];
            var funcForm = this.tabControl1.TabPages[1].Controls[0];
            var signalForm = this.tabControl1.TabPages[2].Controls[0];
            var docForm = this.tabControl1.TabPages[3].Controls[0];

            // Switches on the type of the target state. In the file state, settings and signals
            // are shown but disabled until the connected state enables them.
            switch (e.Transition.To)
            {
                case DevManStateStart start:
                    break;
                case DevManStateFile file:
                    // The null-conditional gives a null subtitle when no device file is set.
                    this.Subtitle = DeviceFile?.VariantInfo.Label;

                    ParameterDataTreeViewForm.Instance.Visible = true;

                    FunctionDataTreeViewForm.Instance.Visible = true;
                    FunctionDataTreeViewForm.Instance.Enabled = false;

                    SignalForm.Instance.Visible = true;
                    SignalForm.Instance.Enabled = false;

                    DocDataTreeViewForm.Instance.Visible = true;

                    break;
                case DevManStateSearching search:
                    break;
                case DevManStateConnected connected:
                    ParameterDataTreeViewForm.Instance.Visible = true;

                    FunctionDataTreeViewForm.Instance.Visible = true;
                    FunctionDataTreeViewForm.Instance.Enabled = true;

                    SignalForm.Instance.Visible = true;
                    SignalForm.Instance.Enabled = true;

                    DocDataTreeViewForm.Instance.Visible = true;

                    this.Subtitle = DeviceFile?.VariantInfo.Label;
                    break;
                case DevManStateTransmit transmit:
                    break;
            }
        }

        /// <summary>
        /// Replaces the designer's fixed tab texts with localized strings. The constructor calls it
        /// after the tabs exist.
        /// </summary>
        public override void Localize()
        {
            this.tabPageParameter.Text = AppStrings.Parameters;
            this.tabPageFunctions.Text = AppStrings.DeviceSettings;
            this.tabPageSignals.Text = AppStrings.Signals;
            this.tabPageDoc.Text = AppStrings.Documentation;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageParameter = new System.Windows.Forms.TabPage();
            this.tabPageFunctions = new System.Windows.Forms.TabPage();
            this.tabPageSignals = new System.Windows.Forms.TabPage();
            this.tabPageDoc = new System.Windows.Forms.TabPage();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.Size = new System.Drawing.Size(752, 378);
            this.tabControl1.Controls.Add(this.tabPageParameter);
            this.tabControl1.Controls.Add(this.tabPageFunctions);
            this.tabControl1.Controls.Add(this.tabPageSignals);
            this.tabControl1.Controls.Add(this.tabPageDoc);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ItemSize = new System.Drawing.Size(100, 35);
            this.tabControl1.Location = new System.Drawing.Point(0, 35);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(20, 4);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(752, 378);
            this.tabControl1.TabIndex = 2;
            this.tabPageParameter.BackColor = System.Drawing.Color.Transparent;
            this.tabPageParameter.Location = new System.Drawing.Point(4, 39);
            this.tabPageParameter.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageParameter.Name = "tabPageParameter";
            this.tabPageParameter.Size = new System.Drawing.Size(744, 335);
            this.tabPageParameter.TabIndex = 0;
            this.tabPageParameter.Text = "Parameter";
            this.tabPageFunctions.BackColor = System.Drawing.Color.Transparent;
            this.tabPageFunctions.Location = new System.Drawing.Point(4, 39);
            this.tabPageFunctions.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageFunctions.Name = "tabPageFunctions";
            this.tabPageFunctions.Size = new System.Drawing.Size(744, 335);
            this.tabPageFunctions.TabIndex = 1;
            this.tabPageFunctions.Text = "Einstellungen";
            this.tabPageSignals.BackColor = System.Drawing.Color.Transparent;
            this.tabPageSignals.Location = new System.Drawing.Point(4, 39);
            this.tabPageSignals.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageSignals.Name = "tabPageSignals";
            this.tabPageSignals.Size = new System.Drawing.Size(744, 335);
            this.tabPageSignals.TabIndex = 2;
            this.tabPageSignals.Text = "Signale";
            this.tabPageDoc.BackColor = System.Drawing.Color.Transparent;
            this.tabPageDoc.Location = new System.Drawing.Point(4, 39);
            this.tabPageDoc.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageDoc.Name = "tabPageDoc";
            this.tabPageDoc.Size = new System.Drawing.Size(744, 335);
            this.tabPageDoc.TabIndex = 3;
            this.tabPageDoc.Text = "Dokumentation";
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.ClientSize = new System.Drawing.Size(752, 413);
            this.Controls.Add(this.tabControl1);
            this.Name = "DeviceDataTabForm";
            this.TitleVisible = true;
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
