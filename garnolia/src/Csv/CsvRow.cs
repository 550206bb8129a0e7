/*
 * One line of a semicolon-separated table, held as a list of cell strings. Cells can be built from
 * a line or from an existing list, read and written by index, and joined back with ';'. Indexing
 * out of range never throws: a read returns "" and a write is dropped.
 */
namespace garnolia.Csv;

public class CsvRow
{
    public List<string> Cells;

    public CsvRow()
    {
        Cells = new List<string> { };
    }

    public CsvRow(string line) : this()
    {
        // Null or empty input gives zero cells; " a ; b" gives "a" and "b".
        if (!string.IsNullOrEmpty(line))
        {
            var cells = line.Split(';');
            foreach (var cell in cells)
            {
                Cells.Add(cell.Trim());
            }
        }
    }

    public CsvRow(List<string> cells)
    {
        // Keeps the given list itself, so later changes to that list show in the row.
        Cells = cells;
    }

    public void CleanRow()
    {
        if (Cells != null)
        {
            for (var i = 0; i < Cells.Count; i++)
            {
                // Trims spaces, tabs and line breaks from both ends of each cell.
                Cells[i] = Cells[i].Trim([' ', '\r', '\n', '\t']);
            }
        }
    }

    public string this[int col_idx]
    {
        get
        {
            try
            {
                return Cells[col_idx];
            }
            catch
            {
                return "";
            }
        }
        set
        {
            try
            {
                Cells[col_idx] = value;
            }
            catch
            {
            }
        }
    }

    public override string ToString()
    {
        return string.Join(";", Cells.ToArray());
    }
}
