/*
 * Keeps the list of serial ports found on the system. RescanPorts rebuilds the list and moves the
 * stored default port to the front.
 */
using garnolia.IO;
using System.IO.Ports;
using TordeTix.Xml;

namespace TordeTix.IO
{
    public static class PortManager
    {
        private static List<AdSerialPort> ports = [];

        public static List<AdSerialPort> Ports { get => ports; set => ports = value; }

        public static void RescanPorts()
        {
            // Old ports are closed and dropped first. Errors while doing so are ignored so that a
            // rescan always continues.
            try
            {
                Ports.ForEach(p => { p.Close(); });
            }
            catch { }
            try
            {
                Ports.Clear();
            }
            catch { }
            var com = SerialPort.GetPortNames();
            foreach (var c in com)
            {
                try
                {
                    // Ports that fail to construct are left out without notice; FtdiInfo is always
                    // null here.
                    string? ftdiInfo = null;
                    var p = new AdSerialPort(c)
                    {
                        FtdiInfo = ftdiInfo
                    };
                    Ports.Add(p);
                }
                catch (Exception)
                {
                }
            }
            SetDefaultPort(XmlAppSettings.Instance.DefaultSerialPort);
        }

        /// <summary>
        /// An unknown name leaves both the list order and the stored setting unchanged.
        /// </summary>
        public static void SetDefaultPort(string portname)
        {
            var p = ports.Find(p => p.PortName == portname);
            if (p != null)
            {
                ports.Remove(p);
                ports.Insert(0, p);
                Xml.XmlAppSettings.Instance.DefaultSerialPort = portname;
            }
        }
    }
}
