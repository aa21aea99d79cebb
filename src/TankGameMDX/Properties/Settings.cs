/*
 * Defines the user-scoped settings the lobby and game read and write: window size, full screen
 * flag, alias, server address, map file name, and a StartGame flag the lobby sets to tell Main
 * whether to run the game. Every property reads and writes the base class's indexer under its own
 * name, falling back to the value in its DefaultSettingValue attribute until a user value exists,
 * and Save() persists them all together.
 */
namespace TankGameMDX.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// One instance shared by every caller through Default, wrapped by Synchronized so access
        /// from several threads is serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("800")]
        public int GameWidth {
            get {
                // The cast unboxes the stored object, so the stored value must really be an int.
                return ((int)(this["GameWidth"]));
            }
            set {
                this["GameWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public int GameHeight {
            get {
                return ((int)(this["GameHeight"]));
            }
            set {
                this["GameHeight"] = value;
            }
        }
        
        /// <summary>
        /// Acts as a hand-off flag rather than a preference: the Lobby constructor sets it false
        /// and StartGame sets it true just before closing.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool StartGame {
            get {
                return ((bool)(this["StartGame"]));
            }
            set {
                this["StartGame"] = value;
            }
        }
        
        /// <summary>
        /// Loaded into the alias box when the lobby opens.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Anon")]
        public string Alias {
            get {
                return ((string)(this["Alias"]));
            }
            set {
                this["Alias"] = value;
            }
        }
        
        /// <summary>
        /// Written by the join handler from the server text box, but only kept past this run if
        /// Save() is called later.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.0.0.1")]
        public string Server {
            get {
                return ((string)(this["Server"]));
            }
            set {
                this["Server"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FullScreen {
            get {
                return ((bool)(this["FullScreen"]));
            }
            set {
                this["FullScreen"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Supermap.tnk")]
        public string MapFilename {
            get {
                return ((string)(this["MapFilename"]));
            }
            set {
                this["MapFilename"] = value;
            }
        }
    }
}
