/*
 * Wraps a doc element whose text lives in its value attribute. Setting a different value writes
 * the attribute and marks the owning device file as Changed, and GetDoc renders the value in
 * double quotes, e.g. abc becomes "abc".
 */
using garnolia.Interfaces;
using garnolia.Utils;
using garnolia.Xml;
using System;
using System.Xml;

namespace TordeTix.Xml
{
	public class XmlDocParNode : XmlBaseNode, IDocParNode
	{
		public XmlDocParNode(XmlNode? x, XmlDeviceFile deviceFile) : base(x, deviceFile)
		{
			if (x == null) throw new ArgumentNullException(nameof(x));
			TotalByteSize = 0;
		}

		public string Value
		{
			get
			{
				return XmlUtils.GetAttribute(xmlNode, XmlAttributeNames.Value, "");
			}
			set
			{
				if (Value != value)
				{
					XmlUtils.SetAttribute(xmlNode, XmlAttributeNames.Value, value);
					if (DeviceFile != null)
						DeviceFile.Changed = true;
				}
			}
		}

        public override string GetDoc()
        {
			return $"\"{Value}\"";
        }

        public override string ToString()
		{
			return base.ToString() + ", Value=\"" + Value + "\"";
		}
	}
}
