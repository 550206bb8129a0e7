/*
 * Offers a lazily created shared instance that wraps one WebClient for downloads, plus network
 * checks: interface filtering, socket liveness, ping and an ARP lookup of a MAC address. Every
 * download sets the same user-agent header first, and file downloads copy the server's
 * Last-Modified header onto the local file's write time, so later date comparisons in UpdateInfo
 * see the host's time. CheckInternetAvailable stores its outcome in InternetAvailable, which
 * notifies listeners only when the value flips. SocketIsOpen and IsNetworkAvailable both depend on
 * the filter in GetNetworkInterfaces.
 */
using garnolia.Events;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace garnolia.Net
{

    public class NetUtils : PropertyChangedComponent
    {

        #region Singleton NetUtils.Instance
        private static NetUtils? instance;

        public static NetUtils Instance
        {
            // Built on the first read and reused afterwards, so all callers share one WebClient
            // and one InternetAvailable state.
            get { return instance ?? (instance = new NetUtils()); }
        }
        #endregion

        #region DLL-Import SendARP
        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        public static extern int SendARP(int DestIP, int SrcIP, [Out] byte[] pMacAddr, ref int PhyAddrLen);
        #endregion

        #region RequestMACAddress()
        [Obsolete("IPAddress.Address")]
        public static string RequestMACAddress(IPAddress ip)
        {
            // Six bytes hold an Ethernet MAC; len goes in as the buffer size and comes back as the
            // count SendARP filled, which bounds the text built below.
            byte[] mac_addr = new byte[6];
            int len = mac_addr.Length;
            string data = "";

            try
            {
                SendARP((int)ip.Address, 0, mac_addr, ref len); 
                // Gives dash-separated hex pairs, for example 00-1A-2B-3C-4D-5E for six bytes.
                data = BitConverter.ToString(mac_addr, 0, len);
            }
            catch (Exception ex)
            {

            }
            // Stays empty when an exception is thrown, so callers get an empty string rather than
            // an error.
            return data;
        }
        #endregion


        #region DownloadString(string uri)
        /// <summary>
        /// Führt ein Download des angegebenen Strings durch.
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public string DownloadString(string uri)
        {
            Client.Headers["user-agent"] = UserAgent;
            return Client.DownloadString(uri);
        }
        #endregion

        #region DownloadFile(Uri uri, string fileName)
        public void DownloadFile(Uri uri, string fileName)
        {
            Client.Headers["user-agent"] = UserAgent;
            Client.DownloadFile(uri, fileName);
            // ResponseHeaders belongs to the download just finished; the parsed date is written as
            // UTC so it lines up with UpdateInfo's UTC comparison.
            var lastModified = Client?.ResponseHeaders?["Last-Modified"];
            // A missing or unparsable header leaves the write time as the download set it.
            if (DateTime.TryParse(lastModified, null, DateTimeStyles.AdjustToUniversal, out DateTime dt))
            {
                File.SetLastWriteTimeUtc(fileName, dt);
            }
        }
        #endregion

        #region DownloadFile(UpdateInfo updateInfo)
        public void DownloadFile(UpdateInfo updateInfo)
        {
            Uri? uri = updateInfo.Link;
            string file_name = updateInfo.LocalFileName;
            Client.Headers["user-agent"] = UserAgent;

            // A null link skips the download; the header step below then reads whatever response
            // headers the client last holds.
            if (uri is not null)
            {
                try
                {
                    Client.DownloadFile(uri, file_name!);
                }
                catch (WebException ex)
                {
                    // A web failure marks the entry denied and returns before the file time is
                    // touched; Updater.DownloadFile checks this state to skip comparing dates
                    // again.
                    updateInfo.UpdateState = UpdateState.UpdateDenied;
                    return;
                }
            }
            var lastModified = Client?.ResponseHeaders?["Last-Modified"];
            if (DateTime.TryParse(lastModified, null, DateTimeStyles.AdjustToUniversal, out DateTime dt))
            {
                File.SetLastWriteTimeUtc(updateInfo.LocalFileName, dt);
            }
        }
        #endregion

        public bool SocketIsOpen(Socket? socket)
        {
            // Without any usable interface the socket counts as closed and is not polled.
            if (IsNetworkAvailable() == false)
                return false;

            bool open = false;
            try
            {
                if (socket is not null)
                {
                    if (socket.Connected)
                    {
                        // A zero-timeout poll reports readable both when data is waiting and when
                        // the peer has closed; peeking one byte tells them apart, as zero bytes
                        // read means closed.
                        if (socket.Poll(0, SelectMode.SelectRead))
                        {
                            open = socket.Receive(new byte[1], SocketFlags.Peek) != 0;
                        }
                        else
                        {
                            // Connected with nothing to read counts as open.
                            open = true;
                        }
                    }
                }

            }
            catch
            {

            }
            return open;
        }


        #region GetNetworkInterfaces()
        public List<NetworkInterface> GetNetworkInterfaces()
        {
            List<NetworkInterface> validNetInterfaces = new List<NetworkInterface>();
            // When the system reports no network at all the list stays empty.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

                foreach (NetworkInterface n in interfaces)
                {
                    // Keeps interfaces that are up, are neither loopback nor tunnel and have a
                    // non-negative speed, and drops one adapter matched by its description.
                    if ((n.OperationalStatus == OperationalStatus.Up) &&
                        (n.NetworkInterfaceType != NetworkInterfaceType.Loopback) &&
                        (n.NetworkInterfaceType != NetworkInterfaceType.Tunnel) &&
                        (n.Speed >= 0L) &&
                        !n.Description.Equals("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase))
                    {
                        validNetInterfaces.Add(n);
                    }
                }
            }
            return validNetInterfaces;
        }
        #endregion

        #region IsNetworkAvailable()

        public bool IsNetworkAvailable()
        {
            // True when at least one interface passes the filter; this does not prove the internet
            // is reachable.
            return GetNetworkInterfaces().Count > 0;
        }
        #endregion

        private readonly WebClient Client = new WebClient();
        private readonly string UserAgent = "JalteZa 3";
        private bool internetAvailable = false;

        public bool InternetAvailable
        {
            get => internetAvailable;
            set
            {
                // Only a real change raises PropertyChanged, so repeated checks with the same
                // outcome stay silent.
                if (internetAvailable != value)
                {
                    internetAvailable = value;
                    OnPropertyChanged(nameof(InternetAvailable));
                }
            }
        }

        public string? CheckInternetAvailable(string uri)
        {
            try
            {
                string html_data = DownloadString(uri);
                // Any non-empty body counts as online; an empty body or any exception sets false.
                InternetAvailable = !string.IsNullOrEmpty(html_data);
                return html_data;
            }
            catch (Exception ex)
            {
                InternetAvailable = false;
                // Null, rather than an empty string, tells the caller the request threw.
                return null;
            }
        }

        #region Ping(string hostAdress)
        /// <summary>
        /// Ping Hostadresse oder IP.
        /// </summary>
        /// <param name="hostAdress"></param>
        /// <returns></returns>
        public bool Ping(string hostAdress)
        {
            Ping pingSender = new Ping();
            // Send blocks for its default timeout; any status other than Success, such as
            // TimedOut, returns false, while exceptions from Send are not caught here.
            return pingSender.Send(hostAdress).Status == IPStatus.Success;
        }
        #endregion
    }
}
