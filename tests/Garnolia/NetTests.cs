/*
 * Tests the Updater singleton and EndPointInfo. Updater reads "url;time" lines and compares each
 * time with the last write time of the local file of that name. It sorts the entries into current,
 * available and downgrade lists, and a download takes the server's date. Because Updater.Instance
 * is shared, each test builds its own directory and list before asserting. EndPointInfo parses a
 * discovery reply of id, MAC and host:port.
 */
using garnolia.Net;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace Tests.Garnolia;

public sealed class UpdaterTests : IDisposable
{
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    private static readonly DateTime Stamp = new(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// The list time is written as local time in sortable format, matching the UTC Stamp that the
    /// local files get.
    /// </summary>
    private static readonly string Host = Stamp.ToLocalTime().ToString("s");
    public void Dispose() => Directory.Delete(dir, true);

    private static string[] Names(List<UpdateInfo> infos) => infos.Select(i => i.FileName).OrderBy(n => n).ToArray();

    [Fact]
    public void LocalFilesAreComparedWithTheList()
    {
        // An equal time counts as current, an older local file or a missing one as an update, and
        // a newer one as a downgrade.
        foreach (var (name, days) in new[] { ("current.bin", 0), ("old.bin", -1), ("newer.bin", 1) })
        {
            File.WriteAllText(Path.Combine(dir, name), name);
            File.SetLastWriteTimeUtc(Path.Combine(dir, name), Stamp.AddDays(days));
        }
        var list = Path.Combine(dir, "list.csv");
        File.WriteAllText(list, string.Join("\n", new[] { "current.bin", "old.bin", "newer.bin", "missing.bin" }
            .Select(n => $"http://127.0.0.1/fw/{n};{Host}")));

        Updater.Instance.CreateUpdateInfos(new Uri(list).AbsoluteUri, dir);

        Assert.True(Updater.Instance.UpdateFilesAvailable());
        Assert.Equal(new[] { "current.bin" }, Names(Updater.Instance.UpdatesCurrent));
        Assert.Equal(new[] { "missing.bin", "old.bin" }, Names(Updater.Instance.UpdatesAvailable));
        Assert.Equal(new[] { "newer.bin" }, Names(Updater.Instance.DowngradesAvailable));

        // A list that cannot be loaded leaves the four entries of the previous call in place,
        // while DownloadUpdates throws.
        var missing = new Uri(Path.Combine(dir, "none.csv")).AbsoluteUri;   // the list download fails
        Updater.Instance.CreateUpdateInfos(missing, dir);
        Assert.Equal(4, Updater.Instance.UpdateInfos.Count);
        Assert.ThrowsAny<WebException>(() => Updater.Instance.DownloadUpdates(missing, dir));
    }

    [Fact]
    public void DownloadFetchesUpdatesAndTakesTheServerDate()
    {
        // Binding to port 0 lets the system choose a free port, which is released again so
        // HttpListener can take it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var http = new HttpListener();
        http.Prefixes.Add($"http://127.0.0.1:{port}/");
        http.Start();
        var server = Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext c;
                // GetContext throws once http.Close runs in the finally block, and that ends the
                // server loop.
                try { c = http.GetContext(); } catch { return; }
                var path = c.Request.Url.AbsolutePath;
                byte[] body = path == "/list.csv"
                    ? Encoding.ASCII.GetBytes($"http://127.0.0.1:{port}/fw/app.bin;{Host}\nhttp://127.0.0.1:{port}/fw/gone.bin;{Host}")
                    : Encoding.ASCII.GetBytes("firmware");
                // gone.bin answers 404, and its entry must end as UpdateDenied while app.bin is
                // saved and counted as current.
                c.Response.StatusCode = path == "/fw/gone.bin" ? 404 : 200;
                c.Response.Headers.Add("Last-Modified", Stamp.ToString("r"));
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        });
        try
        {
            Updater.Instance.DownloadUpdates($"http://127.0.0.1:{port}/list.csv", dir);
        }
        finally { http.Close(); }

        Assert.Equal("firmware", File.ReadAllText(Path.Combine(dir, "app.bin")));
        Assert.Equal(new[] { "app.bin" }, Names(Updater.Instance.UpdatesCurrent));
        Assert.Equal(UpdateState.UpdateDenied, Updater.Instance.UpdateInfos.Single(i => i.FileName == "gone.bin").UpdateState);
    }
}

public class EndPointInfoTests
{
    [Theory]
    [InlineData("AD-4711 00:1A:2B:3C:4D:5E 127.0.0.1:502", "AD-4711", "00:1A:2B:3C:4D:5E", "127.0.0.1:502")]
    [InlineData("AD-4711 00:1A:2B:3C:4D:5E 127.0.0.1:x", "AD-4711", "00:1A:2B:3C:4D:5E", "127.0.0.1:0")]
    [InlineData("AD-4711 00:1A:2B:3C:4D:5E device:502", "AD-4711", "00:1A:2B:3C:4D:5E", null)]
    [InlineData("AD-4711", "AD-4711", "", null)]
    public void DiscoveryReplyIsParsed(string reply, string id, string mac, string? remote)
    {
        var info = new EndPointInfo(reply);
        Assert.Equal((id, mac, remote), (info.IdString, info.MacAdress, info.RemoteEndPoint?.ToString()));
    }

    [Fact]
    public void ReplyFromASocketUsesItsEndpointsAndFindsTheAdapter()
    {
        var sender = new IPEndPoint(IPAddress.Loopback, 44444);
        var info = new EndPointInfo("AD-4711 00:1A:2B:3C:4D:5E 10.0.0.9:502", sender, new IPEndPoint(IPAddress.Loopback, 0));
        // When a sender is given, RemoteEndPoint is the sender and not the address in the reply
        // text.
        Assert.Equal(sender, info.RemoteEndPoint);
        Assert.NotNull(info.GetLocalNetworkInterface());
    }
}
