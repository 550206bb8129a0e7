/*
 * A WinForms text box bound to one node of an AdDeviceXmlFile_2 and, for datarange nodes, to an
 * index within that node. Editing is enabled only when GetWrite allows it. Format fills Text from
 * the file, and Parse passes the edited Text back together with the index.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace Evrerix.Classes
{
  public class AdTextBox : System.Windows.Forms.TextBox
  {
    private int index;
    private XmlNode xNode;
    private AdDeviceXmlFile_2 xFile;

    public AdTextBox(int idx, XmlNode xn, AdDeviceXmlFile_2 xf)
    {
      index = idx;
      xNode = xn;
      xFile = xf;
      // String values are left-aligned and every other type is right-aligned; a node without a
      // type child throws here.
      this.TextAlign = xn.SelectSingleNode(AdElements.Type).InnerText.Equals(AdElements.String) ? HorizontalAlignment.Left : HorizontalAlignment.Right;
      this.Enabled = xFile.GetWrite(xn);
    }

    public int Index
    {
      get { return index; }
      set { index = value; }
    }

    public XmlNode Node
    {
      get { return xNode; }
      set { xNode = value; }
    }

    public void Parse()
    {
      xFile.Parse(xNode, this.Text, Index);
    }

    public void Format()
    {
      switch (xNode.Name)
      {
        case AdElements.Data:
        case AdElements.Doc: this.Text = xFile.Format(xNode); break;
        case AdElements.DataRange: this.Text = xFile.GetValueFromDataRangeNode(xNode, index); break;
        default: break;
      }
    }
  }
}
