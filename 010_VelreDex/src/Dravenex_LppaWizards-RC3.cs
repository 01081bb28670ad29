using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Diagnostics;

#region Wizards.cs

namespace VelreDex
{
    /// <summary>
    /// Entry point used by the host application: finds wizard types by attribute, sets the UI
    /// language, shows a wizard modally over a parent window and puts the wizard's results back
    /// into Objects.
    /// </summary>
    public class Wizards
    {
        static Wizards()
        {
            // Every TextBox in the process selects its whole text on focus; this is registered
            // once, in the static constructor.
            System.Windows.EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotFocusEvent,
                new RoutedEventHandler(TextBox_GotFocus));

            RetrieveAvailableWizards();
        }

        private static void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                tb.SelectAll();
            }
        }

        public static string[] AvailableWizards
        {
            get { return availableWizards; }
        }

        private static string[] availableWizards;
        private static Dictionary<string, Type> wizardTypes;
        private readonly ListDictionary _objects;

        public Wizards()
        {
            // A resolve handler is added per instance, so each new Wizards object adds another
            // handler.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            _objects = new ListDictionary();

            // WPF needs an Application for resources and dialogs; when hosted by a non-WPF process
            // none exists. Explicit shutdown keeps it alive after a wizard window closes.
            if (Application.Current == null)
            {
                new Application()
                {
                    ShutdownMode = ShutdownMode.OnExplicitShutdown
                };
            }
        }

        public ListDictionary Objects
        {
            get { return _objects; }
        }

        #region assembly loaders

        static Assembly CurrentDomain_AssemblyResolve(object sender,
                                                      ResolveEventArgs args)
        {
            // Only the simple name before the first comma is used, so version and culture in the
            // requested name are ignored.
            string[] s = args.Name.Split(',');

            //
            // Attempt to load assemblies from current folder
            //
            if (s[0].Contains("TkxLibrary"))
            {
                string filepath;

                filepath = Assembly.GetExecutingAssembly().Location;
                filepath = Path.GetDirectoryName(filepath);

                try { return Assembly.LoadFile(Path.Combine(filepath, s[0] + ".dll")); }
                catch (Exception) { }
            }

            //
            // Attempt to load assemblies from \\PlugIns folder
            //
            if (s[0].Contains("TkxFreeVarPluginInterface") || s[0].Contains("TkxShiftCode"))
            {
                string filepath;

                filepath = Assembly.GetExecutingAssembly().Location;
                filepath = Path.GetDirectoryName(filepath);
                // Cuts the last folder from the assembly directory, so for a directory "X\bin" the
                // path becomes "X\PlugIns", a sibling folder.
                int i = filepath.LastIndexOf('\\');
                filepath = filepath.Substring(0, i + 1) + "PlugIns";

                try { return Assembly.LoadFile(Path.Combine(filepath, s[0] + ".dll")); }
                catch (Exception) { }
            }

            // Returning null lets normal resolution failure proceed for every other assembly.
            return null;
        }
        #endregion

        private static void RetrieveAvailableWizards()
        {
            wizardTypes = new Dictionary<string, Type>();
            List<string> wl = new List<string>();

            // Only classes in this assembly that carry WizardNameAttribute are listed; a later
            // type with the same name replaces the earlier one in the map while both names stay in
            // the list.
            foreach (Type i in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (!i.IsClass) continue;
                object[] attr = i.GetCustomAttributes(typeof(WizardNameAttribute), true);

                if (attr != null && attr.Length > 0)
                {
                    WizardNameAttribute wna = (WizardNameAttribute)attr[0];
                    wl.Add(wna.Name);
                    wizardTypes[wna.Name] = i;
                }
            }

            availableWizards = wl.ToArray();
        }

        public int ShowWizard(string WizardName)
        {
            Dravenex.Diagnostics.Trace.WriteLine("############################################################");
            Dravenex.Diagnostics.Trace.StopWatchStartIndent("ShowWizard");

            Mouse.OverrideCursor = Cursors.Wait;

            //
            // Set the language for WPF stuff
            //
            SetLanguage();

            // The indexer throws KeyNotFoundException for an unknown name, so the -1 branch below
            // is reached only if a null type was stored.
            Type type = wizardTypes[WizardName];
            if (type != null)
            {
                if (_objects["ProductInfos"] is LabelManager2.ProductInfos)
                {
                    ProductInfos.CsProductInfos = (LabelManager2.ProductInfos)_objects["ProductInfos"];
                }

                Dravenex.Diagnostics.Trace.StopWatchStartIndent("CreateWizardInstance");
                Dravenex.Windows.Wizard.Wizard wiz = (Dravenex.Windows.Wizard.Wizard)Activator.CreateInstance(type);
                Dravenex.Diagnostics.Trace.StopWatchReportIndent("CreateWizardInstance", @"Instantiating the wizard");

                //
                // Enable/disable preloading of the wizard
                // If we are preloading then we want to make it
                // invisible and disabled.
                // 
                bool preloadWizard = false;
                if (_objects.Contains("PreloadWizard"))
                {
                    // The value must be a boxed int; any non-zero value turns preloading on.
                    preloadWizard = ((int) _objects["PreloadWizard"] != 0);
                }
                wiz.PreloadWizard = preloadWizard;
                if (preloadWizard)
                {
                    // A preloaded wizard is kept hidden and disabled so it can be built without
                    // being seen or used.
                    wiz.Window.Window.AllowsTransparency = true;
                    wiz.Window.Window.Visibility = Visibility.Hidden;
                    wiz.Window.Window.IsEnabled = false;
                }

                //
                // Get the context
                //
                if (wiz != null)
                {
                    // Objects are copied into the wizard before the local references are released
                    // below.
                    foreach (object key in _objects.Keys)
                    {
                        wiz.Objects.Add(key, _objects[key]);
                    }

                    // Read animate UI state and transmit
                    var pAppLabelClass = _objects["CodesoftApp"] as LabelManager2.Application;
                    if (pAppLabelClass != null) wiz.SetAnimationEnabled(((LabelManager2.IApplication)(pAppLabelClass)).Options.AnimateUI);
                }

                //
                // Launch the dialog
                //
                bool dialogResult = false;
                // Read before the release loop, so the handle can still be taken from the host
                // application when no parent window is given.
                LabelManager2.Application app = (LabelManager2.Application)this._objects["CodesoftApp"];
                if (wiz != null)
                {
                    // Wait cursor has been removed in this case, repopulated with arrow
                    Mouse.OverrideCursor = Cursors.Arrow;

                    int iWndParent = 0;
                    if (_objects.Contains("hWndParent"))
                        iWndParent = (int) _objects["hWndParent"];

                    // Without a non-zero hWndParent the host application's main window is the
                    // owner.
                    if (iWndParent != 0)
                        dialogResult = (bool) wiz.ShowDialog(new IntPtr(iWndParent));
                    else 
                        dialogResult = (bool) wiz.ShowDialog(new IntPtr(((LabelManager2.IApplication)app).MainWndHandle));
                }

                //
                // Transferring data back to CS
                //
                // The wizard's results are read first, while the host objects it may read them
                // from are still alive; the host objects are released after.
                ListDictionary results = new ListDictionary();
                // Properties marked WizardReturnAttributes are copied out by name; null values are
                // skipped.
                foreach (PropertyInfo pi in wiz.GetType().GetProperties())
                {
                    object[] a = pi.GetCustomAttributes(typeof(WizardReturnAttributes), true);
                    
                    if (a != null && a.Length > 0)
                    {
                        object val = pi.GetValue(wiz, new object[] { });

                        if (val != null)
                        {
                            object v = val;
                            // Enums are returned as int so the COM caller receives a plain number.
                            if (v.GetType().IsEnum) v = (int)v;
                            results.Add(pi.Name, v);
                        }
                    }
                }

                //
                // add Wizard return attributes
                //
                Wizard wizard = wiz as Wizard;
                if(wizard != null)
                {
                    bool bDontShowWizardAgain = wizard.WizardData.DontShowWizardAgain;
            
                    results.Add("DontShowWizardAgain", bDontShowWizardAgain);
                }

                foreach (object o in _objects.Values)
                {
                    if (o != null)
                    {
                        if (Marshal.IsComObject(o))
                            Marshal.ReleaseComObject(o);
                    }
                }
                _objects.Clear();
                foreach (System.Collections.DictionaryEntry result in results)
                    _objects.Add(result.Key, result.Value);
                // Returns 1 when the dialog was accepted, 2 otherwise, and -1 when no type was
                // found.
                int iReturnValue = 1; //OK
                if(!dialogResult)
                    iReturnValue = 2; //Cancel
            
                return iReturnValue;
            }
            else
            {
                if (Mouse.OverrideCursor == Cursors.Wait) Mouse.OverrideCursor = Cursors.Arrow;
                return -1;
            }
        }

        /// <summary>
        /// Shows the HIBC wizard directly instead of looking it up by name.
        /// </summary>
        public int ShowHIBCWizard()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            //
            // Set the language for WPF stuff
            //
            SetLanguage();

            //
            // To prevent the creation of error by explorer: needing a new
            // docking, we wipe out the default product info for this
            // wizard
            //
            ProductInfos.CsProductInfos = null;

            HIBCWizard wiz = new HIBCWizard();

            //
            // Get the context
            //
            foreach (object key in _objects.Keys)
            {
                wiz.Objects.Add(key, _objects[key]);
            }

            // Read animate UI state and transmit
            var pAppLabelClass = _objects["CodesoftApp"] as LabelManager2.Application;
            if (pAppLabelClass != null) wiz.SetAnimationEnabled(((LabelManager2.IApplication)(pAppLabelClass)).Options.AnimateUI);

            //
            // Launch the dialog
            //
            bool dialogResult = false;

            int iWndParent = 0;
            // A missing or non-int hWndParent leaves the parent at 0, so the main window of the
            // host application becomes the owner.
            try { iWndParent = (int)_objects["hWndParent"]; }
            catch (Exception e) { }

            // Wait cursor has been removed in this case, repopulated with arrow
            Mouse.OverrideCursor = Cursors.Arrow;

            if (iWndParent != 0) dialogResult = (bool)wiz.ShowDialog(new IntPtr((int)_objects["hWndParent"]));
            else dialogResult = (bool)wiz.ShowDialog(new IntPtr(((LabelManager2.IApplication)pAppLabelClass).MainWndHandle));

            //
            // Transferring data back to CS
            //
            foreach (object o in _objects.Values)
            {
                if (o != null)
                {
                    if (Marshal.IsComObject(o))
                        Marshal.ReleaseComObject(o);
                }
            }
            _objects.Clear();
            if (ProductInfos.CsProductInfos != null)
            {
                Marshal.ReleaseComObject(ProductInfos.CsProductInfos);
            }

            if (wiz.Document != null)
            {
                Marshal.ReleaseComObject(wiz.Document);
            }

            if (Mouse.OverrideCursor == Cursors.Wait) Mouse.OverrideCursor = Cursors.Arrow;

            int iReturnValue = 1; //OK
            if (!dialogResult)
                iReturnValue = 2; //Cancel

            return iReturnValue;
        }

        /// <summary>
        /// Applies the language and then releases and clears everything passed in.
        /// </summary>
        public void InitWpfSettings()
        {
            SetLanguage();
            CleanUpObjects();
        }

        public string GetTitle(string WizardName)
        {
            //
            // Set the language for WPF stuff
            //
            SetLanguage();

            // Spaces are removed from the wizard name to form the resource key, so "My Wizard"
            // looks up "WIZ_MyWizard".
            string title = GetString("WIZ_" + WizardName.Replace(" ", ""));

            CleanUpObjects();

            return title;
        }

        public WizardInfo GetWizardInfo(string WizardName)
        {
            Type type = wizardTypes[WizardName];
            WizardInfo wi = new WizardInfo { Name = WizardName };

            PropertyInfo pi = type.GetProperty("WizardDescription");
            if (pi != null)
            {
                // Reads a static WizardDescription property; an instance property would fail with
                // a null target.
                object o = pi.GetValue(null, null);
                if (o != null) wi.Description = o.ToString();
            }
            return wi;
        }

        public static Assembly WizardUIAssembly
        {
            get
            {
                // Loaded once, from the folder of this assembly, using the UI namespace chosen at
                // that moment; a later SelectUI does not reload it.
                if (_asmWizardUI == null)
                {
                    string basePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    string asmPath = Path.Combine(basePath, NamespaceUI + ".dll");
                    _asmWizardUI = Assembly.LoadFrom(asmPath);
                }
                return _asmWizardUI;
            }
        }

        public static IWizardUI WizardUI
        {
            get
            {
                if (_wizardUI == null)
                {
                    _wizardUI = (IWizardUI)WizardUIAssembly.CreateInstance(NamespaceUI + ".WizardUI");
                }
                return _wizardUI;
            }
        }

        public static UserControl CreateWizardPageContent(string sType)
        {
            Dravenex.Diagnostics.Trace.StopWatchStartIndent("Wizards.CreateWizardPageContent");

            string className = NamespaceUI + '.' + sType;

            Dravenex.Diagnostics.Trace.StopWatchReportIndent("Wizards.CreateWizardPageContent", @"Creating instance of " + sType);

            // Returns null when the type is not found in the UI assembly.
            return (UserControl)WizardUIAssembly.CreateInstance(className);
        }

        public static Window CreateDialogContent(string sType)
        {
            string htmType = NamespaceUI + '.' + sType;
            return (Window)WizardUIAssembly.CreateInstance(htmType);
        }

        public static ImageSource GetImage(string name)
        {
            try
            {
                return WizardUI.GetImage(name);
            }
            catch
            {
                //try with the main assembly
                return new BitmapImage(new Uri("/CyraVex;component/res/" + name, UriKind.RelativeOrAbsolute));
            }
        }

        public static string GetString(string key)
        {
            try
            {
                return WizardUI.GetString(key);
            }
            catch
            {
                // When a lookup fails the key itself is shown, so a missing resource shows up as
                // its key.
                return key;
            }
        }

        private static int Language = -1;
        private static string _namespaceUI = string.Empty;
        protected static string NamespaceUI
        {
            get
            {
                if (string.IsNullOrEmpty(_namespaceUI))
                {
                    _namespaceUI = "CyraVex";
                }
                return _namespaceUI;
            }
        }

        public static void SelectUI(int ui)
        {
            // There is one UI assembly, CyraVex, whatever the value. This must run before the UI
            // assembly is first loaded to have effect.
            _namespaceUI = "CyraVex";
        }

        public static string CreatedVariable { get; set; }

        protected static Assembly _asmWizardUI;
        protected static IWizardUI _wizardUI;

        private void SetLanguage()
        {
            if (_objects["CodesoftApp"] is LabelManager2.Application)
            {
                LabelManager2.Application app = (LabelManager2.Application)_objects["CodesoftApp"];
                LabelManager2.Options opts = app.Options;
                // An explicit LanguageID overrides the host's language.
                LabelManager2.enumLanguage language = _objects.Contains("LanguageID") ? (LabelManager2.enumLanguage)(int)_objects["LanguageID"] : opts.Language;
                System.Globalization.CultureInfo currentCulture = FenritorKInfoClass.GetCultureInfo(language);

                // The culture and styles are reapplied only on the first call or when the host
                // language no longer matches the current UI culture.
                if (Language < 0 || currentCulture.ToString() != System.Threading.Thread.CurrentThread.CurrentUICulture.ToString())
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = currentCulture;
                    Language = (int)language;

                    //Change strings resources for UI
                    ResourceDictionary resource = WizardUI.WizardStyles;
                    // Each reapply merges another copy of the styles dictionary into the
                    // application resources.
                    Application.Current.Resources.MergedDictionaries.Add(resource);
                }
                // Options is a separate COM reference from the application object, so it is
                // released here.
                Marshal.ReleaseComObject(opts);
            }
        }

        private void CleanUpObjects()
        {
            foreach (object o in _objects.Values)
            {
                if (o != null)
                {
                    if (Marshal.IsComObject(o))
                        Marshal.ReleaseComObject(o);
                }
            }
            _objects.Clear();
        }
    }

    public class WizardInfo
    {
        public string Name;
        public string Description;
        public string Title;
    }

    [AttributeUsage(AttributeTargets.All)]
    public class WizardNameAttribute : Attribute
    {
        public string Name;
        public WizardNameAttribute(string Name)
        {
            this.Name = Name;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class WizardDescriptionAttribute : Attribute
    {
        public string Description;
        public WizardDescriptionAttribute(string Description)
        {
            this.Description = Description;
        }
    }
}
#endregion

#region VariableWizardPages.cs

namespace VelreDex
{
    public class VariableWizardPage : WizardPage
    {
        //
        // The Wizard object containing this page
        //
        public VariableWizard Wizard
        {
            get { return (VariableWizard)objects["Wizard"]; }
        }
    }

    //
    // To be used by wizard pages that give the user
    // options about the variable
    //
    public class VariableOptionsWizardPage : VariableWizardPage
    {
    }

    /// <summary>
    /// Page for a table-lookup variable; its bindings are added at creation, so SetData can run
    /// repeatedly without duplicates.
    /// </summary>
    public class VariableTableLookupWizardPage : VariableOptionsWizardPage
    {
        public static RoutedCommand NewConnectionCommand = new RoutedCommand("NewConnection", typeof(VariableTableLookupWizardPage));
        public static RoutedCommand SelectAllFieldsCommand = new RoutedCommand("SelectAllFields", typeof(VariableTableLookupWizardPage));
        public static RoutedCommand UnSelectAllFieldsCommand = new RoutedCommand("UnSelectAllFields", typeof(VariableTableLookupWizardPage));
        public static RoutedCommand CheckBoxClickCommand = new RoutedCommand("CheckBoxClick", typeof(VariableTableLookupWizardPage));

        protected FrameworkElement pageContent;

        public VariableTableLookupWizardPage()
        {
            this.title = Wizards.GetString("VAR_TableLookupVariable_PageTitle");
            this.caption = Wizards.GetString("VAR_TableLookupVariable_PageCaption");
        }

        public override FrameworkElement PageContent
        {
            get
            {
                if (this.pageContent == null)
                {
                    this.CreatePageContent();
                }

                return this.pageContent;
            }
        }

        protected void CreatePageContent()
        {
            this.pageContent = Wizards.CreateWizardPageContent("VariableTableLookupWizardPageContent");

            this.pageContent.CommandBindings.Add
                (new CommandBinding(NewConnectionCommand, this.OnNewConnectionCommand));
            this.pageContent.CommandBindings.Add
                (new CommandBinding(SelectAllFieldsCommand, this.OnSelectAllFieldsCommand));
            this.pageContent.CommandBindings.Add
                (new CommandBinding(UnSelectAllFieldsCommand, this.OnUnSelectAllFieldsCommand));
            this.pageContent.CommandBindings.Add
                (new CommandBinding(CheckBoxClickCommand, this.OnCheckBoxClickCommand));
            this.pageContent.SourceUpdated += new EventHandler<System.Windows.Data.DataTransferEventArgs>(this.pageContent_SourceUpdated);

        }

        void pageContent_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            this.ScheduleValidate();
        }

        protected override void SetData()
        {
            base.SetData();

            VariableDescriptionTableLookup vardesc =
                (VariableDescriptionTableLookup)this.Wizard.VariableDescription;

            // The cast throws if the variable description is not a table-lookup description.
            this.pageContent.DataContext = vardesc;
        }

        protected void OnNewConnectionCommand(object sender, ExecutedRoutedEventArgs e)
        {
            VariableDescriptionTableLookup vardesc =
                this.Wizard.VariableDescription as VariableDescriptionTableLookup;
            if (vardesc != null)
            {
                vardesc.CreateNewConnection();

                Button b = e.OriginalSource as Button;
                if (b != null)
                {
                    // Focus goes back to the button after the new-connection step.
                    b.Focus();
                }
            }
        }

        protected void OnCheckBoxClickCommand(object sender, ExecutedRoutedEventArgs e)
        {
            VariableDescriptionTableLookup vardesc =
                this.Wizard.VariableDescription as VariableDescriptionTableLookup;
            if (vardesc != null)
            {
                vardesc.GetCountSel();
            }

        }

        protected void OnSelectAllFieldsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            VariableDescriptionTableLookup vardesc =
                this.Wizard.VariableDescription as VariableDescriptionTableLookup;
            if (vardesc != null)
            {
                vardesc.SetAllFieldsSelected();

                this.ScheduleValidate();
            }
        }

        protected void OnUnSelectAllFieldsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            VariableDescriptionTableLookup vardesc =
                this.Wizard.VariableDescription as VariableDescriptionTableLookup;
            if (vardesc != null)
            {
                vardesc.SetAllFieldsUnselected();

                this.ScheduleValidate();
            }
        }
    }
}
#endregion

#region Counter.cs

namespace VelreDex
{
    /// <summary>
    /// Counter value held as a decimal and shown in a base given by its character set; the digit
    /// value is the character's position in that set.
    /// </summary>
    sealed internal class CounterValue
    {
        public CounterValue()
        {
            this.SetCharacters();
            this.NumericValue = 0;
        }

        public CounterValue(LabelManager2.enumCounterBase cntBase, string sValue)
        {
            this.CounterBase = cntBase;
            this.SetCharacters();
            this.Parse(sValue);
        }

        public CounterValue(LabelManager2.enumCounterBase cntBase, string sValue, string sCustomChars)
        {
            this.CounterBase = cntBase;
            // Custom characters are used only for the custom base; other bases use their fixed
            // sets.
            if (this.CounterBase == LabelManager2.enumCounterBase.TKX_CNT_BASE_CUSTOM)
                this.characters = sCustomChars;
            else
                SetCharacters();
            this.Parse(sValue);
        }

        public CounterValue(LabelManager2.enumCounterBase cntBase, decimal lValue, string sCustomChars)
        {
            this.CounterBase = cntBase;
            if (this.CounterBase == LabelManager2.enumCounterBase.TKX_CNT_BASE_CUSTOM)
                this.characters = sCustomChars;
            else
                SetCharacters();
            this.NumericValue = lValue;
        }

        public LabelManager2.enumCounterBase CounterBase
        {
            get { return this.counterBase; }
            set
            {
                // Setting the same base again keeps the current characters, so custom characters
                // survive.
                if (value != this.counterBase)
                {
                    this.counterBase = value;
                    this.SetCharacters();
                }
            }
        }

        public decimal NumericValue
        {
            get { return this.numericValue; }
            set { this.numericValue = value; }
        }

        public string Characters
        {
            get { return this.characters; }
            set { this.characters = value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The base is the length of the character set; an empty set would divide by zero.
            int n = characters.Length, i;
            decimal val = numericValue;
            bool bNeg = false;

            if (val < 0)
            {
                val = -val;
                bNeg = true;
            }

            // A do-while so zero still gives one digit, e.g. 0 in decimal is "0".
            do
            {
                i = (int)(val % n);
                char c = characters[i];
                // With hexadecimal, 255 gives digits F then F, so the text is "FF".
                val = decimal.Floor(val / (decimal)n);
                sb.Insert(0, c);
            } while (val != 0);
            if (bNeg)
                sb.Insert(0, '-');

            return sb.ToString();
        }


        public void Parse(string sValue)
        {
            int n = characters.Length, i;
            decimal val = 0;
            bool bNeg = false;

            // A leading '-' then '+' are each stripped once, so "-+5" parses as -5.
            sValue = sValue.Trim();
            if (sValue.Length > 0 && sValue[0] == '-')
            {
                bNeg = true;
                sValue = sValue.Substring(1);
            }

            if (sValue.Length > 0 && sValue[0] == '+')
            {
                sValue = sValue.Substring(1);
            }

            for (int k = 0; k < sValue.Length; k++)
            {
                // Other bases upper-case the input, so "ff" in hex is 255; the custom base is
                // case-sensitive.
                char c = this.CounterBase == LabelManager2.enumCounterBase.TKX_CNT_BASE_CUSTOM ?
                    sValue[k] : Char.ToUpper(sValue[k]);
                i = characters.IndexOf(c);
                if (i < 0)
                {
                    throw new FormatException(String.Format(@"{0} is an invalid counter value", sValue));
                }
                // Accumulates digits left to right; "1A" in hex gives 1*16+10 = 26. An empty
                // string gives 0.
                val = (n * val) + i;
            }

            if (bNeg)
            {
                val = -val;
            }

            this.NumericValue = val;
        }

        public bool IsValidChar(char c)
        {
            // The same rule as Parse: upper-cased, except for the custom base, which keeps case.
            if (this.CounterBase != LabelManager2.enumCounterBase.TKX_CNT_BASE_CUSTOM)
                c = char.ToUpper(c);
            bool res = this.characters.IndexOf(c) >= 0;
            return res;
        }

        private void SetCharacters()
        {
            switch (this.counterBase)
            {
                case LabelManager2.enumCounterBase.TKX_CNT_BASE_DECIMAL:
                    this.Characters = "0123456789";
                    break;

                case LabelManager2.enumCounterBase.TKX_CNT_BASE_HEXADECIMAL:
                // Hexa-alpha counts in base 16 too (CounterEnumConverter), with the same digits.
                case LabelManager2.enumCounterBase.TKX_CNT_BASE_HEXAALPHA:
                    this.Characters = "0123456789ABCDEF";
                    break;

                case LabelManager2.enumCounterBase.TKX_CNT_BASE_OCTAL:
                    this.Characters = "01234567";
                    break;

                case LabelManager2.enumCounterBase.TKX_CNT_BASE_BINARY:
                    this.Characters = "01";
                    break;

                case LabelManager2.enumCounterBase.TKX_CNT_BASE_ALPHABETICAL:
                    this.Characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                    break;

                case LabelManager2.enumCounterBase.TKX_CNT_BASE_ALPHANUMERIC:
                    this.Characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                    break;

                case LabelManager2.enumCounterBase.TKX_CNT_BASE_CUSTOM:
                    this.Characters = "012ABC";
                    break;
            }
        }

        private decimal numericValue;
        private string characters;
        private LabelManager2.enumCounterBase counterBase = LabelManager2.enumCounterBase.TKX_CNT_BASE_DECIMAL;
    }

}
#endregion

#region VariableHostObjectsWizardPage.cs

namespace VelreDex
{
    /// <summary>
    /// Page that sets the object type used for each host object of a database variable.
    /// </summary>
    public class VariableHostObjectsWizardPage : VariableWizardPage
    {
        public static RoutedCommand SetAllNoneCommand = new RoutedCommand("SetAllNone", typeof(VariableHostObjectsWizardPage));
        public static RoutedCommand SetAllTextCommand = new RoutedCommand("SetAllText", typeof(VariableHostObjectsWizardPage));
        public static RoutedCommand SetAllBarcodeCommand = new RoutedCommand("SetAllBarcode", typeof(VariableHostObjectsWizardPage));
        public static RoutedCommand SetAllImageCommand = new RoutedCommand("SetAllImage", typeof(VariableHostObjectsWizardPage));

        protected FrameworkElement pageContent;

        public VariableHostObjectsWizardPage()
        {
            this.title = Wizards.GetString("VAR_HostObjects_PageTitle");
            this.caption = Wizards.GetString("VAR_HostObjects_PageCaption");
        }

        public override FrameworkElement PageContent
        {
            get
            {
                if (this.pageContent == null)
                {
                    this.CreatePageContent();
                }

                return this.pageContent;
            }
        }

        protected void CreatePageContent()
        {
            this.pageContent = Wizards.CreateWizardPageContent("VariableHostObjectsWizardPageContent");
        }

        protected override void SetData()
        {
            base.SetData();

            VariableDescriptionDatabase vardesc = (VariableDescriptionDatabase)this.Wizard.VariableDescription;
            this.pageContent.DataContext = vardesc;
            this.pageContent.CommandBindings.Add
                (new CommandBinding(SetAllNoneCommand, this.OnSetAllNoneCommand));
            this.pageContent.CommandBindings.Add
                (new CommandBinding(SetAllTextCommand, this.OnSetAllTextCommand));
            this.pageContent.CommandBindings.Add
                (new CommandBinding(SetAllBarcodeCommand, this.OnSetAllBarcodeCommand));
            this.pageContent.CommandBindings.Add
                (new CommandBinding(SetAllImageCommand, this.OnSetAllImageCommand));
        }

        public override void OnActivate()
        {
            base.OnActivate();

            //
            // sync the text/barcode table incase
            // user switched from default database to
            // custom ole db database
            //
            VariableDescriptionDatabase vardesc = (VariableDescriptionDatabase)this.Wizard.VariableDescription;
            // Rebuilt on each activation, because the database choice on an earlier page may have
            // changed the fields.
            vardesc.SyncHostObjects();    
        }

        protected void OnSetAllNoneCommand(object sender, ExecutedRoutedEventArgs e)
        {
            VariableDescriptionDatabase vardesc = this.Wizard.VariableDescription as VariableDescriptionDatabase;
            if (vardesc != null)
            {
                foreach (VariableHostObject hostObject in vardesc.HostObjects)
                {
                    hostObject.HostObjectType = VariableHostObjectType.None;
                }
            }
        }

        protected void OnSetAllTextCommand(object sender, ExecutedRoutedEventArgs e)
        {

            VariableDescriptionDatabase vardesc = this.Wizard.VariableDescription as VariableDescriptionDatabase;
            if (vardesc != null)
            {
                foreach (VariableHostObject hostObject in vardesc.HostObjects)
                {
                    hostObject.HostObjectType = VariableHostObjectType.Text;
                }
            }
        }

        protected void OnSetAllBarcodeCommand(object sender, ExecutedRoutedEventArgs e)
        {

            VariableDescriptionDatabase vardesc = this.Wizard.VariableDescription as VariableDescriptionDatabase;
            if (vardesc != null)
            {
                foreach (VariableHostObject hostObject in vardesc.HostObjects)
                {
                    hostObject.HostObjectType = VariableHostObjectType.Barcode;
                }
            }
        }

        protected void OnSetAllImageCommand(object sender, ExecutedRoutedEventArgs e)
        {

            VariableDescriptionDatabase vardesc = this.Wizard.VariableDescription as VariableDescriptionDatabase;
            if (vardesc != null)
            {
                foreach (VariableHostObject hostObject in vardesc.HostObjects)
                {
                    hostObject.HostObjectType = VariableHostObjectType.Image;
                }
            }
        }
    }
}
#endregion
