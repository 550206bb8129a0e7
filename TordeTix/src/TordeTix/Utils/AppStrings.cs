/*
 * Holds the user-interface texts as public static string fields. Each field is built from a German
 * and an English wording, and Lang keeps only the one at the language index from the application
 * settings. Static field initializers set the fields in the order written, before the first read
 * of any field. So the index is read once per field at that moment, and a later change of the
 * setting leaves the stored texts as they were. Tooltips come first, then status and question
 * messages, format templates, short captions, status-bar words and message-box captions.
 */
namespace TordeTix.Utils;

/// <summary>
/// Everything here is static, so one copy of each text exists for the whole process and there is no
/// constructor to run again; reading a field never calls Lang again, so each field keeps the text
/// chosen at initialization until code assigns it.
/// </summary>
public static class AppStrings
{
    //NOTE: The language index is 0 for German, 1 for English.

    private static string Lang(params string[] s) => s.Lang();

    /// <summary>
    /// As the first initializer, this line means the language index has to be loaded before any
    /// code touches AppStrings. An index outside 0 to 1 makes this first Lang call throw, the
    /// exception surfaces as TypeInitializationException, and every later access to any field of
    /// the class fails the same way. Example: index 1 gives this field 'Performs a device reset.'.
    /// </summary>
    public static string TooltipReset = Lang("Führt einen Geräte-Reset aus.",
        "Performs a device reset.");

    public static string TooltipDeviceSelect = Lang("Wählt das selektierte Gerät aus, indem die passende Gerätedatei geladen wird.",
        "Selects the selected device by loading the appropriate device file.");

    public static string TooltipFactorySettings = Lang("Setzt alle Parameter des Gerätes auf Werkswerte zurück.",
        "Resets all device parameters to factory settings.");

    public static string TooltipExtendedInfos = Lang("Gibt erweiterte Informationen zum Gerät zurück.",
        "Returns extended information about the device.");

    public static string TooltipDisconnect = Lang("Gerät trennen und Schnittstelle freigeben.",
        "Disconnect the device and release the interface.");

    public static string TooltipOk = Lang("Übernimmt die eingegebenen Daten.",
        "Accepts the data entered.");

    public static string TooltipCancel = Lang("Verwirft die eingegebenen Daten.",
        "Discards the entered data.");

    public static string TooltipHelp = Lang("Zeigt Hilfe zum aktuellen Kontext an.",
        "Displays help on the current context.");

    public static string TooltipUpdateAll = Lang("Update für alle Dateien durchführen, für die ein Update vorliegt.",
        "Perform update for all files for which an update is available.");

    public static string TooltipUpdateCheck = Lang("Prüft, ob Updates für die zu überwachenden Dateien vorliegen.",
        "Checks whether updates are available for the files to be monitored.");


    /// <summary>
    /// Message texts from here on are full sentences; those ending in a question mark ask for a yes
    /// or no decision, which fits the Yes and No captions at the end of the class.
    /// </summary>
    public static string DeviceFactorySettingsQuestion = Lang("Soll das Gerät auf seine Werkswerte gesetzt werden?",
        "Should the device set to its factory settings?");

    public static string DeviceFileLoaded = Lang("Gerätedatei geladen", "Device file loaded");

    public static string DeviceFileSaved = Lang("Gerätedatei gespeichert", "Device file saved");

    public static string DeviceFirmwareUpdateAbort = Lang("Firmwareupdate abgebrochen", "Firmwareupdate canceled");

    public static string DeviceFirmwareUpdateEnd = Lang("Firmwareupdate erfolgreich durchgeführt", "Firmwareupdate succesfully done");

    /// <summary>
    /// The three warning hints are split into numbered fields rather than one text with line
    /// breaks, and both languages are written in capitals; each field stands on its own,
    /// independent of the other two.
    /// </summary>
    public static string DeviceFirmwareUpdateHint1 = Lang("DER VORGANG KANN NICHT RÜCKGÄNGIG GEMACHT WERDEN !",
        "THE PROCESS CAN NOT BE UNDONE !");

    public static string DeviceFirmwareUpdateHint2 = Lang("WÄHREND DES VORGANGS DAS PROGRAMM NICHT BEENDEN !",
        "DO NOT QUIT THE PROGRAM DURING THE PROCESS !");

    public static string DeviceFirmwareUpdateHint3 = Lang("TRENNEN SIE WÄHREND DES VORGANGS NICHT DIE VERBINDUNG !",
        "DO NOT DISCONNECT THE DEVICE DURING THE PROCESS !");

    public static string DeviceFirmwareUpdateQuestion = Lang("Soll ein Firmwareupdate mit dieser Datei durchgeführt werden?",
        "Should a firmware update be carried out with this file?");

    public static string DeviceFirmwareUpdateStart = Lang("Start Firmwareupdate", "Start firmwareupdate");

    public static string DeviceFound = Lang("Gerät gefunden", "Device found");

    public static string DeviceLoaded = Lang("Gerät geladen", "Device loaded");

    public static string DeviceNotFound = Lang("Es wurde kein Gerät gefunden", "No device found");

    public static string DeviceWrongFound = Lang("Falsches oder kein Gerät gefunden", "Wrong or no device found");

    public static string DeviceReadCanceled = Lang("Gerät lesen abgebrochen.", "Device reading canceled");

    public static string DeviceReadIncomplete = Lang("Gerät lesen unvollständig oder fehlerhaft. Details siehe Logdatei.",
        "Device read incomplete or faulty. See log file for details.");

    /// <summary>
    /// The trailing ' ...' marks a step in progress; DeviceReadSuccessfully, DeviceReadIncomplete
    /// and DeviceReadCanceled around it are the outcome texts, and the DeviceWrite fields mirror
    /// the same set for writing.
    /// </summary>
    public static string DeviceRead = Lang("Gerät lesen ...", "Device reading ...");

    public static string DeviceReadSuccessfully = Lang("Gerät lesen erfolgreich.", "Device reading successfully");

    public static string DeviceResetDone = Lang("Reset des Gerätes durchgeführt", "Device Reset done");

    public static string DeviceResetQuestion = Lang("Soll ein Reset des Gerätes durchgeführt werden?",
        "Should a reset of the device be done?");

    public static string DeviceSetToFactorySettingsDone = Lang("Gerät auf Werkswerte gesetzt",
        "Device set to factory settings");

    public static string DeviceWriteCanceled = Lang("Gerät schreiben abgebrochen", "Device writing canceled");

    public static string DeviceWriteIncomplete = Lang("Gerät schreiben unvollständig oder fehlerhaft. Details siehe Logdatei.",
        "Device write incomplete or faulty. See log file for details.");

    public static string DeviceWrite = Lang("Gerät schreiben ...", "Device writing ...");

    public static string DeviceWriteSuccessfully = Lang("Gerät schreiben erfolgreich.", "Device writing successfully");

    public static string FileAndDeviceNotMatch = Lang("Die Gerätedatei passt nicht zum Gerät.",
        "The device file does not match the device");

    public static string FileDownloadSuccess = Lang("Download erfolgreich", "File download successfully");

    public static string FileDownloadFailed = Lang("Download fehlgeschlagen. Details siehe Logfile.", "Download failed. See log file for details.");

    public static string FilesOpenFailed = Lang("Es konnnten nicht alle Dateien geöffnet werden. Details siehe Logfile.",
        "Not all files could be opened. See log file for details.");

    public static string FileNotAvailable = Lang("Die Datei ist nicht verfügbar", "The File is not available");

    public static string FileOverwriteQuestion = Lang("Soll die Datei überschrieben werden?", "Should the file be overwritten?");

    public static string InterfaceOpenFailure = Lang("Die Schnittstelle lässt sich nicht öffnen.",
        "The interface cannot be opened.");

    public static string InternetDisabled = Lang("Internet gesperrt.", "Internet disabled.");

    public static string InternetEnabled = Lang("Internet freigegeben.", "Internet enabled.");

    public static string InternetAccess = Lang("Zugriff auf Internet", "Internet Access");

    /// <summary>
    /// The embedded \n is a line feed inside the literal, so wherever the text is rendered as is,
    /// such as in a message box, it appears on two lines; both wordings break after the first
    /// sentence so their layout matches.
    /// </summary>
    public static string InternetNotAvailable = Lang("Kein Zugriff auf das Internet möglich.\nEinige Funktionen sind deshalb nicht verfügbar.",
        "No access to the Internet possible.\nSome functions are therefore not available.");

    public static string LoggingStarted = Lang("Loggen aktiv", "Logging activated");

    public static string LoggingStopped = Lang("", "");

    public static string NewFileAvailable = Lang("Es sind neue Datei(en) verfügbar", "New file(s) available");

    public static string NewFilesUpdateQuestion = Lang("Es sind neue Datei(en) verfügbar. Sollen diese Dateien aktualisiert werden?",
        "New file(s) available. Update these files?");

    public static string NewPackageAvailable = Lang("Neues Installationspaket verfügbar", "New installation package available");

    public static string NoDeviceDriverLoaded = Lang("Kein Gerätetreiber geladen", "No device driver loaded");

    public static string NoDeviceFileLoad = Lang("Es ist keine Gerätedatei geladen.", "There is no device file loaded");

    public static string NoGatewayAvailable = Lang("Kein Gateway verfügbar.", "No Gateway available.");

    public static string NoDeviceFound = Lang("Kein Gerät gefunden.", "No device found.");

    public static string NoNetworkAvailable = Lang("Kein Netzwerk verfügbar.", "No Network available.");

    public static string NetworkAvailable = Lang("Netzwerk verfügbar", "Network available");

    public static string NoUpdatesAvailable = Lang("Es sind keine Updates vorhanden.",
        "There are no updates available.");

    public static string OverwriteApplicationData = Lang("Sollen die Programmdaten mit den Gerätedaten überschrieben werden?",
        "Should the Application data be overwritten with the device data?");

    public static string OverwriteDeviceData = Lang("Sollen die Gerätedaten mit den Programmdaten überschrieben werden?",
        "Should the Device data be overwritten with the Application data?");

    /// <summary>
    /// The quoted 'Connect' inside the sentence is fixed text and is not linked to the Connect
    /// caption field, so renaming that button leaves this hint unchanged.
    /// </summary>
    public static string ProgramStartedAndReady = Lang("Bitte Gerät auswählen oder Knopf 'Verbinden' drücken, wenn ein Gerät angeschlossen ist.",
        "Please select a device or push the 'Connect' button if a device is attached.");

    public static string SaveChangedData = Lang("Sollen geänderte Daten gespeichert werden?", "Should the changed data be saved?");

    public static string ScanForSerialDevices = Lang("Suche Geräte auf seriellen Schnittstellen.", "Scan Devices on serial ports.");

    public static string ScanForTcpDevices = Lang("Suche Geräte auf Ethernet Schnittstellen.", "Scan Devices on ethernet ports.");

    public static string SearchDevicesStart = Lang("Geräte suchen ...", "Searching for devices ...");

    public static string SearchDevicesFinish = Lang("Geräte suchen beendet.", "Search devices finished.");

    public static string SelectDeviceOrOpenFile = Lang("Bitte Gerät auswählen, Datei öffnen oder mit Gerät verbinden.",
        "Select a device, open a device file or connect to a device");

    public static string SerialInterfaces = Lang("Serielle Schnittstellen", "Serial Interfaces");

    public static string UnknownDeviceFound = Lang("Unbekanntes Gerät gefunden", "Unknown device found");

    public static string UpdatesAvailable = Lang("Es sind Updates vorhanden.\nSollen die Daten aktualisiert werden?",
        "There are updates available. Should the data be updated?");

    /// <summary>
    /// The update-check results are written in capitals in both languages, like the firmware hints
    /// above, and each result of a version comparison has its own field.
    /// </summary>
    public static string UpdateCheckUndefined = Lang("VERFÜGBARE FIRMWARE KONNTE NICHT ERMITTELT WERDEN.",
        "AVAILABLE FIRMWARE COULD NOT BE DETERMINED.");

    public static string UpdateCheckEqual = Lang("DIE FIRMWARE IST AKTUELL.", "THE FIRMWARE IS UP TO DATE.");

    public static string UpdateCheckUpdateRecommended = Lang("UPDATE EMPFOHLEN.", "UPDATE RECOMMENDED.");

    public static string UpdateCheckUpdateRequired = Lang("UPDATE ERFORDERLICH.", "UPDATE REQUIRED.");

    public static string UpdateCheckClarificationRequired = Lang("BITTE RÜCKSPRACHE MIT DEM HERSTELLER.",
        "PLEASE CONSULT THE MANUFACTURER.");

    public static string UpdateCompleted = Lang("Update durchgeführt.", "Update completed.");

    public static string UpdateNotCompleted = Lang("Update nicht durchgeführt.", "Update not completed.");

    /// <summary>
    /// Template fields are composite format strings for string.Format: {0} takes the available
    /// firmware version and {1} the one read from the device, as the labels show. Example with
    /// index 1: formatting with '2.1' and '2.0' gives 'Firmwareupdate available', an empty line,
    /// then Available: '2.1' and Device: '2.0' on separate lines. Passing fewer than two arguments
    /// makes string.Format throw FormatException, and a literal brace would have to be doubled.
    /// </summary>
    public static string TemplateDeviceFirmwareUpdateAvailable = Lang("Firmwareupdate verfügbar\n\nVerfügbar: '{0}'\nGerät: '{1}'",
                "Firmwareupdate available\n\nAvailable: '{0}'\nDevice: '{1}'");

    /// <summary>
    /// Uses the same two placeholders in the same order as the update and downgrade templates
    /// beside it, so all three can be formatted with one argument list.
    /// </summary>
    public static string TemplateDeviceFirmwareIsUptodate = Lang("Die Firmware ist aktuell\n\nVerfügbar: '{0}'\nGerät: '{1}'",
        "Firmware up to date\n\nAvailable: '{0}'\nDevice: '{1}'");

    public static string TemplateDeviceFirmwareDowngradeAvailable = Lang("Firmwaredowngrade verfügbar, nicht empfohlen !\n\nVerfügbar: '{0}'\nGerät: '{1}'",
        "Firmwaredowngrade available, not recommended !\n\nAvailable: '{0}'\nDevice: '{1}'");

    /// <summary>
    /// Five placeholders fill one line describing a loaded driver; the text 'ms' follows {4}, so
    /// the value passed there is printed as a count of milliseconds and must not carry its own
    /// unit. Example: arguments 'A1', '1.2', 5, 123 and 20 with index 1 give ID='A1', FW=1.2,
    /// Slave=5, PNr=123, Cycletime=20ms.
    /// </summary>
    public static string TemplateDeviceDriverString = Lang("ID='{0}', FW={1}, Slave={2}, FNr={3}, Zykluszeit={4}ms",
        "ID='{0}', FW={1}, Slave={2}, PNr={3}, Cycletime={4}ms");

    /// <summary>
    /// Unlike the firmware templates above, which start with the available version, this one takes
    /// the device name as {0}, the device version as {1}, the available version as {2} and the
    /// firmware as {3}; swapping the argument order would show the versions under the wrong labels
    /// without any error.
    /// </summary>
    public static string TemplateFirmwareUpdate = Lang("FIRMWARE-UPDATE FÜR '{0}' DURCHFÜHREN?\n\nGERÄTEVERSION: '{1}'\nVERFÜGBARE VERSION: '{2}'\nFIRMWARE: '{3}'\n\nDIESER VORGANG DARF NICHT UNTERBROCHEN WERDEN!",
        "EXECUTE FIRMWARE UPDATE FOR '{0}'?\n\nDEVICE VERSION: '{1}'\nAVAILABLE VERSION: '{2}'\nFIRMWARE: '{3}'\n\nTHIS PROCEDURE MUST NOT BE INTERRUPTED!");

    /// <summary>
    /// {0} stands alone between two empty lines, so a multi-line string passed there, such as one
    /// item per line, keeps its own breaks and sits between the header and the question.
    /// </summary>
    public static string TemplateUpdatesAvailable = Lang("Es sind Updates vorhanden.\n\n{0}\nSollen die Dateien aktualisiert werden ?",
        "There are updates available.\n\n{0}\nShould the files be updated ?");

    /// <summary>
    /// Takes six arguments: {0} to {4} are the counts and {5} is the separator placed between the
    /// entries, so the caller decides the line break. Example with index 1: arguments 10, 7, 2, 1,
    /// 0 and Environment.NewLine give Total: 10, Current: 7, Upgrades: 2, New: 1 and Downgrades: 0,
    /// each on its own line. {5} must be supplied even when a caller only wants the counts, or
    /// string.Format throws.
    /// </summary>
    public static string TemplateUpdateReport = Lang("Dateiüberprüfung{5}Gesamt: {0}{5}Aktuell: {1}{5}Upgrades: {2}{5}Neue: {3}{5}Downgrades: {4}{5}",
        "Total: {0}{5}Current: {1}{5}Upgrades: {2}{5}New: {3}{5}Downgrades: {4}");

    /// <summary>
    /// {0} is shown inside single quotes, so a file name or path passed there needs no quoting of
    /// its own.
    /// </summary>
    public static string TemplateSaveChanges = Lang("Sollen die Änderungen in '{0}' gespeichert werden?",
        "Should the changes in '{0}' be saved?");


    /// <summary>
    /// Short captions for menus, buttons, tabs and labels follow; most carry no closing period, and
    /// several, such as Export, Details or Firmware, are spelled the same in both languages but
    /// still need both arguments.
    /// </summary>
    public static string About = Lang("Über", "About");

    public static string AllSignals = Lang("Alle Signale", "All Signals");

    public static string Cancel = Lang("Abbrechen", "Cancel");

    public static string Check = Lang("Prüfen", "Check");

    public static string CheckFailed = Lang("Prüfung fehlgeschlagen, Schreibrechte?", "Check failed, access rights?");
    
    public static string CheckForUpdate = Lang("Auf Update prüfen", "Check for update");

    public static string ClearLogData = Lang("Logdaten löschen", "Clear Logdata");

    public static string ClearMessages = Lang("Meldungen löschen", "Clear Messages");

    public static string CollapseAll = Lang("Alle zuklappen", "Collapse all");

    public static string Connect = Lang("Verbinden", "Connect");

    public static string Connection = Lang("Verbindung", "Connection");

    public static string ConnectOver = Lang("Verbinden über", "Connect over");

    public static string Current = Lang("Aktuell", "Current");

    /// <summary>
    /// Forms a pair with DataSync: the two describe whether the data held by the program matches
    /// the device, and only their wording tells them apart.
    /// </summary>
    public static string DataNotSync = Lang("Daten nicht synchron mit Gerät", "Data not synchron with device");

    public static string DataSheet = Lang("Datenblatt", "Datasheet");
    
    public static string Data = Lang("Daten", "Data");
    
    public static string DataSync = Lang("Daten Synchron mit Gerät", "Data synchron with device");

    public static string Description = Lang("Beschreibung", "Description");

    public static string Details = Lang("Details", "Details");

    public static string Device = Lang("Gerät", "Device");

    public static string DeviceData = Lang("Gerätedaten", "Device data");

    public static string DevicesFound = Lang("Gefundene Geräte", "Devices found");

    public static string DeviceFile = Lang("Gerätedatei", "Device file");

    public static string DeviceFunctions = Lang("Gerätefunktionen", "Device functions");

    public static string DeviceName = Lang("Gerätename", "Device name");
    
    public static string DeviceSettings = Lang("Geräteeinstellungen", "Device settings");
    
    public static string Diagnosis = Lang("Diagnose", "Diagnosis");

    public static string Diagramm = Lang("Diagramm", "Diagram");

    public static string Disconnect = Lang("Trennen", "Disconnect");
    
    public static string Documentation = Lang("Dokumentation", "Documentation");

    public static string Downgrades = Lang("Downgrades", "Downgrades");

    public static string DowngradeAvailable = Lang("Downgrade verfügbar !", "Downgrade available !");

    public static string Download = Lang("Download", "Download");

    public static string DownloadAndUpdate = Lang("Download und update", "Download and update");

    public static string Error = Lang("Fehler", "Error");

    public static string ExecuteScript = Lang("Skript ausführen", "Execute script");

    public static string Exit = Lang("Programm beenden", "Exit program");

    public static string ExpandAll = Lang("Alle aufklappen", "Expand all");

    public static string Export = Lang("Export", "Export");

    public static string ExtendedPorts = Lang("Serielle Schnittstellen erweitert", "Serial Ports extended");

    public static string ExtendedInfos = Lang("Erweiterte Infos", "Extended Infos");

    public static string Extras = Lang("Extras", "Extras");

    public static string FactorySettings = Lang("Werkswerte", "Factory settings");

    public static string File = Lang("Datei", "File");
    
    public static string FileName = Lang("Dateiname", "Filename");
    
    public static string FileInfo = Lang("Dateiinfo", "File info");
   
    public static string Firmware = Lang("Firmware", "Firmware");

    public static string FirmwareUpdate = Lang("Firmware Update", "Firmware Update");

    public static string Grafik = Lang("Grafik", "Graph");

    public static string Help = Lang("Hilfe", "Help");

    public static string Import = Lang("Import", "Import");

    public static string Info = Lang("Info", "Info");

    /// <summary>
    /// InterfaceLanDirect, InterfaceLanNetGw and InterfaceSeriell name three connection kinds; the
    /// NetGw abbreviation is kept as is in both languages.
    /// </summary>
    public static string InterfaceLanDirect = Lang("LAN direkt", "LAN direct");

    public static string InterfaceLanNetGw = Lang("LAN über NetGw", "LAN over NetGw");
    
    public static string Interfaces = Lang("Anschlüsse", "Interfaces");

    public static string InterfaceSeriell = Lang("Seriell", "Serial");

    public static string Links = Lang("Links", "Links");

    public static string Local = Lang("Lokal", "Local");

    public static string LogData = Lang("Daten Loggen", "Logging data");

    public static string Logging = Lang("Loggen", "Logging");

    public static string LogFile = Lang("Logdatei", "Logfile");

    public static string ManufacturingNumber = Lang("Fertigungsnummer", "Manufacturing number");

    public static string Manual = Lang("Betriebsanleitung", "Manual");

    public static string Messages = Lang("Meldungen", "Messages");

    public static string MissingInternetConnection = Lang("Keine Internetverbindung verfügbar.", "No Internet connection available.");
    
    public static string Network = Lang("Netzwerk", "Network");

    public static string New = Lang("Neu", "New");

    public static string NewFile = Lang("Neue Datei", "New File");

    public static string NotChecked = Lang("Ungeprüft", "Not checked");

    public static string Open = Lang("Öffnen", "Open");

    public static string OpenLogfiles = Lang("Logdatei(en) öffnen", "Open Logfile(s)");

    public static string OpenFileAndUpdate = Lang("Datei öffnen und update", "Open file and update");

    public static string Options = Lang("Optionen", "Options");

    public static string Parameters = Lang("Parameter", "Parameters");

    public static string ParameterList = Lang("Parameterliste", "Parameter list");

    public static string PauseLogging = Lang("Loggen pausieren", "Pause logging");

    public static string Program = Lang("Programm", "Program");

    public static string Progress = Lang("Fortschritt", "Progress");

    public static string Ports = Lang("Serielle Schnittstellen", "Serial Ports");

    public static string Print = Lang("Drucken", "Print");

    public static string PrintAsPdf = Lang("PDF / Drucken", "PDF / Print");

    public static string PrinterSelect = Lang("Drucker auswählen", "Printer select");

    public static string PrintPreview = Lang("Druckvorschau", "Print preview");

    public static string Read = Lang("Lesen", "Read");

    public static string ReadDevice = Lang("Gerät lesen", "Read device");

    public static string ReadSignals = Lang("Signale lesen", "Read Signals");

    public static string Readme = Lang("Readme", "Readme");

    public static string Reset = Lang("Zurücksetzen", "Reset");

    public static string Save = Lang("Speichern", "Save");

    public static string Saved = Lang("Gespeichert", "Saved");
    
    public static string MergeAndSave = Lang("Zusammenfügen und speichern", "Merge and save");
    
    public static string SaveGraph = Lang("Grafik speichern", "Save graph");
    
    public static string ScanDevices = Lang("Geräte scannen", "Scan devices");
    
    public static string SearchDevices = Lang("Geräte suchen", "Search devices");

    public static string Select = Lang("Auswählen", "Select");

    public static string SelectDevice = Lang("Gerät auswählen", "Select device");

    public static string Settings = Lang("Einstellungen", "Settings");
    
    public static string Show = Lang("Anzeigen", "Show");

    public static string Signals = Lang("Signale", "Signals");

    public static string Signal = Lang("Signal", "Signal");

    public static string Slaveaddress = Lang("Slaveadresse", "Slaveaddress");

    public static string StartLogging = Lang("Loggen starten", "Start logging");

    public static string StopLogging = Lang("Loggen beenden", "Stop logging");

    public static string Table = Lang("Tabelle", "Table");

    public static string Time = Lang("Zeit", "Time");

    public static string Total = Lang("Gesamt", "Total");

    public static string Timestamp = Lang("Zeitstempel", "Timestamp");
    
    public static string ToolbarConnection = Lang("Symbolleiste Verbindung", "Toolbar Connection");

    public static string UpdateAll = Lang("Update alle", "Update all");

    public static string UpdateCheck = Lang("Update prüfen", "Update check");

    public static string Update = Lang("Update", "Update");

    public static string Upgrades = Lang("Upgrades", "Upgrades");

    public static string UpdateStatus = Lang("Updatestatus", "Update Status");

    public static string UpdateAvailable = Lang("Update(s) verfügbar", "Update available");

    /// <summary>
    /// The field name is German, unlike most others, yet the value follows the language index like
    /// every other field; with index 1 it reads 'Confirm', and Verwerfen below gives 'Discard' as
    /// its counterpart.
    /// </summary>
    public static string Uebernehmen = Lang("Übernehmen", "Confirm");

    public static string UpdateDenied = Lang("Update verweigert", "Update denied");

    public static string Upload = Lang("Upload", "Upload");

    public static string Versions = Lang("Versionen", "Versions");

    public static string Verwerfen = Lang("Verwerfen", "Discard");

    public static string View = Lang("Ansicht", "View");

    public static string Warning = Lang("Warnung", "Warning");

    public static string Website = Lang("Webseite", "Website");

    public static string Write = Lang("Schreiben", "Write");

    public static string WriteDevice = Lang("Gerät schreiben", "Write device");

    //####  STATUSBAR  ###########################################################
    public static string Connected = Lang("verbunden", "connected");

    /// <summary>
    /// Status-bar words are written in lower case in both languages, unlike the captions above;
    /// Connected and Disconnected describe the two connection states.
    /// </summary>
    public static string Disconnected = Lang("getrennt", "disconnected");

    public static string Ok = Lang("Ok", "Ok");

    /// <summary>
    /// The same text appears twice because every call needs an element at each language index:
    /// dropping the second argument would leave a one-element array, and with index 1 the Lang call
    /// would throw during type initialization, taking the whole class down with it.
    /// </summary>
    public static string Pending = Lang("...", "...");

    public static string Synchronized = Lang("Synchron", "Synchron");

    public static string SynchronizedUnknown = Lang("", "");

    /// <summary>
    /// NotSynchronized is the opposite of Synchronized above; these status-bar words are separate
    /// fields from DataSync and DataNotSync, which carry longer wording.
    /// </summary>
    public static string NotSynchronized = Lang("nicht synchronisiert", "not synchronized");

    public static string FileNotChanged = Lang("", "");

    public static string FileChanged = Lang("Geändert", "Changed");

    //#### Message Boxes###################################################
    public static string Yes = Lang("Ja", "Yes");
    
    public static string No = Lang("Nein", "No");

    /// <summary>
    /// Uses the Windows Forms FileDialog.Filter format: the part before the bar is the description
    /// shown in the file type list and the part after it is the wildcard pattern. Only the
    /// description is translated; adding another file type means appending another description and
    /// pattern pair, separated by a bar, in both wordings.
    /// </summary>
    public static string FilterXmlFiles = Lang("XML-Dateien (*.xml)|*.xml", "XML-Files (*.xml)|*.xml");
}
