/*
 * Grid for editing a two-column table stored in an XML node. The column headers come from
 * xFile.GetUnits, and each row pairs the node's i-th x child with its i-th y child, each divided
 * by its column's factor and formatted. TextToXml and XmlToText copy only the current cell between
 * the grid and the node, addressed by column and row index.
 */
namespace Evrerix.Classes
{
    using System.Xml;
    using System.Windows.Forms;

    public class AdDataGridView : DataGridView
    {
        public XmlNode Node { get; set; }
        AdDeviceXmlFile_2 xFile;

        public AdDataGridView(XmlNode xn, AdDeviceXmlFile_2 xf)
        {
            this.Node = xn;
            this.xFile = xf;

            this.BorderStyle = BorderStyle.None;
            this.BackgroundColor = Control.DefaultBackColor;
            this.ScrollBars = ScrollBars.Both;
            this.RowHeadersVisible = true;
            this.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.AutoSize = true;
            this.ColumnHeadersVisible = true;
            this.MultiSelect = false;
            this.EditMode = DataGridViewEditMode.EditOnEnter;
            this.ShowEditingIcon = true;
            this.AllowUserToAddRows = false;
            this.AllowUserToOrderColumns = false;

            string[] headers = this.xFile.GetUnits(xn);

            this.Columns.Add(headers[0], headers[0]);
            this.Columns.Add(headers[1], headers[1]);
            this.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;

            // Factors come from the node's "factor" element, with 1 and 1 passed as fallback; the
            // first scales x, the second y.
            int[] factors = xf.GetExternElements(this.Node, "factor", new int[] { 1, 1 });

            XmlNodeList xnlx = xn.SelectNodes("x");
            XmlNodeList xnly = xn.SelectNodes("y");
            XmlNodeList[] xn_array = new XmlNodeList[] { xnlx, xnly };

            // The row count follows the x entries, so there must be at least as many y entries.
            // Example: x text "2500" with an x factor of 1000 shows 2.5, formatted with that
            // factor.
            for (int i = 0; i < xnlx.Count; i++)
            {
                string[] cells = new string[2];

                double val = AdXmlFile.ToDouble(xn_array[0][i].InnerText);
                val /= factors[0];
                cells[0] = xFile.GetFormatedValue(val, factors[0]);

                val = AdXmlFile.ToDouble(xn_array[1][i].InnerText);
                val /= factors[1];
                cells[1] = xFile.GetFormatedValue(val, factors[1]);

                this.Rows.Add(cells);
                // Row headers number the rows from 1.
                this.Rows[i].HeaderCell.Value = (i + 1).ToString();
            }
        }
        public void TextToXml()
        {
            if (this.CurrentCell != null)
            {
                // Only the current cell is written back, as text, together with its column and row
                // index; nothing happens when no cell is current.
                xFile.SetValueToTableNode(this.Node, this.CurrentCell.Value.ToString(), this.CurrentCell.ColumnIndex, this.CurrentCell.RowIndex);
            }
        }
        public void XmlToText()
        {
            if (this.CurrentCell != null)
            {
                this.CurrentCell.Value = xFile.GetValueFromTableNode(this.Node, this.CurrentCell.ColumnIndex, this.CurrentCell.RowIndex);
            }
        }
    }
}
