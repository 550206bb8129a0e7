using System.Diagnostics;
using System.Text;

namespace Tests;

/// <summary>
/// The device stand-in as a process, on the device side of a socat pty pair when a tty is given (the port the program
/// opens); its output is kept for the tests. Dispose stops both and deletes the links socat leaves behind.
/// </summary>
public sealed class StandInProcess : IDisposable
{
    private readonly List<Process> processes = new();
    private readonly StringBuilder output = new();
    private readonly string[] links;

    public StandInProcess(string args, string? tty = null, string? devSide = null)
    {
        links = tty == null ? new string[0] : new[] { tty, devSide! };
        Array.ForEach(links, File.Delete);
        if (tty != null)
        {
            Start("socat", $"pty,raw,echo=0,link={tty} pty,raw,echo=0,link={devSide}");
            Wait(() => File.Exists(devSide));
            args = $"--tcp 0 --serial {devSide} {args}";
        }
        Start("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStandIn.exe")}\" {args}");
        Said(devSide ?? " on ");
    }

    public string Output { get { lock (output) return output.ToString(); } }

    /// <summary>Waits up to 10 s for the stand-in to print text.</summary>
    public bool Said(string text)
    {
        Wait(() => Output.Contains(text));
        return Output.Contains(text);
    }

    private static void Wait(Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
    }

    private void Start(string file, string args)
    {
        var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true })!;
        p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
        processes.Add(p);
    }

    public void Dispose()
    {
        foreach (var p in processes.AsEnumerable().Reverse())
        {
            try { p.Kill(); p.WaitForExit(5000); } catch (InvalidOperationException) { }
            p.Dispose();
        }
        Array.ForEach(links, File.Delete);
    }
}
