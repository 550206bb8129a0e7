namespace Evrerix.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed class JalteZa : global::System.Configuration.ApplicationSettingsBase {
        
        private static JalteZa defaultInstance = ((JalteZa)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new JalteZa())));
        
        public JalteZa() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
        
        public static JalteZa Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.SettingsDescriptionAttribute("Verbindung automatisch herstellen, wenn Gerät ausgewählt wird.")]
        public bool AutoConnectOnDeviceSelect {
            get {
                return ((bool)(this["AutoConnectOnDeviceSelect"]));
            }
            set {
                this["AutoConnectOnDeviceSelect"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoPortSelectEnabled {
            get {
                return ((bool)(this["AutoPortSelectEnabled"]));
            }
            set {
                this["AutoPortSelectEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public byte DeviceAdress {
            get {
                return ((byte)(this["DeviceAdress"]));
            }
            set {
                this["DeviceAdress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EditOnDeviceEnabled {
            get {
                return ((bool)(this["EditOnDeviceEnabled"]));
            }
            set {
                this["EditOnDeviceEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Deutsch;English")]
        public string LanguageNames {
            get {
                return ((string)(this["LanguageNames"]));
            }
            set {
                this["LanguageNames"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("de;en")]
        public string LanguageShortNames {
            get {
                return ((string)(this["LanguageShortNames"]));
            }
            set {
                this["LanguageShortNames"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MessageOnConnectionEnabled {
            get {
                return ((bool)(this["MessageOnConnectionEnabled"]));
            }
            set {
                this["MessageOnConnectionEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool RemoteHostEnabled {
            get {
                return ((bool)(this["RemoteHostEnabled"]));
            }
            set {
                this["RemoteHostEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SecurityQueryOnInternetAccessEnabled {
            get {
                return ((bool)(this["SecurityQueryOnInternetAccessEnabled"]));
            }
            set {
                this["SecurityQueryOnInternetAccessEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SecurityQueryOnLoadEnabled {
            get {
                return ((bool)(this["SecurityQueryOnLoadEnabled"]));
            }
            set {
                this["SecurityQueryOnLoadEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int SelectedLanguage {
            get {
                return ((int)(this["SelectedLanguage"]));
            }
            set {
                this["SelectedLanguage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SelectedPort {
            get {
                return ((string)(this["SelectedPort"]));
            }
            set {
                this["SelectedPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.evrerix.com/download/software/evrerix")]
        public string UriDeviceFiles {
            get {
                return ((string)(this["UriDeviceFiles"]));
            }
            set {
                this["UriDeviceFiles"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.evrerix.com/download/software/evrerix")]
        public string UriFirmware {
            get {
                return ((string)(this["UriFirmware"]));
            }
            set {
                this["UriFirmware"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.evrerix.com/download/software/evrerix")]
        public string UriProgram {
            get {
                return ((string)(this["UriProgram"]));
            }
            set {
                this["UriProgram"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DetectedPort {
            get {
                return ((string)(this["DetectedPort"]));
            }
            set {
                this["DetectedPort"] = value;
            }
        }
    }
}
