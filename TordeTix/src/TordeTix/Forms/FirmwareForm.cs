/*
 * Lets the user check, download and install firmware for the connected device through four
 * buttons. Each handler wraps its work in try/catch, writes the error to the message area and logs
 * it with Serilog. DeviceManager state changes decide which buttons are usable: only the connected
 * state enables all of them. The download path takes every URI in the DeviceFile's FirmwareUri,
 * saves it as a zip and keeps it only if its firmware.xml parses. CheckZipfile then compares the
 * device's slave version with the archive's CurrentRevision and checks the firmware id, and
 * DeviceManager.StartTransmit runs the update.
 */
using System;
using System.ComponentModel;
using System.IO.Compression;
using System.Windows.Forms;

using TordeTix.IO;
using TordeTix.Utils;

using AdSharpControls;

using Serilog;

namespace TordeTix.Forms
{
	public class FirmwareForm : ButtonTextForm
	{
		#region Creator/Destructor
		/// <summary>
		/// Result of comparing the device version with an archive version; CheckVersions returns
		/// every value except UpdateRecommended.
		/// </summary>
		private enum UpdateStates
		{
			Equal,
			UpdateRecommended,
			UpdateRequired,
			ClarificationRequired,
			Undefined
		}

		private static FirmwareForm instance;
		/// <summary>
		/// Set during type initialization: instance is still null then, so a new form is always
		/// created and stored in both fields.
		/// </summary>
		public static readonly FirmwareForm Instance = instance ?? (instance = new FirmwareForm());

		private GroupButton buttonCheckFirmwareUpdate;
		private GroupButton buttonDownloadFirmwareUpdate;
		private GroupButton buttonDownloadAndFirmwareUpdate;
		private GroupButton buttonOpenFileAndUpdate;

		public FirmwareForm()
		{
			InitializeComponent();
			Localize();
			TitleVisible = true;
			Title = "Firmware auf Updates prüfen und Firmwareupdate durchführen";

			buttonCheckFirmwareUpdate = AddButton("Firmware prüfen", "Prüft alle Updates auf dem Server.");
			buttonCheckFirmwareUpdate.IsIndependent = true;

			buttonDownloadFirmwareUpdate = AddButton("Download Firmware", "Lädt die aktuelle Firmware vom Server herunter.");
			buttonDownloadFirmwareUpdate.IsIndependent = true;

			buttonDownloadAndFirmwareUpdate = AddButton("Download und Update", "Lädt die aktuelle Firmware vom Server herunter und führt ein Update aus.");
			buttonDownloadAndFirmwareUpdate.IsIndependent = true;

			buttonOpenFileAndUpdate = AddButton("Öffnen und Update", "Öffnet eine Firmware-Datei und führt ein Update aus.");
			buttonOpenFileAndUpdate.IsIndependent = true;

			DeviceManager.StateChanged += DeviceManager_StateChanged;
			// Info, warning and error messages from the device manager all go to the same message
			// area.
			DeviceManager.Info += (s, e) => { AppendMessage(e.Message); };
			DeviceManager.Warning += (s, e) => { AppendMessage(e.Message); };
			DeviceManager.Error += (s, e) => { AppendMessage(e.Message); };

			// The message area is cleared every time the form is activated.
			Activated += (s, e) => { ClearMessage(); };

			#region Firmware Prüfen!

			buttonCheckFirmwareUpdate.Click += (s, e) =>
			{
				try
				{
					CheckFirmwareUpdate();
				}
				catch (Exception exc)
				{
					AppendMessage(exc);
					Log.Error(exc, "");
					Cursor = Cursors.Default;
				}
			};
			#endregion

			#region Firmwaredownload

			buttonDownloadFirmwareUpdate.Click += (s, e) =>
			{
				try
				{
					string[] download = DownloadUpdates();
					// The comparison is false for null (dialog cancelled) and for an empty array
					// (every download failed), so no message is shown then.
					if (download?.Length > 0)
						AppendMessage("Die Datei(en) wurde unter '" + string.Join(", ", download) + "' gespeichert.");
				}
				catch (Exception exc)
				{
					// The user sees a generic message here, and the exception itself goes only to
					// the log.
					AppendMessage(AppStrings.FileDownloadFailed);
					Log.Error(exc, "");
					Cursor = Cursors.Default;
				}
			};

			#endregion

			#region Firmwareupdate

			buttonDownloadAndFirmwareUpdate.Click += (s, e) =>
			{
				try
				{
					DownloadAndUpdate();
				}
				catch (Exception exc)
				{
					AppendMessage(exc);
					Log.Error(exc, "");
				}
			};
			#endregion

			#region Firmwareupdate öffnen

			buttonOpenFileAndUpdate.Click += (s, e) =>
			{
				try
				{
					OpenFileAndUpdate();
				}
				catch (Exception exc)
				{
					AppendMessage(exc);
					Log.Error(exc, "");
				}
			};
			#endregion
		}

		private void DeviceManager_StateChanged(object sender, TransitionEventArgs e)
		{
			switch (e.Transition.To)
			{
				case DevManStateStart:
					buttonCheckFirmwareUpdate.Enabled = false;
					buttonDownloadFirmwareUpdate.Enabled = false;
					buttonDownloadAndFirmwareUpdate.Enabled = false;
					buttonOpenFileAndUpdate.Enabled = false;
					break;

				case DevManStateFile:
					buttonCheckFirmwareUpdate.Enabled = false;
					// With a file open but no device, only the download is offered, and only if
					// the internet is reachable.
					buttonDownloadFirmwareUpdate.Enabled = garnolia.Net.NetUtils.Instance.InternetAvailable;
					buttonDownloadAndFirmwareUpdate.Enabled = false;
					buttonOpenFileAndUpdate.Enabled = false;
					break;

				case DevManStateSearching:
					buttonCheckFirmwareUpdate.Enabled = false;
					buttonDownloadFirmwareUpdate.Enabled = false;
					buttonDownloadAndFirmwareUpdate.Enabled = false;
					buttonOpenFileAndUpdate.Enabled = false;
					break;

				case DevManStateConnected:
					// Subtitle becomes null when there is no DeviceFile.
					Subtitle = DeviceFile?.VariantInfo.Label;
					buttonCheckFirmwareUpdate.Enabled = garnolia.Net.NetUtils.Instance.InternetAvailable;
					buttonDownloadFirmwareUpdate.Enabled = garnolia.Net.NetUtils.Instance.InternetAvailable;
					buttonDownloadAndFirmwareUpdate.Enabled = garnolia.Net.NetUtils.Instance.InternetAvailable;
					// Installing from a local file needs no internet, so this button is always
					// enabled when connected.
					buttonOpenFileAndUpdate.Enabled = true;
					break;

				case DevManStateTransmit:
					buttonCheckFirmwareUpdate.Enabled = false;
					buttonDownloadFirmwareUpdate.Enabled = false;
					buttonDownloadAndFirmwareUpdate.Enabled = false;
					buttonOpenFileAndUpdate.Enabled = false;
					break;

				default:
					throw new NotImplementedException();
			}
		}
		#endregion

		#region internals
		/// <summary>
		/// Extracts firmware.xml into PathSettings.DownloadPath, overwriting any earlier copy, and
		/// parses it with XmlFirmwareInfo. A null or empty path throws ArgumentNullException
		/// without wrapping. Any other failure is rethrown as an Exception with an empty message,
		/// with the cause as its inner exception.
		/// </summary>
		private garnolia.Interfaces.IFirmwareInfo GetFirmwareInfoFromZip(string zip)
		{
			if (string.IsNullOrEmpty(zip))
			{
				throw new ArgumentNullException(nameof(zip));
			}

			try
			{
				var firmwareFile = GetFileFromZip(zip, "firmware.xml", PathSettings.DownloadPath);
				return new TordeTix.Xml.XmlFirmwareInfo(firmwareFile);
			}
			catch (Exception exc)
			{
				throw new Exception("", exc);
			}
		}

		private string GetFileFromZip(string zipPath, string file, string destpath)
		{
			string resultfile = null;
			try
			{
				using ZipArchive archiv = ZipFile.Open(zipPath, ZipArchiveMode.Read);
				var entry = archiv.GetEntry(file);
				if (entry == null)
				{
					throw new Exception($"Die Datei '{file}' wurde nicht im Archiv '{zipPath}' gefunden.");
				}
				// The target is resolved to a full path and must start with destpath plus a
				// trailing separator, compared ordinally. With destpath "C:\dl", "firmware.xml"
				// gives "C:\dl\firmware.xml", which passes. A name resolving to "C:\dl2\x" fails,
				// because of the added separator.
				resultfile = System.IO.Path.GetFullPath(System.IO.Path.Combine(destpath, file));
				if (!resultfile.StartsWith(System.IO.Path.GetFullPath(System.IO.Path.Combine(destpath, ".")).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar, StringComparison.Ordinal))
				{
					throw new Exception($"Die Datei '{file}' liegt nicht im Ordner '{destpath}'.");
				}
				// ExtractToFile without the overwrite flag throws if the file exists, so any
				// existing copy is deleted first.
				if (System.IO.File.Exists(resultfile))
					System.IO.File.Delete(resultfile);
				entry.ExtractToFile(resultfile);
				return resultfile;
			}
			catch (Exception exc)
			{
				// Every failure, including a missing entry, reaches the caller wrapped with this
				// method's name.
				throw new Exception("GetFileFromZip()", exc);
			}
		}

		/// <summary>
		/// Uses the text after the last '/' of the URI as written, joined to downloadpath. A URI
		/// ending in "/fw/dev.zip" gives "&lt;downloadpath&gt;\dev.zip".
		/// </summary>
		private string GetDownloadFilename(Uri uri, string downloadpath)
		{
			string[] segments = uri.OriginalString.Split('/');
			string filename = segments[segments.Length - 1];
			filename = System.IO.Path.Combine(downloadpath, filename);
			return filename;
		}

		/// <summary>
		/// Firmwaredateien vom Server herunterladen.
		/// </summary>
		/// <param name="downloadPath">Zielverzeichnis</param>
		/// <exception cref="ArgumentNullException"></exception>
		private string[] DownloadZipFiles(string downloadPath)
		{
			// A null FirmwareUri throws; otherwise each URI is downloaded and validated
			// separately. A failing URI is reported and skipped, so the result can be shorter than
			// the URI list, or empty.
			var resultlist = new System.Collections.Generic.List<string>();
			if (DeviceManager.DeviceFile.FirmwareUri == null)
			{
				throw new ArgumentNullException(nameof(DeviceManager.DeviceFile.FirmwareUri));
			}
			foreach (System.Uri uri in DeviceManager.DeviceFile.FirmwareUri)
			{
				try
				{
					string zip = GetDownloadFilename(uri, downloadPath);
					garnolia.Net.Updater.Instance.DownloadFile(uri, zip);
					// Parsed only as a check that the archive holds a readable firmware.xml; the
					// parsed info is discarded.
					var _ = GetFirmwareInfoFromZip(zip);
					resultlist.Add(zip);
				}
				catch (Exception exc)
				{
					AppendMessage(exc);
					Log.Error(exc, "");
				}
			}

			return resultlist.ToArray();
		}

		private UpdateStates CheckVersions(Version slave, Version available)
		{
			if (slave == null || available == null)
			{
				return UpdateStates.Undefined;
			}
			if (available == Version.Parse("0.0.0.0"))
			{
				return UpdateStates.Undefined;
			}
			if (slave == available)
			{
				return UpdateStates.Equal;
			}
			if (slave < available)
			{
				return UpdateStates.UpdateRequired;
			}
			if (slave > available)
			{
				return UpdateStates.ClarificationRequired;
			}

			return UpdateStates.Undefined;
		}


		/// <summary>
		/// Runs only if DeviceManager.CheckConnection() succeeds. Downloads the archives to
		/// DownloadPath and parses each one again. For every archive that CheckConnection accepts
		/// for the current driver, it reports the device version, the available version with a
		/// verdict, and the revision history. Failures are rethrown wrapped with this method's
		/// name.
		/// </summary>
		private void CheckFirmwareUpdate()
		{
			string message = "";
			ClearMessage();
			try
			{
				if (DeviceManager.CheckConnection())
				{
					var zipfiles = DownloadZipFiles(PathSettings.DownloadPath);
					foreach (var zip in zipfiles)
					{
						garnolia.Interfaces.IFirmwareInfo firmwareinfo = GetFirmwareInfoFromZip(zip);
						if (DeviceManager.CheckConnection(DeviceDriver, firmwareinfo))
						{
							Version slaveversion = DeviceManager.DeviceDriver.ReadSlaveVersion();
							Version fwVersion = firmwareinfo.CurrentRevision;
							switch (CheckVersions(slaveversion, fwVersion))
							{
								case UpdateStates.Undefined:
									message = AppStrings.UpdateCheckUndefined;
									// Cleared so that the report shows an empty available version
									// when the comparison is undefined.
									fwVersion = null;
									break;
								case UpdateStates.Equal:
									message = AppStrings.UpdateCheckEqual;
									break;
								case UpdateStates.UpdateRecommended:
									message = AppStrings.UpdateCheckUpdateRecommended;
									break;
								case UpdateStates.UpdateRequired:
									message = AppStrings.UpdateCheckUpdateRequired;
									break;
								case UpdateStates.ClarificationRequired:
									message = AppStrings.UpdateCheckClarificationRequired;
									break;
								default:
									break;
							}
							AppendMessage($"Gerätefirmware: '{slaveversion}', verfügbar: '{fwVersion}'. {message}\n");
							AppendMessage("Revisionen:\n" + firmwareinfo.GetVerbose());
						}
					}
				}
			}
			catch (Exception exc)
			{
				throw new Exception("CheckFirmwareUpdate()", exc);
			}
		}

		/// <summary>
		/// Returns null when the folder dialog is cancelled. The zips go to the chosen folder, but
		/// GetFirmwareInfoFromZip still extracts firmware.xml into PathSettings.DownloadPath.
		/// </summary>
		private string[] DownloadUpdates()
		{
			ClearMessage();
			FolderBrowserDialog dialog = new FolderBrowserDialog
			{
				Description = "Zielverzeichnis für Firmwaredownload"
			};
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				return DownloadZipFiles(dialog.SelectedPath);
			}
			return null;
		}

		/// <summary>
		/// Downloads to DownloadPath and starts a firmware transmit with the first archive that
		/// CheckZipfile accepts. Later archives are not checked after that.
		/// </summary>
		private void DownloadAndUpdate()
		{
			ClearMessage();
			try
			{
				string[] zipfiles = DownloadZipFiles(PathSettings.DownloadPath);
				foreach (string zip in zipfiles)
				{
					var _ = GetFirmwareInfoFromZip(zip);
					if (CheckZipfile(zip) == true)
					{
						// The loop stops here so that only one transmit is started.
						DeviceManager.StartTransmit(TransmitRequest.FirmwareUpdate, zip);
						break;
					}
				}
			}
			catch (Exception exc)
			{
				throw new Exception("DownloadAndUpdate()", exc);
			}
		}
		private void OpenFileAndUpdate()
		{
			ClearMessage();
			try
			{
				OpenFileDialog ofDialog = new OpenFileDialog
				{
					DefaultExt = ".zip",
					Filter = "Zip Archive (*.zip)|*.zip",
				};

				// Because && short-circuits, CheckZipfile, which opens the driver, runs only after
				// the user confirms a file.
				if (ofDialog.ShowDialog() == DialogResult.OK && CheckZipfile(ofDialog.FileName) == true)
				{
					DeviceManager.StartTransmit(TransmitRequest.FirmwareUpdate, ofDialog.FileName);
				}
			}
			catch (Exception exc)
			{
				throw new Exception("OpenFileAndUpdate()", exc);
			}
		}
		/// <summary>
		/// Opens the device driver and reads the slave version before comparing it with the
		/// archive. Equal, recommended and required versions are then accepted only if
		/// CheckConnection matches the firmware id to the device, so reinstalling the same version
		/// is allowed. An older archive or an undefined version is refused. A refusal appends its
		/// reason and returns false.
		/// </summary>
		private bool CheckZipfile(string zipfile)
		{
			garnolia.Interfaces.IFirmwareInfo firmwareinfo = GetFirmwareInfoFromZip(zipfile);
			DeviceManager.DeviceDriver.Open();
			Version slaveversion = DeviceManager.DeviceDriver.ReadSlaveVersion();
			Version fwVersion = firmwareinfo.CurrentRevision;
			bool result = false;
			string message = "";

			switch (CheckVersions(slaveversion, fwVersion))
			{
				case UpdateStates.Equal:
				case UpdateStates.UpdateRecommended:
				case UpdateStates.UpdateRequired:
					result = DeviceManager.CheckConnection(DeviceDriver, firmwareinfo);
					if (result == false)
					{
						// Shows the device's SlaveId next to the archive's accepted FwId list,
						// joined with ';'.
						message = $"Die Firmware-ID passt nicht zum Gerät! '{DeviceDriver.SlaveId}' nicht in [{string.Join(";", firmwareinfo.FwId)}]\r\n";
					}
					break;
				case UpdateStates.Undefined:
					message = $"Die Version der verfügbaren Firmware konnte nicht ermittelt werden! Slave='{slaveversion}', verfügbar='{fwVersion}'\r\n";
					break;
				case UpdateStates.ClarificationRequired:
					message = $"Die verfügbare Firmware ist älter als die Firmware des Gerätes! Slave='{slaveversion}', verfügbar='{fwVersion}'\r\n";
					break;
			}
			if (result == false)
			{
				AppendMessage(message);
			}
			return result;
		}
		#endregion

		#region Component Designer generated code
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			// The designer container is released only when disposing from managed code; the base
			// form then releases its own resources.
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();

			BackColor = System.Drawing.SystemColors.Window;
			ButtonsVisible = true;
			ClientSize = new System.Drawing.Size(800, 450);
			Name = "FirmwareForm";
			TitleVisible = true;

			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
