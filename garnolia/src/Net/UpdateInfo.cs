/*
 * Describes one remote file from an update listing and decides whether the local copy is current
 * by comparing the host's last-modified time with the local file's write time. The constructor
 * parses the link, derives the file name and runs CompareDateTime at once, so each entry carries a
 * state from creation; CompareDateTime can be run again after a download. CreateUpdateList builds
 * one entry per pair of link and date strings.
 */
using System.Globalization;
using System.IO;

namespace garnolia.Net
{
    public class UpdateInfo
    {
        public static List<UpdateInfo> CreateUpdateList(string[] link, string[] hostLastModified, string referencePath)
        {
            List<UpdateInfo> updatelist = new List<UpdateInfo>();
            // Entries are paired by index; arrays of different length give an empty list.
            if ((link.Length == hostLastModified.Length) && (link.Length == hostLastModified.Length))
            {
                for (int index = 0; index < link.Length; index++)
                    updatelist.Add(new UpdateInfo(link[index], hostLastModified[index], referencePath));
            }
            return updatelist;
        }

        public bool IsUpdateFile()
        {
            // Denied still counts, so an entry whose download failed is picked again by the next
            // download pass.
            switch (this.UpdateState)
            {
                case UpdateState.UpdateAvailable:
                case UpdateState.UpdateDenied:
                case UpdateState.NewFile:
                    return true;
            }
            return false;
        }

        public string? LocalFileName
        {
            get
            {
                if (FileName is null)
                    return "";
                // Joins the reference path with the file name taken from the URL, for example
                // C:\App and .../lib.dll give C:\App\lib.dll.
                return Path.Combine(LocalPath, FileName);
            }
        }

        public DateTime LocalLastModified
        {
            // The write time is formatted to text and parsed again through ToUtcDateTime; for a
            // missing file GetLastWriteTime returns a placeholder time instead of throwing.
            get { return ToUtcDateTime(File.GetLastWriteTime(LocalFileName!)); }
        }

        public Uri? Link { get; set; } = null;

        public UpdateState UpdateState { get; set; }


        public UpdateState GetUpdateState()
        {
            return this.UpdateState;
        }

        /// <summary>
        /// Konvertiert einen Datumsstring in UTC.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public DateTime ToUtcDateTime(string dateTime)
        {
            // AdjustToUniversal turns a string carrying a zone, such as an HTTP Last-Modified
            // value in GMT, into UTC; unparsable text falls back to a fixed date.
            if (DateTime.TryParse(dateTime, null, DateTimeStyles.AdjustToUniversal, out DateTime val))
                return val;
            return new DateTime(2011, 11, 11);
        }

        public DateTime ToUtcDateTime(DateTime dateTime)
        {
            // The round trip through default text drops sub-second parts, so times that differ
            // only in milliseconds compare equal.
            return ToUtcDateTime(dateTime.ToString());
        }

        public string FileName { get; set; } = "";
        private string LocalPath { get; set; } = string.Empty;
        public DateTime HostLastModified { get; private set; } = DateTime.MinValue;
        public string UpdateStateText { get; private set; } = "?";

        public UpdateInfo(string link, string hostlastmod, string localpath)
        {
            LocalPath = localpath;
            try
            {
                // An invalid link throws here and the empty catch leaves Link null, FileName empty
                // and the state unset.
                Link = new System.Uri(link);
                FileName = Path.GetFileName(Link.LocalPath);
                HostLastModified = ToUtcDateTime(hostlastmod);
                CompareDateTime();
            }
            catch (Exception ex)
            {

            }
        }

        public void CompareDateTime()
        {
            try
            {
                // For example, a host time of 10:00 against a local 09:00 gives UpdateAvailable,
                // the reverse gives DowngradeAvailable.
                if (HostLastModified.Equals(LocalLastModified))
                {
                    UpdateState = Net.UpdateState.Current;
                    UpdateStateText = "Aktuell";
                    return;
                }
                else if (HostLastModified > LocalLastModified)
                {
                    UpdateState = Net.UpdateState.UpdateAvailable;
                    UpdateStateText = "Upgrade verfügbar";
                    return;
                }
                else if (HostLastModified < LocalLastModified)
                {
                    UpdateState = Net.UpdateState.DowngradeAvailable;
                    UpdateStateText = "Downgrade! Rücksprache erforderlich";
                    return;
                }
                else
                {
                    UpdateState = Net.UpdateState.NotChecked;
                    UpdateStateText = "Nicht geprüft";
                    return;
                }
            }
            catch
            {
                // LocalLastModified reads the file system, so an I/O error during the comparison
                // ends up here.
                UpdateState = Net.UpdateState.CheckFailed;
                UpdateStateText = "Prüfung fehlgeschlagen";
            }
        }

        public override string ToString()
        {
            return $"Name='{LocalFileName}', Local='{LocalLastModified}', Host='{HostLastModified}', Status='{UpdateState}'";
        }
    }
}
