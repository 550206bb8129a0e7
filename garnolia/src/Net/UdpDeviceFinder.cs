/*
 * Discovers devices on the local networks by sending a fixed search text as a UDP broadcast to a
 * fixed port from each local IPv4 address and reading the replies. FindAllDevices gathers replies
 * into a list, and the two Get methods split that list by whether a reply's echo contains the
 * search text: gateways on one side, all other devices on the other. ScanAllDevices performs the
 * same broadcast with a longer wait and reports each reply through the EndpointInfoFound event
 * instead of returning a list. Events are static and raised with a null sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using garnolia.Events;

namespace garnolia.Net
{
    public static class UdpDeviceFinder
    {
        /// <summary>
        /// Serves as both the broadcast payload and the filter key, so changing it changes which
        /// replies count as gateways; the trailing space is part of the match.
        /// </summary>
        public static readonly string SearchId = "NETGW-100 ";
        public static readonly int SearchPort = 44444;

        public static event EventHandler<EndpointInfoEventArgs>? EndpointInfoFound;

        private static void OnEndpointInfoFound(object? endpointinfo)
        {
            EndpointInfoFound?.Invoke(null, new EndpointInfoEventArgs(endpointinfo));
        }

        public static event EventHandler<MessageEventArgs>? Message;

        private static void OnMessage(string msg)
        {
            Message?.Invoke(null, new MessageEventArgs(msg));
        }

        /// <summary>
        /// Liefert alle Netgateways im Netzwerk die Broadcast im Netzwerk beantworten.
        /// </summary>
        /// <returns>Eine Liste von EndPointInfos.</returns>
        public static List<EndPointInfo> GetNetGatewayEndpoints()
        {
            List<EndPointInfo> endpoints = FindAllDevices();
            // Replies whose echo contains the search id count as gateways; all others are removed.
            endpoints.RemoveAll(info => !info.Echo.Contains(SearchId));

            return endpoints;
        }

        /// <summary>
        /// Liefert alle Ad-Geräte im Netzwerk die Broadcast im Netzwerk beantworten.
        /// </summary>
        /// <returns>Eine Liste von EndPointInfos.</returns>
        public static List<EndPointInfo> GetAdDeviceEndpoints()
        {
            List<EndPointInfo> endpoints =  FindAllDevices();
            // The inverse filter: replies containing the search id are dropped, leaving the other
            // devices.
            endpoints.RemoveAll(info => info.Echo.Contains(SearchId));

            return endpoints;
        }

        public static List<IPAddress> GetLocalIPv4()
        {
            List<IPAddress> validIPs = new List<IPAddress>();
            var interfaces = NetworkInterface.GetAllNetworkInterfaces();

            foreach (var network_interface in interfaces)
            {
                // Up, non-loopback interfaces only; unlike NetUtils there is no tunnel or speed
                // filter, and only IPv4 unicast addresses are kept.
                if (network_interface.OperationalStatus == OperationalStatus.Up && network_interface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    foreach (UnicastIPAddressInformation info in network_interface.GetIPProperties().UnicastAddresses)
                    {
                        if(info.Address.AddressFamily == AddressFamily.InterNetwork)
                            validIPs.Add(info.Address);
                    }
                }
            }
            return validIPs;
        }

        public static List<EndPointInfo> FindAllDevices()
        {
            List<EndPointInfo> endpoints = new List<EndPointInfo>();

            foreach (var ip in GetLocalIPv4())
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    // Port 0 lets the system pick a free port; binding to this local address sends
                    // the broadcast from that interface and records it as the reply's local
                    // endpoint.
                    IPEndPoint local = new IPEndPoint(ip, 0);
                    using (UdpClient udp = new UdpClient(local))
                    {
                        try
                        {
                            // Each Receive waits at most 50 ms; a timeout throws and is swallowed
                            // by the inner catch.
                            udp.Client.ReceiveTimeout = 50;
                            udp.EnableBroadcast = true;

                            IPEndPoint remote = new IPEndPoint(IPAddress.Broadcast, SearchPort);

                            byte[] buffer = Encoding.Default.GetBytes(SearchId);

                            udp.Send(buffer, buffer.Length, remote);

                            // Gives devices 50 ms to answer before the first read; with no replies
                            // the single Receive times out and the loop ends because Available is
                            // 0.
                            System.Threading.Thread.Sleep(50);

                            // Reads at least once, then continues only while bytes are already
                            // queued; replies arriving after the queue is empty are not read.
                            do
                            {
                                try
                                {
                                    IPEndPoint? resolved = null;
                                    byte[] responded = udp.Receive(ref resolved);
                                    // Reply bytes are decoded with the system default encoding,
                                    // the same one used for the query; resolved holds the sender's
                                    // address.
                                    EndPointInfo device = new EndPointInfo(Encoding.Default.GetString(responded), resolved!, local);

                                    endpoints.Add(device);
                                }
                                catch { }
                            }
                            while (udp.Available > 0);
                        }
                        catch { }
                    }
                }
            }

            return endpoints;
        }

        public static void ScanAllDevices()
        {
            // Local addresses come from DNS for the host name here, not from interface status, so
            // the set can differ from FindAllDevices.
            foreach (var ip in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    IPEndPoint local = new IPEndPoint(ip, 0);
                    using (UdpClient udp = new UdpClient(local))
                    {
                        try
                        {
                            // One second per Receive: the loop stops at the first timeout or
                            // error, that is once no device has answered for a second.
                            udp.Client.ReceiveTimeout = 1000;
                            udp.EnableBroadcast = true;

                            IPEndPoint remote = new IPEndPoint(IPAddress.Broadcast, SearchPort);

                            byte[] buffer = Encoding.Default.GetBytes(SearchId);

                            udp.Send(buffer, buffer.Length, remote);

                            do
                            {
                                try
                                {
                                    IPEndPoint? resolved = null;

                                    byte[] responded = udp.Receive(ref resolved);

                                    var reply = Encoding.Default.GetString(responded);
                                    // Each reply is raised as it arrives, on the calling thread,
                                    // so subscribers see devices before the scan ends.
                                    OnEndpointInfoFound(new EndPointInfo(reply, resolved!, local));
                                }
                                catch
                                {
                                    break;
                                }
                            }
                            while (true);
                        }
                        catch { }
                    }
                }
            }
        }
    }
}
