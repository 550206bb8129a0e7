/*
 * Applies the standard Windows Forms startup settings; Program calls it just before the main form
 * is created.
 */
namespace TordeTix
{
    static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
