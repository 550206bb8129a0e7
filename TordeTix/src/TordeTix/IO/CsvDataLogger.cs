/*
 * Singleton that writes the current values of a list of signals as rows in one CSV file per day,
 * device and manufacturing number. Init stores the signals and settings and opens or creates
 * today's file. Each Update call rolls over to a new file when the date has changed, stamps the
 * time and appends one row. Clear resets the state and raises property-change notifications.
 * Update needs an earlier Init with a non-empty device name and signals, because AppendSamples
 * writes through CurrentCsvFile.
 */
using garnolia.Csv;
using garnolia.Interfaces;
using garnolia.Utils;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

namespace TordeTix.IO
{
    public class CsvDataLogger : IDataLogger, INotifyPropertyChanged
    {
        /// <summary>
        /// Created on first access of Instance, without locking.
        /// </summary>
        private static CsvDataLogger instance;
        public static CsvDataLogger Instance
        {
            get
            {
                return instance ?? (instance = new CsvDataLogger());
            }
        }
        private CsvDataLogger()
        {
        }
        public List<Signal> Signals { get; set; } = new List<Signal>();

        /// <summary>
        /// Update compares the date of this value with today to decide when to start a new file.
        /// </summary>
        private DateTime currentTimestamp = DateTime.Now;
        private string deviceName = "";
        private uint manufacturingNumber = 0;
        private string logPath = "";
        private string fullLogFilename = "";
        private CsvFile CurrentCsvFile { get; set; }


        public DateTime CurrentTimestamp
        {
            get { return currentTimestamp; }
            private set
            {
                if (currentTimestamp != value)
                {
                    currentTimestamp = value;
                    OnPropertyChanged(nameof(CurrentTimestamp));
                }
            }
        }
        public string DeviceName
        {
            get { return deviceName; }
            private set
            {
                if (deviceName != value)
                {
                    deviceName = value;
                    OnPropertyChanged(nameof(DeviceName));
                }
            }
        }
        public string LogPath
        {
            get { return logPath; }
            set
            {
                if (logPath != value)
                {
                    logPath = value;
                    OnPropertyChanged(nameof(LogPath));
                }
            }
        }
        public string LogFilename
        {
            get { return fullLogFilename; }
            set
            {
                if (fullLogFilename != value)
                {
                    fullLogFilename = value;
                    OnPropertyChanged(nameof(LogFilename));
                }
            }
        }

        public uint ManufacturingNumber
        {
            get { return manufacturingNumber; }
            set
            {
                if (manufacturingNumber != value)
                {
                    manufacturingNumber = value;
                    OnPropertyChanged(nameof(ManufacturingNumber));
                }
            }
        }

        /// <summary>
        /// Sets the backing fields directly, so no PropertyChanged is raised for them, unlike in
        /// Clear. The list is stored by reference, not copied. An empty or null device skips file
        /// creation.
        /// </summary>
        public void Init(List<Signal> signals, string device, string logpath, uint manNumber = 0)
        {
            Signals = signals;
            deviceName = device;
            logPath = logpath;
            manufacturingNumber = manNumber;

            currentTimestamp = System.DateTime.Now;
            if (!string.IsNullOrEmpty(device))
            {
                LogFilename = CreateLogFileName(currentTimestamp);
                CreateCsvFile();
            }
        }
        /// <summary>
        /// Clears each signal and then empties the list; because Init keeps the caller's list, the
        /// caller's list is emptied as well.
        /// </summary>
        public void Clear()
        {
            foreach (Signal s in Signals)
            {
                s.Clear();
            }
            Signals.Clear();

            DeviceName = "";
            LogPath = "";
            ManufacturingNumber = 0;
            // With MinValue, the next Update always sees an earlier date and builds a new file
            // name.
            CurrentTimestamp = DateTime.MinValue;
            LogFilename = "";
        }

        /// <summary>
        /// No file is made without signals. An existing file, for example after a restart on the
        /// same day, is opened and appended to without a new header. Otherwise a new file is
        /// created with the header row and saved.
        /// </summary>
        private void CreateCsvFile()
        {
            if (Signals.Count == 0)
                return;

            if (File.Exists(LogFilename))
            {
                if (CurrentCsvFile?.FileName != LogFilename)
                {
                    CurrentCsvFile = new CsvFile(LogFilename);
                }
            }
            else
            {
                CurrentCsvFile = new CsvFile
                {
                    FileName = LogFilename,
                    Header = CreateHeader()
                };
                CurrentCsvFile.Save();
            }
        }
        /// <summary>
        /// Cells line up with CreateHeader: the timestamp first, then one cell per signal in list
        /// order. Signals with logging disabled get an empty cell so the columns stay aligned.
        /// </summary>
        public void AppendSamples()
        {
            CsvRow row = new CsvRow();
            row.Cells.Add($"{CurrentTimestamp}");
            Signals.ForEach(s => { string entry = s.ScalarPar.LogEnable ? s.ScalarPar.Format() : "";
                row.Cells.Add(entry);});
            CurrentCsvFile.SaveRow(row);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Any exception, including a null CurrentCsvFile, is logged as a warning and not rethrown,
        /// so that sample is skipped.
        /// </summary>
        public void Update()
        {
            try
            {
                DateTime now = System.DateTime.Now;
                // Only the dates are compared: a call at 23:59 and the next one at 00:01 produce a
                // new file name with the new date.
                if (CurrentTimestamp.Date < now.Date)
                {
                    LogFilename = CreateLogFileName(now);
                    CreateCsvFile();
                }

                // Set before AppendSamples so the row carries this call's time.
                CurrentTimestamp = now;
                AppendSamples();
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Update()");
            }
        }

        /// <summary>
        /// Produces LogPath\&lt;device&gt;_&lt;number&gt;_yyyyMMdd.txt from the backing fields, so
        /// a new file starts each day.
        /// </summary>
        private string CreateLogFileName(DateTime dateTime)
        {
            string filedate = dateTime.ToString("yyyyMMdd");
            return Path.Combine(logPath, $"{deviceName}_{manufacturingNumber}_{filedate}.txt");
        }
        /// <summary>
        /// An empty row is returned when Signals is null.
        /// </summary>
        private CsvRow CreateHeader()
        {
            CsvRow row = new CsvRow();
            if (Signals != null)
            {
                row.Cells.Add("Zeitstempel");
                Signals.ForEach(sig => row.Cells.Add(sig.ScalarPar.Header));
            }
            return row;
        }
    }
}
