/*
 * Wraps one XML reference node as an id and a file name taken from its name attribute. Any read
 * failure is rethrown as a plain exception whose message MessageUtils builds from the
 * constructor's method info and the original message, without keeping the inner exception.
 */
using garnolia.Interfaces;
using garnolia.Utils;
using System;
using System.Reflection;
using System.Xml;

namespace TordeTix.Xml
{
    public class XmlDeviceFileInfo : IDeviceFileRef
    {
        public string? Id
        {
            get;
            set;
        }
        public string? Filename
        {
            get; 
            set;
        }

        public XmlDeviceFileInfo(XmlNode node)
        {
            try
            {
                Id = XmlUtils.GetId(node);
                Filename = XmlUtils.GetAttribute(node, "name", "");
            }
            catch(Exception e)
            {
                throw new Exception(MessageUtils.BuildMessage(MethodInfo.GetCurrentMethod(), e.Message));
            }
        }

        public override string ToString()
        {
            return $"{Id}, {Filename}";
        }
    }
}
