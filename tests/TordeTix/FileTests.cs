/*
 * Tests opening, creating, saving and importing device files through the DeviceManager singleton.
 * It drives the manager as the main window would, without the window's dialogs. Each test installs
 * the shipped data, enters the start state and then opens a file, which moves the manager into its
 * file state. Opened reads the manager's current device file back as an XmlDeviceFile. Values
 * flattens a file's parameter and doc values into an id-to-value map, so a saved and reopened file
 * can be compared entry by entry.
 */
using TordeTix.IO;
using TordeTix.Xml;
using Xunit;

namespace Tests.TordeTix;

public sealed class FileTests : IDisposable
{
    /// <summary>
    /// A new GUID gives each test instance its own folder, so written files from different runs do
    /// not mix; FullName gives an absolute path for the Path.Combine calls below.
    /// </summary>
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    private readonly DeviceManager manager;

    public FileTests()
    {
        // Installing first puts the header and device templates where PathSettings looks, which
        // ChooseVariant and the open calls load from.
        ProgramData.Install();
        manager = DeviceManager.Instance;
        // Every test starts from the start state, which is the state the main window requests on
        // setup.
        manager.ExecuteTransition(manager.DeviceManagerStateStart);
    }

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// This is a direct cast, so another file type throws InvalidCastException and no open file
    /// gives null.
    /// </summary>
    private XmlDeviceFile Opened => (XmlDeviceFile)manager.DeviceFile;

    /// <summary>DeviceTreeViewForm.SetupDeviceWorkspace below its save question.</summary>
    private void ChooseVariant(string id)
    {
        // The template path comes from the variant's FileId, but the variant's own id is passed
        // separately, so which groups a file keeps depends on the id; see grp_alarm in
        // ChoosingVariantOpensItsTemplate.
        var variant = XmlHeaderFile.Instance.GetDeviceById(id);
        manager.OpenFileFromTemplate(XmlHeaderFile.Instance.GetFullDeviceFilename(variant.FileId), variant.Id);
    }

    /// <summary>
    /// This selects every element with a value attribute under parameter groups, plus every doc
    /// element under doc groups, keyed by id. ToDictionary throws if an id repeats. The ! is needed
    /// because SelectNodes is declared nullable.
    /// </summary>
    private static Dictionary<string, string> Values(XmlDeviceFile file) => file.XmlDoc
        .SelectNodes("//group[@cat='parameter']//*[@value] | //group[@cat='doc']//doc")!.Cast<System.Xml.XmlElement>()
        .ToDictionary(e => e.GetAttribute("id"), e => e.GetAttribute("value"));

    [Fact]
    public void OpenDeviceFileGivesFileStateTreesAndRunsOnload()
    {
        // Main.tmiFileOpen_Click below its OpenFileDialog
        manager.OpenFileFromFilesystem(Path.Combine(ProgramData.DataDir, "ad200.xml"));
        // Opening from the filesystem moves the manager from the start state to the file state.
        Assert.Same(manager.DeviceManagerStateFile, manager.CurrentState);
        Assert.Equal("ad200", Opened.VariantId);
        // All four trees must have children, so an empty parameter, signal, function or doc tree
        // fails the test.
        Assert.All(new[] { Opened.ParameterTree, Opened.SignalTree, Opened.FunctionTree, Opened.DocTree }, t => Assert.True(t.HasChilds));
        // onload (script from ad200.js): input type 1 is not Pt100, fixed IP with DHCP off
        Assert.False(Opened.Scalar("par_temp_offset").Enable);
        Assert.True(Opened.Ip4("par_ip").Enable);
        // The onload script changes Enable flags, yet the file still counts as unchanged right
        // after opening.
        Assert.False(Opened.Changed);
    }

    [Fact]
    public void ChoosingVariantOpensItsTemplate()
    {
        ChooseVariant("ad100-plus");
        Assert.Same(manager.DeviceManagerStateFile, manager.CurrentState);
        Assert.Equal("ad100-plus", Opened.VariantId);
        Assert.Equal("100plus.xml", Opened.FileName);
        // With ad100-plus, grp_alarm exists and is in the variants. After ad100-basic is chosen,
        // the same lookup returns null, so that variant has no such group at all.
        Assert.True(Opened.Group("grp_alarm").IsInVariants());
        // VariantInfo may be null, hence the ?.; the picture path resolves into the program data
        // folder.
        Assert.Equal(Path.Combine(PathSettings.ProgramDataPath, "ad100.png"), Opened.VariantInfo?.Pic);
        ChooseVariant("ad100-basic");
        // Choosing a second variant replaces the open file directly. The tuple checks the variant
        // and its serial setting in one assertion.
        Assert.Equal(("ad100-basic", "ad232settings_default"), (Opened.VariantId, Opened.SerialSettingId));
        Assert.Null(Opened.Group("grp_alarm"));
    }

    [Fact]
    public void SaveAndOpenAgainKeepsEveryValue()
    {
        ChooseVariant("ad100-plus");
        var file = Opened;
        file.List("par_mode").Value = 1;
        file.Check("par_options").Value = 2;
        file.Scalar("par_setpoint").Value = 321;
        // The name holds <, &, and ', so saving must escape XML special characters and reading
        // must give them back unchanged.
        file.String("par_device_name").Value = "Kessel <9> & 'A'";
        file.ScalarRange("par_range").Value1 = 900;
        file.Table("par_curve")[1, 1] = 450;
        ((XmlDocParNode)file.DocTree.Childs[0]).Value = "Muster & Co";
        // This is captured before export, so the reopened file is compared against the in-memory
        // values as they were written.
        var saved = Values(file);
        var path = Path.Combine(dir, "saved.xml");
        file.Export(path); // Main.SaveFileAs below its dialog

        manager.OpenFileFromFilesystem(path);
        // Reopening builds a new file object. Equal Values therefore show that every parameter and
        // doc value survived the round trip, not merely that the same object was returned.
        Assert.NotSame(file, Opened);
        Assert.Equal(path, Opened.FileName);
        Assert.False(Opened.Changed);
        Assert.Equal(saved, Values(Opened));
        Assert.Equal(2, Opened.Check("par_options").Value);
        Assert.Equal("Kessel <9> & 'A'", Opened.String("par_device_name").Value);
        // Values compares values only, so an Enable flag is checked separately after reopening.
        Assert.True(Opened.Scalar("par_manual_output").Enable);
    }

    [Fact]
    public void Version2FileIsImported()
    {
        var v2 = Path.Combine(ProgramData.DataDir, "ad100-v2.xml");
        // A version 2 file is converted on opening and mapped to variant ad100-plus, with each
        // value below taken over from it.
        manager.OpenFileFromFilesystem(v2);
        Assert.Equal("ad100-plus", Opened.VariantId);
        // FileName is not the source path but a derived name in the same folder.
        Assert.Equal(Path.Combine(ProgramData.DataDir, "ad100-v2(jalteza3).xml"), Opened.FileName);
        Assert.Equal("Kessel 2", Opened.String("par_device_name").Value);
        Assert.Equal(1, Opened.List("par_mode").Value);
        Assert.Equal(300, Opened.Scalar("par_setpoint").Value);
        Assert.Equal(new[] { 50.0, 900.0 }, new[] { Opened.ScalarRange("par_range").Value0, Opened.ScalarRange("par_range").Value1 });
        Assert.Equal(40, Opened.Scalar("par_manual_output").Value);
        Assert.Equal(450, Opened.Table("par_curve")[1, 1]);
        Assert.Equal(750, Opened.Scalar("par_alarm_limit").Value);
        Assert.True(Opened.Scalar("par_manual_output").Enable);
        // a list without its value is passed over, the lists after it are still imported
        v2 = Path.Combine(dir, "ad100-v2.xml");
        // The first Replace drops par_mode's value element. The second changes any list value of 1
        // to 0, so par_alarm_enable can only read 0 if it was imported after the broken list.
        File.WriteAllText(v2, File.ReadAllText(Path.Combine(ProgramData.DataDir, "ad100-v2.xml"))
            .Replace("<list id=\"par_mode\"><type>u16</type><value>1</value>", "<list id=\"par_mode\"><type>u16</type>")
            .Replace("<value>1</value></list>", "<value>0</value></list>"));
        manager.OpenFileFromFilesystem(v2);
        // par_mode, which has no value, ends at 0, and par_alarm_enable holds the 0 written into
        // the file, so import went on past the broken list.
        Assert.Equal((0, 0), (Opened.List("par_mode").Value, Opened.List("par_alarm_enable").Value));
    }

    [Fact]
    public void EscapedStringInDeviceFileIsReadAsIs()
    {
        var path = Path.Combine(dir, "ad100.xml");
        // The attribute holds &amp;amp;, one XML escape on top of &amp;, so the XML parser yields
        // the text "Kessel &amp; Co".
        File.WriteAllText(path, File.ReadAllText(Path.Combine(ProgramData.DataDir, "ad100.xml")).Replace("value=\"Kessel 1\"", "value=\"Kessel &amp;amp; Co\""));
        // The file is constructed directly, without DeviceManager, and the variant id is given
        // explicitly.
        var file = new XmlDeviceFile(path, "ad100-plus");
        Assert.Equal("Kessel & Co", file.String("par_device_name").Value);
        // String(...).Value unescapes once more to "Kessel & Co", while the raw attribute still
        // holds the entity after parsing.
        Assert.Equal("Kessel &amp; Co", file.XmlDoc.SelectSingleNode("//scalar[@id='par_device_name']/@value")!.Value);
    }
}
