/*
 * Picks one entry of a string array by the configured language index.
 */
using TordeTix.Xml;

using Serilog;

namespace TordeTix.Utils;

public static class Extensions
{
    public static string Lang(this string[] s) => s[XmlAppSettings.LanguageIdx];
}
