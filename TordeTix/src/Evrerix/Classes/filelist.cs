/*
 * Reads a file list from XML: the file URI, or empty if absent, and one name/version entry per
 * file child.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Evrerix.Classes
{
	public class filelist : List<file>
	{
		public string uri { get; private set; }

		public filelist(XmlNode node)
		{
			uri = node[AdElements.FileUri]?.InnerText ?? "";
			foreach (XmlNode f in node.SelectNodes("file"))
			{
				this.Add(new file(f));
			}
		}
	}

	public class file
	{
		public string name { get; private set; }
		public string version { get; private set; }
		public string status { get; set; }

		public file(XmlNode node)
		{
			// Name and version are required; if either element is missing, this throws.
			name = node["name"].InnerText;
			version = node["version"].InnerText;
			status = "";
		}
	}
}
