/*
 * Splits the process command line at '/' and passes each piece to a callback as a command word and
 * its first argument.
 */
using System;

namespace garnolia.Utils;

public static class CommandlineParser
{
    public static void Parse(Action<string, string> ExecuteCommand)
    {
        string commandline = Environment.CommandLine;
        // The first piece is the program path, so "app.exe /port COM3 /log" calls back with
        // ("app.exe",""), then ("port","COM3"), then ("log","").
        foreach (string cmd in commandline.Split('/'))
        {
            string[] items = cmd.Split(' ');
            string command = items[0].Trim();
            string arg = items.Length == 1 ? "" : items[1].Trim();
            ExecuteCommand.Invoke(command, arg);
        }
    }
}
