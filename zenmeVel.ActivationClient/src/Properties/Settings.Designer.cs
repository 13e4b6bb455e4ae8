namespace zenmeVel.ActivationClient.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-----BEGIN CERTIFICATE-----\r\nMIICYzCCAcwCCQCuGYStkuk6hTANBgkqhkiG9w0BAQUFADB2MQswCQYDVQQGEwJE\r\nRTEQMA4GA1UECBMHSGFtYnVyZzEQMA4GA1UEBxMHSGFtYnVyZzEPMA0GA1UEChMG\r\nZGJDT1BZMRMwEQYDVQQDEwpkYkNPUFkuY29tMR0wGwYJKoZIhvcNAQkBFg5zc2xA\r\nZGJjb3B5LmNvbTAeFw0wOTAyMDgwNzA1MDBaFw0zMzEwMDkwNzA1MDBaMHYxCzAJ\r\nBgNVBAYTAkRFMRAwDgYDVQQIEwdIYW1idXJnMRAwDgYDVQQHEwdIYW1idXJnMQ8w\r\nDQYDVQQKEwZkYkNPUFkxEzARBgNVBAMTCmRiQ09QWS5jb20xHTAbBgkqhkiG9w0B\r\nCQEWDnNzbEBkYmNvcHkuY29tMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQC6\r\nIQSEi6z2bMGrARXdMdCV4WJt7AQioDLMPpAzIahGG3c04bjjVChA9CBwxTW9JOJl\r\nhbAp7c/JJShv3zTya1Y1DZMxZki0Iwl9+npPKWZuyKCM9KulYkIUS9iOoGTRjI1h\r\njOa2mFe7Qrhl1yg0MxOjLBkYvRJAijtHBIY9BlrhWQIDAQABMA0GCSqGSIb3DQEB\r\nBQUAA4GBAHXn7X8EfGem9Gv+C0QvjhuHwEplxa0/EMOs6xWmdpW/kP17HQnVJQrV\r\n/bm0852NxX06Lg4dL1kEfVvL6gDng/0h1mDW1hSHLU01Lfe33BQFvhvUGysoyro1\r\nmKkQQpgZlDu39XFv6CSXSL+6LXntU0btpUkFP+EgpOBOeePnC9Au\r\n-----END CERTIFICATE-----")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string PublicKey {
            get {
                return ((string)(this["PublicKey"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SYMMETRIC_IV_PLACEHOLDER")]
        public string SymmetricIV {
            get {
                return ((string)(this["SymmetricIV"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SYMMETRIC_KEY_PLACEHOLDER")]
        public string SymmetricKey {
            get {
                return ((string)(this["SymmetricKey"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("bravara\\Licenses")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string KeyDataPath {
            get {
                return ((string)(this["KeyDataPath"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Software\\bravara\\Licenses")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string KeyRegPath {
            get {
                return ((string)(this["KeyRegPath"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("bravara\\zenmeVel\\4")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string AppDataPath {
            get {
                return ((string)(this["AppDataPath"]));
            }
            set {
                this["AppDataPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".txt")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string LogFile {
            get {
                return ((string)(this["LogFile"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string LastKeyFolder {
            get {
                return ((string)(this["LastKeyFolder"]));
            }
            set {
                this["LastKeyFolder"] = value;
            }
        }
    }
}
