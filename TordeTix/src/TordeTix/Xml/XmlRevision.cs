/*
 * Describes one revision for the release notes: version, date, editor, and the texts of its
 * changed, new and bugfix child elements. Each attribute that is missing or cannot be parsed falls
 * back to a default instead of throwing. GetVerbose, which ToString also returns, formats
 * everything as one text block.
 */
using System;
using System.Collections.Generic;
using garnolia.Interfaces;
using System.Xml;
using garnolia.Utils;

namespace TordeTix.Xml
{
    /// <summary>
    /// Diese Klasse beschreibt den aktuellen Revisionsstand.
    /// Neben der Versionsnummmer gibt es optional Angaben zu Typen, wie 'changed', 'new' und 'bugfix',
    /// als auch den Name der Editors.
    /// </summary>
    public class XmlRevision : IRevision
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="node"></param>
        public XmlRevision(XmlNode node)
        {
            try
            {
                // A missing attribute makes the indexer return null, and the catch handles both
                // that and bad version text, giving 0.0.0.0.
                Name = Version.Parse(node.Attributes["name"].Value);
            }
            catch
            {
                Name = new Version(0, 0, 0, 0);
            }

            try
            {
                // DateTime.Parse uses the current culture. A missing or unparsable date becomes
                // DateTime.MinValue.
                Date = DateTime.Parse(node.Attributes["date"].Value);
            }
            catch
            {
                Date = DateTime.MinValue;
            }

            try
            {
                // A missing editor attribute gives "".
                Editor = node.Attributes["editor"].Value;
            }
            catch
            {
                Editor = "";
            }

            // Each list holds the inner texts of all matching direct child elements, in document
            // order.
            Changed = CreateRevisionList(node.SelectNodes("changed"));
            New = CreateRevisionList(node.SelectNodes("new"));
            Bugfix = CreateRevisionList(node.SelectNodes("bugfix"));
        }

        /// <summary>
        /// Erzeugt eine Liste von Text von einem XmlNodeList.
        /// </summary>
        /// <param name="nodes">XmlNodeList zu einem XPath, wie 'changed'</param>
        /// <returns>Liste von Texen</returns>
        private string[] CreateRevisionList(XmlNodeList? nodes)
        {
            var items = new List<string>();
            foreach (XmlNode node in nodes)
            {
                // Each element's inner text becomes one list entry, blanks included. GetEntries
                // later skips the ones equal to "".
                items.Add(XmlUtils.GetInnerText(node));
            }
            return items.ToArray();
        }

        /// <summary>
        /// Erzeugt eine formatierten Versionsnnummer.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the whole formatted block, not only the version number.
            return GetVerbose();
        }

        /// <summary>
        /// Gibt die Revisionseintrage zu den Kategorien, wie 'changed', 'new' und 'bugfix'. 
        /// </summary>
        /// <param name="header"></param>
        /// <param name="entries"></param>
        /// <returns></returns>
        public string GetEntries(string header, string[] entries)
        {
            string text = "";
            foreach (string change in entries)
            {
                // Entries equal to "" are skipped. For example, header "NEW" with ["a",""] gives
                // "[NEW] a\r\n".
                if (change != "")
                {
                    text += $"[{header}] {change}\r\n";
                }

            }
            return text;
        }

        /// <summary>
        /// Gibt die Revisonsdatei als lesbaren Text zurück.
        /// </summary>
        /// <returns></returns>
        public string GetVerbose()
        {
            // The order is always NEW, CHANGED, BUGFIX, whatever the XML order. The first line
            // ends in "\n", the entries in "\r\n", and the block ends with an extra "\n".
            return $"{Name}, {Date.ToShortDateString()}\n" +
                   GetEntries("NEW", New) +
                   GetEntries("CHANGED", Changed) +
                   GetEntries("BUGFIX", Bugfix) + "\n";
        }

        /// <summary>
        /// Versionsnummer.
        /// </summary>
        public Version Name { get; }

        /// <summary>
        /// Datum der Version.
        /// </summary>
        public DateTime Date { get; }

        /// <summary>
        /// Editor/Programmierer.
        /// </summary>
        public string Editor { get; }

        /// <summary>
        /// Geändert.
        /// </summary>
        public string[] Changed { get; }

        /// <summary>
        /// Neu.
        /// </summary>
        public string[] New { get; }

        /// <summary>
        /// Fehlerbehandlung.
        /// </summary>
        public string[] Bugfix { get; }
    }
}
