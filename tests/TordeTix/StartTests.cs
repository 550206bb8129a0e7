/*
 * Tests what the program reads at start: the application settings with their language and culture,
 * and the header with vendor data, variants and groups. It also tests the manager's start
 * transition and saving options. Each test starts from freshly installed data. Dispose installs
 * the data again and rereads the language index, so settings changed by a test do not carry over.
 */
using TordeTix.IO;
using TordeTix.Xml;
using Xunit;

namespace Tests.TordeTix;

public sealed class StartTests : IDisposable
{
    public StartTests() => ProgramData.Install();

    public void Dispose()
    {
        ProgramData.Install();
        // This runs after reinstalling, so the language index is read from the restored settings
        // file.
        XmlAppSettings.GetLanguageIdx();
    }

    [Fact]
    public void SettingsGiveLanguageCultureAndValues()
    {
        // Program.Main, then what Main and DeviceManager read from the settings
        Assert.Equal(0, XmlAppSettings.GetLanguageIdx());
        // Index 0 in the shipped settings gives culture "de"; index 1 gives "en", as
        // OptionsSavedAreReadBack shows.
        Assert.Equal("de", XmlAppSettings.Culture.Name);
        var settings = XmlAppSettings.Instance;
        // 3 is the shipped ConfirmationMessage, which OptionsSavedAreReadBack writes back when it
        // finishes.
        Assert.Equal(3, settings.ConfirmationMessage);
        Assert.Equal(1, settings.SlaveAddress);
        Assert.Equal(502, settings.IpPort);
        Assert.True(settings.ScanAllPorts);
    }

    [Fact]
    public void HeaderGivesOemVariantsAndGroups()
    {
        var header = XmlHeaderFile.Instance;
        Assert.Equal("http://127.0.0.1:8000/update/update.csv", header.Oem.UpdateUriScript);
        Assert.StartsWith("Evrerix GmbH", header.Oem.Address);
        Assert.NotNull(header.Oem.Logo);
        Assert.Equal(new[] { "ad100-basic", "ad100-plus", "ad200" }, header.DeviceList.Select(d => d.Id));
        Assert.Equal("ad100-plus", header.GetDeviceByFwId("AD100-P-0100")?.Id);
        // AD201-0007 resolves to ad200, so a firmware id is matched to a variant by some rule
        // other than equality with the variant id.
        Assert.Equal("ad200", header.GetDeviceByFwId("AD201-0007")?.Id);
        // Assert.Single both checks that there is exactly one top node and returns it.
        var top = Assert.Single(header.DeviceTree);
        Assert.Equal(new[] { "grp_controllers", "grp_transmitters" }, top.DeviceGroup.Select(g => g.Id));
        Assert.Equal(new[] { "ad100-basic", "ad100-plus" }, top.DeviceGroup[0].DeviceList.Select(d => d.Id));
        Assert.Equal(Path.Combine(PathSettings.ProgramDataPath, "ad100.xml"), header.FindDeviceFileNameByVariantId("ad100-plus"));
    }

    [Fact]
    public void StartTransitionEntersStartState()
    {
        // Main.SetupForm: subscribe StateChanged, then request the start state
        var manager = DeviceManager.Instance;
        Transition? seen = null;
        // The handler keeps the last transition raised. Removing it in finally keeps the singleton
        // free of this handler even if the transition throws.
        EventHandler<TransitionEventArgs> handler = (s, e) => seen = e.Transition;
        manager.StateChanged += handler;
        try { manager.ExecuteTransition(manager.DeviceManagerStateStart); }
        finally { manager.StateChanged -= handler; }
        // Transition.To is the state entered, and it must be the same object as the manager's
        // start state.
        Assert.Same(manager.DeviceManagerStateStart, seen?.To);
        Assert.Same(manager.DeviceManagerStateStart, manager.CurrentState);
    }

    [Fact]
    public void OptionsSavedAreReadBack()
    {
        // the options editors write the nodes, OK calls Save; the language counts from the next start
        var settings = XmlAppSettings.Instance;
        // The List and Check nodes change only in memory. Save writes them to the settings file,
        // which GetLanguageIdx and a new XmlAppSettings then read.
        settings.List("setting_language").Value = 1;
        settings.Check("setting_confirmation_message").Value = 1;
        settings.Save();
        try
        {
            Assert.Equal(1, XmlAppSettings.GetLanguageIdx());
            Assert.Equal("en", XmlAppSettings.Culture.Name);
            // A new instance reads the file itself, so this checks what was saved rather than what
            // the singleton holds.
            Assert.Equal(1, new XmlAppSettings(PathSettings.SettingsFilename).ConfirmationMessage);
        }
        finally
        {
            // The finally block writes the shipped values back even if an assertion failed.
            settings.List("setting_language").Value = 0;
            settings.Check("setting_confirmation_message").Value = 3;
            settings.Save();
        }
    }
}
