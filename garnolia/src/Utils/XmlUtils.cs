/*
 * Reads and writes typed values in XML description nodes. Getters go through GetAttribute and
 * GetContent, which turn a missing node, a missing attribute or blank text into a default, so most
 * getters do not throw on absent data. Setters only change attributes that already exist and
 * otherwise do nothing. Numbers use German formatting, lists separate items with ';' and tables
 * separate rows with '|'. Localised subnodes are picked by a lang attribute equal to the current
 * culture's two-letter language code, falling back to the first subnode of that name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using garnolia.Xml;

namespace garnolia.Utils;

public static class XmlUtils
{
    /// <summary>
    /// German number format uses a decimal comma: 1.5 is written "1,5", and "1,5" is read back as
    /// 1.5.
    /// </summary>
    private static CultureInfo DefaultCulture = new CultureInfo("de");

    #region XmlNode holen

    /// <summary>
    /// A null node, a missing attribute or any text other than 0, 1, true or false (in any letter
    /// case) gives true.
    /// </summary>
    public static bool GetBoolFromAttribute(XmlNode x, string attr)
    {
        if (x == null) return true;
        string s = x.Attributes?[attr]?.Value.ToLower();
        switch (s)
        {
            case "0":
                return false;
            case "1":
                return true;
            case "true":
                return true;
            case "false":
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// bool.ToString writes "True" or "False", which GetBoolFromAttribute accepts after
    /// lower-casing. Nothing is written if the attribute does not exist.
    /// </summary>
    public static void SetBoolToAttribute(XmlNode x, string attr, bool value)
    {
        SetAttribute(x, attr, value.ToString());
    }

    /// <summary>
    /// Parses a decimal number from 0 to 65535. A missing, blank or out-of-range value such as
    /// "70000" gives def.
    /// </summary>
    public static ushort GetAddress(XmlNode x, string attr, ushort def = 0)
    {
        if (ushort.TryParse(GetAttribute(x, attr), out ushort n))
            return n;
        return def;
    }

    public static ushort GetU16(XmlNode x, string attr, ushort def = 0)
    {
        if (ushort.TryParse(GetAttribute(x, attr), out ushort n))
            return n;

        return def;
    }

    /// <summary>
    /// Every failure is swallowed, including a missing attribute, so only an existing attribute is
    /// ever updated.
    /// </summary>
    public static void SetU16(XmlNode x, string attr, ushort value)
    {
        try
        {
            x.Attributes[attr].Value = value.ToString();
        }
        catch
        {
        }
    }

    public static short GetS16(XmlNode x, string attr, short def = 0)
    {
        if (short.TryParse(GetAttribute(x, attr), out short n))
            return n;
        else
            return def;
    }

    public static void SetS16(XmlNode x, string attr, short value)
    {
        try
        {
            x.Attributes[attr].Value = value.ToString();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Accepts decimal text, or hexadecimal with a 0x prefix in either case, after trimming, so
    /// "0x1F" and "31" both give 31. def applies when the node is null or the text is no number.
    /// </summary>
    public static uint GetU32(XmlNode x, string attr, uint def = 0)
    {
        uint n = def;
        if (x != null)
        {
            string value = GetAttribute(x, attr).ToUpper().Trim();
            if (value.StartsWith("0X"))
            {
                value = value.Remove(0, 2);
                if (!uint.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out n)) n = def;
            }
            else
            {
                if (!uint.TryParse(value, out n)) n = def;
            }
        }

        return n;
    }

    public static void SetU32(XmlNode x, string attr, uint value)
    {
        try
        {
            x.Attributes[attr].Value = value.ToString();
        }
        catch
        {
        }
    }

    /// <summary>
    /// def has no default value, so a call with only node and attribute resolves to the array
    /// overload below.
    /// </summary>
    public static int GetS32(XmlNode x, string attr, int def)
    {
        if (Int32.TryParse(GetAttribute(x, attr), out int n))
            return n;
        else
            return def;
    }

    public static void SetS32(XmlNode x, string attr, int value)
    {
        try
        {
            x.Attributes[attr].Value = value.ToString();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Reads a ';' separated list such as "1;-2;3" into 1, -2, 3. A missing attribute or any
    /// non-integer entry gives an empty array, never a partial one.
    /// </summary>
    public static int[] GetS32(XmlNode x, string attr)
    {
        try
        {
            string[] s = x.Attributes[attr].Value.Split(';');
            int[] n = new int[s.Length];
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = int.Parse(s[i]);
            }

            return n;
        }
        catch
        {
        }

        return new int[] { };
    }

    /// <summary>
    /// Joins the items with ';', the format the array GetS32 reads.
    /// </summary>
    public static void SetS32(XmlNode x, string attr, int[] value)
    {
        try
        {
            string[] s = new string[value.Length];
            for (int i = 0; i < value.Length; i++) s[i] = value[i].ToString();
            x.Attributes[attr].Value = string.Join(";", s);
        }
        catch
        {
        }
    }

    /// <summary>
    /// NumberStyles.Any with German format also accepts group separators, so "1.234,5" reads as
    /// 1234.5.
    /// </summary>
    public static double GetDouble(XmlNode x, string attr, double def = 0.0)
    {
        if (double.TryParse(GetAttribute(x, attr), NumberStyles.Any, DefaultCulture.NumberFormat, out double n))
            return n;
        else
            return def;
    }

    public static void SetDouble(XmlNode x, string attr, double value)
    {
        try
        {
            x.Attributes[attr].Value = value.ToString(DefaultCulture);
        }
        catch
        {
        }
    }

    public static decimal GetDecimal(XmlNode x, string attr, decimal def = 0.0m)
    {
        if (decimal.TryParse(GetAttribute(x, attr), NumberStyles.Any, DefaultCulture.NumberFormat, out decimal n))
            return n;
        else
            return def;
    }

    public static void SetDecimal(XmlNode x, string attr, decimal value)
    {
        try
        {
            x.Attributes[attr].Value = value.ToString(DefaultCulture);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Splits on ';' and trims each entry. An entry that does not parse becomes 0 while the others
    /// keep their values, so "1,5; x; 2" gives 1.5, 0, 2. def is returned only for a missing or
    /// empty attribute.
    /// </summary>
    public static double[] GetDoubles(XmlNode x, string attr, double[] def)
    {
        string s = GetAttribute(x, attr);
        if (string.IsNullOrEmpty(s) == false)
        {
            string[] sa = s.Split(';');
            if ((sa != null) && (sa.Length > 0))
            {
                double[] ret = new double[sa.Length];
                for (int n = 0; n < sa.Length; n++)
                {
                    double.TryParse(sa[n].Trim(), NumberStyles.Any, DefaultCulture.NumberFormat, out ret[n]);
                }

                return ret;
            }
        }

        return def;
    }

    /// <summary>
    /// Same rules as GetDoubles, with decimal values.
    /// </summary>
    public static decimal[] GetDecimals(XmlNode x, string attr, decimal[] def)
    {
        string s = GetAttribute(x, attr);
        if (string.IsNullOrEmpty(s) == false)
        {
            string[] sa = s.Split(';');
            if ((sa != null) && (sa.Length > 0))
            {
                decimal[] ret = new decimal[sa.Length];
                for (int n = 0; n < sa.Length; n++)
                {
                    decimal.TryParse(sa[n].Trim(), NumberStyles.Any, DefaultCulture.NumberFormat, out ret[n]);
                }

                return ret;
            }
        }

        return def;
    }

    /// <summary>
    /// A null array writes nothing. Otherwise 1.5 and 2 are written as "1,5;2".
    /// </summary>
    public static void SetDoubles(XmlNode x, string attr, double[] values)
    {
        if (values != null)
        {
            string[] s = new string[values.Length];
            for (int i = 0; i < values.Length; i++) s[i] = values[i].ToString(DefaultCulture);
            try
            {
                x.Attributes[attr].Value = string.Join(";", s);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Rows are split on '|' and columns on ';', and the column count comes from the first row, so
    /// "1;2|3;4" gives a 2×2 table. A missing or empty attribute gives a 0×0 table, not def. def
    /// only supplies single cells that fail to parse, taken from the same row and column.
    /// </summary>
    public static double[,] GetValueTable(XmlNode x, string attr, double[,] def = null)
    {
        XmlNode xa = x.Attributes.GetNamedItem(attr);
        double[,] res = new double[0, 0];
        if ((xa != null) && (string.IsNullOrEmpty(xa.Value) == false))
        {
            string[] rows = xa.Value.Split('|');
            int columnCount = rows[0].Split(';').Length;
            res = new double[rows.Length, columnCount];
            for (int r = 0; r < rows.Length; r++)
            {
                string[] cells = rows[r].Split(';');
                for (int c = 0; c < cells.Length; c++)
                {
                    if (double.TryParse(cells[c], NumberStyles.Any, DefaultCulture.NumberFormat, out res[r, c]) == false && def != null)
                        res[r, c] = def[r, c];
                }
            }
        }

        return res;
    }

    /// <summary>
    /// Writes the layout GetValueTable reads. The G7 format rounds each value to seven significant
    /// digits, so 3.14159265 is stored as "3,141593".
    /// </summary>
    public static void SetValueTable(XmlNode x, string attr, double[,] values)
    {
        int r = values.GetLength(0);
        int c = values.GetLength(1);
        string[] rows = new string[r];
        for (int i = 0; i < r; i++)
        {
            string[] cells = new string[c];
            for (int j = 0; j < c; j++)
            {
                cells[j] = values[i, j].ToString("G7", DefaultCulture);
            }

            rows[i] = string.Join(";", cells);
        }

        try
        {
            x.Attributes[attr].Value = string.Join("|", rows);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Decimal counterpart of the method above, with the same layout and precision.
    /// </summary>
    public static void SetValueTable(XmlNode x, string attr, decimal[,] values)
    {
        int r = values.GetLength(0);
        int c = values.GetLength(1);
        string[] rows = new string[r];
        for (int i = 0; i < r; i++)
        {
            string[] cells = new string[c];
            for (int j = 0; j < c; j++)
            {
                cells[j] = values[i, j].ToString("G7", DefaultCulture);
            }

            rows[i] = string.Join(";", cells);
        }

        try
        {
            x.Attributes[attr].Value = string.Join("|", rows);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Reads a '|' and ';' table of register numbers from the address attribute. A missing or empty
    /// attribute gives null, and an entry outside 0 to 65535 or not a number throws.
    /// </summary>
    public static ushort[,] GetAddressTable(XmlNode x)
    {
        XmlNode xa = x.Attributes.GetNamedItem(XmlAttributeNames.Address);
        ushort[,] res = null;
        if ((xa != null) && (string.IsNullOrEmpty(xa.Value) == false))
        {
            string[] rows = xa.Value.Split('|');
            int columnCount = rows[0].Split(';').Length;
            res = new ushort[rows.Length, columnCount];
            for (int r = 0; r < rows.Length; r++)
            {
                string[] cells = rows[r].Split(';');
                for (int c = 0; c < cells.Length; c++)
                {
                    res[r, c] = ushort.Parse(cells[c]);
                }
            }
        }

        return res;
    }

    /// <summary>
    /// Looks up each ';' separated name of the type attribute in DataUtils.DataType. A missing
    /// attribute gives null.
    /// </summary>
    public static DataTypes[] GetDataTypes(XmlNode x)
    {
        DataTypes[] dataTypes = null;
        try
        {
            string[] sa = x.Attributes["type"].Value.Split(';');
            dataTypes = new DataTypes[sa.Length];
            for (int n = 0; n < sa.Length; n++)
            {
                dataTypes[n] = DataUtils.DataType[sa[n]];
            }

            return dataTypes;
        }
        catch
        {
        }

        return dataTypes;
    }

    /// <summary>
    /// Falls back to s16 when the node, its type attribute or the name lookup fails.
    /// </summary>
    public static DataTypes GetDataType(XmlNode x)
    {
        try
        {
            return DataUtils.DataType[x.Attributes["type"].Value];
        }
        catch (Exception)
        {
            return DataTypes.s16;
        }
    }

    /// <summary>
    /// Only the first matching subnode is used. Text that is not an absolute URI makes new Uri
    /// throw, which is caught, and the result stays null.
    /// </summary>
    public static Uri GetUriFromSubnode(XmlNode x, string subnodeName)
    {
        Uri u = null;
        string lang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        XmlNode xNode = x.SelectSingleNode(subnodeName + "[@lang='" + lang + "']");
        if (xNode == null) xNode = x.SelectSingleNode(subnodeName);
        if (xNode != null)
        {
            string s = xNode.InnerText;
            try
            {
                u = new Uri(s);
            }
            catch
            {
            }
        }

        return u;
    }

    /// <summary>
    /// Takes all subnodes for the current language, and only when there are none, all subnodes of
    /// that name, so languages are never mixed. Entries that are not valid URIs are skipped. A null
    /// node gives an empty list.
    /// </summary>
    public static List<Uri> GetUrisFromSubnode(XmlNode x, string subnodeName)
    {
        List<Uri> uris = new List<Uri>();
        string lang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        XmlNodeList xList = x?.SelectNodes(subnodeName + "[@lang='" + lang + "']");
        if (xList != null)
        {
            if (xList.Count > 0)
            {
                foreach (XmlNode node in xList)
                {
                    try
                    {
                        string s = node.InnerText;
                        uris.Add(new Uri(s));
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                xList = x.SelectNodes(subnodeName);
                if ((xList != null) && (xList.Count > 0))
                {
                    foreach (XmlNode node in xList)
                    {
                        try
                        {
                            string s = node.InnerText;
                            uris.Add(new Uri(s));
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        return uris;
    }

    /// <summary>
    /// Selects nodes the same way as GetUrisFromSubnode and returns each one's label attribute, or
    /// an empty string if it has none.
    /// </summary>
    public static List<string> GetUriLabelsFromSubnode(XmlNode x, string subnodeName)
    {
        List<string> labels = new List<string>();
        string lang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        XmlNodeList xList = x?.SelectNodes(subnodeName + "[@lang='" + lang + "']");
        if (xList != null)
        {
            if (xList.Count > 0)
            {
                foreach (XmlNode node in xList)
                {
                    try
                    {
                        labels.Add(node.Attributes?["label"]?.Value ?? "");
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                xList = x.SelectNodes(subnodeName);
                if ((xList != null) && (xList.Count > 0))
                {
                    foreach (XmlNode node in xList)
                    {
                        try
                        {
                            labels.Add(node.Attributes?["label"]?.Value ?? "");
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        return labels;
    }

    /// <summary>
    /// Null when the node is null or has no id attribute.
    /// </summary>
    public static string GetId(XmlNode x)
    {
        if (x == null) return null;
        return x.Attributes["id"]?.Value;
    }

    #endregion

    #region string holen

    /// <summary>
    /// Attributes, CDATA and comments yield their Value, and other nodes yield their InnerText.
    /// Null, empty or whitespace-only text gives def, as does any exception.
    /// </summary>
    private static string GetContent(XmlNode x, string def = "")
    {
        try
        {
            if (x == null)
                return def;
            switch (x.NodeType)
            {
                case XmlNodeType.Attribute:
                case XmlNodeType.CDATA:
                case XmlNodeType.Comment:
                    return string.IsNullOrWhiteSpace(x.Value) ? def : x.Value;
                case XmlNodeType.Element:
                    return string.IsNullOrWhiteSpace(x.InnerText) ? def : x.InnerText;
                default:
                    return string.IsNullOrWhiteSpace(x.InnerText) ? def : x.InnerText;
            }
        }
        catch
        {
            return def;
        }
    }

    public static string GetInnerText(XmlNode x)
    {
        return GetContent(x);
    }

    /// <summary>
    /// When x is null the lookup yields null, and def is returned.
    /// </summary>
    public static string GetAttribute(XmlNode x, string attr, string def = "")
    {
        return GetContent(x?.Attributes[attr], def);
    }

    public static void SetAttribute(XmlNode x, string attname, string val)
    {
        var n = x?.Attributes?[attname];
        if (n != null) n.Value = val;
    }

    /// <summary>
    /// subnode is an XPath expression evaluated relative to x, and only the first match is read.
    /// </summary>
    public static string GetInnerTextFromSubnode(XmlNode x, string subnode, string def = "")
    {
        return GetContent(x?.SelectSingleNode(subnode), def);
    }

    public static string GetAttributeFromSubnode(XmlNode x, string subnode, string attr)
    {
        return GetContent(x?.SelectSingleNode(subnode)?.Attributes?[attr]);
    }

    public static void SetAttributeToSubnode(XmlNode x, string subnode, string attr, string val)
    {
        try
        {
            if (x != null)
            {
                XmlNode xNode = x.SelectSingleNode(subnode);
                if (xNode != null)
                {
                    XmlAttribute xAttribute = xNode.Attributes?[attr];
                    if (xAttribute != null)
                        xAttribute.Value = val;
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Splits on ';' without trimming. Null when the node or attribute is missing.
    /// </summary>
    public static string[] GetStringsFromAttribute(XmlNode x, string attr)
    {
        if (x == null) return null;
        return x.Attributes?[attr]?.Value?.Split(';');
    }

    public static string GetLabelFromSubnode(XmlNode x)
    {
        return GetLangInnerTextFromSubnode(x, "label");
    }

    public static string GetTextFromSubnode(XmlNode x)
    {
        return GetLangInnerTextFromSubnode(x, "text");
    }

    public static string GetAddressFromSubnode(XmlNode x)
    {
        return GetInnerTextFromSubnode(x, "address", "");
    }

    /// <summary>
    /// Unlike GetContent, the chosen node's text is returned as it is, even when blank. An empty
    /// string means no matching subnode.
    /// </summary>
    private static string GetLangInnerTextFromSubnode(XmlNode x, string subnodeName)
    {
        if (x == null) return "";
        string lang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        XmlNode xNode = x.SelectSingleNode(subnodeName + "[@lang='" + lang + "']");
        if (xNode == null)
            xNode = x.SelectSingleNode(subnodeName);
        if (xNode == null)
            return "";
        return xNode.InnerText;
    }

    /// <summary>
    /// If the language-specific subnode exists but lacks the attribute, the plain subnode is not
    /// tried and an empty string is returned.
    /// </summary>
    public static string GetLangAttributeFromSubnode(XmlNode x, string subnodeName, string attributeName)
    {
        if (x != null)
        {
            XmlNode xNode;
            string lang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            xNode = x.SelectSingleNode(subnodeName + "[@lang='" + lang + "']");
            if (xNode == null)
                xNode = x.SelectSingleNode(subnodeName);
            if (xNode != null)
            {
                var xAttribute = xNode.Attributes[attributeName];
                if (xAttribute != null)
                    return xAttribute.Value;
            }
        }

        return "";
    }

    /// <summary>
    /// One entry per matching subnode, in document order, with null for a subnode that lacks the
    /// attribute.
    /// </summary>
    public static string[] GetAttributeValuesFromSubnodes(XmlNode x, string subnodename, string attributname)
    {
        List<string> result = new List<string>();
        XmlNodeList nl = x.SelectNodes(subnodename);
        foreach (XmlNode n in nl)
        {
            result.Add(n.Attributes[attributname]?.Value);
        }

        return result.ToArray();
    }

    public static string[] GetInnertextFromSubnodes(XmlNode x, string subnodename, string attributfilter = "")
    {
        List<string> result = new List<string>();
        // The filter is appended to the XPath unchanged, so "item" with "[@lang='de']" selects
        // only item nodes whose lang is de.
        if (attributfilter != "") subnodename += attributfilter;
        XmlNodeList nl = x.SelectNodes(subnodename);
        foreach (XmlNode n in nl)
        {
            result.Add(n.InnerText);
        }

        return result.ToArray();
    }

    #endregion
}
