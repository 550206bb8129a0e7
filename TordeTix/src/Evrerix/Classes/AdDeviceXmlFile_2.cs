/*
 * Reads and writes the values of a device description XML document, converting between the raw
 * numbers stored in Value child nodes and the text shown to a user. Format and the table getters
 * divide a raw value by the node's Factor and print as many decimals as the factor implies. Parse
 * and the table setters multiply user text back to raw before storing it. Optional child elements
 * are read through GetExternElement(s), which fall back to a given default when an element is
 * absent or does not convert.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Evrerix.Classes
{
    public class AdDeviceXmlFile_2 : AdXmlFile
    {
        public XmlNode DataGroupNode { get; private set; }
        public List<ControllerNode> ControllerNodes { get; private set; }
        public ControllerNode ControllerNode { get; set; }

        /// <summary>
        /// Collects every controller element anywhere in the document, in document order;
        /// ControllerNode starts as the first of them, or null when there are none.
        /// </summary>
        public AdDeviceXmlFile_2(string file, int language)
            : base(file, language)
        {
            DataGroupNode = DocumentElement.SelectSingleNode(AdElements.DataGroup);
            ControllerNodes = new List<ControllerNode>();
            foreach (XmlNode xn in SelectNodes("//controller"))
            {
                ControllerNodes.Add(new ControllerNode(xn));
            }
            ControllerNode = ControllerNodes.Count > 0 ? ControllerNodes[0] : null;
        }

        public ushort GetAdress(XmlNode xn)
        {
            return AdUtils.GetAdressFromAttribute(xn.SelectSingleNode(AdElements.Value));
        }

        /// <summary>
        /// Returns one address per Value child, in document order; GetAdress above uses only the
        /// first.
        /// </summary>
        public ushort[] GetAdresses(XmlNode xn)
        {
            XmlNodeList xnl = xn.SelectNodes(AdElements.Value);
            ushort[] adresses = new ushort[xnl.Count];
            for (int i = 0; i < xnl.Count; i++)
            {
                adresses[i] = AdUtils.GetAdressFromAttribute(xnl[i]);
            }
            return adresses;
        }

        /// <summary>
        /// These flags default to true when the element is missing or its text does not convert to
        /// bool; GetFunction only checks that the element exists.
        /// </summary>
        public bool GetEnable(XmlNode xn) { return GetExternElement(xn, AdElements.Enable, true); }
        public bool GetWrite(XmlNode xn) { return GetExternElement(xn, AdElements.Write, true); }
        public bool GetRead(XmlNode xn) { return GetExternElement(xn, AdElements.Read, true); }
        public bool GetFunction(XmlNode xn) { return xn.SelectSingleNode(AdElements.Function) != null; }

        public string GetUnit(XmlNode xn) { return GetExternElement(xn, AdElements.Unit, ""); }
        public string[] GetUnits(XmlNode xn) { return GetExternElements(xn, AdElements.Unit, new string[] { "", "" }); }

        /// <summary>
        /// A missing element makes SelectSingleNode return null, and the resulting exception is
        /// caught like a failed conversion, so def is returned in both cases.
        /// </summary>
        public T GetExternElement<T>(XmlNode xn, string name, T def)
        {
            try
            {
                return (T)Convert.ChangeType(xn.SelectSingleNode(name).InnerText, typeof(T), deCultureInfo);
            }
            catch
            {
                return def;
            }
        }

        /// <summary>
        /// Works on a clone of def, so the caller's array stays unchanged. Only the first
        /// min(found, def.Length) nodes are read, and each one that fails to convert keeps its
        /// default. Example: one Unit node "V" with def {"", ""} gives {"V", ""}.
        /// </summary>
        public T[] GetExternElements<T>(XmlNode xn, string name, T[] def)
        {
            T[] values = (T[])def.Clone();
            XmlNodeList xnl = xn.SelectNodes(name);
            for (int i = 0; i < Math.Min(xnl.Count, values.Length); i++)
            {
                try { values[i] = (T)Convert.ChangeType(xnl[i].InnerText, typeof(T), deCultureInfo); }
                catch { }
            }
            return values;
        }

        /// <summary>
        /// The decimal count is the ceiling of log10(factor): factor 10 gives F1, while 100 and 50
        /// both give F2. So a raw 1234 with factor 100 shows as 12.34. A factor of 1 or less uses
        /// the plain conversion.
        /// </summary>
        public string GetFormatedValue(double val, int factor)
        {
            if (factor > 1)
                return val.ToString("F" + (int)Math.Ceiling(Math.Log10(factor)), deCultureInfo);
            return ToString(val);
        }

        public string Format(XmlNode xn)
        {
            return Format(xn, xn.SelectSingleNode(AdElements.Value).InnerText);
        }

        /// <summary>
        /// Text-like types pass through unchanged. IP splits a 32-bit number into four dotted
        /// bytes, most significant first, so 16909060 becomes 1.2.3.4. Every other type is treated
        /// as a scaled number.
        /// </summary>
        string Format(XmlNode xn, string value)
        {
            switch (AdUtils.GetType(xn))
            {
                case AdElements.String:
                case AdElements.Date:
                case AdElements.Time:
                case AdElements.DateTime:
                    return value;
                case AdElements.IP:
                    uint ip = Convert.ToUInt32(value);
                    return string.Format("{0}.{1}.{2}.{3}", ip >> 24, (ip >> 16) & 255, (ip >> 8) & 255, ip & 255);
                case AdElements.TimeStamp:
                    return Timestamp.Format(Convert.ToUInt32(value));
                default:
                    int factor = GetExternElement(xn, AdElements.Factor, 1);
                    return GetFormatedValue(ToDouble(value) / factor, factor);
            }
        }

        /// <summary>
        /// Writes into the index-th Value node, reversing Format for the node's type. A numeric
        /// entry is scaled to raw and left unchanged when it falls outside MinValue or MaxValue,
        /// which are compared as raw numbers. An unparsable timestamp is also ignored. Only
        /// FormatException is swallowed here.
        /// </summary>
        public void Parse(XmlNode xn, string text, int index)
        {
            XmlNode vn = xn.SelectNodes(AdElements.Value)[index];
            try
            {
                string type = AdUtils.GetType(xn);
                switch (type)
                {
                    case AdElements.String:
                    case AdElements.Date:
                    case AdElements.Time:
                    case AdElements.DateTime:
                        vn.InnerText = text;
                        break;
                    case AdElements.IP:
                        string[] b = text.Split('.');
                        vn.InnerText = ((uint.Parse(b[0]) << 24) | (uint.Parse(b[1]) << 16) | (uint.Parse(b[2]) << 8) | uint.Parse(b[3])).ToString();
                        break;
                    case AdElements.TimeStamp:
                        uint ts = 0;
                        if (Timestamp.TryParse(text, ref ts))
                            vn.InnerText = ts.ToString();
                        break;
                    default:
                        double raw = ToRaw(text, type, GetExternElement(xn, AdElements.Factor, 1));
                        if (raw >= GetExternElement(xn, AdElements.MinValue, double.MinValue) && raw <= GetExternElement(xn, AdElements.MaxValue, double.MaxValue))
                            vn.InnerText = ToString(raw);
                        break;
                }
            }
            catch (FormatException)
            {
            }
        }

        /// <summary>
        /// Example: text 12.34 with factor 100 gives 1234. Types other than Single and Double are
        /// rounded to a whole number, so 2.7 with factor 1 stores 3.
        /// </summary>
        double ToRaw(string text, string type, int factor)
        {
            double raw = ToDouble(text) * factor;
            return (type == AdElements.Single || type == AdElements.Double) ? raw : Math.Round(raw);
        }

        public string GetValueFromDataRangeNode(XmlNode xn, int idx)
        {
            try { return Format(xn, xn.SelectNodes(AdElements.Value)[idx].InnerText); }
            catch { return ""; }
        }

        public string GetValueFromListNode(XmlNode xn)
        {
            return xn.SelectSingleNode(AdElements.Value).InnerText;
        }

        public void SetValueToListNode(XmlNode xn, int idx)
        {
            xn.SelectSingleNode(AdElements.Value).InnerText = idx.ToString();
        }

        /// <summary>
        /// Column 0 addresses the XValue nodes and any other column the YValue nodes; row picks the
        /// node among them.
        /// </summary>
        XmlNode GetTableNode(XmlNode xn, int col, int row)
        {
            return xn.SelectNodes(col == 0 ? AdElements.XValue : AdElements.YValue)[row];
        }

        /// <summary>
        /// Each column has its own factor, both defaulting to 1, so X and Y can be scaled
        /// differently.
        /// </summary>
        public string GetValueFromTableNode(XmlNode xn, int col, int row)
        {
            int factor = GetExternElements(xn, AdElements.Factor, new int[] { 1, 1 })[col];
            return GetFormatedValue(ToDouble(GetTableNode(xn, col, row).InnerText) / factor, factor);
        }

        public void SetValueToTableNode(XmlNode xn, string text, int col, int row)
        {
            try
            {
                int factor = GetExternElements(xn, AdElements.Factor, new int[] { 1, 1 })[col];
                GetTableNode(xn, col, row).InnerText = ToString(ToRaw(text, AdUtils.GetTypes(xn)[col], factor));
            }
            catch (FormatException)
            {
            }
        }

        public string GetMinValueFromDataNode(XmlNode xn) { return GetLimit(xn, AdElements.MinValue); }
        public string GetMaxValueFromDataNode(XmlNode xn) { return GetLimit(xn, AdElements.MaxValue); }

        /// <summary>
        /// An absent limit element yields an empty string; a present one is formatted with the
        /// node's own type and factor, like the value.
        /// </summary>
        string GetLimit(XmlNode xn, string name)
        {
            XmlNode limit = xn.SelectSingleNode(name);
            return limit == null ? "" : Format(xn, limit.InnerText);
        }

        public string GetPlantTag()
        {
            return this["//doc[@id='planttag']/value", ""];
        }
    }
}
