/*
 * Drives a signal-logging view for a connected device. Device state changes arrive through
 * DeviceManager_StateChanged, which enables or disables the buttons and, once a device file is
 * loaded, calls SetupForm to flatten the signal tree into Signals and build matching chart
 * loggers, list entries, table columns and statistics rows. Index i in Signals must stay aligned
 * with Logger[i], list item i, table column i+1 and statistics row i. While LogTimer runs, each
 * tick requests a transmit, updates CsvDataLogger, then feeds the chart, history table and
 * statistics grid with the same timestamp.
 */
using TordeTix.IO;
using TordeTix.Utils;
using TordeTix.Xml;
using garnolia.Interfaces;
using garnolia.Utils;
using AdSharpControls;
using ScottPlot;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TordeTix.Forms
{
    public partial class SignalForm : BaseForm
    {
        /// <summary>
        /// Evaluated once when the static fields initialize; instance is still null then, so one
        /// form is built and stored in both fields.
        /// </summary>
        public static SignalForm Instance = instance ?? (instance = new SignalForm());

#pragma warning disable IDE1006, CA2211 // disable StyleCop warnings
        private static SignalForm instance;
#pragma warning restore IDE1006, CA2211 // enable StyleCop warnings

        /// <summary>
        /// Runs on the UI thread; its Enabled flag also serves as the "logging active" test for the
        /// crosshair and the start button.
        /// </summary>
        private System.Windows.Forms.Timer LogTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Cell indexes into dataGridViewMesswerte, matching the designer column order Signal,
        /// Aktuell, Min, Max, Mittelwert, Sigma.
        /// </summary>
        private readonly int colLabel = 0;
        private readonly int colValue = 1;
        private readonly int colMin = 2;
        private readonly int colMax = 3;
        private readonly int colMean = 4;
        private readonly int colStdDev = 5;

        private ScottPlot.Plottable.Crosshair CrossHair;

        /// <summary>
        /// Rebuilt by SetupForm; the order here fixes the index of every paired logger, list item,
        /// table column and statistics row.
        /// </summary>
        public List<Signal> Signals = new List<Signal>();

        /// <summary>
        /// One chart logger per entry in Signals, at the same index.
        /// </summary>
        private List<ScottPlot.Plottable.DataLogger> Logger = new List<ScottPlot.Plottable.DataLogger>();

        public SignalForm()
        {
            InitializeComponent();
            Title = AppStrings.Signals;
            TitleVisible = true;

            checkedListSignals.Items.Clear();

            Dock = DockStyle.Fill;

            DeviceManager.StateChanged += DeviceManager_StateChanged;
            checkedListSignals.ItemCheck += CheckedListSignals_ItemCheck;
            checkedListSignals.SelectedValueChanged += CheckedListSignals_SelectedValueChanged;
            checkBoxAllSignals.CheckStateChanged += CheckBoxAllSignals_CheckStateChanged;

            // The mouse position is converted to plot coordinates, so X is an OLE date value like
            // the logged points.
            scottPlot.MouseMove += (s, e) =>
            {
                var (cursorX, cursorY) = scottPlot.GetMouseCoordinates();
                CrossHair.X = cursorX;
                CrossHair.Y = cursorY;
                scottPlot.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
            };
            scottPlot.MouseEnter += (s, e) => { CrossHair.IsVisible = !LogTimer.Enabled; scottPlot.Refresh(lowQuality: false, skipIfCurrentlyRendering: false); }; // only show the crosshair when not logging
            scottPlot.MouseLeave += (s, e) => { CrossHair.IsVisible = false; scottPlot.Refresh(lowQuality: false, skipIfCurrentlyRendering: false); };

            // All three views take CsvDataLogger.Instance.CurrentTimestamp, so a chart point and a
            // table row from one tick carry the same time. An exception is logged as a warning and
            // the timer keeps ticking.
            LogTimer.Tick += (s, e) =>
            {
                try
                {
                    DeviceManager.StartTransmit(TransmitRequest.Logging);
                    CsvDataLogger.Instance.Update();
                    UpdateGraph(scottPlot.Plot, CsvDataLogger.Instance.CurrentTimestamp);
                    UpdateTable(dataGridViewTable, CsvDataLogger.Instance.CurrentTimestamp);
                    UpdateMesswerte(dataGridViewMesswerte);
                }
                catch (Exception ex)
                {
                    string result = ExceptionUtils.UnpackExceptions(ex, "");
                    Serilog.Log.Warning("LogTimer.Tick, " + result);
                }

            };
            // The link text follows LogFilename, and the click handler uses that text as the file
            // path.
            linkLabelLogfile.DataBindings.Add("Text", CsvDataLogger.Instance, "LogFilename");
            linkLabelLogfile.LinkClicked += LinkLabelLogfile_LinkClicked;


            // Created once here; ClearForm and InitLogger remove only DataLogger plottables, so
            // the crosshair survives every rebuild.
            CrossHair = scottPlot.Plot.AddCrosshair(0, 0);
            CrossHair.LineStyle = LineStyle.Solid;
            CrossHair.LineColor = Color.DarkBlue;
            // Chart X values come from DateTime.ToOADate, so the label converts them back to a
            // readable time.
            CrossHair.VerticalLine.PositionFormatter = pos => DateTime.FromOADate(pos).ToString("dd.MM.yyyy H:mm:ss");

            Localize();
        }

        #region Events

        /// <summary>
        /// Picks button states and rebuild actions by the target state of the transition. Any state
        /// not listed throws.
        /// </summary>
        private void DeviceManager_StateChanged(object sender, IO.TransitionEventArgs e)
        {
            switch (e.Transition.To)
            {
                case DevManStateStart _: // nothing deviceFile loaded
                    Cursor = Cursors.Default;
                    buttonStartLog.Enabled = false;
                    buttonStopLog.Enabled = false;
                    buttonClear.Enabled = false;
                    ClearForm();
                    break;
                case DevManStateFile _:
                    Cursor = Cursors.Default;
                    buttonStartLog.Enabled = false;
                    buttonStopLog.Enabled = false;
                    buttonClear.Enabled = false;
                    // Switches the surrounding tab view to the parameter tree when a file is
                    // loaded.
                    DeviceDataTabForm.Instance.SelectForm(ParameterDataTreeViewForm.Instance);

                    Subtitle = DeviceFile?.VariantInfo?.Label;
                    SetupForm(DeviceFile?.SignalTree);
                    CsvDataLogger.Instance.Clear();

                    break;
                case DevManStateSearching _:
                    buttonStartLog.Enabled = false;
                    buttonStopLog.Enabled = false;
                    buttonClear.Enabled = false;
                    break;
                case DevManStateConnected _:
                    Cursor = Cursors.Default;
                    buttonStopLog.Enabled = false;
                    // Starting is possible only with at least one signal ticked.
                    buttonStartLog.Enabled = checkedListSignals.CheckedItems.Count > 0;

                    // connected and refresh after parameter change
                    if (e.Transition.From is DevManStateSearching or DevManStateConnected)
                    {
                        Subtitle = DeviceFile?.VariantInfo?.Label;
                        SetupForm(DeviceFile?.SignalTree);
                        // A missing driver passes serial number 0.
                        CsvDataLogger.Instance.Init(Signals, DeviceFile?.Label, PathSettings.DocumentsPath, DeviceDriver?.SerialNumber ?? 0);
                    }
                    else if (e.Transition.From is DevManStateTransmit)
                    {
                        // Returning from transmit means logged data exists, so clearing becomes
                        // possible.
                        buttonClear.Enabled = true;
                    }
                    break;
                case DevManStateTransmit _:
                    Cursor = Cursors.Default;
                    buttonStartLog.Enabled = false;
                    buttonStopLog.Enabled = true;
                    buttonClear.Enabled = false;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        private void LinkLabelLogfile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string file = linkLabelLogfile.Text;
            try
            {
                // The out message is discarded; only a thrown exception reaches the user as a
                // warning.
                FileUtils.TryOpenFile(file, out string _);
            }
            catch (Exception ex)
            {
                string txt = $"Fehler beim Öffnen von '{file}'.\n{ex.Message}";
                MessageUtils.Warning(txt);
                Serilog.Log.Warning(ex, txt);
            }
        }

        /// <summary>
        /// SetItemChecked raises ItemCheck for each item, so this loop also updates every chart
        /// logger and signal flag. Checked is true for Indeterminate too, which is why the list
        /// handler detaches this handler before setting the tri-state.
        /// </summary>
        private void CheckBoxAllSignals_CheckStateChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            for (int i = 0; i < checkedListSignals.Items.Count; i++)
            {
                checkedListSignals.SetItemChecked(i, cb.Checked);
            }
            buttonStartLog.Enabled = checkedListSignals.CheckedItems.Count > 0;
        }

        /// <summary>
        /// ItemCheck fires before the item changes, so the new state is read from e.NewValue.
        /// e.Index selects both the chart logger and the signal. The signal is logged only if it is
        /// also enabled, but it is read whenever it is ticked.
        /// </summary>
        private void CheckedListSignals_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            bool logEnable = e.NewValue == CheckState.Checked;
            Logger[e.Index].IsVisible = logEnable;
            scottPlot.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);

            Signal signal = Signals[e.Index];
            signal.ScalarPar.LogEnable = logEnable && signal.ScalarPar.Enable;
            signal.ScalarPar.Read = logEnable;
            // ItemCheck comes before the item changes, so the count is taken once the change is done.
            checkedListSignals.BeginInvoke(new EventHandler(CheckedListSignals_SelectedValueChanged), sender, e);
        }

        /// <summary>
        /// Recomputes the all-signals box from the ticked count, e.g. 2 of 5 ticked gives
        /// Indeterminate.
        /// </summary>
        private void CheckedListSignals_SelectedValueChanged(object sender, EventArgs e)
        {
            // While logging the start button stays as the transmit state set it.
            if (!LogTimer.Enabled)
            {
                buttonStartLog.Enabled = checkedListSignals.CheckedItems.Count > 0;
            }
            // Detached so setting the tri-state does not re-run the check-all loop; Indeterminate
            // would otherwise tick every item.
            checkBoxAllSignals.CheckStateChanged -= CheckBoxAllSignals_CheckStateChanged;
            if (checkedListSignals.CheckedItems.Count == checkedListSignals.Items.Count)
            {
                checkBoxAllSignals.CheckState = CheckState.Checked;
            }
            else if (checkedListSignals.CheckedItems.Count == 0)
            {
                checkBoxAllSignals.CheckState = CheckState.Unchecked;
            }
            else
            {
                checkBoxAllSignals.CheckState = CheckState.Indeterminate;
            }
            checkBoxAllSignals.CheckStateChanged += CheckBoxAllSignals_CheckStateChanged;
        }
        #endregion

        #region Member

        private void UpdateGraph(Plot plot, DateTime timestamp)
        {
            // The limits are read once per tick, before any signal moves them.
            var limit = plot.GetAxisLimits();
            foreach (Signal signal in Signals)
            {
                if (signal.ScalarPar.LogEnable)
                {
                    Double now = timestamp.ToOADate();
                    Double signalValue = signal.ScalarPar.Value;

                    switch (XmlAppSettings.Instance.SignalsGraphXaxis)
                    {
                        case 0: // rolling
                            // Rolling mode: once a point passes the right edge, the window jumps
                            // to start at now and keeps its width. With a 50 s span it becomes
                            // [now, now+50 s]. Y only widens to include the value.
                            if (now > limit.XMax) // jump new x range
                                plot.SetAxisLimitsX(now, now + limit.XSpan);
                            if (signalValue < limit.YMin)
                                plot.SetAxisLimitsY(signalValue, limit.YMax);
                            if (signalValue > limit.YMax)
                                plot.SetAxisLimitsY(limit.YMin, signalValue);
                            break;
                        case 1: // fixed history
                            // Fixed-history mode refits the axes to all data on every point.
                            plot.AxisAuto();
                            break;
                        default:
                            // Thrown inside the tick handler, so an unknown setting is logged as a
                            // warning on each tick instead of stopping the timer.
                            throw new ArgumentOutOfRangeException();
                    }
                    // The position in Signals selects the paired logger.
                    int idx = Signals.IndexOf(signal);
                    Logger[idx].Add(now, signalValue);
                }
            }
            scottPlot.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
        }

        private void UpdateTable(DataGridView datagridview, DateTime timestamp)
        {
            // Cell 0 holds the timestamp and signal i goes to cell i+1. Signals not being logged
            // leave their cell empty.
            object[] values = new object[Signals.Count + 1];
            values[0] = timestamp; // add time stamp to history array
            foreach (Signal signal in Signals)
            {
                if (signal.ScalarPar.LogEnable)
                {
                    int j = Signals.IndexOf(signal) + 1;
                    values[j] = signal.ScalarPar.Format(); // add single signal to history array
                }
            }

            // Selecting and scrolling to the new last row keeps the newest entry in view.
            datagridview.ClearSelection();
            datagridview.Rows.Add(values);
            int lastRow = datagridview.Rows.Count - 1;
            datagridview.Rows[lastRow].Selected = true;
            datagridview.FirstDisplayedScrollingRowIndex = lastRow;
        }

        /// <summary>
        /// Assumes row i exists for Signals[i], as InitMesswerte creates them.
        /// </summary>
        private void UpdateMesswerte(DataGridView dgv)
        {
            for (int i = 0; i < Signals.Count; i++)
            {
                IScalarParNode signal = Signals[i].ScalarPar;
                DataGridViewRow row = dgv.Rows[i];
                row.Cells[colLabel].Value = signal.Header;
                if (signal.LogEnable)
                {
                    // Called before Stats is read so the statistics include this tick's value. "F"
                    // prints fixed-point with the culture's default decimals.
                    Signals[i].Update();
                    row.Cells[colValue].Value = signal.Format();
                    row.Cells[colMin].Value = $"{Signals[i].Stats.Min:F}";
                    row.Cells[colMax].Value = $"{Signals[i].Stats.Max:F}";
                    row.Cells[colMean].Value = $"{Signals[i].Stats.Mean:F}";
                    row.Cells[colStdDev].Value = $"{Signals[i].Stats.StDev:F}";
                }
                else
                {
                    row.Cells[colValue].Value = "";
                    row.Cells[colMin].Value = "";
                    row.Cells[colMax].Value = "";
                    row.Cells[colMean].Value = "";
                    row.Cells[colStdDev].Value = "";
                }
            }
        }

        /// <summary>
        /// Empties every column except the signal label.
        /// </summary>
        private void ClearMesswerte(DataGridView dgv)
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                row.Cells[colValue].Value = "";
                row.Cells[colMin].Value = "";
                row.Cells[colMax].Value = "";
                row.Cells[colMean].Value = "";
                row.Cells[colStdDev].Value = "";
            }
        }

        public void SetupForm(IGroupNode signalTree)
        {
            // A null tree leaves the current signals and views untouched.
            if (signalTree is null) return;
            Signals.Clear();
            // Signals is filled first because each later Init step builds one entry per signal in
            // this order.
            CreateSignalListRecursiv(signalTree, Signals);
            InitCheckedListBox(checkedListSignals, Signals);
            InitLogger(Signals);
            InitTable(dataGridViewTable, Signals);
            InitChart(scottPlot.Plot, DeviceFile.Label, Signals);
            scottPlot.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
            InitMesswerte(dataGridViewMesswerte, Signals);
        }

        public void ClearForm()
        {
            Signals.Clear();
            checkedListSignals.Items.Clear();
            Logger.Clear();
            scottPlot.Plot.Clear(typeof(ScottPlot.Plottable.DataLogger));
            dataGridViewTable.Columns.Clear();
            dataGridViewMesswerte.Rows.Clear();
        }

        private List<Signal> CreateSignalList(IGroupNode signaltree)
        {
            List<Signal> signals = new List<Signal>();
            CreateSignalListRecursiv(signaltree, signals);
            return signals;
        }

        /// <summary>
        /// Walks depth-first in tree order, and only when the group itself is in the current
        /// variant. Scalars in the variant get logging reset to off, and only enabled ones are
        /// added. Subgroups are followed only if they are in the variant. Other node kinds are
        /// skipped.
        /// </summary>
        private void CreateSignalListRecursiv(IGroupNode signaltree, List<Signal> signals)
        {
            if (signaltree.IsInVariants())
            {
                foreach (IBaseParNode child in signaltree.Childs)
                {
                    if (child is IScalarParNode scalarNode)
                    {
                        if (child.IsInVariants())
                        {
                            child.LogEnable = false;
                            if (child.Enable)
                            {
                                signals.Add(new Signal(scalarNode));
                            }
                        }
                    }
                    else if (child is IGroupNode groupNode)
                    {
                        if (child.IsInVariants())
                            CreateSignalListRecursiv(groupNode, signals);
                    }
                }
            }
        }

        private void InitChart(Plot plot, string title, List<Signal> signals)
        {
            if (signals is not null)
            {
                // The first window is 100 logging intervals wide, e.g. 500 ms gives 50,000 ms, so
                // 50 s from now.
                int preLoad = 100 * XmlAppSettings.Instance.LoggingInterval; // in ms
                DateTime timestamp = DateTime.Now;
                double oaTimeNow = timestamp.ToOADate();
                double oaTimeInit = (timestamp + TimeSpan.FromMilliseconds(preLoad)).ToOADate();
                plot.Title(title);
                plot.SetAxisLimitsX(oaTimeNow, oaTimeInit);
                // X values are OLE dates, so the axis is told to show them as date and time.
                plot.XAxis.DateTimeFormat(true);
                plot.Legend();
            }
        }

        /// <summary>
        /// Clears old loggers from both the list and the plot before adding new ones, so indexes
        /// restart at 0.
        /// </summary>
        private void InitLogger(List<Signal> signals)
        {
            Logger.Clear();
            scottPlot.Plot.Clear(typeof(ScottPlot.Plottable.DataLogger));
            if (signals is not null)
            {
                foreach (Signal item in Signals)
                {
                    var logger = scottPlot.Plot.AddDataLogger();
                    logger.Label = item.ScalarPar.Label;
                    // Axis limits stay with UpdateGraph. Each logger is hidden until its signal is
                    // ticked.
                    logger.ManageAxisLimits = false;
                    logger.IsVisible = false;
                    Logger.Add(logger);
                }
            }
        }

        private void InitCheckedListBox(CheckedListBox clb, List<Signal> signals)
        {
            clb.Items.Clear();
            // The items are already cleared here, so the check-all handler this triggers loops
            // over nothing and only disables the start button.
            checkBoxAllSignals.Checked = false;
            signals.ForEach(signal => clb.Items.Add(signal.ScalarPar.Label));
        }

        private void InitTable(DataGridView dgv, List<Signal> signals)
        {
            dgv.Columns.Clear();
            dgv.SuspendLayout();
            // Batches the column rebuild so layout runs once, at EndInit and ResumeLayout.
            ((System.ComponentModel.ISupportInitialize)dgv).BeginInit();
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            // Index 0 is the timestamp column; column i takes the header of signals[i-1].
            DataGridViewColumn[] columns = new DataGridViewColumn[signals.Count + 1];// 1 for timestap
            columns[0] = new DataGridViewTextBoxColumn
            {
                HeaderText = AppStrings.Timestamp,
                DefaultHeaderCellType = typeof(DataGridViewColumnHeaderCell)
            };
            for (int i = 1; i < signals.Count + 1; i++)
            {
                columns[i] = new DataGridViewTextBoxColumn
                {
                    HeaderText = signals[i-1].ScalarPar.Header,
                    DefaultHeaderCellType = typeof(DataGridViewColumnHeaderCell)
                };
            }
            dgv.Columns.AddRange(columns);
            ((System.ComponentModel.ISupportInitialize)dgv).EndInit();
            dgv.ResumeLayout();
        }

        private void InitMesswerte(DataGridView dgv, List<Signal> signals)
        {
            dgv.Rows.Clear();
            foreach (Signal signal in signals)
            {
                DataGridViewRow row = new DataGridViewRow();
                // Creates cells matching the grid's columns; only the label cell is then filled.
                row.CreateCells(dgv, new double[6]);
                row.Cells[colLabel].Value = signal.ScalarPar.Header;
                dgv.Rows.Add(row);
            }
        }
        #endregion

        #region Localization
        public override void Localize()
        {
            Title = AppStrings.Signals;

            checkBoxAllSignals.Text = AppStrings.AllSignals;
            tabPageTabelle.Text = AppStrings.Table;
            tabPageGrafik.Text = AppStrings.Grafik;

            buttonStartLog.Text = AppStrings.StartLogging;
            buttonStopLog.Text = AppStrings.StopLogging;
            buttonClear.Text = AppStrings.ClearLogData;
        }
        #endregion

        #region Button
        private void ButtonStartLog_Click(object sender, EventArgs e)
        {
            try
            {
                // Transmit is not started here; each timer tick requests it. On a failed
                // connection check the device is disconnected instead.
                if (DeviceManager.CheckConnection())
                {
                    LogTimer.Interval = XmlAppSettings.Instance.LoggingInterval; // in ms
                    LogTimer.Start();
                }
                else
                {
                    DeviceManager.Disconnect();
                }
            }
            catch (Exception ex)
            {
                MessageUtils.Error(ex, false);
            }
        }
        private void buttonStopLog_Click(object sender, EventArgs e)
        {
            // The timer stops before transmit ends so no further tick starts a new transmit.
            LogTimer.Stop();
            DeviceManager.StopTransmit();
            DeviceFile.Changed = false;
        }
        /// <summary>
        /// Resets the table, chart data, signal statistics and statistics cells. CsvDataLogger is
        /// not called. The button stays disabled until a transmit ends again.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            dataGridViewTable.Rows.Clear();
            Logger.ForEach(logger => logger.Clear());
            scottPlot.Refresh(lowQuality: false, skipIfCurrentlyRendering: false);
            Signals.ForEach(s => s.Clear());
            ClearMesswerte(dataGridViewMesswerte);
            buttonClear.Enabled = false;
        }
        #endregion
    }
}
