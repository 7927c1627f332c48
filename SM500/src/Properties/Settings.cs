/*
 * Stores the program's per-user options through ApplicationSettingsBase. Each property reads and
 * writes its value by name through the base indexer and casts the stored object back to its own
 * type. Default hands out one shared instance wrapped by ApplicationSettingsBase.Synchronized, so
 * readers such as SettingsClass all see the same values. The DefaultSettingValue attributes give
 * the text that is converted to each property's type and used until a user value has been saved.
 * Changes made through the setters persist only once Save is called on the instance.
 */
namespace SM500.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Created once, when the class is first used; the Synchronized wrapper makes access to the
        /// settings thread-safe.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// UserScopedSetting means the value is kept per Windows user and can be changed at run
        /// time; the text "True" becomes the bool default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TypeCheck_AutoZero {
            get {
                // The indexer returns object, so the key string must match this property's name
                // and the cast must match its type; a key with no matching setting fails at run
                // time.
                return ((bool)(this["TypeCheck_AutoZero"]));
            }
            set {
                this["TypeCheck_AutoZero"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to true, and SettingsClass copies it into its own General_AutoLog field.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool General_AutoLog {
            get {
                return ((bool)(this["General_AutoLog"]));
            }
            set {
                this["General_AutoLog"] = value;
            }
        }
        
        /// <summary>
        /// Has an empty default, so SettingsClass holds an empty log directory in place of its own
        /// initial value until a user value is saved.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string General_LogDir {
            get {
                return ((string)(this["General_LogDir"]));
            }
            set {
                this["General_LogDir"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to true, and SettingsClass reads it once in its constructor.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool General_AutoLogEnd {
            get {
                return ((bool)(this["General_AutoLogEnd"]));
            }
            set {
                this["General_AutoLogEnd"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SM 500")]
        public string General_Company_Line2 {
            get {
                return ((string)(this["General_Company_Line2"]));
            }
            set {
                this["General_Company_Line2"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Sample Street 1")]
        public string General_Company_Line3 {
            get {
                return ((string)(this["General_Company_Line3"]));
            }
            set {
                this["General_Company_Line3"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("D-00000 Sampletown")]
        public string General_Company_Line4 {
            get {
                return ((string)(this["General_Company_Line4"]));
            }
            set {
                this["General_Company_Line4"] = value;
            }
        }
        
        /// <summary>
        /// Like the other company lines, this is stored as plain text with no format check on the
        /// value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Tel.: +00 0000 00-000")]
        public string General_Company_Line5 {
            get {
                return ((string)(this["General_Company_Line5"]));
            }
            set {
                this["General_Company_Line5"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Fax : +00 0000 0000-000")]
        public string General_Company_Line6 {
            get {
                return ((string)(this["General_Company_Line6"]));
            }
            set {
                this["General_Company_Line6"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to true; SettingsClass does not copy this setting.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsFirstRun {
            get {
                return ((bool)(this["IsFirstRun"]));
            }
            set {
                this["IsFirstRun"] = value;
            }
        }
        
        /// <summary>
        /// Read by name like the others, so its position in the class has no effect on which value
        /// it returns.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Galbeno")]
        public string General_Company_Line1 {
            get {
                return ((string)(this["General_Company_Line1"]));
            }
            set {
                this["General_Company_Line1"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to true, and SettingsClass copies it along with the type-check flag.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool General_AutoReconnect {
            get {
                return ((bool)(this["General_AutoReconnect"]));
            }
            set {
                this["General_AutoReconnect"] = value;
            }
        }
        
        /// <summary>
        /// Kept as a string; nothing here parses or checks the address text.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.0.0.1")]
        public string WebServer_Address {
            get {
                return ((string)(this["WebServer_Address"]));
            }
            set {
                this["WebServer_Address"] = value;
            }
        }
        
        /// <summary>
        /// Typed as uint, so the default text is converted to an unsigned number and a negative
        /// port can't be stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8089")]
        public uint WebServer_Port {
            get {
                return ((uint)(this["WebServer_Port"]));
            }
            set {
                this["WebServer_Port"] = value;
            }
        }
        
        /// <summary>
        /// The only bool setting here whose default is false.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WebServer_Enabled {
            get {
                return ((bool)(this["WebServer_Enabled"]));
            }
            set {
                this["WebServer_Enabled"] = value;
            }
        }
        
        /// <summary>
        /// Empty by default like General_LogDir, and SettingsClass copies it the same way.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string General_ImageDir {
            get {
                return ((string)(this["General_ImageDir"]));
            }
            set {
                this["General_ImageDir"] = value;
            }
        }
    }
}
