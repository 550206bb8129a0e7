/*
 * Reads OEM branding from an XML node: addresses and texts keyed by their lang attribute, plus the
 * logo and icon element texts, which default to empty.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Evrerix.Classes
{
	public class oem
	{
		public Dictionary<string, string> adress { get; private set; }
		public Dictionary<string, string> text { get; private set; }
		public string logo { get; private set; }
		public string icon { get; private set; }

		public oem(XmlNode node)
		{
			adress = new Dictionary<string, string>();
			foreach (XmlNode a in node.SelectNodes(AdElements.OemAdress))
			{
				// A repeated language keeps the last entry; an element without lang throws.
				adress[a.Attributes[AdAttributes.Lang].Value] = a.InnerText;
			}
			text = new Dictionary<string, string>();
			foreach (XmlNode t in node.SelectNodes(AdElements.Text))
			{
				text[t.Attributes[AdAttributes.Lang].Value] = t.InnerText;
			}
			logo = node["logo"]?.InnerText ?? "";
			icon = node["icon"]?.InnerText ?? "";
		}
	}
}
