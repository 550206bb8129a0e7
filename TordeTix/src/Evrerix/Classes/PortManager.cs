/*
 * Keeps the list of serial ports found on the machine, each wrapped in an unopened AdSerialPort. A
 * chosen port name is moved to the front so that index 0 acts as the default. Rescanning closes
 * and discards the old wrappers before building new ones, so references taken from an earlier scan
 * go stale. GetFromSettings reads one value from a "key=value;key=value" string.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;

namespace Evrerix.Classes
{
    public class PortManager
    {
        public List<AdSerialPort> Ports { get; private set; }
    
        public PortManager(string selectedPort)
        {
            Ports = new List<AdSerialPort>();
            ScanPorts(selectedPort);
        }

        public void ScanPorts(string selectedPort)
        {
            // Old wrappers are closed before clearing, so no port stays open once the list is
            // rebuilt.
            Ports.ForEach(p => p.ClosePort() );
            Ports.Clear();
    
            foreach (string portname in SerialPort.GetPortNames())
                Ports.Add(new AdSerialPort(portname));
        
            SetDefaultPort(selectedPort);
        }

        /// <summary>
        /// The match is exact and case-sensitive. With ["COM1","COM3","COM4"] and "COM4", idx is 2
        /// and the list becomes ["COM4","COM1","COM3"]; an idx of 0 (already first) or -1 (not
        /// found) leaves the list unchanged.
        /// </summary>
        public void SetDefaultPort(string portName)
        {
            int idx = Ports.FindIndex(p => p.PortName.Equals(portName));
            if (idx > 0)
            {
                AdSerialPort p = Ports[idx];
                Ports.Remove(p);
                Ports.Insert(0, p);
            }
        }

        public AdSerialPort this[string portname]
        {
            get
            {
                // Find gives null when no port has this exact name.
                return Ports.Find(port => port.PortName == portname);
            }
        }

        public AdSerialPort this[int idx]
        {
            get
            {
                // An empty list gives null, but a non-empty list still throws for an index outside
                // its range.
                if(Ports.Count > 0)
                    return Ports[idx];
                else
                    return null;
            }
        }

        /// <summary>
        /// Keys are trimmed and lower-cased before comparison while search is not, so search must
        /// be given in lower case. With "Port=COM3; Baud=9600" and "port", the result is "COM3".
        /// Items without '=' are skipped, only the text between the first and second '=' is
        /// returned, and "" means not found.
        /// </summary>
        public static string GetFromSettings(string search, string settings)
        {
            string[] items = settings.Split(';');
            foreach (string item in items)
            {
                string[] kv = item.Split('=');
                if (kv.Length < 2) continue;
                string key = kv[0].Trim().ToLower();
                string value = kv[1].Trim();
                if (search == key) return value; 
            }
            return "";
        }
    }
}
