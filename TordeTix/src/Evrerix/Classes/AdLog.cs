/*
 * Appends timestamped log lines, or semicolon-joined CSV rows, to one file and passes each logged
 * event to EventLogged listeners.
 */
using System;
using System.IO;
using System.Reflection;

namespace Evrerix.Classes
{
    public class AdLogEvent
    {
        public string LogText { get; private set; }

        public AdLogEvent(string level, MethodBase methodbase, string text)
        {
            // Each line reads day.month.year time, level, method name, then text; a null method
            // leaves the name empty.
            LogText = string.Format("{0:dd.MM.yy HH:mm:ss} {1} {2}: {3}", DateTime.Now, level, methodbase?.Name, text);
        }
    }

    public class AdLog
    {
        public string Filename { get; private set; }

        public event EventHandler<AdEventLoggedEventArgs> EventLogged;

        public AdLog(string filename)
        {
            Filename = filename;
        }

        public void LogCsv(string[] values)
        {
            File.AppendAllText(Filename, string.Join(";", values) + Environment.NewLine);
        }

        public void LogError(MethodBase methodbase, string text) { Log("Error", methodbase, text); }
        public void LogWarning(MethodBase methodbase, string text) { Log("Warning", methodbase, text); }
        public void LogInfo(MethodBase methodbase, string text) { Log("Info", methodbase, text); }

        /// <summary>
        /// The lock stops concurrent Log calls on one instance from interleaving their appends.
        /// EventLogged is raised after the lock is released, so handlers run without holding it.
        /// </summary>
        private void Log(string level, MethodBase methodbase, string text)
        {
            AdLogEvent logevent = new AdLogEvent(level, methodbase, text);
            lock (this)
            {
                File.AppendAllText(Filename, logevent.LogText + Environment.NewLine);
            }
            EventLogged?.Invoke(this, new AdEventLoggedEventArgs(logevent));
        }
    }
}
