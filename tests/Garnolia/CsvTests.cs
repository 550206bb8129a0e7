/*
 * Tests CSV merging under a German culture. It also defines GermanCulture, a scope that switches
 * the current culture to de-DE and restores the earlier one on disposal. Each CsvTests instance
 * gets its own temporary directory, deleted with its contents in Dispose.
 */
using garnolia.Csv;
using System.Globalization;
using Xunit;

namespace Tests.Garnolia;

public sealed class GermanCulture : IDisposable
{
    /// <summary>
    /// The field initializer runs before the constructor body, so it captures the culture in effect
    /// before de-DE is set.
    /// </summary>
    private readonly CultureInfo old = CultureInfo.CurrentCulture;
    public GermanCulture() => CultureInfo.CurrentCulture = new CultureInfo("de-DE");
    public void Dispose() => CultureInfo.CurrentCulture = old;
}

public sealed class CsvTests : IDisposable
{
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    public void Dispose() => Directory.Delete(dir, true);

    private string Write(string name, params string[] lines)
    {
        var f = Path.Combine(dir, name);
        File.WriteAllLines(f, lines);
        return f;
    }

    [Fact]
    public void MergedLogsReadAsColumnsAndSaveWithUniqueHeader()
    {
        using var _ = new GermanCulture();
        // a.csv has a line before its header and a padded cell; b.csv repeats the header, so its
        // rows join those of a.csv under one header.
        var a = Write("a.csv", "Logger AD-1", "Zeit;T;T", "01.05.2024 12:00:00; 1,5 ;2", "01.05.2024 12:00:01;2,5;3");
        var b = Write("b.csv", "Zeit;T;T", "01.05.2024 12:00:02;3,5;4");

        var csv = CsvFile.MergeFiles(new[] { a, b })!;
        Assert.Equal("a-b.csv", csv.FileName);
        // A repeated column name gets the suffix _1, which makes the header unique for the name
        // indexer.
        Assert.Equal(new[] { "Zeit", "T", "T_1" }, csv.Header.Cells);
        Assert.Equal(new[] { 1.5, 2.5, 3.5 }, csv.GetDataColumn(1));
        Assert.Equal(new DateTime(2024, 5, 1, 12, 0, 2), csv.GetTimestampColumn()[2]);
        csv[2, "T_1"] = "5";
        Assert.Equal(("2,5", "5"), (csv[1, "T"], csv[2, 2]));

        var merged = Path.Combine(dir, csv.FileName);
        // The saved file holds the unique header, the trimmed cell text and the edited value 5,
        // and it leaves out the line before a.csv's header.
        csv.Save(merged);
        Assert.Equal(new[] { "Zeit;T;T_1", "01.05.2024 12:00:00;1,5;2", "01.05.2024 12:00:01;2,5;3", "01.05.2024 12:00:02;3,5;5" },
            File.ReadAllLines(merged));
    }

    [Theory]
    [InlineData("Zeit;T;P", "01.05.2024 12:00:02;3,5;4")]   // other header
    [InlineData("Zeit;T;T", "01.05.2024 12:00:02;3,5")]     // row shorter than the header
    public void MergeOfMismatchedFileFails(string header, string row)
    {
        var a = Write("a.csv", "Zeit;T;T", "01.05.2024 12:00:00;1,5;2");
        var b = Write("b.csv", header, "01.05.2024 12:00:01;2,5;3", row);
        Assert.ThrowsAny<Exception>(() => CsvFile.MergeFiles(new[] { a, b }));
    }
}
