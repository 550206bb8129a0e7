/*
 * Runs the Forms.JalteZa window as the main form, passing it the command-line arguments.
 */
using System;
using System.Windows.Forms;

namespace Evrerix
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new Forms.JalteZa(args));
        }
    }
}
