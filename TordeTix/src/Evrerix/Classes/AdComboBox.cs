/*
 * Drop-down list bound to one XML node: its items are the labels xFile gives for the node, and its
 * selection is the index read from the node's "value" element.
 */
namespace Evrerix.Classes
{
    using System.Xml;
    using System.Windows.Forms;
    using System.Collections.Generic;

    public class AdComboBox : ComboBox
    {
        private XmlNode xNode;
        private AdDeviceXmlFile_2 xFile;

        public AdComboBox(XmlNode xn, AdDeviceXmlFile_2 xf)
        {
            this.xNode = xn;
            this.xFile = xf;

            this.DropDownStyle = ComboBoxStyle.DropDownList;
            string[] label = this.xFile.GetListLabel(this.xNode);
            this.Items.AddRange(label);
            this.XmlToText();
        }
        public XmlNode Node
        {
            get { return this.xNode; }
            // Setting the node does not refresh the selection; call XmlToText afterwards.
            set { this.xNode = value; }
        }
        public void XmlToText() { this.SelectedIndex = this.xFile.GetExternElement( this.xNode, "value", 0 ); }
    }
}
