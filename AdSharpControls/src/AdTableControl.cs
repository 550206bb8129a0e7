/*
 * Shows a table parameter node as a two-column grid of formatted values, with a label on the left
 * and an update button whose visibility the caller chooses. The constructor sizes the grid to the
 * node's row count and fills every cell through the node's Format, then hooks cell edits to
 * OnValueChanged. Save reverses this: it parses each cell through the node's Parse, stores the
 * result with the node's [row, column] indexer, and writes the formatted stored value back into
 * the grid. RowCount rebuilds the rows and resizes the control to fit them.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System;
using garnolia.Interfaces;
using System.Collections.Generic;

namespace AdSharpControls
{
    /// <summary>
    /// Implements the <see cref="AdSharpControls.AdBaseControl" />
    /// </summary>
    /// <seealso cref="AdSharpControls.AdBaseControl" />
    public class AdTableControl : AdBaseControl
    {
        /// <summary>
        /// The components
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The data grid view1
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView1;
        /// <summary>
        /// The column x
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnX;
        /// <summary>
        /// The column y
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnY;
        /// <summary>
        /// The table layout panel1
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// The button update
        /// </summary>
        protected System.Windows.Forms.Button buttonUpdate;
        /// <summary>
        /// The label label
        /// </summary>
        protected System.Windows.Forms.Label labelLabel;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AdTableControl"/> class.
        /// </summary>
        /// <param name="tableParNode">The table par node.</param>
        /// <param name="deviceDriver">The device driver.</param>
        /// <param name="isFunction">if set to <c>true</c> [is function].</param>
        public AdTableControl(ITableParNode tableParNode, IDeviceDriver deviceDriver, bool isFunction)
            : base(tableParNode, deviceDriver)
        {
            // InitializeComponent must run first, because it creates the grid, label and button
            // that the following lines set.
            InitializeComponent();
            labelLabel.Text = tableParNode.Label;
            buttonUpdate.Visible = isFunction;
            // Each column header shows the node's unit for that column: Unit[0] for the first
            // value of a row and Unit[1] for the second.
            dataGridView1.Columns[0].HeaderText = tableParNode.Unit[0];
            dataGridView1.Columns[1].HeaderText = tableParNode.Unit[1];
            // Rows must exist before the cells below are addressed. Setting RowCount clears the
            // grid and adds exactly that many empty rows.
            RowCount = tableParNode.RowCount;
            
            for (var r = 0; r < tableParNode.RowCount; r++)
            {
                // The node's Value is indexed [row, column] and the grid is indexed [column, row].
                // Format also gets the column index, so each column is formatted on its own.
                dataGridView1[0, r].Value = tableParNode.Format(tableParNode.Value[r, 0], 0);
                dataGridView1[1, r].Value = tableParNode.Format(tableParNode.Value[r, 1], 1);
            }

            // The handler is attached only after the initial fill, so loading the values does not
            // report a change.
            dataGridView1.CellValueChanged += (s, e) => OnValueChanged();
        }

        /// <summary>
        /// Gets or sets the row count.
        /// </summary>
        /// <value>The row count.</value>
        public int RowCount
        {
            get
            {
                return dataGridView1.Rows.Count;
            }
            set
            {
                // Clearing first means that assigning RowCount again replaces the rows instead of
                // appending to them.
                dataGridView1.Rows.Clear();
                if (value > 0) dataGridView1.Rows.Add(value);
                for (int i = 0; i < value; i++)
                {
                    // Row headers count from one, so the row at index 0 shows "1".
                    dataGridView1.Rows[i].HeaderCell.Value = $"{ i + 1 }";
                }
                // The height fits the header plus every row. For example, a 25-pixel header and
                // three 22-pixel rows give 25 + 3 × 22 = 91.
                Height = dataGridView1.ColumnHeadersHeight + value * dataGridView1.RowTemplate.Height;
            }
        }
        /// <summary>
        /// Saves this instance.
        /// </summary>
        public override void Save()
        {
            // BaseParNode is the node passed to the constructor. The cast gives access to the
            // table indexer and the per-column Parse and Format.
            var tableParNode = BaseParNode as ITableParNode;

            for (var r = 0; r < tableParNode.RowCount; r++)
            {
                // Each cell's text is parsed with its column index and stored at [row, column]. A
                // parse exception is not caught here, so rows earlier in the loop stay stored when
                // it is thrown.
                tableParNode[r, 0] = tableParNode.Parse(dataGridView1[0, r].Value.ToString(), 0);
                tableParNode[r, 1] = tableParNode.Parse(dataGridView1[1, r].Value.ToString(), 1);
                // Writing the formatted stored value back shows the user the normalized form.
                // These assignments also raise CellValueChanged.
                dataGridView1[0, r].Value = tableParNode.Format(tableParNode[r, 0], 0);
                dataGridView1[1, r].Value = tableParNode.Format(tableParNode[r, 1], 1);
            }
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the container is disposed here. Child controls added to Controls are disposed
            // by the base Control disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            dataGridView1 = new System.Windows.Forms.DataGridView();
            ColumnX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColumnY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            buttonUpdate = new System.Windows.Forms.Button();
            labelLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(dataGridView1)).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AllowUserToResizeColumns = false;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            dataGridView1.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridView1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { ColumnX, ColumnY });
            tableLayoutPanel1.SetColumnSpan(dataGridView1, 2);
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
            dataGridView1.Location = new Point(180, 0);
            dataGridView1.Margin = new Padding(0);
            dataGridView1.MultiSelect = false;
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dataGridView1.ScrollBars = ScrollBars.Vertical;
            dataGridView1.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridView1.Size = new Size(330, 40);
            dataGridView1.TabIndex = 7;
            // 
            // ColumnX
            // 
            ColumnX.HeaderText = "x";
            ColumnX.Name = "ColumnX";
            ColumnX.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnY
            // 
            ColumnY.HeaderText = "y";
            ColumnY.Name = "ColumnY";
            ColumnY.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            tableLayoutPanel1.Controls.Add(dataGridView1, 1, 0);
            tableLayoutPanel1.Controls.Add(buttonUpdate, 3, 0);
            tableLayoutPanel1.Controls.Add(labelLabel, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(600, 40);
            tableLayoutPanel1.TabIndex = 8;
            // 
            // buttonUpdate
            // 
            buttonUpdate.BackColor = Color.MediumSeaGreen;
            buttonUpdate.Dock = DockStyle.Top;
            buttonUpdate.FlatAppearance.BorderSize = 0;
            buttonUpdate.FlatStyle = FlatStyle.Flat;
            buttonUpdate.ForeColor = SystemColors.ControlText;
            buttonUpdate.Location = new Point(515, 5);
            buttonUpdate.Margin = new Padding(5);
            buttonUpdate.Name = "buttonUpdate";
            buttonUpdate.Size = new Size(80, 26);
            buttonUpdate.TabIndex = 6;
            buttonUpdate.Text = "Update";
            buttonUpdate.UseVisualStyleBackColor = false;
            // 
            // labelLabel
            // 
            labelLabel.AutoEllipsis = true;
            labelLabel.Dock = DockStyle.Top;
            labelLabel.Location = new Point(0, 0);
            labelLabel.Margin = new Padding(0);
            labelLabel.Name = "labelLabel";
            labelLabel.Padding = new Padding(0, 0, 5, 0);
            labelLabel.Size = new Size(180, 36);
            labelLabel.TabIndex = 1;
            labelLabel.Text = "Label1";
            labelLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // AdTableControl
            // 
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(tableLayoutPanel1);
            this.MinimumSize = new Size(2, 40);
            Name = "_AdTableControl";
            ((System.ComponentModel.ISupportInitialize)(dataGridView1)).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
