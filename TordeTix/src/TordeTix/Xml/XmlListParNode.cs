/*
 * Parameter node for a selection list. The XML value attribute holds an integer index into Items,
 * which are built from the listitems block named by the node's listitem attribute. The byte size
 * follows the declared data type. The Selected* properties index Items with the current Value, so
 * the setter notifies listeners of all of them and then runs the OnChange script.
 */
using System;
using System.Xml;
using garnolia.Utils;
using garnolia.Interfaces;
using garnolia.Xml;

namespace TordeTix.Xml
{
    /// <summary>
    /// Diese Klasse ist eine Implementierung des List-Element im XML-Format.
    /// Die Information wird aus dem XML-Element gelesen. Neben der Informationen,
    /// besitzt die Klasse noch eine Referenz auf Listeneinträge, die für den Benutzer wichtig sind.
    /// </summary>
    public class XmlListParNode : XmlBaseNode, IListParNode, IListData
    {
        /// <summary>
        /// Konsutruktor
        /// </summary>
        /// <param name="x">XmlNode Element 'list' </param>
        /// <param name="deviceFile"></param>
        public XmlListParNode(XmlNode x, XmlDeviceFile deviceFile)
            : base(x, deviceFile)
        {
            DataType = XmlUtils.GetDataType(x); // Kein Öffentlicher Get/Set, wird nur einmal aufgenommen.
            // The byte size is looked up once from the data type and does not change afterwards.
            TotalByteSize = DataUtils.DataSize[DataType]; // der Datentyp ist definiert
            Address = XmlUtils.GetAddress(x, XmlAttributeNames.Address, 0);
            var listItemId = xmlNode?.Attributes?["listitem"]?.Value;
            // "//listitems" searches from the document root, so the block can sit anywhere in the
            // device file. The first listitem with a matching id is used. No match gives null and
            // an empty Items array.
            var listItemNode = xmlNode?.SelectSingleNode($"//listitems/listitem[@id='{listItemId}']");
            Items = XmlListEntry.CreateItems(listItemNode);
            // Assigning the value just read is equal to the stored one, so the setter does
            // nothing.
            Value = XmlUtils.GetS32(x, XmlAttributeNames.Value, 0);
        }

        /// <summary>
        /// Gibt den Datentype der Variabel zurück. Soll dieser einmalig gesetzt werden.
        /// Wird im Konsutruktor ausgelesen.
        /// </summary>
        public DataTypes DataType { get; }

        /// <summary>
        /// Get/Set des Listenindex. Im Setter wird der Wert im XML-Node aktualisiert.
        /// </summary>
        public int Value
        {
            get => XmlUtils.GetS32(xmlNode, XmlAttributeNames.Value, 0);
            set
            {
                // Only a real change writes the XML, notifies listeners and runs the script.
                if (Value != value)
                {
                    // The index is not range-checked. A value outside 0 to Items.Length-1, such as
                    // 3 with three items, makes every Selected* property throw
                    // IndexOutOfRangeException.
                    XmlUtils.SetS32(xmlNode, XmlAttributeNames.Value, value);
                    OnPropertyChanged(nameof(Value));
                    // The Selected* properties are derived from Value, so each is announced as
                    // changed too.
                    OnPropertyChanged(nameof(SelectedListlabel));
                    OnPropertyChanged(nameof(SelectedListunit));
                    OnPropertyChanged(nameof(SelectedListtext));
                    OnPropertyChanged(nameof(SelectedListvalue));
                    OnPropertyChanged(nameof(SelectedListid));
                    try
                    {
                        // Script exceptions are swallowed after the XML and the events have
                        // already been updated.
                        V8?.Execute(OnChange);
                    }
                    catch (Exception e)
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Liefert die Adresse zur Kommunikation zurück.
        /// </summary>
        public ushort Address { get; }

        /// <summary>
        /// Liefert ein Array von Listeneinträge zurück. Ein Listeneintrag besteht aus dem Label, dem Text , die ID
        /// und optional die Einheit.
        /// </summary>
        public IListItem[] Items { get; }

        /// <summary>
        /// Liefert den Text für die Anzeige im Groß-Monitor zurück.
        /// </summary>
        public string SelectedListlabel => Items[Value].Label;
        /// <summary>
        /// Liefert den Vollständigen zur Auswahl Text des aktuellen Wertes zurück.
        /// </summary>
        public string SelectedListtext => Items[Value].Text;
        /// <summary>
        /// Liefert den Zahlenwert des Eintrages des aktuellen Wertes.
        /// </summary>
        public double SelectedListvalue => Items[Value].Data;
        /// <summary>
        /// Liefert den IDs des Eintrages des aktuellen Wertes.
        /// </summary>
        public string SelectedListid => Items[Value].Id;
        /// <summary>
        /// Liefert den Einheit (falls vorhanden) des Eintrages des aktuellen Wertes.
        /// </summary>
        public string SelectedListunit => Items[Value].Unit;

        public override string ToString()
        {
            return $"{base.ToString()}, Type='{DataType}', Value='{Value}', Address='{Address}', ListItems='{Items.Length}'";
        }

        /// <summary>
        /// For example, index 0 with the label "Off" gives "\"Off\" [0]".
        /// </summary>
        public override string GetDoc() { return $"\"{SelectedListlabel}\" [{Value}]"; }

        public override string GetHelp() 
        {
            var help = base.GetHelp() + "\n";
            foreach (var item in Items)
            {
                // Each item adds a line "Label - Text", or "Label - ..." when its text is null or
                // empty.
                help += (string.IsNullOrEmpty(item.Text) ? item.Label + " - ..." : item.Label + " - " + item.Text) + "\n";
            }
            return help;
        }
    }
}
