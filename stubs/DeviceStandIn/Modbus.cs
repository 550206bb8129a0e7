/*
 * Stand-in for an AD device: its Modbus slave (functions 1, 3, 5, 6, 16) over TCP and RTU, the RTU
 * report slave id (0x11) as DeviceDriverModbusRtu reads it, the bootloader call by register 0xBFCF, and
 * the UDP discovery answer "ID MAC ip:port" that garnolia's UdpDeviceFinder expects.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace DeviceStandIn;

public static class Modbus
{
    /// <summary>Answers one request PDU (function code first) with the answer PDU.</summary>
    public static byte[] Process(Device dev, byte[] p, out bool bootCall)
    {
        bootCall = false;
        int fc = p[0];
        if (fc is not (1 or 3 or 5 or 6 or 16)) return new byte[] { (byte)(fc | 0x80), 1 };
        if (p.Length < 5) return new byte[] { (byte)(fc | 0x80), 3 };
        int a = p[1] << 8 | p[2], n = p[3] << 8 | p[4];
        byte[] echo = p.Take(5).ToArray();
        if (fc is 5 or 6) n = 1;
        if (n < 1 || n > (fc == 1 ? 2000 : 125) || fc == 16 && (p.Length < 6 + 2 * n || p[5] != 2 * n)) return new byte[] { (byte)(fc | 0x80), 3 };
        if (a + n > 65536) return new byte[] { (byte)(fc | 0x80), 2 };
        lock (dev)
        {
            switch (fc)
            {
                case 1:
                    var r = new byte[2 + (n + 7) / 8];
                    r[0] = 1;
                    r[1] = (byte)(r.Length - 2);
                    for (int i = 0; i < n; i++) if (dev.Coils[a + i]) r[2 + i / 8] |= (byte)(1 << (i % 8));
                    return r;
                case 3:
                    r = new byte[2 + 2 * n];
                    r[0] = 3;
                    r[1] = (byte)(2 * n);
                    for (int i = 0; i < n; i++)
                    {
                        r[2 + 2 * i] = (byte)(dev.Regs[a + i] >> 8);
                        r[3 + 2 * i] = (byte)dev.Regs[a + i];
                    }
                    return r;
                case 5:
                    dev.Coils[a] = p[3] == 0xFF;
                    return echo;
                case 6:
                    bootCall = dev.WriteRegs(a, new[] { (ushort)(p[3] << 8 | p[4]) });
                    return echo;
                default:
                    bootCall = dev.WriteRegs(a, Enumerable.Range(0, n).Select(i => (ushort)(p[6 + 2 * i] << 8 | p[7 + 2 * i])).ToArray());
                    return echo;
            }
        }
    }

    public static void ServeTcp(Device dev, TcpListener listener)
    {
        while (true)
        {
            TcpClient c = listener.AcceptTcpClient();
            new Thread(() => ServeTcpClient(dev, c)) { IsBackground = true }.Start();
        }
    }

    private static void ServeTcpClient(Device dev, TcpClient c)
    {
        try
        {
            using (c)
            using (var s = c.GetStream())
            {
                var h = new byte[7];
                while (ReadAll(s, h))
                {
                    int len = h[4] << 8 | h[5];
                    if (len < 2 || len > 254) return;
                    var pdu = new byte[len - 1];
                    if (!ReadAll(s, pdu)) return;
                    byte[] r = Process(dev, pdu, out _);
                    var o = new byte[7 + r.Length];
                    Array.Copy(h, o, 7);
                    o[4] = (byte)((r.Length + 1) >> 8);
                    o[5] = (byte)(r.Length + 1);
                    Array.Copy(r, 0, o, 7, r.Length);
                    s.Write(o, 0, o.Length);
                }
            }
        }
        catch (IOException) { }
    }

    private static bool ReadAll(Stream s, byte[] b)
    {
        for (int n = 0, k; n < b.Length; n += k)
            if ((k = s.Read(b, n, b.Length - n)) <= 0) return false;
        return true;
    }

    /// <summary>RTU frames end where their function code says; a bad CRC or a stalled frame drops bytes until one fits.</summary>
    public static void ServeRtu(Device dev, Pty port, byte slave)
    {
        var buf = new List<byte>();
        while (true)
        {
            int b = port.Read(buf.Count == 0 ? -1 : 100);
            if (b < 0)
            {
                buf.Clear();
                continue;
            }
            buf.Add((byte)b);
            while (buf.Count >= 2)
            {
                int need = buf[1] switch { 1 or 3 or 5 or 6 => 8, 0x11 => 4, 16 => buf.Count < 7 ? int.MaxValue : 9 + buf[6], _ => 0 };
                if (need > buf.Count) break;
                byte[] f = buf.Take(need).ToArray();
                if (need > 0 && Crc(f, need - 2) == (f[need - 2] | f[need - 1] << 8))
                {
                    buf.RemoveRange(0, need);
                    if (f[0] == slave || f[0] == 0) Answer(dev, port, f);
                }
                else buf.RemoveAt(0);
            }
        }
    }

    private static void Answer(Device dev, Pty port, byte[] f)
    {
        byte[] r;
        bool boot = false;
        if (f[1] == 0x11)
        {
            // byte count covers the id text; the run indicator byte follows it, as DeviceDriverModbusRtu reads it
            byte[] id = Encoding.ASCII.GetBytes(dev.FwId).Take(250).ToArray();
            r = new byte[] { 0x11, (byte)id.Length }.Concat(id).Concat(new byte[] { 0xFF }).ToArray();
        }
        else r = Process(dev, f.Skip(1).Take(f.Length - 3).ToArray(), out boot);
        if (boot)
        {
            // the bootloader call is answered with text up to a zero byte, not with a Modbus answer
            port.Write(Encoding.ASCII.GetBytes(dev.BootEcho + "\0"));
            Serial.Bootloader(dev, port);
            return;
        }
        int a = f[2] << 8 | f[3], n = f[1] == 16 ? f[4] << 8 | f[5] : 1;
        // like the bootloader call, the reset is sent by hand and not answered: the device restarts at once
        if (f[0] == 0 || f[1] is 6 or 16 && a <= Device.RegReset && Device.RegReset < a + n) return;
        byte[] o = new[] { f[0] }.Concat(r).Concat(new byte[2]).ToArray();
        int crc = Crc(o, o.Length - 2);
        o[o.Length - 2] = (byte)crc;
        o[o.Length - 1] = (byte)(crc >> 8);
        port.Write(o);
    }

    public static int Crc(byte[] b, int count)
    {
        int crc = 0xFFFF;
        for (int i = 0; i < count; i++)
        {
            crc ^= b[i];
            for (int j = 0; j < 8; j++) crc = (crc & 1) != 0 ? crc >> 1 ^ 0xA001 : crc >> 1;
        }
        return crc;
    }

    /// <summary>Answers every datagram on port 44444 with "ID MAC ip:port" (ID: --udp-id, else --fwid). Run it only inside a network namespace.</summary>
    public static void ServeUdp(Device dev, int tcpPort)
    {
        using var udp = new UdpClient(new IPEndPoint(IPAddress.Any, 44444));
        Console.WriteLine("UDP discovery on port 44444");
        while (true)
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            udp.Receive(ref from);
            IPAddress ip;
            using (var s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                s.Connect(from);
                ip = ((IPEndPoint)s.LocalEndPoint).Address;
            }
            var nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.GetIPProperties().UnicastAddresses.Any(u => u.Address.Equals(ip)));
            string mac = BitConverter.ToString(nic?.GetPhysicalAddress().GetAddressBytes() ?? new byte[6]);
            byte[] txt = Encoding.Default.GetBytes($"{dev.Get("udp-id", dev.FwId)} {mac} {ip}:{tcpPort}");
            udp.Send(txt, txt.Length, from);
        }
    }
}
