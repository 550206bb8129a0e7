/*
 * Builds a tree of device groups from XML. Each group takes its id and label, resolves its device
 * children against a caller-supplied variant list by matching device_id to Id, and recurses into
 * nested devicegroup children that share the same list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using System;

using garnolia.Interfaces;

using garnolia.Utils;

namespace TordeTix.Xml
{
    public class XmlDeviceGroup : IDeviceGroup
    {
        public string Id { get; }

        public string Label { get; }

        public List<IVariantInfo> DeviceList { get; } = [];

        public List<IDeviceGroup> DeviceGroup { get; } = [];
        
        public XmlDeviceGroup(XmlNode node, List<IVariantInfo> deviceList)
        {
            Id = XmlUtils.GetId(node);

            Label = XmlUtils.GetLabelFromSubnode(node);

            foreach (XmlNode device in node.SelectNodes("device")!)
            {
                // A device_id with no matching variant adds null to DeviceList, and a device
                // element without that attribute throws.
                IVariantInfo ? d = deviceList.Find((IVariantInfo d) => { return d.Id == device.Attributes!["device_id"]!.Value; });
                DeviceList.Add(d!);
            }

            foreach (XmlNode group in node.SelectNodes("devicegroup")!)
            {
                XmlDeviceGroup g = new XmlDeviceGroup(group, deviceList);
                DeviceGroup.Add(g);
            }
        }

        public override string ToString()
        {
            return $"[Id={Id}, Label={String.Join(";", [Label])}, Geräte={DeviceList.Count}, Gerätegruppen={DeviceGroup.Count}]";
        }
    }
}
