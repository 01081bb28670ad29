namespace DorvaRen.Client.LabelComparator.UI.Localization.LCFormStrings {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LCFormStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal LCFormStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DorvaRen.Client.LabelComparator.UI.Localization.LCFormStrings.LCFormStrings", typeof(LCFormStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label comparator.
        /// </summary>
        internal static string LabelComparatorForm_Title {
            get {
                return ResourceManager.GetString("LabelComparatorForm_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label archive.
        /// </summary>
        internal static string browseBtn_LA {
            get {
                return ResourceManager.GetString("browseBtn_LA", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ....
        /// </summary>
        internal static string browseBtn_Text {
            get {
                return ResourceManager.GetString("browseBtn_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All files.
        /// </summary>
        internal static string browseBtn_allFiles {
            get {
                return ResourceManager.GetString("browseBtn_allFiles", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Labels.
        /// </summary>
        internal static string browseBtn_codesoftLabels {
            get {
                return ResourceManager.GetString("browseBtn_codesoftLabels", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Folders.
        /// </summary>
        internal static string browseBtn_windowsFolders {
            get {
                return ResourceManager.GetString("browseBtn_windowsFolders", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to changed.
        /// </summary>
        internal static string changedGroup {
            get {
                return ResourceManager.GetString("changedGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Compare.
        /// </summary>
        internal static string cmp_button_Text {
            get {
                return ResourceManager.GetString("cmp_button_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to deleted.
        /// </summary>
        internal static string deletedGroup {
            get {
                return ResourceManager.GetString("deletedGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Details.
        /// </summary>
        internal static string detailsBtn_Text {
            get {
                return ResourceManager.GetString("detailsBtn_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label comparison report.
        /// </summary>
        internal static string dravenexReport {
            get {
                return ResourceManager.GetString("dravenexReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An error occurred while loading the labels..
        /// </summary>
        internal static string exception_ErrorOccured_while_loading {
            get {
                return ResourceManager.GetString("exception_ErrorOccured_while_loading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printing failed..
        /// </summary>
        internal static string exception_PrintingFailed {
            get {
                return ResourceManager.GetString("exception_PrintingFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose the first label.
        /// </summary>
        internal static string firstLabelBlank {
            get {
                return ResourceManager.GetString("firstLabelBlank", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Differences.
        /// </summary>
        internal static string gpbChangeBrowser_Text {
            get {
                return ResourceManager.GetString("gpbChangeBrowser_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to first label.
        /// </summary>
        internal static string gpbFirstLabel_Text {
            get {
                return ResourceManager.GetString("gpbFirstLabel_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to second label.
        /// </summary>
        internal static string gpbSecondLabel_Text {
            get {
                return ResourceManager.GetString("gpbSecondLabel_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        internal static string helpBtn {
            get {
                return ResourceManager.GetString("helpBtn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The labels are identical.
        /// </summary>
        internal static string labelsIdentical {
            get {
                return ResourceManager.GetString("labelsIdentical", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Comparison result:.
        /// </summary>
        internal static string lblCmpResult_Text {
            get {
                return ResourceManager.GetString("lblCmpResult_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to new.
        /// </summary>
        internal static string newGroup {
            get {
                return ResourceManager.GetString("newGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Object type.
        /// </summary>
        internal static string objectType_Text {
            get {
                return ResourceManager.GetString("objectType_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Page.
        /// </summary>
        internal static string page_Text {
            get {
                return ResourceManager.GetString("page_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string cancelBtn_Text {
            get {
                return ResourceManager.GetString("cancelBtn_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        internal static string prnBtn_Text {
            get {
                return ResourceManager.GetString("prnBtn_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose the second label.
        /// </summary>
        internal static string secondLabelBlank {
            get {
                return ResourceManager.GetString("secondLabelBlank", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to First label.
        /// </summary>
        internal static string splitContainer3_panel1_Text {
            get {
                return ResourceManager.GetString("splitContainer3_panel1_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Second label.
        /// </summary>
        internal static string splitContainer3_panel2_Text {
            get {
                return ResourceManager.GetString("splitContainer3_panel2_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Comparing the labels....
        /// </summary>
        internal static string sslStatus_Text_Loading {
            get {
                return ResourceManager.GetString("sslStatus_Text_Loading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Starting the label-design program....
        /// </summary>
        internal static string sslStatus_Text_LoadingCodesoft {
            get {
                return ResourceManager.GetString("sslStatus_Text_LoadingCodesoft", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No differences.
        /// </summary>
        internal static string sslStatus_Text_NoDifferences {
            get {
                return ResourceManager.GetString("sslStatus_Text_NoDifferences", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to About.
        /// </summary>
        internal static string tsbAbout_Text {
            get {
                return ResourceManager.GetString("tsbAbout_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to About the label comparator.
        /// </summary>
        internal static string tsbAbout_ToolTipText {
            get {
                return ResourceManager.GetString("tsbAbout_ToolTipText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Next change.
        /// </summary>
        internal static string tsbNextChange_Text {
            get {
                return ResourceManager.GetString("tsbNextChange_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Next change (Ctrl+Right).
        /// </summary>
        internal static string tsbNextChange_ToolTipText {
            get {
                return ResourceManager.GetString("tsbNextChange_ToolTipText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Previous change.
        /// </summary>
        internal static string tsbPreviousChange_Text {
            get {
                return ResourceManager.GetString("tsbPreviousChange_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Previous change (Ctrl+Left).
        /// </summary>
        internal static string tsbPreviousChange_ToolTipText {
            get {
                return ResourceManager.GetString("tsbPreviousChange_ToolTipText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Changed data sources.
        /// </summary>
        internal static string ulvChangedDataSources {
            get {
                return ResourceManager.GetString("ulvChangedDataSources", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Changed objects.
        /// </summary>
        internal static string ulvChangedObjects {
            get {
                return ResourceManager.GetString("ulvChangedObjects", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data sources only in the first label.
        /// </summary>
        internal static string ulvDataSourcesInAOnly {
            get {
                return ResourceManager.GetString("ulvDataSourcesInAOnly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data sources only in the second label.
        /// </summary>
        internal static string ulvDataSourcesInBOnly {
            get {
                return ResourceManager.GetString("ulvDataSourcesInBOnly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Objects only in the first label.
        /// </summary>
        internal static string ulvObjectsInAOnly {
            get {
                return ResourceManager.GetString("ulvObjectsInAOnly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Objects only in the second label.
        /// </summary>
        internal static string ulvObjectsInBOnly {
            get {
                return ResourceManager.GetString("ulvObjectsInBOnly", resourceCulture);
            }
        }
    }
}
