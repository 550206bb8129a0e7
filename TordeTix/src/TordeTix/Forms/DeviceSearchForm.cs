/*
 * Lists the devices that DeviceManager reports during a search, one grid row per driver whose
 * firmware id has a catalogue entry in XmlHeaderFile. DeviceDriverFound adds rows. StateChanged
 * sets the subtitle and cursor, and it empties the grid when a search starts. Clicking or entering
 * a row opens that driver's file through DeviceManager, and clicking the link column opens the
 * address instead.
 */
using TordeTix.IO;
using TordeTix.Utils;
using TordeTix.Xml;
using System.ComponentModel;

namespace TordeTix.Forms
{
    public class DeviceSearchForm : BaseForm
    {
        private static DeviceSearchForm instance;
        private IContainer components;
        private DataGridViewTextBoxColumn devicename;
        private DataGridViewTextBoxColumn fwid;
        private DataGridViewTextBoxColumn fwversion;
        private DataGridViewTextBoxColumn fnr;
        private DataGridViewTextBoxColumn Interface;
        private DataGridViewLinkColumn ip4address;
        private DataGridViewTextBoxColumn mac;
        private DataGridView dgvDevices;

        /// <summary>
        /// The form is built once at type initialization, while instance is still null.
        /// </summary>
        public static readonly DeviceSearchForm Instance = instance ?? (instance = new DeviceSearchForm());

        public DeviceSearchForm()
        {
            InitializeComponent();

            DeviceManager.DeviceDriverFound += DeviceDriverFound;
            DeviceManager.StateChanged += DeviceManager_StateChanged;
            TitleVisible = true;

            dgvDevices.CellClick += DgvDevices_CellClick;
            dgvDevices.RowEnter += DgvDevices_RowEnter;
            // Rows are cleared both when the form is shown and when it is hidden, so an old result
            // list never reappears.
            VisibleChanged += (s, e) => { dgvDevices.Rows.Clear(); };

            // The grid is moved into Workspace, which is emptied first and given no padding, so
            // the docked grid fills it.
            Workspace.Controls.Clear();
            Workspace.Controls.Add(dgvDevices);
            Workspace.Padding = new(0);

            Localize();
        }

        /// <summary>
        /// Switches on the type of the target state. The subtitle count is
        /// DeviceManager.DeviceDrivers.Count, not the number of grid rows. The transmit state
        /// changes only the cursor, and an unlisted state type throws.
        /// </summary>
        private void DeviceManager_StateChanged(object sender, IO.TransitionEventArgs e)
        {
            switch (e.Transition.To)
            {
                case IO.DevManStateStart:
                    Subtitle = $"{AppStrings.DevicesFound}: {DeviceManager.DeviceDrivers.Count}.";
                    Cursor = Cursors.Default;
                    break;
                case IO.DevManStateFile:
                    Subtitle = $"{AppStrings.DevicesFound}: {DeviceManager.DeviceDrivers.Count}.";
                    Cursor = Cursors.Default;
                    break;
                case IO.DevManStateSearching:
                    Subtitle = AppStrings.SearchDevicesStart;
                    Cursor = Cursors.WaitCursor;
                    dgvDevices.Rows.Clear();
                    break;
                case IO.DevManStateConnected:
                    Subtitle = $"{AppStrings.DevicesFound}: {DeviceManager.DeviceDrivers.Count}";
                    Cursor = Cursors.Default;
                    break;
                case IO.DevManStateTransmit:
                    Cursor = Cursors.WaitCursor;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Both grid handlers are detached while the row is added and selected, so this selection
        /// made in code does not reach SelectionChanged and open a file. When a row was added
        /// (rowIndex &gt; -1), the selection always goes to row 0, not to the new row.
        /// </summary>
        private void DeviceDriverFound(object sender, garnolia.Events.DeviceDriverEventArgs e)
        {
            dgvDevices.CellClick -= DgvDevices_CellClick;
            dgvDevices.RowEnter -= DgvDevices_RowEnter;
            {
                int rowIndex = AddDeviceDriver(e.DeviceDriver);
                dgvDevices.ClearSelection();
                if (rowIndex > -1)
                {
                    dgvDevices.Rows[0].Selected = true;
                }
            }
            dgvDevices.CellClick += DgvDevices_CellClick;
            dgvDevices.RowEnter += DgvDevices_RowEnter;
        }

        private int AddDeviceDriver(garnolia.Interfaces.IDeviceDriver driver)
        {
            var header = XmlHeaderFile.Instance.GetDeviceByFwId(driver.SlaveId);
            int index = -1;
            if (header != null)
            {
                switch (driver)
                {
                    case DeviceDriverModbusTcp dt:
                        index = dgvDevices.Rows.Add(header.Label, dt.SlaveId, dt.Version, dt.SerialNumber, dt.EndPointInfo.GetLocalNetworkInterface().Name, $"http://{dt.EndPointInfo.RemoteEndPoint.Address}:80", dt.EndPointInfo.MacAdress);
                        break;
                    case DeviceDriverAd232 dd:
                        index = dgvDevices.Rows.Add(header.Label, dd.SlaveId, dd.Version, dd.SerialNumber, dd.Port.ToString(), "", "");
                        break;
                    case DeviceDriverModbusRtu dr:
                        index = dgvDevices.Rows.Add(header.Label, dr.SlaveId, dr.Version, dr.SerialNumber, dr.Port.ToString(), "", "");
                        break;
                    default:
                        throw new NotImplementedException();
                }
                dgvDevices.Rows[index].Tag = driver;
            }
            return index;
        }

        private void DgvDevices_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            SelectionChanged(e.RowIndex, e.ColumnIndex);
        }

        private void DgvDevices_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            SelectionChanged(e.RowIndex, e.ColumnIndex);
        }

        private void SelectionChanged(int rowIndex, int columnIndex)
        {
            if (DeviceManager.CurrentState is DevManStateSearching)
            {
                return;
            }

            try
            {
                // A click on a column header reports row index -1 and is ignored.
                if (rowIndex > -1)
                {
                    // Column 5 is ip4address, the sixth column in the designer's AddRange order.
                    // Its URL text is opened only while the cell is not marked visited, and the
                    // error text from TryOpenFile is discarded.
                    if (columnIndex == 5)
                    {
                        if ((dgvDevices[5, rowIndex] as DataGridViewLinkCell)?.LinkVisited == false)
                        {
                            garnolia.Utils.FileUtils.TryOpenFile(dgvDevices[columnIndex, rowIndex].Value.ToString(), out string error);
                        }
                    }
                    else
                    {
                        // Each row keeps its driver in Tag, so sorting the grid keeps row and
                        // driver together.
                        var driver = (garnolia.Interfaces.IDeviceDriver)dgvDevices.Rows[rowIndex].Tag;
                        try
                        {
                            DeviceManager.OpenFileFromDriver(driver);
                        }
                        catch (Exception ex)
                        {
                            // Failures while opening the file are reported to the user, while the
                            // outer catch below silently ends on any other exception.
                            garnolia.Utils.MessageUtils.Error(ex, false);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Only the device name and serial number headers come from AppStrings; the other headers
        /// keep their designer text.
        /// </summary>
        public override void Localize()
        {
            dgvDevices.Columns[0].HeaderText = AppStrings.DeviceName;
            dgvDevices.Columns[3].HeaderText = AppStrings.ManufacturingNumber;
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Bereinigen aller verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle2 = new();
            dgvDevices = new();
            devicename = new();
            fwid = new();
            fwversion = new();
            fnr = new();
            Interface = new();
            ip4address = new();
            mac = new();
            panel1.SuspendLayout();
            ((ISupportInitialize)dgvDevices).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(dgvDevices);
            panel1.Size = new System.Drawing.Size(800, 415);
            // 
            // dgvDevicesFound
            // 
            dgvDevices.AllowUserToAddRows = false;
            dgvDevices.AllowUserToDeleteRows = false;
            dgvDevices.AllowUserToOrderColumns = true;
            dgvDevices.AllowUserToResizeRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            dgvDevices.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            dgvDevices.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvDevices.BackgroundColor = System.Drawing.SystemColors.Window;
            dgvDevices.BorderStyle = BorderStyle.None;
            dgvDevices.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dgvDevices.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dgvDevices.ColumnHeadersHeight = 25;
            dgvDevices.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvDevices.Columns.AddRange(new DataGridViewColumn[] { devicename, fwid, fwversion, fnr, Interface, ip4address, mac });
            dgvDevices.Dock = DockStyle.Fill;
            dgvDevices.Location = new System.Drawing.Point(10, 47);
            dgvDevices.Margin = new Padding(0);
            dgvDevices.MultiSelect = false;
            dgvDevices.Name = "dgvDevicesFound";
            dgvDevices.ReadOnly = true;
            dgvDevices.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dgvDevices.RowHeadersVisible = false;
            dgvDevices.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvDevices.Size = new System.Drawing.Size(780, 358);
            dgvDevices.TabIndex = 8;
            // 
            // devicename
            // 
            devicename.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            devicename.DataPropertyName = "FileName";
            devicename.HeaderText = "Gerätename";
            devicename.Name = "devicename";
            devicename.ReadOnly = true;
            // 
            // fwid
            // 
            fwid.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            fwid.DataPropertyName = "LocalDisplay";
            fwid.HeaderText = "FW-ID";
            fwid.Name = "fwid";
            fwid.ReadOnly = true;
            // 
            // fwversion
            // 
            fwversion.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            fwversion.DataPropertyName = "HostDisplay";
            fwversion.HeaderText = "FW-Version";
            fwversion.Name = "fwversion";
            fwversion.ReadOnly = true;
            // 
            // fnr
            // 
            fnr.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            fnr.DataPropertyName = "UpdateStateDisplay";
            fnr.HeaderText = "Fertigungs-Nr.";
            fnr.Name = "fnr";
            fnr.ReadOnly = true;
            // 
            // Interface
            // 
            Interface.HeaderText = "Interface";
            Interface.Name = "Interface";
            Interface.ReadOnly = true;
            Interface.Width = 74;
            // 
            // ip4address
            // 
            ip4address.HeaderText = "Link";
            ip4address.Name = "ip4address";
            ip4address.ReadOnly = true;
            ip4address.Resizable = DataGridViewTriState.True;
            ip4address.SortMode = DataGridViewColumnSortMode.Automatic;
            ip4address.Width = 52;
            // 
            // mac
            // 
            mac.HeaderText = "MAC";
            mac.Name = "mac";
            mac.ReadOnly = true;
            mac.Width = 55;
            // 
            // DeviceSearchForm
            // 
            BackColor = System.Drawing.SystemColors.ControlLight;
            ClientSize = new System.Drawing.Size(800, 450);
            Name = "DeviceSearchForm";
            TitleVisible = true;
            panel1.ResumeLayout(false);
            ((ISupportInitialize)dgvDevices).EndInit();
            ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
