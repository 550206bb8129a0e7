/*
 * Tests the log viewer. Two CSV logs written by CsvDataLogger are merged and loaded into
 * VarioViewForm through its private init steps. The table, the chart's visibility, the PNG export
 * and the number of chart handlers are then checked. Two scalar signals are built from a small XML
 * fragment, and devices A and B each log two temperature samples. Dispose clears the logger
 * singleton so its state does not reach other tests.
 */
using garnolia.Csv;
using garnolia.Utils;
using ScottPlot;
using ScottPlot.Plottable;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using TordeTix.Forms;
using TordeTix.IO;
using TordeTix.Xml;
using Xunit;

namespace Tests.TordeTix;

public sealed class VarioViewTests : IDisposable
{
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    public void Dispose()
    {
        CsvDataLogger.Instance.Clear();
        Directory.Delete(dir, true);
    }

    /// <summary>Two log files of devices A and B, two samples each, written by CsvDataLogger.</summary>
    private string[] LogFiles()
    {
        var doc = new XmlDocument();
        // t is a signed 16-bit temperature with factor 10, so a raw 255 appears as 25.5 in the
        // table below; p is a constant pressure of 3.
        doc.LoadXml("<device><scalarpar id='t' type='s16' unit='°C' factor='10' value='0'><label>Temperatur</label></scalarpar>"
            + "<scalarpar id='p' type='u16' unit='bar' value='3'><label>Druck</label></scalarpar></device>");
        var signals = doc.DocumentElement!.ChildNodes.Cast<XmlNode>()
            .Select(x => new Signal(new XmlScalarParNode(x, null!) { LogEnable = true })).ToList();
        var logger = CsvDataLogger.Instance;
        var files = new List<string>();
        int sample = 0;
        foreach (var device in new[] { "A", "B" })
        {
            // Init per device starts a separate log file in dir, and its name is read right after.
            logger.Init(signals, device, dir);
            files.Add(logger.LogFilename);
            for (int i = 0; i < 2; i++)
            {
                // sample runs from 0 to 3 across both devices, so the raw values 255, 265, 275 and
                // 285 appear as 25.5, 26.5, 27.5 and 28.5.
                signals[0].ScalarPar.Value = 255 + 10 * sample++;
                logger.Update();
            }
        }
        return files.ToArray();
    }

    [Fact]
    public void OpenTwoLogsGivesOneMergedTableAndChartSavesAsPng()
    {
        var files = LogFiles();
        using var form = new VarioViewForm();
        // what öffnenToolStripMenuItem_Click does below its OpenFileDialog
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
        // Csv is set directly to the merged files, then the init methods run in the order the open
        // menu handler uses.
        typeof(VarioViewForm).GetField("Csv", flags)!.SetValue(form, CsvFile.MergeFiles(files));
        foreach (var init in new[] { "InitSignalSelector", "InitTable", "InitChart", "InitMenu" })
            typeof(VarioViewForm).GetMethod(init, flags)!.Invoke(form, null);

        var table = (BindingSource)((DataGridView)form.Controls.Find("dataGridViewTable", true)[0]).DataSource;
        // Column 1 holds the temperature. Four rows in logging order show that the merge keeps
        // both files' rows, A before B.
        Assert.Equal(new[] { 25.5, 26.5, 27.5, 28.5 }, table.List.Cast<DataRowView>().Select(r => double.Parse((string)r[1])));

        ((CheckedListBox)form.Controls.Find("checkedListSignals", true)[0]).SetItemChecked(0, true);
        var plot = ((FormsPlot)form.Controls.Find("scottPlot", true)[0]).Plot;
        Assert.Equal(new[] { true, false }, plot.GetPlottables().OfType<ScatterPlot>().Select(s => s.IsVisible));

        var png = Path.Combine(dir, "plot.png");
        plot.SaveFig(png);
        // A file over 5000 bytes and an image over 100 pixels per side show that a chart was
        // drawn.
        Assert.True(new FileInfo(png).Length > 5000);
        using var image = new Bitmap(png);
        Assert.True(image.Width > 100 && image.Height > 100);

        // opening again adds no further mouse handlers to the chart
        var events = (System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component).GetProperty("Events", flags)!.GetValue(form.Controls.Find("scottPlot", true)[0]);
        var mouseMove = typeof(Control).GetField("MouseMoveEvent", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null);
        int handlers = events[mouseMove]!.GetInvocationList().Length;
        typeof(VarioViewForm).GetMethod("InitChart", flags)!.Invoke(form, null);
        // Running InitChart again must leave the count unchanged; otherwise every reopen would
        // stack another copy of the mouse handling.
        Assert.Equal(handlers, events[mouseMove]!.GetInvocationList().Length);
    }
}
