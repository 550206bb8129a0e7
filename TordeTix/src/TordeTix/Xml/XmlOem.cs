/*
 * Reads the branding from the header/oem element: display text, a logo and icon loaded from files
 * under ProgramDataPath, update URIs, an address and a homepage. Each optional part that fails to
 * load is left at its default (null for Logo, Icon and HomepageUri; "" for the strings) instead of
 * stopping the header load. A null node leaves every property at its default.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using garnolia.Interfaces;
using TordeTix.IO;
using garnolia.Utils;

namespace TordeTix.Xml
{
    /// <summary>
    /// Diese Klasse repräsentiert den OEM-Bereich der JalteZa-Header.xml Datei.
    /// </summary>
    public class XmlOem : IOem
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="node">Knoten header/oem</param>
        public XmlOem(XmlNode? node)
        {
            if (node != null)
            {
                Text = XmlUtils.GetTextFromSubnode(node);

                try
                {
                    var logostr = XmlUtils.GetAttribute(node, "logo","");
                    logostr = Path.Combine(PathSettings.ProgramDataPath, logostr);
                    // Image.FromFile throws for a missing or unreadable file. The catch then
                    // leaves Logo null.
                    Logo = Image.FromFile(logostr);
                }
                catch
                {
                }
                try
                {
                    string iconstr = XmlUtils.GetAttribute(node, "icon","");
                    iconstr = Path.Combine(PathSettings.ProgramDataPath, iconstr);
                    // Icon.ExtractAssociatedIcon throws for a missing file. The catch then leaves
                    // Icon null.
                    Icon = Icon.ExtractAssociatedIcon(iconstr);
                }
                catch
                {
                }

                // The base URI comes from an attribute, while the update script name and homepage
                // come from subnode text.
                BaseUpdateUri = XmlUtils.GetAttribute(node, "base-uri","");
                UpdateUriScript = XmlUtils.GetInnerTextFromSubnode(node, "update-uri","");
                Address = XmlUtils.GetAddressFromSubnode(node);
                try
                {
                    var homepage_uri = XmlUtils.GetInnerTextFromSubnode(node, "homepage-uri","");
                    // Text that is not an absolute URI makes the Uri constructor throw, and
                    // HomepageUri then stays null.
                    HomepageUri = new Uri(homepage_uri);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Liefert den Text zurück.
        /// </summary>
        public string Text { get; } = "";

        /// <summary>
        /// Liefert das geladene Logo zurück.
        /// </summary>
        public Image Logo { get; private set; }

        /// <summary>
        /// Liefert das geladene Icon zurück.
        /// </summary>
        public Icon Icon { get; private set; }

        /// <summary>
        /// Liefert die Adresse zurück.
        /// </summary>
        public string Address { get; } = "";

        /// <summary>
        /// Liefert den Uri zu den Revisionsdateien zurück.
        /// </summary>
        public string BaseUpdateUri { get; } = "";

        /// <summary>
        /// Liefert den Uri zur Homepage zurück.
        /// </summary>
        public Uri HomepageUri { get; private set; }

        /// <summary>
        /// Liefert den Name der Revisionsdatei zurück.
        /// </summary>
        public string UpdateUriScript { get; private set; } = "";
    }
}
