namespace DorvaRen.Client.LabelComparator.UI.Properties
{
    /// <summary>
    /// The places and sizes of the comparator's windows, kept for the user between runs.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 100")]
        public System.Drawing.Point LabelComparatorFirstForm_Location
        {
            get
            {
                return ((System.Drawing.Point)(this["LabelComparatorFirstForm_Location"]));
            }
            set
            {
                this["LabelComparatorFirstForm_Location"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("720, 520")]
        public System.Drawing.Size LabelComparatorFirstForm_Size
        {
            get
            {
                return ((System.Drawing.Size)(this["LabelComparatorFirstForm_Size"]));
            }
            set
            {
                this["LabelComparatorFirstForm_Size"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public System.Windows.Forms.FormWindowState LabelComparatorFirstForm_WindowState
        {
            get
            {
                return ((System.Windows.Forms.FormWindowState)(this["LabelComparatorFirstForm_WindowState"]));
            }
            set
            {
                this["LabelComparatorFirstForm_WindowState"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60, 60")]
        public System.Drawing.Point LabelComparatorForm_Location
        {
            get
            {
                return ((System.Drawing.Point)(this["LabelComparatorForm_Location"]));
            }
            set
            {
                this["LabelComparatorForm_Location"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000, 680")]
        public System.Drawing.Size LabelComparatorForm_Size
        {
            get
            {
                return ((System.Drawing.Size)(this["LabelComparatorForm_Size"]));
            }
            set
            {
                this["LabelComparatorForm_Size"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public System.Windows.Forms.FormWindowState LabelComparatorForm_WindowState
        {
            get
            {
                return ((System.Windows.Forms.FormWindowState)(this["LabelComparatorForm_WindowState"]));
            }
            set
            {
                this["LabelComparatorForm_WindowState"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("760, 600")]
        public System.Drawing.Size splitContainer1_Size
        {
            get
            {
                return ((System.Drawing.Size)(this["splitContainer1_Size"]));
            }
            set
            {
                this["splitContainer1_Size"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("320")]
        public int splitContainer1_SplitterDistance
        {
            get
            {
                return ((int)(this["splitContainer1_SplitterDistance"]));
            }
            set
            {
                this["splitContainer1_SplitterDistance"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("760, 280")]
        public System.Drawing.Size splitContainer2_Size
        {
            get
            {
                return ((System.Drawing.Size)(this["splitContainer2_Size"]));
            }
            set
            {
                this["splitContainer2_Size"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("380")]
        public int splitContainer2_SplitterDistance
        {
            get
            {
                return ((int)(this["splitContainer2_SplitterDistance"]));
            }
            set
            {
                this["splitContainer2_SplitterDistance"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("760, 300")]
        public System.Drawing.Size splitContainer3_Size
        {
            get
            {
                return ((System.Drawing.Size)(this["splitContainer3_Size"]));
            }
            set
            {
                this["splitContainer3_Size"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("380")]
        public int splitContainer3_SplitterDistance
        {
            get
            {
                return ((int)(this["splitContainer3_SplitterDistance"]));
            }
            set
            {
                this["splitContainer3_SplitterDistance"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("990, 600")]
        public System.Drawing.Size splitContainer4_Size
        {
            get
            {
                return ((System.Drawing.Size)(this["splitContainer4_Size"]));
            }
            set
            {
                this["splitContainer4_Size"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("220")]
        public int splitContainer4_SplitterDistance
        {
            get
            {
                return ((int)(this["splitContainer4_SplitterDistance"]));
            }
            set
            {
                this["splitContainer4_SplitterDistance"] = value;
            }
        }
    }
}
