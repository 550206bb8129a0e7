/*
 * Starts the Evrerix app in German in two ways. JalteZaApp gets a command-line file argument, and
 * the test checks the parsed header file, the selected variant, the device type and a setpoint
 * value. The JalteZa form opens a second file, and the test checks its title, menu, status text
 * and the device-data tree after Show. The language is set through the settings object before
 * either is created.
 */
using System.Configuration;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Evrerix.Classes;
using Evrerix.Forms;
using Xunit;

namespace Tests.Evrerix
{
    public class StartTests
    {
        /// <summary>
        /// Resolves a test data file in the Data folder beside the JalteZaApp assembly, so the path
        /// does not depend on the working directory.
        /// </summary>
        static string DataFile(string name)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(JalteZaApp).Assembly.Location), "Data", name);
        }

        [Fact]
        public void CommandlineOpensDeviceFileAndFormShowsIt()
        {
            // The settings class is reached by reflection, and the German menu and status texts
            // asserted below follow from language 0 set here.
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(JalteZaApp).Assembly
                .GetType("Evrerix.Properties.JalteZa").GetProperty("Default").GetValue(null);
            settings["SelectedLanguage"] = 0;

            JalteZaApp app = new JalteZaApp(new[] { "file=" + DataFile("ad232.xml") }, new ResourceManager("Evrerix.Resources.JalteZaRes", typeof(JalteZaApp).Assembly));
            app.ParseCommandline();
            Assert.Equal(3, app.HeaderFile.devicelist.Sum(d => d.variantlist.variant.Count));
            Assert.Equal("R232", app.VariantNode.id);
            Assert.IsType<DeviceAd232>(app.Device);
            Assert.Equal("215", app.Device.DeviceFile.DataGroupNode.SelectSingleNode("//data[@id='setpoint']/value").InnerText);

            using (JalteZa form = new JalteZa(new[] { "file=" + DataFile("admodbus.xml") }))
            {
                Assert.EndsWith("(MB100)", form.Text);
                Assert.Equal("&Datei", form.Controls.OfType<MenuStrip>().Single().Items[0].Text);
                Assert.Equal("Datei geladen", form.Controls.OfType<StatusStrip>().Single().Items[2].Text);
                // Visible is asserted only after Show, because WinForms controls report Visible as
                // false while their form is hidden.
                form.Show();
                TreeView tree = (TreeView)form.Controls.Find("tabPageDeviceData", true).Single().Controls[0];
                Assert.True(tree.Visible);
                Assert.Equal(new[] { "Einstellungen", "Messwerte", "Anlagenkennzeichen" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }
    }
}
