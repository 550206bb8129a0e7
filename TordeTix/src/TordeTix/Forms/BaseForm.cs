/*
 * Hosts device views as child forms. The constructor turns off top-level mode so that a container
 * can embed the form. Subclasses place their content in Workspace, below a title bar that starts
 * hidden. Device access goes through the DeviceManager singleton, and subclasses must override
 * Localize before anything calls it.
 */
using System.Runtime.CompilerServices;
using garnolia.Interfaces;
using TordeTix.IO;
using System.ComponentModel;

namespace TordeTix.Forms
{
    public partial class BaseForm : Form, INotifyPropertyChanged
    {
        public BaseForm()
        {
            InitializeComponent();
            // This must be false before the form is added to another control's Controls
            // collection, because a top-level form cannot be nested.
            this.TopLevel = false;
        }

        public DeviceManager DeviceManager => DeviceManager.Instance;
        /// <summary>
        /// The singleton is read on every access, so callers get whichever file and driver are
        /// current at that moment.
        /// </summary>
        public IDeviceFile DeviceFile => IO.DeviceManager.Instance.DeviceFile;
        public IDeviceDriver DeviceDriver => IO.DeviceManager.Instance.DeviceDriver;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public string Title { get => labelTitle.Text; set => labelTitle.Text = value; }
        public string Subtitle 
        { 
            get => labelSubtitel.Text; 
            set {
                if (labelSubtitel.Text != value)
                {
                    this.labelSubtitel.Text = value;
                }
            }
        }
        public bool TitleVisible { get => tlpTitle.Visible; set => tlpTitle.Visible = value; }

        public virtual void Localize()
        {
            throw new NotImplementedException("Localize() ist nicht für dieses Formular implementiert.");
        }

        public Panel Workspace => this.panel1;

        public void SetToolTip(Control control, string tooltip)
        {
            this.baseToolTip.SetToolTip(control, tooltip);
        }
    }
}
