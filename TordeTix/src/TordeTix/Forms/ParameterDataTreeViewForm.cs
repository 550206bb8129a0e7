/*
 * Shows the device's parameters as a tree in one shared dialog. The dialog follows the device
 * manager's state changes. Every handled state except Searching resets the cursor. Entering the
 * file or connected state rebuilds the tree from DeviceFile, and the connected state also sets up
 * the workspace.
 */
using TordeTix.IO;
using System.ComponentModel;

namespace TordeTix.Forms
{
    public class ParameterDataTreeViewForm : DataTreeViewForm
    {
        private static ParameterDataTreeViewForm instance;
        public static ParameterDataTreeViewForm Instance
            => instance ??= new();

        private IContainer components = null;

        private ParameterDataTreeViewForm()
        {
            InitializeComponent();
            this.Title = Utils.AppStrings.Parameters;
            this.TitleVisible = true;
            // The subscription is made when Instance is first read, so state changes before then
            // never reach this form.
            DeviceManager.StateChanged += DeviceManager_StateChanged;
        }

        private void DeviceManager_StateChanged(object sender, IO.TransitionEventArgs e)
        {
            // The switch picks a case by the runtime type of the target state, and any other state
            // type is ignored.
            switch (e.Transition.To)
            {
                case IO.DevManStateStart:
                    this.Cursor = Cursors.Default;
                    break;
                case IO.DevManStateFile:
                    this.Cursor = Cursors.Default;
                    // With no file loaded, the null-conditional passes null to CreateTreeView.
                    this.CreateTreeView(DeviceFile?.ParameterTree, false);
                    break;

                case IO.DevManStateSearching:
                    break;
                case IO.DevManStateConnected:
                    this.Cursor = Cursors.Default;
                    // The tree is rebuilt before SetupWorkspace runs.
                    this.CreateTreeView(DeviceFile.ParameterTree, false);
                    SetupWorkspace();
                    break;
                case IO.DevManStateTransmit trans:
                    this.Cursor = Cursors.Default;
                    break;
            }
        }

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
            ((ISupportInitialize)splitCont).BeginInit();
            splitCont.SuspendLayout();
            SuspendLayout();
            // 
            // splitCont
            // 
            splitCont.Size = new System.Drawing.Size(800, 581);
            splitCont.SplitterDistance = 296;
            // 
            // buttonCancel
            // 
            buttonCancel.FlatAppearance.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            buttonCancel.FlatAppearance.BorderSize = 0;
            buttonCancel.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ActiveCaption;
            buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ActiveCaption;
            buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ActiveCaption;
            buttonCancel.Location = new System.Drawing.Point(133, 4);
            // 
            // buttonOK
            // 
            buttonOK.FlatAppearance.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            buttonOK.FlatAppearance.BorderSize = 0;
            buttonOK.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ActiveCaption;
            buttonOK.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ActiveCaption;
            buttonOK.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ActiveCaption;
            // 
            // buttonHelp
            // 
            buttonHelp.FlatAppearance.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            buttonHelp.FlatAppearance.BorderSize = 0;
            buttonHelp.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ActiveCaption;
            buttonHelp.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ActiveCaption;
            buttonHelp.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ActiveCaption;
            buttonHelp.Location = new System.Drawing.Point(255, 4);
            // 
            // ParameterDataTreeViewForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            ClientSize = new System.Drawing.Size(800, 616);
            Margin = new System.Windows.Forms.Padding(5);
            Name = "ParameterDataTreeViewForm";
            Text = "ParameterForm";
            TitleVisible = true;
            ((ISupportInitialize)splitCont).EndInit();
            splitCont.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
