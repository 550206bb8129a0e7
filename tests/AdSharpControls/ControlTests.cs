/*
 * Builds each kind of Ad editor control for one node of the ad100.xml device file, sets a user's
 * input into the control's private child controls by reflection, and checks what Save or the
 * device buttons leave in the node. Find looks up a node by id, Create picks the control class
 * from the node's interface, Enter fills the child controls and Stored turns the node's value back
 * into a string for comparison. The constructor loads the file anew for each test, so edits made
 * by one test do not reach another.
 */
using AdSharpControls;
using garnolia.Interfaces;
using garnolia.Net;
using garnolia.Utils;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Tests.TordeTix;
using TordeTix.IO;
using TordeTix.Xml;
using Xunit;

namespace Tests.AdSharpControls;

/// <summary>The editor controls on nodes of the shipped ad100.xml, built as DataTreeViewForm.AddDataNode builds them.</summary>
public sealed class ControlTests
{
    private readonly XmlDeviceFile file;

    public ControlTests()
    {
        // The shipped program data must be installed before ad100.xml can be read from
        // PathSettings.ProgramDataPath.
        ProgramData.Install();
        file = new XmlDeviceFile(Path.Combine(PathSettings.ProgramDataPath, "ad100.xml"), "ad100-plus");
    }

    /// <summary>
    /// Depth-first search: each child maps to itself on an id match, to the result of searching it
    /// if it is a group, and to null otherwise. The lazy FirstOrDefault stops at the first non-null
    /// result, so the first match in tree order wins and null means no node has the id.
    /// </summary>
    private static IBaseParNode Find(IGroupNode tree, string id) =>
        tree.Childs.Select(n => n.Id == id ? n : n is IGroupNode g ? Find(g, id) : null).FirstOrDefault(n => n != null);

    /// <summary>
    /// Cases are tried top to bottom, so a node implementing several of these interfaces gets the
    /// first listed control. A document node's control takes no driver, and any other node type
    /// throws ArgumentException carrying the node's id.
    /// </summary>
    private static AdBaseControl Create(IBaseParNode node, IDeviceDriver driver, bool isFunction) => node switch
    {
        IScalarParNode n => new AdScalarControl(n, driver, isFunction),
        IScalarRangeParNode n => new AdScalarRangeControl(n, driver, isFunction),
        IListParNode n => new AdListControl(n, driver, isFunction),
        ICheckParNode n => new AdCheckControl(n, driver, isFunction),
        IDocParNode n => new AdDocControl(n),
        ITableParNode n => new AdTableControl(n, driver, isFunction),
        IIp4ParNode n => new AdIp4Control(n, driver, isFunction),
        ITimestampParNode n => new AdTimestampControl(n, driver, isFunction),
        IStringParNode n => new AdStringControl(n, driver, isFunction),
        _ => throw new ArgumentException(node.Id)
    };

    /// <summary>
    /// Reads a private instance field by name. Because of the null-forgiving operator, a field that
    /// is not found ends in a NullReferenceException rather than a clear message.
    /// </summary>
    private static T Child<T>(Control control, string name) =>
        (T)control.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(control);

    /// <summary>What a user enters: spinner values "a|b", a list index, check bits, "row;col;text" in the table, else text.</summary>
    private static void Enter(AdBaseControl control, string input)
    {
        // Splits on both separators, so "10|90" gives the two spinner values and "1;1;45" gives
        // row 1, column 1 and the text 45.
        var p = input.Split('|', ';');
        switch (control)
        {
            case AdScalarControl: Child<NumericUpDown>(control, "numericUpDown1").Value = decimal.Parse(input, CultureInfo.InvariantCulture); break;
            case AdScalarRangeControl:
                Child<NumericUpDown>(control, "numericUpDown0").Value = decimal.Parse(p[0], CultureInfo.InvariantCulture);
                Child<NumericUpDown>(control, "numericUpDown1").Value = decimal.Parse(p[1], CultureInfo.InvariantCulture);
                break;
            case AdListControl: Child<ComboBox>(control, "comboBoxListItems").SelectedIndex = int.Parse(input); break;
            case AdCheckControl:
                var box = Child<CheckedListBox>(control, "checkedListBox1");
                // Bit i of the number checks item i: input 6 (binary 110) checks items 1 and 2 and
                // clears item 0.
                for (int i = 0; i < box.Items.Count; i++) box.SetItemChecked(i, (int.Parse(input) & 1 << i) != 0);
                break;
            // The DataGridView indexer takes the column first, so p[1] is the column and p[0] the
            // row.
            case AdTableControl: Child<DataGridView>(control, "dataGridView1")[int.Parse(p[1]), int.Parse(p[0])].Value = p[2]; break;
            // Every other control, such as the string, IP and timestamp editors, is expected to
            // have a text box named textBox1.
            default: Child<TextBox>(control, "textBox1").Text = input; break;
        }
    }

    /// <summary>
    /// Gives the node's value in the same shapes as the test data: a range as "low|high", a table
    /// as rows of "x;y" joined by "|", and an empty string for an unknown node type.
    /// </summary>
    private static string Stored(IBaseParNode node) => node switch
    {
        IScalarParNode n => $"{n.Value}",
        IScalarRangeParNode n => $"{n.Value0}|{n.Value1}",
        IListParNode n => $"{n.Value}",
        ICheckParNode n => $"{n.Value}",
        IDocParNode n => n.Value,
        ITableParNode n => string.Join("|", Enumerable.Range(0, n.RowCount).Select(r => $"{n[r, 0]};{n[r, 1]}")),
        IIp4ParNode n => $"{n.Value}",
        ITimestampParNode n => $"{n.Value}",
        IStringParNode n => n.Value,
        _ => ""
    };

    [Theory]
    [InlineData("par_setpoint", "30.5", "305")]
    [InlineData("par_range", "10|90", "100|900")]
    [InlineData("par_mode", "2", "2")]
    [InlineData("par_options", "6", "6")]
    [InlineData("par_device_name", "Kessel 2", "Kessel 2")]
    [InlineData("par_ip", "10.0.0.7", "167772167")]
    [InlineData("par_commissioning", "2025-01-02 12:00:00", "1735819200")]
    [InlineData("par_curve", "1;1;45", "0;0|500;450|1000;1000")]
    [InlineData("doc_customer", "Muster AG", "Muster AG")]
    public void SaveStoresTheInputInTheNode(string id, string input, string stored)
    {
        // Document nodes such as doc_customer are not in the parameter tree, so the doc tree is
        // searched when the first lookup returns null.
        var node = Find(file.ParameterTree, id) ?? Find(file.DocTree, id);
        // A null driver with isFunction false gives the offline editor, which changes the node
        // only on Save.
        using var control = Create(node, null, false);
        Enter(control, input);
        control.Save();
        Assert.Equal(stored, Stored(node));
    }

    /// <summary>
    /// Each input is one the node should refuse. After Save, the node and the file's Changed flag
    /// must be as they were.
    /// </summary>
    [Theory]
    [InlineData("par_ip", "300.1.2.3")]
    [InlineData("par_commissioning", "kein Datum")]
    [InlineData("par_device_name", "Kessel mit langem Namen")]
    [InlineData("par_curve", "0;0;200")]
    public void SaveLeavesTheNodeOnRefusedInput(string id, string input)
    {
        var node = Find(file.ParameterTree, id);
        string before = Stored(node);
        using var control = Create(node, null, false);
        Enter(control, input);
        // as DataTreeViewForm.SaveWorkspace: an editor that throws is passed over
        try { control.Save(); } catch (FormatException) { }
        Assert.Equal(before, Stored(node));
        Assert.False(file.Changed);
    }

    [Fact]
    public void FunctionControlReadsAndWritesTheDevice()
    {
        using var standIn = new StandInProcess("--fwid AD100-P-0100 --version 0.1.0 --tcp 1503 --ip 127.0.0.1");
        using var driver = new DeviceDriverModbusTcp(new EndPointInfo("AD100-P-0100", new IPEndPoint(IPAddress.Loopback, 1503), new IPEndPoint(IPAddress.Loopback, 0)), 1503);
        // Register 3002 is set on the device before the control exists, so the value seen at the
        // first assert can only come from the device.
        driver.Write(3002, DataTypes.u08, 7);
        var node = (IScalarParNode)Find(file.FunctionTree, "fn_test_output");
        using var form = new Form();
        var control = Create(node, driver, true);
        form.Controls.Add(control);
        form.Show();
        // Showing the form has already loaded the device value into the node.
        Assert.Equal(7, node.Value);
        Enter(control, "42");
        // The update button writes the spinner value both to the device and to the node, and the
        // next two asserts check each.
        Child<Button>(control, "buttonUpdate").PerformClick();
        Assert.Equal(42, driver.Read(3002, DataTypes.u08));
        Assert.Equal(42, node.Value);
        // the list row sends the item picked ("Selbsttest") and keeps it shown
        var list = Create(Find(file.FunctionTree, "fn_command"), driver, true);
        form.Controls.Add(list);
        Enter(list, "2");
        Child<Button>(list, "buttonUpdate").PerformClick();
        Assert.Equal(2, driver.Read(3000, DataTypes.u16));
        Assert.Equal(2, Child<ComboBox>(list, "comboBoxListItems").SelectedIndex);
        // the timestamp row shows the time the device holds, not the one in the file
        driver.Write(1060, DataTypes.timestamp, 1735819200);
        var stamp = (ITimestampParNode)Find(file.ParameterTree, "par_commissioning");
        var row = Create(stamp, driver, true);
        form.Controls.Add(row);
        Assert.Equal(1735819200u, stamp.Value);
        Assert.Equal(stamp.Format(), Child<TextBox>(row, "textBox1").Text);
    }

    [Fact]
    public void TableWithoutLimitsOrRowsIsEdited()
    {
        // The table element is edited in this instance's XmlDoc, so the change stays within this
        // test.
        var x = (System.Xml.XmlElement)file.XmlDoc.SelectSingleNode("//table[@id='par_curve']");
        // Without min and max, the table must still accept the same edit and store the same curve.
        x.RemoveAttribute("min");
        x.RemoveAttribute("max");
        var node = new XmlTableParNode(x, file);
        using var control = Create(node, null, false);
        Enter(control, "1;1;45");
        control.Save();
        Assert.Equal("0;0|500;450|1000;1000", Stored(node));
        // An empty value attribute leaves the table without rows, and a control built from it must
        // show none.
        x.SetAttribute("value", "");
        using var empty = (AdTableControl)Create(new XmlTableParNode(x, file), null, false);
        Assert.Equal(0, empty.RowCount);
    }
}
