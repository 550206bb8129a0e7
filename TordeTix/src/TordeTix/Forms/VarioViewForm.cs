/*
 * Lets the user open one or more log files, merge them into one CsvFile, and view the result as a
 * table and as a time chart. After a successful open, the signal list, table binding, chart and
 * menu state are all rebuilt from that one CsvFile. Item i in the signal list, column i+1 of the
 * file and chart plottable i all refer to the same signal. Column 0 holds the timestamps, which
 * become the x values of every curve. The merged data can be written back to CSV, and the current
 * chart can be saved as an image.
 */
using garnolia.Csv;
using garnolia.Utils;
using TordeTix.IO;
using TordeTix.Utils;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ScottPlot;
using ScottPlot.Plottable;
using System.Drawing;
using System.IO;


namespace TordeTix.Forms
{

	//-----------------------------------------------------------------
	public class VarioViewForm : BaseForm
	{
		/// <summary>
		/// Static initializers run in textual order, so instance is still null here; the first use
		/// of the type creates one form and stores it in both fields.
		/// </summary>
		public static VarioViewForm Instance = instance ?? (instance = new VarioViewForm());

		private static VarioViewForm instance;

		/// <summary>
		/// Shared source for the signal list, table and chart; it is replaced whenever files are
		/// opened.
		/// </summary>
		CsvFile Csv;

		MarkerPlot HighlightedPoint;
		Crosshair CrossHair;

		/// <summary>
		/// -1 means no point has been highlighted yet.
		/// </summary>
		int LastHighlightedIndex = -1;

		//-----------------------------------------------------------------
		public VarioViewForm() : base()
		{
			InitializeComponent();

			Title = "Signale";
			TitleVisible = true;

			checkedListSignals.ItemCheck += CheckedListSignals_ItemCheck;
			checkBoxAllSignals.CheckedChanged += CheckBoxAllSignals_CheckedChanged;
			scottPlot.MouseMove += scottPlot_MouseMove;

			// An empty CsvFile gives the grid a binding source before any file is opened.
			Csv = new CsvFile();
			dataGridViewTable.DataSource = Csv.CsvBindingSource;

			Localize();
		}


		//-----------------------------------------------------------------
		private void scottPlot_MouseMove(object sender, MouseEventArgs e)
		{
			(double mouseCoordX, double mouseCoordY) = scottPlot.GetMouseCoordinates();
			// The ratio of pixels per unit on the two axes lets the nearest-point search measure
			// distance as it looks on screen; with 2 px per x unit and 0.5 px per y unit it is 4.
			double xyRatio = scottPlot.Plot.XAxis.Dims.PxPerUnit / scottPlot.Plot.YAxis.Dims.PxPerUnit; // used to fix snap location

			foreach (var plottable in scottPlot.Plot.GetPlottables())
			{
				if (plottable is ScatterPlot scatter)
				{
					(double x, double y, int i) = scatter.GetPointNearest(mouseCoordX, mouseCoordY, xyRatio);
					HighlightedPoint.X = x;
					HighlightedPoint.Y = y;
					HighlightedPoint.IsVisible = true;

					// The loop stops at the first curve whose nearest index differs from the last
					// one; otherwise later curves keep moving the marker.
					if (LastHighlightedIndex != i)
					{
						LastHighlightedIndex = i;
						break;
					}
				}
			}

			scottPlot.Refresh();
		}

		//-----------------------------------------------------------------
		private void CheckBoxAllSignals_CheckedChanged(object sender, EventArgs e)
		{
			// Each SetItemChecked raises ItemCheck, so setting every item also shows or hides
			// every curve.
			for (int i = 0; i < checkedListSignals.Items.Count; i++)
			{
				checkedListSignals.SetItemChecked(i, checkBoxAllSignals.Checked);
			}
		}

		//-----------------------------------------------------------------
		private void CheckedListSignals_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the check state changes, so CurrentValue is still the
			// previous state; an item that was Checked gives false and its curve is hidden.
			bool visible = e.CurrentValue != CheckState.Checked;
			(scottPlot.Plot.GetPlottables()[e.Index] as ScatterPlot).IsVisible = visible;
			// Rescales both axes to the curves that are now visible.
			scottPlot.Plot.AxisAuto();
			scottPlot.Refresh();
		}

		//-----------------------------------------------------------------
		private void InitChart()
		{
			scottPlot.Plot.Clear();

			// Timestamps become OLE Automation dates so that all curves share one numeric x array.
			double[] xData = Csv.GetTimestampColumn().Select(x => x.ToOADate()).ToArray();

			// Starts at 1 because column 0 is the timestamp column, not a signal.
			for (int i = 1; i < Csv.ColCount; i++)
			{
				double[] yData = Csv.GetDataColumn(i);
				var scatter = scottPlot.Plot.AddScatter(xData, yData, null, 1f, 5f, MarkerShape.filledCircle, LineStyle.Solid, null);
				// NaN values in a column are ignored instead of breaking the curve drawing.
				scatter.OnNaN = ScatterPlot.NanBehavior.Ignore;
				// Curves start hidden, matching the unchecked list built by InitSignalSelector.
				scatter.IsVisible = false;
				scatter.Label = Csv.Header[i];
			}

			// The marker is added after the scatters, so the scatters keep indices 0 to
			// ColCount-2.
			HighlightedPoint = scottPlot.Plot.AddPoint(0, 0);
			HighlightedPoint.Color = Color.Red;
			HighlightedPoint.MarkerSize = 10;
			HighlightedPoint.MarkerShape = MarkerShape.openCircle;
			HighlightedPoint.IsVisible = false;

			scottPlot.Plot.Title(Csv.FileName);
			scottPlot.Plot.XAxis.DateTimeFormat(true);
			scottPlot.Plot.Legend(location: Alignment.LowerRight);

			bool firstChart = CrossHair == null;
			CrossHair = scottPlot.Plot.AddCrosshair(0, 0);
			CrossHair.LineStyle = LineStyle.Solid;
			CrossHair.LineColor = Color.DarkBlue;
			CrossHair.IsVisible = false;
			// Turns the OADate x position back into a date and time for the crosshair label.
			CrossHair.VerticalLine.PositionFormatter = pos => DateTime.FromOADate(pos).ToString("dd.MM.yyyy H:mm:ss");

			// The handlers read the CrossHair field when an event fires, so they use whichever
			// crosshair was created last; they are attached with the first chart only.
			if (firstChart)
			{
				scottPlot.MouseMove += (s, e) =>
				{
					(double mouseCoordX, double mouseCoordY) = scottPlot.GetMouseCoordinates();
					CrossHair.X = mouseCoordX;
					CrossHair.Y = mouseCoordY;
					scottPlot.Refresh();
				};

				scottPlot.MouseEnter += (s, e) =>
				{
					CrossHair.IsVisible = true;
					scottPlot.Refresh();
				};

				scottPlot.MouseLeave += (s, e) =>
				{
					CrossHair.IsVisible = false;
					scottPlot.Refresh();
				};
			}

			scottPlot.Refresh();
		}

		//-----------------------------------------------------------------
		private void InitSignalSelector()
		{
			checkedListSignals.Items.Clear();
			checkedListSignals.Items.AddRange(Csv.Header.Cells.ToArray());
			// Removes the timestamp header so list item i is column i+1.
			checkedListSignals.Items.RemoveAt(0);

			for (int i = 0; i < checkedListSignals.Items.Count; i++)
			{
				checkedListSignals.SetItemChecked(i, false);
			}
		}

		//------------------------------------------------------------------------
		private void _InitTable()
		{
			// Fills the grid cell by cell from Csv with unsortable text columns, as an alternative
			// to data binding.
			DataGridView dataGridView = dataGridViewTable;
			// --- Spalten und Zeilen löschen ... ---
			dataGridView.Columns.Clear();
			dataGridView.Rows.Clear();

			// --- Spalten erstellen ---
			for (int col = 0; col < Csv.ColCount; col++)
			{
				dataGridView.Columns.Add(new DataGridViewTextBoxColumn
				{
					HeaderText = Csv.Header[col] ?? "",
					SortMode = DataGridViewColumnSortMode.NotSortable,
				});
			}

			dataGridView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

			// --- Zeilen erstellen ---
			dataGridView.Rows.Add(Csv.RowCount);

			// --- Daten eintragen ---
			for (int row = 0; row < Csv.RowCount; row++)
			{
				for (int col = 0; col < Csv.ColCount; col++)
				{
					dataGridView[col, row].Value = Csv[row][col];
				}
			}

			dataGridView.Refresh();
		}


		private void InitTable()
		{
			// Rebinds the grid, because Csv is a new object after each open.
			dataGridViewTable.DataSource = Csv.CsvBindingSource;
		}

		//-----------------------------------------------------------------
		private void öffnenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlgOpen = new()
			{
				Multiselect = true,
				Title = "Log-Datei(en) öffnen",
				DefaultExt = "csv|txt",
				Filter = "Log-Dateien(*.csv; *.txt)|*.csv;*.txt"
			};

			if (dlgOpen.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// If merging throws, Csv keeps its previous value and the views are left
					// unchanged.
					Csv = CsvFile.MergeFiles(dlgOpen.FileNames);

					Subtitle = Csv.FileName;

					// The order matters: the chart must be rebuilt before the user can check
					// items, and the menu is enabled only after everything else has succeeded.
					InitSignalSelector();
					InitTable();
					InitChart();
					InitMenu();
				}
				catch (Exception ex)
				{
					// The user sees a general warning; the file list and the exception are written
					// to the log.
					MessageUtils.Warning(AppStrings.FilesOpenFailed, false);
					Log.Error(ex, $"öffnenToolStripMenuItem_Click(). Files:{string.Join(", ", dlgOpen.FileNames)} ");
				}
			}
		}


		//-----------------------------------------------------------------
		private void InitMenu()
		{
			// The designer starts both items disabled; they stay disabled until a merge has
			// succeeded.
			bool enabled = Csv != null;
			zusammenfügenundspeichernToolStripMenuItem.Enabled = enabled;
			exportPictureToolStripMenuItem.Enabled = enabled;
		}

		//-----------------------------------------------------------------
		private void zusammenfügenundspeichernToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveFileDialog dlgSaveAs = new()
			{
				Title = "csv-Datei speichern",
				DefaultExt = "csv",
				Filter = "csv-Dateien|*.csv",
				FileName = Csv?.FileName
			};

			if (dlgSaveAs.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// Save failures are shown to the user and logged.
					Csv.Save(dlgSaveAs.FileName);
				}
				catch (Exception ex)
				{
					MessageUtils.Error(ex, false);
					Log.Error(ex, nameof(zusammenfügenundspeichernToolStripMenuItem_Click));
				}
			}
		}

		//-----------------------------------------------------------------
		private void exportPictureToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveFileDialog dlgSaveAs = new()
			{
				Title = "Datei als Grafik speichern",
				Filter = "png-Dateien (*.png)|*.png|JPEG-Dateien (*.jpg)|*.jpg|Bitmap-Dateien (*.bmp)|*.bmp",
			};

			// File.Exists is false for null, so a file name is suggested only when Csv.FileName is
			// an existing path; for example, C:\logs\a.csv becomes a.png in the documents folder.
			if (File.Exists(Csv?.FileName))
			{
				dlgSaveAs.FileName = Path.GetFileName(Csv.FileName);
				dlgSaveAs.FileName = Path.ChangeExtension(dlgSaveAs.FileName, "png");
				dlgSaveAs.FileName = Path.Combine(PathSettings.DocumentsPath, dlgSaveAs.FileName);
			}

			if (dlgSaveAs.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// Saves the chart exactly as it is shown, including any hidden curves and the
					// current axis limits.
					scottPlot.Plot.SaveFig(dlgSaveAs.FileName);
				}
				catch (Exception ex)
				{
					MessageUtils.Error(ex, false);
					Log.Error(ex, nameof(exportPictureToolStripMenuItem_Click));
				}
			}
		}

		//-----------------------------------------------------------------
		public override void Localize()
		{
			// Overrides the German designer texts; the constructor calls this after
			// InitializeComponent.
			dateiToolStripMenuItem.Text = AppStrings.File;
			öffnenToolStripMenuItem.Text = AppStrings.OpenLogfiles;
			zusammenfügenundspeichernToolStripMenuItem.Text = AppStrings.MergeAndSave;
			exportPictureToolStripMenuItem.Text = AppStrings.SaveGraph;

			tabPageTable.Text = AppStrings.Table;
			tabPageGraph.Text = AppStrings.Grafik;
			checkBoxAllSignals.Text = AppStrings.AllSignals;
		}

		//-----------------------------------------------------------------
		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.panSignals = new System.Windows.Forms.Panel();
			this.checkedListSignals = new System.Windows.Forms.CheckedListBox();
			this.treeViewParameter = new System.Windows.Forms.TreeView();
			this.panTreeMenu = new System.Windows.Forms.Panel();
			this.menuStripVarioView = new System.Windows.Forms.MenuStrip();
			this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.öffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.zusammenfügenundspeichernToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportPictureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.checkBoxAllSignals = new System.Windows.Forms.CheckBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageTable = new System.Windows.Forms.TabPage();
			this.dataGridViewTable = new System.Windows.Forms.DataGridView();
			this.tabPageGraph = new System.Windows.Forms.TabPage();
			this.scottPlot = new ScottPlot.FormsPlot();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panSignals.SuspendLayout();
			this.panTreeMenu.SuspendLayout();
			this.menuStripVarioView.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPageTable.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewTable)).BeginInit();
			this.tabPageGraph.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 35);
			this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.panSignals);
			this.splitContainer1.Panel1.Controls.Add(this.treeViewParameter);
			this.splitContainer1.Panel1.Controls.Add(this.panTreeMenu);
			this.splitContainer1.Panel1MinSize = 180;
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
			this.splitContainer1.Size = new System.Drawing.Size(800, 415);
			this.splitContainer1.SplitterDistance = 180;
			this.splitContainer1.SplitterIncrement = 10;
			this.splitContainer1.SplitterWidth = 5;
			this.splitContainer1.TabIndex = 0;
			// 
			// panSignals
			// 
			this.panSignals.BackColor = System.Drawing.SystemColors.Window;
			this.panSignals.Controls.Add(this.checkedListSignals);
			this.panSignals.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panSignals.Location = new System.Drawing.Point(0, 92);
			this.panSignals.Margin = new System.Windows.Forms.Padding(0);
			this.panSignals.Name = "panSignals";
			this.panSignals.Padding = new System.Windows.Forms.Padding(10, 10, 0, 10);
			this.panSignals.Size = new System.Drawing.Size(180, 323);
			this.panSignals.TabIndex = 4;
			// 
			// checkedListSignals
			// 
			this.checkedListSignals.BackColor = System.Drawing.SystemColors.Window;
			this.checkedListSignals.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.checkedListSignals.CheckOnClick = true;
			this.checkedListSignals.Dock = System.Windows.Forms.DockStyle.Fill;
			this.checkedListSignals.FormattingEnabled = true;
			this.checkedListSignals.Location = new System.Drawing.Point(10, 10);
			this.checkedListSignals.Name = "checkedListSignals";
			this.checkedListSignals.Size = new System.Drawing.Size(170, 303);
			this.checkedListSignals.TabIndex = 3;
			// 
			// treeViewParameter
			// 
			this.treeViewParameter.BackColor = System.Drawing.Color.GhostWhite;
			this.treeViewParameter.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeViewParameter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewParameter.HideSelection = false;
			this.treeViewParameter.Indent = 19;
			this.treeViewParameter.Location = new System.Drawing.Point(0, 92);
			this.treeViewParameter.Name = "treeViewParameter";
			this.treeViewParameter.ShowLines = false;
			this.treeViewParameter.Size = new System.Drawing.Size(180, 323);
			this.treeViewParameter.TabIndex = 2;
			// 
			// panTreeMenu
			// 
			this.panTreeMenu.BackColor = System.Drawing.SystemColors.Control;
			this.panTreeMenu.Controls.Add(this.menuStripVarioView);
			this.panTreeMenu.Controls.Add(this.checkBoxAllSignals);
			this.panTreeMenu.Dock = System.Windows.Forms.DockStyle.Top;
			this.panTreeMenu.Location = new System.Drawing.Point(0, 0);
			this.panTreeMenu.Name = "panTreeMenu";
			this.panTreeMenu.Size = new System.Drawing.Size(180, 92);
			this.panTreeMenu.TabIndex = 1;
			// 
			// menuStripVarioView
			// 
			this.menuStripVarioView.AutoSize = false;
			this.menuStripVarioView.BackColor = System.Drawing.SystemColors.Control;
			this.menuStripVarioView.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.menuStripVarioView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem});
			this.menuStripVarioView.Location = new System.Drawing.Point(0, 0);
			this.menuStripVarioView.Name = "menuStripVarioView";
			this.menuStripVarioView.Padding = new System.Windows.Forms.Padding(6, 5, 0, 5);
			this.menuStripVarioView.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.menuStripVarioView.Size = new System.Drawing.Size(180, 46);
			this.menuStripVarioView.TabIndex = 9;
			this.menuStripVarioView.Text = "menuStrip1";
			// 
			// dateiToolStripMenuItem
			// 
			this.dateiToolStripMenuItem.AutoSize = false;
			this.dateiToolStripMenuItem.BackColor = System.Drawing.SystemColors.HotTrack;
			this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.öffnenToolStripMenuItem,
            this.toolStripMenuItem1,
            this.zusammenfügenundspeichernToolStripMenuItem,
            this.exportPictureToolStripMenuItem});
            this.dateiToolStripMenuItem.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
            this.dateiToolStripMenuItem.Size = new System.Drawing.Size(50, 35);
            this.dateiToolStripMenuItem.Text = "Datei";
            // 
            // öffnenToolStripMenuItem
            // 
            this.öffnenToolStripMenuItem.Name = "öffnenToolStripMenuItem";
            this.öffnenToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.öffnenToolStripMenuItem.Text = "Logdatei(en) öffnen";
            this.öffnenToolStripMenuItem.Click += new System.EventHandler(this.öffnenToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(202, 6);
            // 
            // zusammenfügenundspeichernToolStripMenuItem
            // 
            this.zusammenfügenundspeichernToolStripMenuItem.Enabled = false;
            this.zusammenfügenundspeichernToolStripMenuItem.Name = "zusammenfügenundspeichernToolStripMenuItem";
            this.zusammenfügenundspeichernToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.zusammenfügenundspeichernToolStripMenuItem.Text = "Speichern";
            this.zusammenfügenundspeichernToolStripMenuItem.Click += new System.EventHandler(this.zusammenfügenundspeichernToolStripMenuItem_Click);
            // 
            // exportPictureToolStripMenuItem
            // 
            this.exportPictureToolStripMenuItem.Enabled = false;
            this.exportPictureToolStripMenuItem.Name = "exportPictureToolStripMenuItem";
            this.exportPictureToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.exportPictureToolStripMenuItem.Text = "Grafik speichern";
            this.exportPictureToolStripMenuItem.Click += new System.EventHandler(this.exportPictureToolStripMenuItem_Click);
            // 
            // checkBoxAllSignals
            // 
            this.checkBoxAllSignals.AutoSize = true;
            this.checkBoxAllSignals.Location = new System.Drawing.Point(10, 60);
            this.checkBoxAllSignals.Name = "checkBoxAllSignals";
            this.checkBoxAllSignals.Size = new System.Drawing.Size(123, 20);
            this.checkBoxAllSignals.TabIndex = 8;
            this.checkBoxAllSignals.Text = "Alle auswählen";
            this.checkBoxAllSignals.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageTable);
            this.tabControl1.Controls.Add(this.tabPageGraph);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.HotTrack = true;
            this.tabControl1.ItemSize = new System.Drawing.Size(89, 35);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(20, 3);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(615, 415);
            this.tabControl1.TabIndex = 3;
            // 
            // tabPageTable
            // 
            this.tabPageTable.Controls.Add(this.dataGridViewTable);
            this.tabPageTable.Location = new System.Drawing.Point(4, 39);
            this.tabPageTable.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageTable.Name = "tabPageTable";
            this.tabPageTable.Size = new System.Drawing.Size(607, 372);
            this.tabPageTable.TabIndex = 0;
            this.tabPageTable.Text = "Tabelle";
            this.tabPageTable.UseVisualStyleBackColor = true;
            // 
            // dataGridViewTable
            // 
            this.dataGridViewTable.AllowUserToAddRows = false;
            this.dataGridViewTable.AllowUserToDeleteRows = false;
            this.dataGridViewTable.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            this.dataGridViewTable.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTable.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewTable.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewTable.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewTable.ColumnHeadersHeight = 50;
            this.dataGridViewTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewTable.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewTable.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridViewTable.Name = "dataGridViewTable";
            this.dataGridViewTable.ReadOnly = true;
            this.dataGridViewTable.RowHeadersVisible = false;
            this.dataGridViewTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewTable.Size = new System.Drawing.Size(607, 372);
            this.dataGridViewTable.TabIndex = 0;
            // 
            // tabPageGraph
            // 
            this.tabPageGraph.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageGraph.Controls.Add(this.scottPlot);
            this.tabPageGraph.Location = new System.Drawing.Point(4, 39);
            this.tabPageGraph.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageGraph.Name = "tabPageGraph";
            this.tabPageGraph.Size = new System.Drawing.Size(607, 372);
            this.tabPageGraph.TabIndex = 1;
            this.tabPageGraph.Text = "Grafik";
            // 
            // scottPlot
            // 
            this.scottPlot.BackColor = System.Drawing.SystemColors.Window;
            this.scottPlot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scottPlot.Location = new System.Drawing.Point(0, 0);
            this.scottPlot.Margin = new System.Windows.Forms.Padding(0);
            this.scottPlot.Name = "scottPlot";
            this.scottPlot.Size = new System.Drawing.Size(607, 372);
            this.scottPlot.TabIndex = 0;
            // 
            // VarioViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.splitContainer1);
            this.MainMenuStrip = this.menuStripVarioView;
            this.Name = "VarioViewForm";
            this.Text = "SignalForm";
            this.TitleVisible = true;
            this.Controls.SetChildIndex(this.splitContainer1, 0);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panSignals.ResumeLayout(false);
            this.panTreeMenu.ResumeLayout(false);
            this.panTreeMenu.PerformLayout();
            this.menuStripVarioView.ResumeLayout(false);
            this.menuStripVarioView.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageTable.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTable)).EndInit();
            this.tabPageGraph.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		private IContainer components;
		private SplitContainer splitContainer1;
		private Panel panTreeMenu;
		private TreeView treeViewParameter;
		private DataGridView dataGridViewTable;
		private CheckedListBox checkedListSignals;
		private Panel panSignals;
		private CheckBox checkBoxAllSignals;
		private TabControl tabControl1;
		private TabPage tabPageTable;
		private TabPage tabPageGraph;
		private MenuStrip menuStripVarioView;
		private ToolStripMenuItem dateiToolStripMenuItem;
		private ToolStripMenuItem öffnenToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem zusammenfügenundspeichernToolStripMenuItem;
		private ToolStripMenuItem exportPictureToolStripMenuItem;
		/// <summary>
		/// Chart control on the graph tab that holds every scatter, the marker and the crosshair.
		/// </summary>
		private FormsPlot scottPlot;
		#endregion
	}
}
