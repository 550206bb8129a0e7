/*
 * Stand-in for an AD device, so that the drivers and bootloaders of TordeTix and Evrerix run without
 * hardware: the options, the device's memory (holding registers, coils, EEPROM, flash image), its
 * identification, reset and factory settings. Modbus.cs and Serial.cs speak the protocols on top of it.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;

namespace DeviceStandIn;

public class Device
{
    public const ushort RegControl = 49101, RegReset = 49102, RegBootloader = 49103, RegFactory = 49104,
        RegId = 49105, RegCompany = 49111, RegSerial = 49117, RegVersion = 49119, RegDate = 49120;

    public readonly ushort[] Regs = new ushort[65536];
    public readonly bool[] Coils = new bool[65536];
    public readonly byte[] Eeprom = new byte[65536];
    public byte[] Flash = new byte[0];
    public TimeSpan ClockOffset;
    public readonly Dictionary<string, string> Opt;
    public readonly string FwId, Ad232Id, BootId, BootEcho;
    public readonly bool Avr109;
    private readonly ushort[] startRegs;
    private readonly byte[] startEeprom;

    public Device(Dictionary<string, string> opt)
    {
        Opt = opt;
        FwId = Get("fwid", "");
        var v = Get("version", "0.0.0").Split('.').ToList();
        while (v.Count < 3) v.Insert(0, "0");
        string date = Get("date", DateTime.Now.ToString("MMM dd yyyy HH:mm:ss", CultureInfo.InvariantCulture));
        // AD232 'I' answer: id, version, date (3 words) and time, as DeviceAd232.FunctionReadId splits it.
        Ad232Id = $"{FwId} V{string.Join(".", v)} {date}";
        Avr109 = Get("bootloader", "ad232") == "avr109";
        BootId = Get("boot-id", Avr109 ? "AVRBOOT" : "BootL:AD232");
        string parity = Get("parity", Get("protocol", "modbus") == "ad232" ? "n" : "e");
        BootEcho = $"{BootId};{Get("baud", "19200")},8,{parity},1";
        if (opt.TryGetValue("file", out string file)) Preload(file);
        PutString(RegId, FwId, 6);
        PutString(RegCompany, Get("company", ""), 6);
        uint sn = uint.Parse(Get("serial-number", "0"));
        Regs[RegSerial] = (ushort)(sn >> 16);
        Regs[RegSerial + 1] = (ushort)sn;
        Regs[RegVersion] = (ushort)(int.Parse(v[v.Count - 2]) << 8 | int.Parse(v[v.Count - 1]));
        PutString(RegDate, string.Join(" ", date.Split(' ').Take(3)), 6);
        startRegs = (ushort[])Regs.Clone();
        startEeprom = (byte[])Eeprom.Clone();
    }

    public string Get(string key, string def) => Opt.TryGetValue(key, out string v) ? v : def;

    private void PutString(int adr, string s, int regs)
    {
        byte[] b = Encoding.Default.GetBytes(s);
        for (int i = 0; i < regs; i++)
            Regs[adr + i] = (ushort)((2 * i < b.Length ? b[2 * i] << 8 : 0) | (2 * i + 1 < b.Length ? b[2 * i + 1] : 0));
    }

    /// <summary>Start values from the value attributes of a device file (scalars and strings with an address).</summary>
    private void Preload(string file)
    {
        var doc = new XmlDocument();
        doc.Load(file);
        var de = new CultureInfo("de");
        foreach (XmlElement e in doc.SelectNodes("//*[@address and @value and @type]"))
        {
            try
            {
                if (!ushort.TryParse(e.GetAttribute("address"), out ushort a)) continue;
                string t = e.GetAttribute("type"), s = e.GetAttribute("value");
                double d = t == "string" ? 0 : double.Parse(s, NumberStyles.Any, de);
                byte[] b = t switch
                {
                    "u08" or "s08" => new[] { (byte)(int)d },
                    "u16" => BitConverter.GetBytes((ushort)d),
                    "s16" => BitConverter.GetBytes((short)d),
                    "u32" or "timestamp" or "ip4" => BitConverter.GetBytes((uint)d),
                    "s32" => BitConverter.GetBytes((int)d),
                    "single" => BitConverter.GetBytes((float)d),
                    "string" => Encoding.Default.GetBytes(s),
                    _ => null
                };
                if (b == null) continue;
                if (t == "string")
                {
                    int.TryParse(e.GetAttribute("max"), out int max);
                    Array.Resize(ref b, Math.Max(max + max % 2, b.Length + b.Length % 2));
                    PutString(a, s, b.Length / 2);
                }
                else if (b.Length == 1) Regs[a] = b[0];
                else for (int i = 0; i < b.Length / 2; i++) Regs[a + i] = (ushort)(b[b.Length - 1 - 2 * i] << 8 | b[b.Length - 2 - 2 * i]);
                Array.Copy(b, 0, Eeprom, a, Math.Min(b.Length, Eeprom.Length - a));
            }
            catch (Exception) { }
        }
    }

    /// <summary>Stores registers; the command registers act afterwards. Returns true for the bootloader call.</summary>
    public bool WriteRegs(int adr, ushort[] values)
    {
        lock (this)
        {
            Array.Copy(values, 0, Regs, adr, values.Length);
            bool In(int r) => adr <= r && r < adr + values.Length;
            if (In(RegReset)) Reset();
            if (In(RegFactory)) FactorySettings();
            return In(RegBootloader);
        }
    }

    public void Reset()
    {
        lock (this) Regs[RegControl] = 0;
        Console.WriteLine("reset");
    }

    public void FactorySettings()
    {
        lock (this)
        {
            Array.Copy(startRegs, Regs, Regs.Length);
            Array.Copy(startEeprom, Eeprom, Eeprom.Length);
            Array.Clear(Coils, 0, Coils.Length);
        }
        Console.WriteLine("factory settings");
    }

    public void Program(int adr, byte[] data)
    {
        lock (this)
        {
            if (Flash.Length < adr + data.Length)
            {
                int old = Flash.Length;
                Array.Resize(ref Flash, adr + data.Length);
                for (int i = old; i < adr; i++) Flash[i] = 0xFF;
            }
            Array.Copy(data, 0, Flash, adr, data.Length);
        }
    }

    public byte[] ReadFlash(int adr, int count)
    {
        lock (this) return Enumerable.Range(adr, count).Select(i => i < Flash.Length ? Flash[i] : (byte)0xFF).ToArray();
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        var opt = new Dictionary<string, string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--udp") opt["udp"] = "";
            else if (args[i].StartsWith("--") && i + 1 < args.Length) opt[args[i].Substring(2)] = args[++i];
            else { opt.Clear(); break; }
        }
        if (!opt.ContainsKey("fwid"))
        {
            Console.Error.WriteLine("DeviceStandIn --fwid ID [--version 4.66.28] [--serial-number N] [--company TEXT] [--date 'Dec 18 2025 10:37:00']\n" +
                "  [--tcp 502 (0: off)] [--ip 127.0.0.1] [--udp [--udp-id ID]] [--file device.xml]\n" +
                "  [--serial PTY --protocol modbus|ad232 --slave 1 --baud 19200 --parity e|n|o --bootloader ad232|avr109 --boot-id TEXT --page 128]");
            return 2;
        }
        var dev = new Device(opt);
        int tcp = int.Parse(dev.Get("tcp", "502"));
        if (tcp > 0)
        {
            var listener = new TcpListener(IPAddress.Parse(dev.Get("ip", "127.0.0.1")), tcp);
            listener.Start();
            new Thread(() => Modbus.ServeTcp(dev, listener)) { IsBackground = true }.Start();
            Console.WriteLine($"Modbus TCP on {listener.LocalEndpoint}");
        }
        if (opt.ContainsKey("udp")) new Thread(() => Modbus.ServeUdp(dev, tcp)) { IsBackground = true }.Start();
        if (opt.TryGetValue("serial", out string path)) Serial.Run(dev, path);
        else Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
