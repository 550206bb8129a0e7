/*
 * Exposes the Evrerix.Properties.JalteZa Default settings in this namespace.
 */
namespace Evrerix.Classes.Properties
{
    internal static class JalteZa
    {
        public static Evrerix.Properties.JalteZa Default { get { return Evrerix.Properties.JalteZa.Default; } }
    }
}
