/*
 * Keeps a shared list of update entries built from a remote CSV, whose first column holds file
 * links and second column their host timestamps, and downloads the entries that need updating into
 * a local folder. CreateUpdateInfos only refreshes the list for display or queries, while
 * DownloadUpdates rebuilds it, downloads each entry flagged by IsUpdateFile and then replaces the
 * list. The filtered properties and UpdateFilesAvailable recompute from the current list on each
 * read. All HTTP goes through the shared NetUtils instance and its one client.
 */
using garnolia.Csv;
using garnolia.Events;
using System.Data;
using System.Windows.Forms;


namespace garnolia.Net
{
    ///<summary> 
    /// Manages corresponding updates of two different directories.
    ///</summary> 
    public class Updater : PropertyChangedComponent
    {
        #region Singleton Updater.Instance
        private static Updater? instance;

        public static Updater Instance =>
            instance ?? (instance = new Updater());
        #endregion


        public List<UpdateInfo> UpdateInfos = new List<UpdateInfo>();

        /// <summary>
        /// Each property builds a new list on every read, so callers hold a snapshot that a later
        /// replacement of UpdateInfos does not change.
        /// </summary>
        public List<UpdateInfo> UpdatesNotChecked => UpdateInfos.FindAll(u => u.GetUpdateState() == UpdateState.NotChecked);

        public List<UpdateInfo> UpdatesCurrent => UpdateInfos.FindAll(u => u.GetUpdateState() == UpdateState.Current);

        public List<UpdateInfo> UpdatesAvailable => UpdateInfos.FindAll(u => u.GetUpdateState() == UpdateState.UpdateAvailable);

        public List<UpdateInfo> UpdatesNew => UpdateInfos.FindAll(u => u.GetUpdateState() == UpdateState.NewFile);

        public List<UpdateInfo> DowngradesAvailable => UpdateInfos.FindAll(u => u.GetUpdateState() == UpdateState.DowngradeAvailable);

        /// <summary>
        /// Liefert true, wenn (wenigstens) eine Datei ein Update benötigt.
        /// </summary>
        /// <returns></returns>
        public bool UpdateFilesAvailable()
        {
            // True when any entry is an upgrade, denied or new; downgrades and failed checks do
            // not count.
            return UpdateInfos.FindAll(u => u.IsUpdateFile()).Count > 0;
        }


        public event EventHandler<ProgressEventArgs>? ProgressChanged;

        private void OnProgressChanged(ProgressData progress)
        {
            // Raised with a null sender, like the other events here.
            ProgressChanged?.Invoke(null, new ProgressEventArgs(progress));
        }

        public event EventHandler<ProcessEventArgs>? Transmission;

        private void OnTransmission(string? msg, ProcessType ev, ProcessState state, int totalSize)
        {
            Transmission?.Invoke(null, new ProcessEventArgs(msg, ev, state, totalSize));
        }

        public event EventHandler<UpdateInfoEventArgs>? UpdateInfoAvailable;

        private void OnUpdateInfoAvailable(UpdateInfo updatestate)
        {
            UpdateInfoAvailable?.Invoke(null, new UpdateInfoEventArgs(updatestate));
        }
        #region GetAssemblyVersion()
        public string GetAssemblyVersion()
        {
            Version version = Version.Parse(Application.ProductVersion.Split('+')[0]);
               
            if (version.Revision == 0)
            {
                return $"{version.Major}.{version.Minor}.{version.Build}";
            }
            return $"{version.Major}.{version.Minor}.{version.Build}.{version.Revision}";
        }
        #endregion


        public void CreateUpdateInfos(string remote_csv_uri, string local_path)
        {
            List<UpdateInfo> updatelist = new List<UpdateInfo>();

            // INTERNET spefiische ausnahmebehandlung
            try
            {
                // A failed download or parse leaves the previous UpdateInfos in place, since the
                // list is only replaced once fully built.
                CsvFile csv = CreateCsvFromUri(remote_csv_uri);
                updatelist = UpdateInfo.CreateUpdateList(csv.Col(0), csv.Col(1), local_path);
                UpdateInfos = updatelist;
            }
            catch (Exception ex)
            {

            }
        }

        #region GetUpdateInfosTable(ref DataTable table)
        public void GetUpdateInfosTable(ref DataTable table)
        {
            try {

                // Rows are appended in the order file name, local time, host time, state text, so
                // the table needs four matching columns; existing rows are not cleared.
                foreach (UpdateInfo i in UpdateInfos)
                    table.Rows.Add(i.FileName, i.LocalLastModified, i.HostLastModified, i.UpdateStateText);


            }
            // INTERNET spefiische ausnahmebehandlung
            catch (Exception) {

            }
        }
        #endregion


        /// <summary>
        /// Downloads the updatable Files of the Csv and writes it to path.
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="path"></param>
        public void DownloadUpdates(string uri, string path)
        {
            // Unlike CreateUpdateInfos, a failed CSV download throws out of this method.
            CsvFile csv = CreateCsvFromUri(uri);

            List<UpdateInfo> updatelist = UpdateInfo.CreateUpdateList(csv.Col(0), csv.Col(1), path);

            // Downloads run one after another on the calling thread; each entry's state is updated
            // in place before the list replaces UpdateInfos.
            foreach (UpdateInfo i in updatelist)
                if (i.IsUpdateFile())
                    DownloadFile(in i);

            UpdateInfos = updatelist;
        }

        /// <summary>
        /// Creates a CsvFile from uri.
        /// </summary>
        /// <param name="updateUri"></param>
        /// <returns></returns>
        public CsvFile CreateCsvFromUri(string updateUri)
        {
            CsvFile csv = new CsvFile();
            string csvString = "";

 
            // INTERNET spefiische ausnahmebehandlung
            try
            {
                csvString = NetUtils.Instance.DownloadString(updateUri);
                csv = CreateCsvFromString(csvString);
            }
            // A failed download goes on to the caller, so no empty list stands in for it.
            catch (Exception) { throw; }

            return csv;
        }

        /// <summary>
        /// Creates a CsvFile from a given csv-string.
        /// </summary>
        /// <param name="csvString"></param>
        /// <returns></returns>
        public CsvFile CreateCsvFromString(string csvString)
        {
            CsvFile csv = new CsvFile();

            try {

                // A parse error is swallowed, so a malformed body yields the CsvFile as AppendRows
                // left it.
                csv.AppendRows(csvString);
            }
            catch (Exception) { }

            return csv;
        }


        /// <summary>
        /// The in modifier only makes the reference read-only; the UpdateInfo object itself is
        /// still changed.
        /// </summary>
        public void DownloadFile(in UpdateInfo updateInfo)
        {


            NetUtils.Instance.DownloadFile(updateInfo);

            // A denied download keeps its state; otherwise the dates are compared again, and since
            // the file now carries the host's Last-Modified time it normally reads Current.
            if(updateInfo.UpdateState != UpdateState.UpdateDenied)
                updateInfo.CompareDateTime();
        }

        #region DownloadFile(Uri uri, string local_file)
        /// <summary>
        /// Downloads the file from uri and writes it to local_file.
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="local_file"></param>
        public void DownloadFile(Uri uri, string local_file)
        {
            // Checks both arguments before any network use, then hands off to NetUtils, which also
            // copies the host timestamp onto the file.
            if (uri is null)
                throw new ArgumentNullException(nameof(uri));
            if (string.IsNullOrEmpty(local_file))
                throw new ArgumentNullException(nameof(local_file));

            NetUtils.Instance.DownloadFile(uri, local_file);
        }
        #endregion
    }
}
