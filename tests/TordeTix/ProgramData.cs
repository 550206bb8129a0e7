using global::TordeTix.IO;

namespace Tests.TordeTix;

/// <summary>
/// Puts the data shipped in TordeTix/src/TordeTix/Data where PathSettings looks, as the README's start does;
/// the header takes the name of the running exe (under the test host: testhost.xml).
/// </summary>
public static class ProgramData
{
    public static string Repo { get; } = FindRepo();
    public static string DataDir => Path.Combine(Repo, "TordeTix", "src", "TordeTix", "Data");
    public static string WebDir => Path.Combine(Repo, "TordeTix", "src", "TordeTix", "WebServer");

    static string FindRepo()
    {
        var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "TordeTix.sln"))) dir = dir.Parent;
        return dir.FullName;
    }

    public static void Install()
    {
        Directory.CreateDirectory(PathSettings.ProgramDataPath);
        foreach (var f in Directory.GetFiles(DataDir))
            File.Copy(f, Path.Combine(PathSettings.ProgramDataPath, Path.GetFileName(f)), true);
        File.Copy(Path.Combine(DataDir, "TordeTix.xml"), PathSettings.HeaderFilename, true);
    }
}
