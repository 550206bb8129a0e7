/*
 * Loads semicolon-separated text files into a header row and data rows, mirrors them into a
 * DataTable exposed through a BindingSource for display, and writes them back. The file
 * constructor reads all lines, finds the header by matching column counts, turns the lines after
 * it into rows and fills the table once. AppendRows(CsvFile), and so MergeFiles, adds the other
 * file's rows to the DataTable too; the other append methods add to Rows only, so those rows reach
 * Save and the indexers but not the DataTable. Indexers and column helpers read cells by position
 * or by name.
 */
using garnolia.Events;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace garnolia.Csv;

public class CsvFile : PropertyChangedComponent
{
    /// <summary>
    /// Returns null for an empty array. The merged name joins the first file's base name with the
    /// last file's: a.csv, b.csv, c.csv give "a-c.csv"; a single file keeps its own name.
    /// </summary>
    public static CsvFile? MergeFiles(string[] filenames)
    {
        if (filenames.Length == 0)
        {
            return null;
        }
        var path = Path.GetFileNameWithoutExtension(filenames[0]);
        var suffix = "";
        CsvFile merged = new(filenames[0]);
        for (var i = 1; i < filenames.Length; i++)
        {
            // Each further file must have the same header text, or AppendRows throws and the merge
            // fails.
            merged.AppendRows(new CsvFile(filenames[i]));
            suffix = "-" + Path.GetFileNameWithoutExtension(filenames[i]);
        }
        merged.FileName = path + suffix + Path.GetExtension(filenames[0]);
        return merged;
    }

    /// <summary>
    /// Public binding target; the constructor points it at dataTable, so anything bound to it shows
    /// the table.
    /// </summary>
    public BindingSource CsvBindingSource = new();
    private readonly DataTable dataTable = new();
    private string fileName = "";
    private List<CsvRow> rows = new();
    /// <summary>
    /// Stays an empty row until CreateHeader finds a header line.
    /// </summary>
    private CsvRow header = new("");

    public CsvFile()
    {
        Rows = new List<CsvRow>();
        dataTable = new DataTable();
        CsvBindingSource.DataSource = dataTable;
    }

    // Erzeugt aus einer Datei ein CsvFile-Objekt
    public CsvFile(string file) : this()
    {
        FileName = file;
        try
        {
            var lines = new string[] { };
            // k is the header index and rows start after it, so lines before the header are
            // dropped. With no header k is -1, every line becomes a row, and FillDataTable adds
            // nothing because the header has no cells.
            var k = CreateHeader(file, out lines);
            for (var i = k + 1; i < lines.Length; i++)
            {
                // Cells are trimmed by CsvRow; a blank line gives a row with no cells, which
                // FillDataTable then rejects.
                Rows.Add(new CsvRow(lines[i]));
            }
            FillDataTable();
        }
        catch (Exception x)
        {
            // Wraps any read or fill failure with the file name as the outer message.
            throw new Exception($"CsvFile(\"{file}\")", x);
        }
    }

    /// <summary>
    /// Builds one column per header cell; MakeUnique keeps the names distinct, which DataTable
    /// requires. Every row must have exactly as many cells as the header.
    /// </summary>
    private void FillDataTable()
    {
        dataTable.Clear();
        if (Header.Cells.Count > 0)
        {
            for (var i = 0; i < Header.Cells.Count; i++)
            {
                DataColumn dc = new(Header.Cells[i]);
                dataTable.Columns.Add(dc);
            }
            foreach (var row in Rows)
            {
                // Example: with a three-cell header, the row "1;2" gives 2 != 3 and throws.
                if (row.Cells.Count != dataTable.Columns.Count)
                {
                    throw new IndexOutOfRangeException($"FillDataTable(). {row.Cells.Count} != {dataTable.Columns.Count}");
                }

                var dr = dataTable.NewRow();
                for (var col = 0; col < row.Cells.Count; col++)
                {
                    dr[col] = row.Cells[col];
                }
                dataTable.Rows.Add(dr);
            }
        }
    }

    public string FileName
    {
        get => fileName;
        set
        {
            if (fileName != value)
            {
                fileName = value;
                OnPropertyChanged();
            }
        }
    }

    //beinhaltet alle Zeilen ausser der header-row
    public List<CsvRow> Rows
    {
        get => rows;
        // Notifies only when a different list is assigned; Add or AddRange on the list raise no
        // event.
        private set {
            if (!object.ReferenceEquals(rows, value))
            {
                rows = value;
                OnPropertyChanged();
            }
        }
    }

    //anzahl an columns
    public int ColCount => Rows[0].Cells.Count;

    //gibt anzahl an rows zurück´OHNE header
    public int RowCount => Rows.Count;

    /// <summary>
    /// AppendRows(CsvFile) compares headers by their joined text, and Save writes the header as the
    /// first line.
    /// </summary>
    public CsvRow Header
    {
        get => header;
        set
        {
            if (!object.ReferenceEquals(header, value))
            {
                header = value;
                OnPropertyChanged();
            }
        }
    }

    //Die Funktion überprüft alle Zeilen einer csv-DB und gibt den Index der header-row aus
    //(es wird davon ausgegangen, dass die header-row immer die erste Zeile ist, auch wenn
    //diese nicht den eigenltichen header enthält)
    private int CreateHeader(string filename, out string[] lines)
    {
        try
        {
            lines = File.ReadAllLines(filename);
            for (var row = 0; row < lines.Length; row++)
            {
                if (row + 1 < lines.Length)
                {
                    var ccCurrent = lines[row].Split(';').Length;
                    var ccNext = lines[row + 1].Split(';').Length;
                    if (ccCurrent > 1 && ccNext > 1 && ccCurrent == ccNext)
                    {
                        // Header cells keep surrounding spaces, unlike data rows, which CsvRow
                        // trims.
                        var headerCells = MakeUnique(lines[row].Split(';'));
                        Header = new CsvRow(headerCells);
                        return row;
                    }
                }
            }
        }
        catch (Exception x)
        {
            throw new Exception($"CreateHeader(\"{filename}\")", x);
        }
        // -1 means no header; lines still holds every line of the file.
        return -1;
    }

    /// <summary>
    /// Renames repeats by counting: "t", "a", "a", "a" become "t", "a", "a_1", "a_2".
    /// </summary>
    private List<string> MakeUnique(IEnumerable<string> input)
    {
        Dictionary<string, int> dict = new();

        List<string> result = new();

        foreach (var item in input)
        {
            if (!dict.ContainsKey(item))
            {
                dict[item] = 0;
                result.Add(item);
            }
            else
            {
                dict[item]++;
                result.Add($"{item}_{dict[item]}");
            }
        }

        return result;
    }

    public void AppendRows(string rows)
    {
        // A '\r' left at line ends is removed by trimming, and empty pieces are skipped.
        AppendRows(rows.Split('\n'));
    }

    public void AppendRows(string[] rows)
    {
        foreach (var row in rows)
        {
            if (!string.IsNullOrEmpty(row))
            {
                CsvRow csvrow = new(row);
                AppendRow(csvrow);
            }
        }
    }

    public void AppendRows(List<CsvRow> rows)
    {
        foreach (var row in rows)
        {
            AppendRow(row);
        }
    }

    /// <summary>
    /// CleanRow trims the caller's row object in place; the cell count is not checked against the
    /// header.
    /// </summary>
    public void AppendRow(CsvRow row)
    {
        row.CleanRow();
        Rows.Add(row);
    }

    public void AppendRows(CsvFile csv)
    {
        if (Header.ToString().Equals(csv.Header.ToString()))
        {
            // Adds the other file's row objects themselves, untrimmed and in their original order.
            Rows.AddRange(csv.Rows);
            dataTable.Merge(csv.dataTable);
        }
        else
        {
            throw new Exception($"AppendRows({csv.FileName}). Header stimmen nicht überein '{Header}' != '{csv.Header}'");
        }
    }

    public void Save()
    {
        Save(FileName);
    }

    /// <summary>
    /// An empty name writes nothing. An existing file is deleted and recreated; the header line
    /// holds the unique names, so a repeated column is saved as "a_1".
    /// </summary>
    public void Save(string filename)
    {
        if (!string.IsNullOrEmpty(filename))
        {
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            using var writer = File.AppendText(filename);
            writer.WriteLine(Header);
            foreach (var row in Rows)
            {
                writer.WriteLine(row);
            }
        }
    }

    /// <summary>
    /// Appends the row to the file on disk only, not to Rows; the file must already exist.
    /// </summary>
    public void SaveRow(CsvRow row)
    {
        if (row != null)
        {
            if (File.Exists(FileName))
            {
                using var writer = File.AppendText(FileName);
                writer.WriteLine($"{row}");
                writer.Close();
            }
            else
            {
                throw new FileNotFoundException("Datei nicht gefunden", FileName);
            }
        }
    }

    public double[] GetDataColumn(int colidx)
    {
        var result = new double[RowCount];
        for (var i = 0; i < RowCount; i++)
        {
            // A failed parse leaves 0, and parsing follows the current culture. A column past a
            // row's end reads "" and also gives 0.
            _ = double.TryParse(this[i][colidx], out result[i]);
        }
        return result;
    }

    public DateTime[] GetTimestampColumn()
    {
        var result = new DateTime[RowCount];
        for (var i = 0; i < RowCount; i++)
        {
            // Parses column 0 and throws FormatException on the first cell that is not a date.
            result[i] = DateTime.Parse(this[i][0]);
        }
        return result;
    }

    public CsvRow this[int row]
    {
        get => Rows[row];
    }

    public string this[int row, int col]
    {
        get
        {
            return Rows[row][col];
        }
    }

    public string this[int row, string col_name]
    {
        get
        {
            // col_name is matched exactly against the header cells; with no match FindIndex
            // gives -1, so the getter returns "" and the setter changes nothing.
            int col = Header.Cells.FindIndex(x => x.Equals(col_name));
            return Rows[row][col];
        }
        set
        {
            int col = Header.Cells.FindIndex(x => x.Equals(col_name));
            Rows[row][col] = value;
        }
    }

    public string[] Col(int colIdx)
    {
        string[] result = new string[RowCount];
        for (var row = 0; row < RowCount; row++)
        {
            // Rows shorter than colIdx give "" through the row indexer.
            result[row] = this[row, colIdx];
        }
        return result;
    }

    public override string ToString()
    {
        return FileName;
    }
}
