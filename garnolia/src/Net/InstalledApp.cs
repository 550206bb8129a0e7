/*
 * Reads installed applications from the Windows uninstall registry keys. GetInstalledApps searches
 * three uninstall locations in a fixed order: the current user, the local machine, and the 32-bit
 * view under Wow6432Node. For each location, a private helper adds one entry per subkey that has a
 * non-blank DisplayName, unless an entry with that exact name is already in the list.
 * GetInstalledApp then returns the first entry whose name contains the given text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace garnolia.Net
{
    public class InstalledApp
    {
        public int EstimatedSize { get; private set; }
        public string DisplayName { get; private set; } = "";
        public string DisplayVersion { get; private set; } = "";
        public string InstallDate { get; private set; } = "";

        public InstalledApp(string displayname, string displayversion, string installdate, int estimatedsize)
        {
            DisplayName = displayname;
            DisplayVersion = displayversion;
            InstallDate = installdate;
            EstimatedSize = estimatedsize;
        }

        /// <summary>
        /// Contains is an ordinal, case-sensitive match, so "tix" does not find "TordeTix"; the
        /// result is null when nothing matches.
        /// </summary>
        public static InstalledApp? GetInstalledApp(string app_name)
        {
            return GetInstalledApps().Find(fi => fi.DisplayName.Contains(app_name));
        }

        public static List<InstalledApp> GetInstalledApps()
        {
            List<InstalledApp> installedApps = new List<InstalledApp>();

            // Entries with the same display name are dropped after the first, so the order of
            // these calls decides which one is kept: current-user entries come before machine-wide
            // ones.
            GetInstalledApps(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", ref installedApps);
            GetInstalledApps(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", ref installedApps);
            GetInstalledApps(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall", ref installedApps);

            return installedApps;
        }

        private static void GetInstalledApps(RegistryKey regkey, string search, ref List<InstalledApp> apps)
        {
            using RegistryKey? key = regkey.OpenSubKey(search);

            // A location that does not exist is skipped and leaves the list unchanged.
            if (key is null)
                return;

            foreach (string skName in key.GetSubKeyNames())
            {
                using (RegistryKey? sk = key.OpenSubKey(skName))
                {
                    if (sk is not null)
                    {
                        var displayname = sk.GetValue("DisplayName") as string;

                        if (!string.IsNullOrWhiteSpace(displayname))
                        {
                            // A name already taken by an earlier entry is skipped even when its
                            // version or size differs.
                            InstalledApp? installed_app = apps.Find(fi => fi.DisplayName == displayname);

                            if (installed_app is null)
                            {
                                string? displayversion;
                                try
                                {
                                    // The "as string" cast yields null for a value that is not a
                                    // string, and that null becomes "" when the entry is built.
                                    displayversion = sk.GetValue("DisplayVersion") as string;
                                }
                                catch (Exception e)
                                {
                                    displayversion = "";
                                }

                                string? installdate;
                                try
                                {
                                    installdate = sk.GetValue("InstallDate") as string;
                                }
                                catch (Exception e)
                                {
                                    installdate = "";
                                }

                                // The value -1 marks a missing size. An EstimatedSize stored as a
                                // type other than int makes the cast throw, and the exception is
                                // swallowed, so the size stays -1.
                                int estimatedsize = -1;
                                try
                                {
                                    var buffer = sk.GetValue("EstimatedSize");
                                    if (buffer is not null)
                                        estimatedsize = (int)buffer;
                                }
                                catch (Exception e)
                                {
                                }


                                InstalledApp? app = new InstalledApp(displayname, displayversion ?? "", installdate ?? "", estimatedsize);

                                apps.Add(app);
                            }
                        }
                    }
                }
            }
        }
    }
}
