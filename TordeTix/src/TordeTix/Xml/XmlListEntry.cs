/*
 * Holds one entry of a selectable list and builds all entries of a listitem block. CreateItems
 * reads parallel semicolon-separated elements (labels, texts, ids, units, values), each in the
 * current culture's language, falling back first to 'de' and then to an element without a lang
 * attribute. The number of labels sets the number of entries; the other details are padded or cut
 * to that count. Values are parsed culture-invariantly, and a comma is accepted as the decimal
 * separator.
 */
using garnolia.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace TordeTix.Xml
{
    /// <summary>
    /// Diese Klasse repräsentiert einen Listeneintrag im XML-Format.
    /// Da die Listeninformation in einem gesonderten Block steht, wird über
    /// die Id diese Information verlinkt. Diese Klasse ist die Datenaufnahme der Eintragsinformationen.
    /// </summary>
    public class XmlListEntry : IListItem
    {
        /// <summary>
        /// Gibt den Sprachkode der UI-Kultur als ISO-Zweibuchstabencode zurück.
        /// Dieser wird beim Parsen der Liste benötigt.
        /// </summary>
        public static string Lang => CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

        /// <summary>
        /// Kurztext des Eintrages. Wird auf dem Graphfenster, großer Anzeigenteil mit schwarzem Shintergrund, angezeigt.
        /// </summary>
        public string Label { get; protected set; }
        /// <summary>
        /// Langtext des Eintrages. Wird als Hilfetext und bei der Auswahl angezeigt.
        /// </summary>
        public string Text { get; protected set; }

        /// <summary>
        /// Schlüssel des Eintrages. Dieser wird mit dem list-id Attribut verknüpft.
        /// </summary>
        public string Id { get; protected set; }

        /// <summary>
        /// Comes from listunit. It is null when that element is missing entirely, because
        /// GetListDetails leaves padded slots unset in that case.
        /// </summary>
        public string Unit { get; protected set; }

        /// <summary>
        /// Comes from listvalue. It is 0 when the value is missing or cannot be parsed.
        /// </summary>
        public double Data { get; protected set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="label">Kurztext des Eintrages</param>
        /// <param name="text">Langtext des Eintrages</param>
        /// <param name="id">Schlüssel</param>
        public XmlListEntry(string label, string text, string id, string unit, double data)
        {
            Label = label;
            Text = text;
            Id = id;
            Unit = unit;
            Data = data;
        }

        /// <summary>
        /// Diese statische Funktion erzeugt aus einem XmlNode einer Liste eine XmlDataItems.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static XmlListEntry[] CreateItems(XmlNode? x)
        {
            // A null node, or any exception while building, gives an empty array.
            XmlListEntry[] items = Array.Empty<XmlListEntry>();
            if (x != null)
            {
                try
                {
                    // Labels are read without minlen, so they are split but not trimmed. With no
                    // listlabel element the result is null, labels.Length throws, and the catch
                    // returns an empty array. For example, "A;B;C" gives three entries.
                    var labels = GetListDetails(x, "listlabel");
                    var texts = GetListDetails(x, "listtext", labels.Length);
                    var ids = GetListDetails(x, "listid", labels.Length);
                    var units = GetListDetails(x, "listunit", labels.Length);
                    var values = new double[labels.Length];
                    
                    var valueTexts = GetListDetails(x, "listvalue", labels.Length);
                    List<double> parsedValues = new List<double>();
                    foreach (var h in valueTexts)
                    {
                        // A failed TryParse leaves val at 0. A comma is first changed to a point,
                        // so "1,5" becomes 1.5.
                        double.TryParse(h?.Replace(',','.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var val);
                        parsedValues.Add(val);
                    }
                    values = parsedValues.ToArray();

                    items = new XmlListEntry[labels.Length];
                    for (int i = 0; i < labels.Length; i++)
                    {
                        // Every detail array has labels.Length entries, so index i is valid for
                        // all of them.
                        items[i] = new XmlListEntry(labels[i], texts[i], ids[i], units[i],values[i]);
                    }
                }
                catch
                {
                }
            }
            return items;
        }

        /// <summary>
        /// Diese Funktion liest eine einzelnen Listendetails in einer Übersetzung, entweder <see cref="Lang"/> oder 'de'
        /// oder mit dem XPath ohne 'lang'.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="detail"></param>
        /// <param name="minlen"></param>
        /// <returns></returns>
        private static string[] GetListDetails(XmlNode x, string detail, int minlen = 0)
        {
            // The XPath is relative to x, so only direct child elements of the listitem node are
            // read.
            var node = x.SelectSingleNode($"{detail}[@lang='{Lang}']");
            // keine Sprache gefunden, dann einmal versuchen, es in 'de' zurück 
            if (node == null)
            {
                node = x.SelectSingleNode($"{detail}[@lang='de']");
                // das auch nicht, dann ohne 'lang' 
                if (node == null)
                {
                    node = x.SelectSingleNode($"{detail}");
                }
            }

            // Split keeps empty pieces, so a trailing ';' as in "A;B;" gives a third, empty piece.
            // For labels this creates an extra entry.
            string[]? data = node?.InnerText.Split(';');
            // Normale Bedienung: das XML-Accessmodul benötigt 'mindestlen' Einträge, damit einen Index zugeordnet werden kann.
            if (minlen > 0)
            {
                // If the element is missing, this array is returned with null entries rather than
                // empty strings.
                var result = new string[minlen];
                // wenn eine Liste nicht vorhanden ist, dann werden alle Einträge mit "" gefüllt.
                if (node != null)
                {
                    // Ist hier geschachtelt, weil ich mir nicht sicher bin, ob die 'short circuit' Operatoren deterministisch sind.
                    for (int i = 0; i < minlen; i++)
                    {
                        // Shorter lists are padded: with minlen 3, "x; y" gives ["x","y",""].
                        // Pieces beyond minlen are dropped.
                        if (i < data?.Length)
                        {
                            result[i] = data[i].Trim();
                        }
                        else
                        {
                            result[i] = "";
                        }
                    }
                }
                return result;
            }
            // In Spezialfällen, wenn die 'mindestlen' nicht vorhanden ist. 
            return data;
        }

        /// <summary>
        /// Lists and combo boxes show the short label.
        /// </summary>
        public override string ToString()
        {
            return Label;
        }
    }
}
