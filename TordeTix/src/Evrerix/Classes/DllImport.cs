/*
 * Gives a tree view window the Explorer visual style by calling SetWindowTheme from uxtheme.dll.
 */
using System;
using System.Runtime.InteropServices;


namespace Evrerix.Classes
{
    public class DllImport
    {
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        static extern int SetWindowTheme(IntPtr hwnd, string pszSubAppName, string pszSubIdList);

        public static void SetTreeViewTheme(IntPtr treeHandle)
        {
            // If uxtheme.dll cannot be found, the exception is swallowed and the tree keeps its
            // unthemed look.
            try { SetWindowTheme(treeHandle, "Explorer", null); }
            catch (DllNotFoundException) { }

        }
    }
}
