/*
 * Builds one portsettings per XML node, each holding an id attribute and a parsed serial child,
 * and lets callers fetch an entry by id.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Evrerix.Classes
{
	public class portsettingslist : List<portsettings>
	{
		public portsettingslist(XmlNodeList nodes)
		{
			foreach (XmlNode node in nodes)
			{
				this.Add(new portsettings(node));
			}
		}

		public portsettings this[string id]
		{
			get 
			{
                // Returns the first entry with that id, or null when none matches.
                return this.Find(ps => ps.id == id);
			}
		}

	}
	
	public class portsettings
    {
		public string id { get; private set;}

		public serial serial { get; private set;}

		public portsettings (XmlNode node)
		{
			try
			{
				// A node without an id attribute or a serial child fails here and is rethrown with
				// a German prefix.
				id = node.Attributes["id"].Value;
				this.serial = new serial(node.SelectSingleNode("serial"));
			}
            catch (Exception ex)
			{
				throw(new Exception("Fehler in 'portsettings()'\r\n" + ex.Message));
			}
		}
		public override string ToString()
		{
			return string.Format("[portsettings Id={0}, Serial={1}]", id, serial);
		}
	}
}
