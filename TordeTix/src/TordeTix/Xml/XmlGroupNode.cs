/*
 * Builds the tree of parameter nodes for one XML group element and answers questions about it. The
 * constructor turns each matching child element into a node object, choosing the class by element
 * name and, for scalars, by the datatype attribute. A nested "group" element runs this same
 * constructor, so the whole subtree is built before this group's TotalByteSize is summed. Read and
 * write sizes come from recursive walks that skip nodes outside the current variants; the write
 * walk also skips disabled nodes. The typed lookups search the subtree depth first by Id and cast
 * whatever they find.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using garnolia.Interfaces;
using garnolia.Utils;
using garnolia.Xml;


namespace TordeTix.Xml
{
    /// <summary>
    /// Datenknoten, der Paramter- und Gruppenknoten aufnehmen kann.
    /// </summary>
    public class XmlGroupNode : XmlBaseNode, IGroupNode
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="x">XmlNode</param>
        /// <param name="deviceFile"></param>
        public XmlGroupNode(XmlNode x, XmlDeviceFile deviceFile)
            : base(x, deviceFile)
        {
            // A null element leaves Childs empty, and the TotalByteSize summation at the end is
            // skipped as well.
            if (x == null)
            {
                return;
            }

            // Elements matched by XmlElements.AllParameters become nodes in document order, and
            // nested groups build their own children recursively.
            var xnodelist = x?.SelectNodes(XmlElements.AllParameters);
            if (xnodelist != null)
            {
                foreach (XmlNode n in xnodelist)
                {
                    IBaseParNode newNode;
                    // Dispatch on the element name. Any other name throws, and nothing in this
                    // constructor catches it, so loading stops at the first unexpected element.
                    switch (n.Name)
                    {
                        case "group":
                            newNode = new XmlGroupNode(n, deviceFile);
                            break;
                        case "check":
                            newNode = new XmlCheckParNode(n, deviceFile);
                            break;
                        case "list":
                            newNode = new XmlListParNode(n, deviceFile);
                            break;
                        case "scalar":
                            // A missing datatype attribute falls back to "", which no case below
                            // accepts.
                            var dts = XmlUtils.GetAttribute(n, XmlAttributeNames.DataType, "");
                            var dtype = DataUtils.DataType[dts];
                            // Scalars are split into specialised node classes by the datatype
                            // text. All integer widths and "single" share XmlScalarParNode. An
                            // unlisted text such as "u64" throws ArgumentException.
                            switch (dts)
                            {
                                case "string":
                                    newNode = new XmlStringParNode(n, deviceFile);
                                    break;
                                case "ip4":
                                    newNode = new XmlIp4ParNode(n, deviceFile);
                                    break;
                                case "timestamp":
                                    newNode = new XmlTimestampParNode(n, deviceFile);
                                    break;
                                case "single":
                                case "u08":
                                case "s08":
                                case "u16":
                                case "s16":
                                case "s32":
                                case "u32":
                                    newNode = new XmlScalarParNode(n, deviceFile);
                                    break;
                                case "datetime":
                                    newNode = new XmlDateTimeRtcParNode(n, deviceFile); 
                                    break;
                                default:
                                    throw new ArgumentException($"Unbekannter Datentyp '{dts}'");
                            }
                            break;
                        case "scalarrange":
                            newNode = new XmlScalarRangeParNode(n, deviceFile);
                            break;
                        case "doc":
                            newNode = new XmlDocParNode(n, deviceFile);
                            break;
                        case "table":
                            newNode = new XmlTableParNode(n, deviceFile);
                            break;
                        default:
                            throw new Exception(
                                $"Konstruktor XmlGroupNode. Es sollten nur die Elemente '{XmlElements.AllParameters}' vorhanden sein.");
                    }
                    // Children are appended in document order. The size walks, the help text and
                    // FindInTree all follow this order.
                    Childs.Add(newNode);
                }
            }
            // TotalByteSize is the sum over all direct children, whatever their variant or Enable
            // state. A nested group has already summed its own children, so children of 2 bytes, 4
            // bytes and a nested group of 6 bytes give 12.
            Childs.ForEach(node => TotalByteSize += node.TotalByteSize);
        }

        /// <summary>
        /// These are the direct children in document order. The setter is public, so replacing the
        /// list afterwards does not recompute TotalByteSize.
        /// </summary>
        public List<IBaseParNode> Childs { get; set; } = new ();
        public List<IBaseParNode> ReadChilds {get;set;} = new();
        public List<IBaseParNode> WriteChilds {get;set;} = new();
        public override string ToString()
        {
            return $"{base.ToString()}, Childs='{Childs.Count}'";
        }

        /// <summary>
        /// Only the group label is returned; the children's documentation text is not included.
        /// </summary>
        public override string GetDoc() { return Label; }
        /// <summary>
        /// The result is the base help followed by the help of each direct child that is not a
        /// group, is in the current variants and is enabled, each ending with a newline. Parameters
        /// inside nested groups do not appear here.
        /// </summary>
        public override string GetHelp()
        {
            var help = base.GetHelp() + "\n";
            foreach (var child in Childs)
            {
                if (child is not IGroupNode && child.IsInVariants() && child.Enable)
                {
                    help += child.GetHelp() + "\n";
                }
            }
            return help;
        }

        #region From IGroupNode
        /// <summary>
        /// True, wenn eine Gruppe mindestens einen Unterknoten hat.
        /// </summary>
        public bool HasChilds => Childs.Count > 0;

        /// <summary>
        /// Sucht einen Listenknoten in der ID-Liste.
        /// </summary>
        /// <param name="id">Gesuchter Knoten</param>
        /// <returns></returns>
        public IListParNode List(string id)
        {
            // FindInTree starts at this group itself, so an id equal to the group's own id returns
            // the group. A found node of another type makes the cast throw InvalidCastException,
            // and a null result passes through the cast as null. The other typed lookups below
            // behave the same way.
            return (IListParNode)FindInTree(this, id);
        }

        /// <summary>
        /// Sucht einen Checkboxknoten in der ID-Liste.
        /// </summary>
        /// <param name="id">Gesuchter Knoten</param>
        /// <returns></returns>
        public ICheckParNode Check(string id)
        {
            return (ICheckParNode)FindInTree(this, id);
        }

        /// <summary>
        /// Sucht einen Skalarknoten in der ID-Liste.
        /// </summary>
        /// <param name="id">Gesuchter Knoten</param>
        /// <returns></returns>
        public IScalarParNode Scalar(string id)
        {
            return (IScalarParNode)FindInTree(this, id);
        }

        /// <summary>
        /// Sucht einen Skalarknoten mit vorgegebenen Bereich in der ID-Liste.
        /// </summary>
        /// <param name="id">Gesuchter Knoten</param>
        /// <returns></returns>
        public IScalarRangeParNode ScalarRange(string id)
        {
            return (IScalarRangeParNode)FindInTree(this, id);
        }

        /// <summary>
        /// This is the same search as List, cast to a table node.
        /// </summary>
        public ITableParNode Table(string id)
        {
            return (ITableParNode)FindInTree(this, id);
        }

        /// <summary>
        /// Sucht einen String Knoten in der ID-Liste.
        /// </summary>
        /// <param name="id">Gesuchter Knoten</param>
        /// <returns></returns>
        public IStringParNode String(string id)
        {
            return (IStringParNode)FindInTree(this, id);
        }

        /// <summary>
        /// Sucht einen IPv4 Knoten in der ID-Liste.
        /// </summary>
        /// <param name="id">Gesuchter Knoten</param>
        /// <returns></returns>
        public IIp4ParNode Ip4(string id)
        {
            return (IIp4ParNode)FindInTree(this, id);
        }

        /// <summary>
        /// Sucht einen Zeitstempelknoten in der ID-Liste.
        /// </summary>
        /// <param name="id">Gesuchter Knoten</param>
        /// <returns></returns>
        public ITimestampParNode Timestamp(string id)
        {
            return (ITimestampParNode)FindInTree(this, id);
        }

        /// <summary>
        /// Sucht einen Docknoten in der ID-Liste.
        /// </summary>
        /// <param name="id">Gesuchter Knoten</param>
        /// <returns></returns>
        public IDocParNode Doc(string id)
        {
            return (IDocParNode)FindInTree(this, id);
        }

        /// <summary>
        /// Sucht einen Gruppenknoten in der ID-Liste.
        /// </summary>
        /// <param name="id">Gesuchter Knoten</param>
        /// <returns></returns>
        public IGroupNode Group(string id)
        {
            // Asking for this group's own id returns this group.
            return (IGroupNode)FindInTree(this, id);
        }

        /// <summary>
        /// Diese Funktion durchläuft alle Knoten und berechnet die Anzahl der Bytes ohne Header/Laufnummer/CRC.
        /// </summary>
        /// <returns></returns>
        public int GetReadSize()
        {
            // The walk starts at this group with a running size of 0.
            return GetReadSizeRec(0, this);
        }

        /// <summary>
        /// If the group is not in the current variants, size is returned unchanged (0 from the
        /// callers here). Otherwise every child in the variants adds its ReadByteSize, whether
        /// enabled or not. For example, an enabled 2-byte list and a disabled 4-byte scalar give a
        /// read size of 6 but a write size of 2.
        /// </summary>
        private int GetReadSizeRec(int size, IGroupNode groupnode)
        {
            if (groupnode.IsInVariants())
            {
                foreach (var n in groupnode.Childs)
                {
                    if (n.IsInVariants())
                    {
                        // Pattern cases are tried top to bottom and the first match wins, so a
                        // node implementing several of these interfaces is counted once. Doc nodes
                        // and types not listed add nothing.
                        switch (n)
                        {
                            case IListParNode list:
                                size += list.ReadByteSize;
                                break;
                            case ICheckParNode check:
                                size += check.ReadByteSize;
                                break;
                            case IScalarParNode scalar:
                                size += scalar.ReadByteSize;
                                break;
                            case IScalarRangeParNode scalarrange:
                                size += scalarrange.ReadByteSize;
                                break;
                            case ITableParNode table:
                                size += table.ReadByteSize;
                                break;
                            case IStringParNode stringpar:
                                size += stringpar.ReadByteSize;
                                break;
                            case IIp4ParNode ip4:
                                size += ip4.ReadByteSize;
                                break;
                            case ITimestampParNode time:
                                size += time.ReadByteSize;
                                break;
                            case IDateTimeRtcParNode rtc:
                                size += rtc.ReadByteSize;
                                break;
                            case IDocParNode:
                                break;
                            case IGroupNode group:
                                // The nested group is walked from 0 and its subtotal is added
                                // once. If the nested group is not in the variants, it contributes
                                // 0.
                                size += GetReadSizeRec(0, group);
                                break;
                        }
                    }
                }
            }
            return size;
        }

        /// <summary>
        /// Diese Funktion durchläuft alle Knoten und berechnet die Anzahl der Bytes ohne Header/Laufnummer/CRC.
        /// </summary>
        /// <returns></returns>
        public int GetWriteSize()
        {
            // Same walk as GetReadSize, but it sums WriteByteSize.
            return GetWriteSizeRec(0, this);
        }

        private int GetWriteSizeRec(int size, IGroupNode groupnode)
        {
            if (groupnode.IsInVariants())
            {
                foreach (var n in groupnode.Childs)
                {
                    // A disabled child adds nothing. For a disabled group, that means its whole
                    // subtree is left out of the write size.
                    if (n.IsInVariants() && n.Enable)
                    {
                        switch (n)
                        {
                            case IListParNode list:
                                size += list.WriteByteSize;
                                break;
                            case ICheckParNode check:
                                size += check.WriteByteSize;
                                break;
                            case IScalarParNode scalar:
                                size += scalar.WriteByteSize;
                                break;
                            case IScalarRangeParNode scalarrange:
                                size += scalarrange.WriteByteSize;
                                break;
                            case ITableParNode table:
                                size += table.WriteByteSize;
                                break;
                            case IStringParNode stringpar:
                                size += stringpar.WriteByteSize;
                                break;
                            case IIp4ParNode ip4:
                                size += ip4.WriteByteSize;
                                break;
                            case ITimestampParNode time:
                                size += time.WriteByteSize;
                                break;
                            case IDateTimeRtcParNode rtc:
                                size += rtc.WriteByteSize;
                                break;
                            case IDocParNode:
                                break;
                            case IGroupNode group:
                                size += GetWriteSizeRec(0, group);
                                break;
                        }
                    }
                }
            }
            return size;
        }

        /// <summary>
        /// Sucht einen Knoten per ID.
        /// </summary>
        /// <param name="node">Elternknoten</param>
        /// <param name="id">ID des gesuchten Knoten</param>
        /// <returns></returns>
        private IBaseParNode FindInTree(IBaseParNode node, string id)
        {
            // The search is depth-first pre-order: first the node itself, then each child in
            // order. The first match is returned, so with duplicate ids the earliest in document
            // order wins. A null node or no match gives null.
            if (node != null)
            {
                if (node?.Id == id)
                {
                    return node;
                }
                if (node is IGroupNode parent)
                {
                    foreach (var child in parent.Childs)
                    {
                        var n = FindInTree(child,id);
                        if (n != null)
                        {
                            return n;
                        }
                    };
                }
            }
            return null;
        }
        #endregion
    }
}
