namespace DorvaRen.Client.LabelComparator.UI
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class LCSettings : global::System.Configuration.ApplicationSettingsBase
    {
        
        private static LCSettings defaultInstance = ((LCSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new LCSettings())));
        
        public static LCSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastOpenedWindowsDir
        {
            get
            {
                return ((string)(this["LastOpenedWindowsDir"]));
            }
            set
            {
                this["LastOpenedWindowsDir"] = value;
            }
        }
    }
}
