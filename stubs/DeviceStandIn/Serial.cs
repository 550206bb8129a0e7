/*
 * Stand-in for an AD device on a serial line (one end of a socat pty pair): Modbus RTU or the AD232
 * protocol, and after the bootloader call the AD232 bootloader (echoing every byte, as a duplex line
 * does) or the AVR109 (xboot) bootloader, both as TordeTix's and Evrerix's bootloader classes drive them.
 */
using System.Collections.Concurrent;
using System.Text;

namespace DeviceStandIn;

public class Pty
{
    private readonly FileStream writer;
    private readonly BlockingCollection<byte> received = new();

    public Pty(string path)
    {
        var reader = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
        writer = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        new Thread(() =>
        {
            var b = new byte[512];
            try
            {
                for (int n; (n = reader.Read(b, 0, b.Length)) > 0;)
                    for (int i = 0; i < n; i++) received.Add(b[i]);
            }
            catch (IOException) { }
            received.CompleteAdding();
        }) { IsBackground = true }.Start();
    }

    /// <summary>Next byte, or -1 after timeoutMs (-1: wait for ever).</summary>
    public int Read(int timeoutMs = -1)
    {
        if (received.TryTake(out byte b, timeoutMs)) return b;
        if (received.IsCompleted) throw new EndOfStreamException("serial line closed");
        return -1;
    }

    public void Write(params byte[] b)
    {
        writer.Write(b, 0, b.Length);
        writer.Flush();
    }
}

public static class Serial
{
    public static void Run(Device dev, string path)
    {
        var port = new Pty(path);
        string protocol = dev.Get("protocol", "modbus");
        Console.WriteLine($"{protocol} on {path}");
        if (protocol == "ad232") Ad232(dev, port);
        else Modbus.ServeRtu(dev, port, byte.Parse(dev.Get("slave", "1")));
    }

    private static int Arg(Pty p)
    {
        int b = p.Read(2000);
        return b >= 0 ? b : throw new TimeoutException();
    }

    private static void Ad232(Device dev, Pty p)
    {
        while (true)
        {
            int c = p.Read();
            try
            {
                switch (c)
                {
                    case 'I':
                        p.Write(Encoding.ASCII.GetBytes(dev.Ad232Id + "\0"));
                        break;
                    case 'c':
                        int adr = Arg(p) << 8 | Arg(p);
                        lock (dev) p.Write(dev.Eeprom[adr]);
                        break;
                    case 'L':
                        adr = Arg(p) << 8 | Arg(p);
                        byte v = (byte)Arg(p);
                        lock (dev) dev.Eeprom[adr] = v;
                        p.Write(v);
                        break;
                    case '7':
                        // hour, minute, second, day, month, year-2000; a day of 0 only reads the clock
                        int[] t = Enumerable.Range(0, 6).Select(_ => Arg(p)).ToArray();
                        if (t[3] != 0) dev.ClockOffset = new DateTime(2000 + t[5], t[4], t[3], t[0], t[1], t[2]) - DateTime.Now;
                        DateTime now = DateTime.Now + dev.ClockOffset;
                        p.Write((byte)now.Hour, (byte)now.Minute, (byte)now.Second, (byte)now.Day, (byte)(now.Month - 1), (byte)now.Year, (byte)(now.Year >> 8));
                        break;
                    case 'R':
                        Arg(p);
                        p.Write(Encoding.ASCII.GetBytes(dev.BootEcho + "\0"));
                        Bootloader(dev, p);
                        break;
                    case 'a':
                        Arg(p);
                        Arg(p);
                        dev.Reset();
                        break;
                    case 'A':
                        Arg(p);
                        Arg(p);
                        dev.FactorySettings();
                        p.Write((byte)'A', 0);
                        break;
                }
            }
            catch (TimeoutException) { }
            catch (ArgumentException) { }
        }
    }

    public static void Bootloader(Device dev, Pty p)
    {
        Console.WriteLine($"bootloader {dev.BootId}");
        if (dev.Avr109) Avr109(dev, p);
        else Ad232Boot(dev, p, int.Parse(dev.Get("page", "128")));
        Console.WriteLine($"application, flash image {dev.Flash.Length} bytes");
    }

    private static int Echo(Pty p)
    {
        int b = Arg(p);
        p.Write((byte)b);
        return b;
    }

    private static void Ad232Boot(Device dev, Pty p, int page)
    {
        while (true)
        {
            int c = p.Read();
            if (c == '3')
            {
                p.Read(200);
                p.Read(200);
                return;
            }
            p.Write((byte)c);
            try
            {
                if (c == 'I') p.Write(Encoding.ASCII.GetBytes(dev.BootId + "\0"));
                else if (c == '1') p.Write(dev.ReadFlash(0, dev.Flash.Length));
                else if (c == '#')
                {
                    // '#', address bits 8..15, address bits 0..7 or'ed with bits 16..23, then one page
                    int hi = Echo(p), lo = Echo(p);
                    int adr = hi << 8 | (lo & ~(page - 1) & 0xFF) | (lo & (page - 1)) << 16;
                    byte[] data = Enumerable.Range(0, page).Select(_ => (byte)Echo(p)).ToArray();
                    dev.Program(adr, data);
                    p.Write((byte)~data[page - 1]);
                }
            }
            catch (TimeoutException) { }
        }
    }

    private static void Avr109(Device dev, Pty p)
    {
        int adr = 0;
        while (true)
        {
            int c = p.Read();
            try
            {
                switch (c)
                {
                    case 'S':
                        p.Write(Encoding.ASCII.GetBytes(dev.BootId));
                        break;
                    case 'I':
                        // the AD232 driver asks 'I' after its call, and takes the serial settings after ';'
                        p.Write(Encoding.ASCII.GetBytes(dev.BootEcho + "\0"));
                        break;
                    case 'e':
                        lock (dev) dev.Flash = new byte[0];
                        p.Write(13);
                        break;
                    case 'A':
                        adr = 2 * (Arg(p) << 8 | Arg(p));
                        p.Write(13);
                        break;
                    case 'B':
                        int n = Arg(p) << 8 | Arg(p), mem = Arg(p);
                        byte[] data = Enumerable.Range(0, n).Select(_ => (byte)Arg(p)).ToArray();
                        // A block of any memory type other than 'F' is read and answered with CR
                        // but not stored, whereas an AVR109 bootloader writes an 'E' block into
                        // its EEPROM; the address still moves on by the block length in both
                        // cases.
                        if (mem == 'F') dev.Program(adr, data);
                        adr += n;
                        p.Write(13);
                        break;
                    case 'g':
                        n = Arg(p) << 8 | Arg(p);
                        // The memory type byte is read and ignored here, so a read with type 'E'
                        // returns flash bytes, whereas an AVR109 bootloader answers it from its
                        // EEPROM.
                        Arg(p);
                        p.Write(dev.ReadFlash(adr, n));
                        adr += n;
                        break;
                    case 'E':
                        // CR, then the blank that Evrerix's AdBootloaderAvr109.Exit reads as well
                        p.Write(13, (byte)' ');
                        return;
                    default:
                        p.Write((byte)'?');
                        break;
                }
            }
            catch (TimeoutException) { }
        }
    }
}
