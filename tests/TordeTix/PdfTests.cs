/*
 * Checks that the PDF export holds the device label, the parameter and doc categories, and their
 * values. The categories are built through Main's private collector and printed with
 * QuestPdfFile.CreatePdf. The text is then read back with the pdftotext tool. The test sets the
 * current culture to German, and Dispose restores the culture and deletes the PDF.
 */
using garnolia.Interfaces;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using TordeTix.Forms;
using TordeTix.IO;
using TordeTix.Xml;
using Xunit;

namespace Tests.TordeTix;

public sealed class PdfTests : IDisposable
{
    /// <summary>
    /// This is saved at construction so Dispose can restore the culture for later tests.
    /// </summary>
    private readonly CultureInfo culture = CultureInfo.CurrentCulture;
    private readonly string pdf = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

    public void Dispose()
    {
        CultureInfo.CurrentCulture = culture;
        File.Delete(pdf);
    }

    [Fact]
    public void PdfHoldsDeviceAndParameterLabelsAndValues()
    {
        ProgramData.Install();
        // The German culture gives the comma decimal expected in "25,0°C".
        CultureInfo.CurrentCulture = new CultureInfo("de");
        var file = new XmlDeviceFile(Path.Combine(PathSettings.ProgramDataPath, "ad100.xml"), "ad100-plus");
        file.DocTree.Childs.OfType<IDocParNode>().First().Value = "Muster AG";

        // what tmiPrintPdf_Click does below the main window, whose constructor needs WPF
        var main = FormatterServices.GetUninitializedObject(typeof(Main));
        var collect = typeof(Main).GetMethod("GetSpecCategoriesRecursiv", BindingFlags.NonPublic | BindingFlags.Instance)!;
        var categories = new List<SpecCategory>();
        // One list collects both trees, so parameter categories come first and doc categories
        // follow. The third argument is passed as null.
        collect.Invoke(main, new object?[] { file.ParameterTree, categories, null });
        collect.Invoke(main, new object?[] { file.DocTree, categories, null });
        typeof(DeviceManager).Assembly.GetType("TordeTix.IO.QuestPdfFile")!
            .GetMethod("CreatePdf", new[] { typeof(string), typeof(string), typeof(List<SpecCategory>) })!
            .Invoke(null, new object[] { file.Label!, pdf, categories });

        using var p = Process.Start(new ProcessStartInfo("pdftotext", $"\"{pdf}\" -") { UseShellExecute = false, RedirectStandardOutput = true })!;
        // Collapsing runs of whitespace to single spaces makes the checks independent of where
        // pdftotext breaks lines.
        string text = Regex.Replace(p.StandardOutput.ReadToEnd(), @"\s+", " ");
        p.WaitForExit();

        Assert.Contains("AD-100 Plus", text);
        foreach (var s in new[] { "Allgemein", "Alarm", "Sollwert", "25,0°C", "Betriebsart", "\"Automatik\" [0]", "Kennlinie", "Kunde", "\"Muster AG\"" })
            Assert.Contains(s, text);
        foreach (var item in categories.SelectMany(c => c.Items))
        {
            Assert.Contains(item.Name, text);
            // Each item's value, with its whitespace collapsed the same way, must appear, so every
            // collected item has to be printed.
            Assert.Contains(Regex.Replace(item.Value, @"\s+", " ").Trim(), text);
        }
    }
}
