/*
 * Builds every file and folder path the program uses. Each path is recomputed on each access from
 * the executable name and from special Windows folders.
 */
namespace TordeTix.IO
{
    public static class PathSettings
    {
        public static string SettingsFilename => Path.Combine(ProgramDataPath, "settings.xml");   // XML app settings
        public static string BaseProgramDataPath => Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        /// <summary>
        /// For an executable named TordeTix.exe, this is the common application data folder plus
        /// the fixed subfolder and TordeTix. HeaderFilename is then TordeTix.xml and LogFilename
        /// TordeTix.log in that folder.
        /// </summary>
        public static string ProgramDataPath => Path.Combine(BaseProgramDataPath, "Evrerix", ExeNameWithoutExtension);
        public static string ProgramDataPath2 => Path.Combine(BaseProgramDataPath, "adconfig");
		public static string DownloadPath => Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
		public static string DocumentsPath => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments); // "Eigene Dokumente auf dem Rechner
		public static string ExeNameWithoutExtension => Path.GetFileNameWithoutExtension(ExeName);
        public static string HeaderFilename => Path.ChangeExtension(Path.Combine(ProgramDataPath, ExeNameWithoutExtension), "xml"); 
		public static string HeaderFilename2 => Path.ChangeExtension(Path.Combine(BaseProgramDataPath, "adconfig", ExeNameWithoutExtension+"-2"), "xml"); 
		public static string ExeName => System.Windows.Forms.Application.ExecutablePath;
        public static string ReadMeFilename => Path.Combine(ProgramDataPath, "Readme.txt");  // Local readme.txt
        public static string LogFilename => Path.Combine(ProgramDataPath, Path.ChangeExtension(ExeNameWithoutExtension, "log"));   // prg.log
        /// <summary>
        /// Only a file name, such as help.de.pdf for a German culture, with no folder.
        /// </summary>
        public static string HelpFilename => "help."+ Xml.XmlAppSettings.Culture.TwoLetterISOLanguageName + ".pdf";
    }
}
