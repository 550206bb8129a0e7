/*
 * Shows the application settings as a tree in one shared dialog and saves them when OK is clicked.
 * Instance creates the form on first access, and the constructor fills the tree from the shared
 * settings object.
 */
using TordeTix.Xml;
using System.ComponentModel;

namespace TordeTix.Forms
{
    public class OptionsTreeViewForm : DataTreeViewForm
    {
        private static OptionsTreeViewForm instance;
        /// <summary>
        /// The private constructor makes this property the only way to get the form, so there is at
        /// most one instance.
        /// </summary>
        public static OptionsTreeViewForm Instance
            => instance ??= new();

        private IContainer components = null;

        XmlAppSettings Settings = XmlAppSettings.Instance;

        private OptionsTreeViewForm()
        {
            InitializeComponent();
            this.Title = "Optionen";
            CreateTreeView(Settings.ParameterTree, false);

            // OK is the only button given a handler here that calls Save.
            ButtonOk.Click += (s, e) => Settings.Save();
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
            splitCont.Size = new System.Drawing.Size(1067, 519);
            splitCont.SplitterDistance = 342;
            // 
            // buttonCancel
            // 
            buttonCancel.FlatAppearance.BorderSize = 0;
            // 
            // buttonOK
            // 
            buttonOK.FlatAppearance.BorderSize = 0;
            // 
            // buttonHelp
            // 
            buttonHelp.FlatAppearance.BorderSize = 0;
            buttonHelp.Location = new System.Drawing.Point(265, 4);
            // 
            // OptionsTreeViewForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            ClientSize = new System.Drawing.Size(1067, 554);
            Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            Name = "OptionsTreeViewForm";
            TitleVisible = true;
            ((ISupportInitialize)splitCont).EndInit();
            splitCont.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
