/*
 * Holds what is known about one discovered device: its reply text, the ID and MAC address parsed
 * from that reply, and its remote and optional local endpoints. The reply is read as
 * space-separated ID, MAC and address:port. Parsing stops at the first problem and keeps whatever
 * was set before it. GetLocalNetworkInterface maps the local endpoint to a network adapter, which
 * ToString shows.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace garnolia.Net;

public class EndPointInfo
{
    /// <summary>
    /// Port 502, the usual Modbus TCP port. It is public and static, so changing it affects every
    /// user.
    /// </summary>
    public static int ModbusTcpPort = 502;

    private IPEndPoint localEndPoint;
    private IPEndPoint remoteEndPoint;

    private string echo = "";
    private string idString = "";
    private string macAdress = "";

    public EndPointInfo()
    {
    }

    /// <summary>
    /// Any exception, such as a reply with fewer than three parts, is swallowed, so the ID may be
    /// set while the endpoints stay null. A port that does not parse becomes 0, and RemoteEndPoint
    /// is set only when the address parses.
    /// </summary>
    public EndPointInfo(string echo)
    {
        try
        {
            if (echo != null)
            {
                Echo = echo;
                string[] parts = echo.Split(' ');
                IdString = parts[0];
                MacAdress = parts[1];
                string[] ipAndPort = parts[2].Split(':');
                IPAddress ipAddress;
                IPAddress.TryParse(ipAndPort[0].Trim(), out ipAddress);
                int port;
                int.TryParse(ipAndPort[1], out port);
                if (ipAddress != null)
                {
                    RemoteEndPoint = new IPEndPoint(ipAddress, port);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// The given remote endpoint replaces the one parsed from the reply, even when it is null.
    /// </summary>
    public EndPointInfo(string echo, IPEndPoint remoteEndpoint, IPEndPoint localEndpoint)
        : this(echo)
    {
        RemoteEndPoint = remoteEndpoint;
        LocalEndPoint = localEndpoint;
    }

    public string Echo
    {
        get => echo;

        set
        {
            if (echo != value)
            {
                echo = value;
            }
        }
    }

    public string IdString
    {
        get => idString;

        set
        {
            if (idString != value)
            {
                idString = value;
            }
        }
    }

    public string MacAdress
    {
        get => macAdress;

        set
        {
            if (macAdress != value)
            {
                macAdress = value;
            }
        }
    }

    public IPEndPoint RemoteEndPoint
    {
        get => remoteEndPoint;

        set
        {
            if ((remoteEndPoint != value))
            {
                remoteEndPoint = value;
            }
        }
    }

    public IPEndPoint LocalEndPoint
    {
        get => localEndPoint;

        set
        {
            if ((localEndPoint != value))
            {
                localEndPoint = value;
            }
        }
    }

    public override string ToString()
    {
        NetworkInterface ni = GetLocalNetworkInterface();
        try
        {
            return $"ID='{IdString}', MAC='{MacAdress}', IP='{RemoteEndPoint?.Address}', Interface='{ni}, {ni?.Description}'";
        }
        catch (Exception ex)
        {
            return "EndPointInfo.ToString(). " + ex.Message;
        }
    }

    /// <summary>
    /// Searches every adapter's unicast addresses for the local endpoint's address and returns the
    /// first adapter that has it. Returns null when there is no local endpoint or no match.
    /// </summary>
    public NetworkInterface GetLocalNetworkInterface()
    {
        if (LocalEndPoint != null)
        {
            NetworkInterface[] interfaces = 
                NetworkInterface.GetAllNetworkInterfaces();
            foreach (var i in interfaces)
            {
                var properties = i.GetIPProperties();
                foreach (var ua in properties.UnicastAddresses)
                {
                    if (LocalEndPoint.Address.Equals(ua.Address))
                    {
                        return i;
                    }
                }
            }
        }

        return null;
    }
}
