namespace zenmeVel.dbEngine.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("modules")]
        public string ModulePath {
            get {
                return ((string)(this["ModulePath"]));
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("profiles")]
        public string ProfilesPath {
            get {
                return ((string)(this["ProfilesPath"]));
            }
            set {
                this["ProfilesPath"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("bookmarks")]
        public string BookmarksPath {
            get {
                return ((string)(this["BookmarksPath"]));
            }
            set {
                this["BookmarksPath"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("recentBookmarks")]
        public string RecentBookmarksPath {
            get {
                return ((string)(this["RecentBookmarksPath"]));
            }
            set {
                this["RecentBookmarksPath"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("recentProfiles")]
        public string RecentProfilesPath {
            get {
                return ((string)(this["RecentProfilesPath"]));
            }
            set {
                this["RecentProfilesPath"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("copyProcessLogs")]
        public string CopyProcessLogPath {
            get {
                return ((string)(this["CopyProcessLogPath"]));
            }
            set {
                this["CopyProcessLogPath"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int RevolvingLogs {
            get {
                return ((int)(this["RevolvingLogs"]));
            }
            set {
                this["RevolvingLogs"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".dbp")]
        public string zenmeVelProfile {
            get {
                return ((string)(this["zenmeVelProfile"]));
            }
            set {
                this["zenmeVelProfile"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".dbb")]
        public string zenmeVelBookmark {
            get {
                return ((string)(this["zenmeVelBookmark"]));
            }
            set {
                this["zenmeVelBookmark"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("bravara\\zenmeVel\\4")]
        public string AppDataPath {
            get {
                return ((string)(this["AppDataPath"]));
            }
            set {
                this["AppDataPath"] = value;
            }
        }
    }
}
