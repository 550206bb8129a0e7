/*
 * Scans for devices over the interface chosen in the app settings and offers every responsive
 * driver to the manager's AddDriver, which keeps only drivers whose firmware id the header file
 * knows. Entering the state clears old drivers and scans at once and synchronously, so
 * DeviceManager.Search can read the results as soon as the transition returns. Serial scanning
 * tries Modbus RTU on each port for every configured slave address and, when enabled, the AD-232
 * protocol. The ScanAllPorts setting decides whether scanning stops early.
 */
using System;
using garnolia.Interfaces;
using garnolia.IO;
using garnolia.Net;
using TordeTix.Xml;

namespace TordeTix.IO
{
    /// <summary>
    /// Defines the <see cref="DevManStateSearching" />.
    /// </summary>
    public class DevManStateSearching : DevManState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DevManStateSearching"/> class.
        /// </summary>
        /// <param name="context">The context<see cref="DeviceManager"/>.</param>
        public DevManStateSearching(DeviceManager context) : base(context) { }

        /// <summary>
        /// The Entry.
        /// </summary>
        public override void Entry()
        {
            // Drivers are cleared first so the list holds only devices found in this scan.
            Context.ClearDrivers();
            Search();
        }

        /// <summary>
        /// The Search.
        /// </summary>
        public override void Search()
        {
            // 0 means serial, 1 LAN and 2 gateway. Any other value throws, and the exception
            // leaves through ExecuteTransition and DeviceManager.Search.
            switch (XmlAppSettings.Instance.CommunicationInterface)
            {
                case 0:
                    ScanSerialDevices(Context.Addresses);
                    break;
                case 1:
                    ScanLanDevices();
                    break;
                case 2:
                    ScanGatewayDevices();
                    break;
                default:
                    throw new Exception($"Unbekanntes Kommunikationsinterface in ScanDevices(): '{XmlAppSettings.Instance.CommunicationInterface}'.");

            }
        }

        /// <summary>
        /// The ScanSerialDevices.
        /// </summary>
        /// <param name="addresses">The addresses<see cref="int[]"/>.</param>
        private void ScanSerialDevices(int[] addresses)
        {
            PortManager.RescanPorts();

            // With no serial ports, both the Modbus and the AD-232 scans are skipped and only a
            // warning is raised.
            if (PortManager.Ports.Count == 0)
            {
                Context.OnWarning("Es sind keine seriellen Ports verfügbar !");
                return;
            }

            // Suche AD-ModbusPorts 
            ScanSerialAdModbusDevices(addresses);

            // Suche AD-232-Ports
            if (XmlAppSettings.Instance.ComPortUseAd232 == true)
            {
                ScanSerialAd232Devices();
            }
        }

        /// <summary>
        /// The ScanSerialAd232Devices.
        /// </summary>
        private void ScanSerialAd232Devices()
        {
            // The serial settings entry is chosen by protocol. List.Find returns null when no
            // entry matches, and that value is passed on to SetupPort as it is.
            var ss = XmlHeaderFile.Instance.SerialSettingList.Find(list => list.Protocol == garnolia.Utils.CommunicationProtocol.Ad232);
            foreach (var port in PortManager.Ports)
            {
                var drv = new DeviceDriverAd232(port);
                drv.SetupPort(ss);
                // With ScanAllPorts off, the scan stops at the first port where a device answers;
                // ports without an answer never stop it.
                if (TryAddDriver(drv) && !XmlAppSettings.Instance.ScanAllPorts)
                    return;
            }
        }

        /// <summary>
        /// The ScanSerialAdModbusDevices.
        /// </summary>
        /// <param name="addresses">The addresses<see cref="int[]"/>.</param>
        private void ScanSerialAdModbusDevices(int[] addresses)
        {
            var ss = XmlHeaderFile.Instance.SerialSettingList.Find(list => list.Protocol == garnolia.Utils.CommunicationProtocol.AdModbus);
            foreach (var port in PortManager.Ports)
            {
                bool found = false;
                foreach (var address in addresses)
                {
                    // Each address gets its own driver on the port, so a found driver keeps its
                    // SlaveAddress while the next addresses are probed.
                    var driver = new DeviceDriverModbusRtu(port);
                    driver.SetupPort(ss);
                    // The cast keeps only the low byte, so an address of 300 is probed as 44.
                    driver.SlaveAddress = (byte)address;
                    found |= TryAddDriver(driver);
                }
                // With ScanAllPorts off, the scan stops at the first port where a device answers,
                // as the AD-232 scan does.
                if (found && !XmlAppSettings.Instance.ScanAllPorts)
                    return;
            }
        }

        /// <summary>
        /// The TryAddDriver.
        /// </summary>
        /// <param name="driver">The driver<see cref="IDeviceDriver"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        private bool TryAddDriver(IDeviceDriver driver)
        {
            // Ping runs only after TestConnection succeeds. The result is true once the device
            // answers, whether or not AddDriver keeps the driver.
            if (driver.TestConnection() == true && driver.Ping())
            {
                Context.AddDriver(driver);
                return true;
            }
            return false;
        }

        private void ScanLanDevices()
        {
            // Each endpoint found by UDP discovery gets a Modbus/TCP driver on port 502. Every
            // endpoint that answers is offered, with no early stop.
            var endpoints = UdpDeviceFinder.GetAdDeviceEndpoints();
            foreach (var ep in endpoints)
            {
                var driver = DeviceManager.CreateModbusIpDriver(ep);
                if (driver != null && driver.TestConnection() && driver.Ping())
                {
                    Context.AddDriver(driver);
                }
            }
        }
        private void ScanGatewayDevices()
        {
            // Same probing as the LAN scan, applied to the endpoints found by the gateway
            // discovery.
            var endpoints = UdpDeviceFinder.GetNetGatewayEndpoints();
            foreach (var ep in endpoints)
            {
                var driver = DeviceManager.CreateModbusIpDriver(ep);
                if (driver != null && driver.TestConnection() == true && driver.Ping() == true)
                {
                    Context.AddDriver(driver);
                }
            }
        }
    }
}
