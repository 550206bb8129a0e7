/*
 * Parameter node whose integer value is a set of bit flags, each bit naming one item of a list
 * defined elsewhere in the same XML document. The value lives in the element's value attribute, so
 * reads and writes go straight to the XML. A real change raises a notification and then runs the
 * node's on-change script. The constructor finds the item list through the element's listitem
 * attribute and derives the byte size from the data type.
 */
using garnolia.Interfaces;
using garnolia.Utils;
using garnolia.Xml;
using Microsoft.ClearScript.V8;
using System.Xml;

namespace TordeTix.Xml
{
    /// <summary>
    /// Represents a check parameter node that is electronically stored within a MODBUS register.
    /// </summary>
    public class XmlCheckParNode : XmlBaseNode, ICheckParNode
    {
        //
        // PROPERTIES
        //
        public DataTypes DataType { get; }
        public int Value
        {
            get => XmlUtils.GetS32(xmlNode, XmlAttributeNames.Value, 0);
            set
            {
                // Compared with the stored attribute, so setting the same value neither notifies
                // nor runs the script. Script errors are swallowed, and so is the failure when V8
                // is null because the node has no device file.
                if (Value != value)
                {
                    XmlUtils.SetS32(xmlNode, XmlAttributeNames.Value, value);
                    OnPropertyChanged();
                    try
                    {
                        V8.Execute(OnChange);
                    }
                    catch (Exception) { }
                }
            }
        }
        public ushort Address { get; }


        //
        // Implement GUI interface
        //
        public string SelectedListlabel { get; } = "";
        public string SelectedListtext { get; } = "";
        public string SelectedListid { get; } = "";
        public IListItem[] Items { get; }
        public string SelectedListunit { get; } = "";
        public double SelectedListvalue { get; }


        //
        // CONSTRUCTOR
        //
        public XmlCheckParNode(XmlNode x, XmlDeviceFile deviceFile) : base(x, deviceFile)
        {
            DataType = XmlUtils.GetDataType(x);
            TotalByteSize = DataUtils.DataSize[DataType];
            // Writes the attribute value, or 0 when absent, back through the setter. When it
            // equals the stored value, no notification or script run follows.
            Value = XmlUtils.GetS32(x, XmlAttributeNames.Value, 0);
            Address = XmlUtils.GetAddress(x, XmlAttributeNames.Address, 0);
            string listItemId = x?.Attributes?["listitem"]?.Value;
            // The XPath starts with //, so the search covers the whole document rather than this
            // element, and the first matching listitem group is used.
            XmlNode listItemNode = x.SelectSingleNode("//listitems/listitem[@id='" + listItemId + "']");
            Items = XmlListEntry.CreateItems(listItemNode);
        }

        public override string ToString()
        {
            return $"{base.ToString()}, Type='{DataType}', Value='{Value}', Address='{Address}', ListItems='{Items.Length}'";
        }

        public override string GetDoc()
        {
            List<string> strings = new();
            for (int i = 0; i < Items.Length; i++)
            {
                // Bit i of Value selects Items[i]. For example, Value 5 (binary 101) with three
                // items lists Items[0] and Items[2].
                int b = 1 << i;
                if ((Value & b) > 0)
                    strings.Add(Items[i].Label ?? "");
            }
            return Label + "=" + string.Join(", ", strings);
        }

        public override string GetHelp()
        {
            string s = base.GetHelp() + "\n";
            foreach (IListItem item in Items)
                s += item.Label + " - " + item.Text;
            return s;
        }
    }
}
