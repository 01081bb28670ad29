/*
 * Runs a multi-page wizard that creates a new label variable or edits an existing one and, for
 * database variables with host objects, places text, barcode and image objects bound to the
 * variables on the label. The constructor registers every page and, from product restrictions, the
 * variable types that may be offered. OnLoad narrows those types by the caller's filter, picks the
 * type, builds the shared VariableDescription stored as WizardData and, when the type is fixed,
 * drops the basics page. GetNextPage and GetPreviousPage route between pages by the current page's
 * class and by flags on that description. OnFinished writes the variables to the document and lays
 * out host objects in columns, keeping the last position in static fields on VariableHostObject.
 * OnCancel and OnFinished both discard the temporary variable and dispose the description.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Security.Principal;
using Dravenex.LppaSDK;
using Dravenex.Lppa.ProductInfo;
using Dravenex.Windows.Controls;
using Dravenex.Windows.Wizard;
using Dravenex.Ctrl;
using VelreDex;
namespace VelreDex
{
    /// <summary>
    /// All working state lives in the description exposed through WizardData; VariableType and
    /// VariableName are copied back from it only when the wizard finishes.
    /// </summary>
    [WizardName("Variable Wizard")]
    [WizardDescription("This wizard allows creating new variable(s) or editing existing ones")]
    public class VariableWizard : Wizard
    {
        #region Variables

        protected VariableDescription variableDescription;
        /// <summary>
        /// OnLoad may overwrite this up to three times, in order: from the filter, from Param1 and
        /// from the edited variable, so the last source that applies wins.
        /// </summary>
        protected LabelManager2.enumDataSource variableType;
        protected string variableName;
        /// <summary>
        /// Caller-supplied subset of types, where null means no restriction; OnLoad replaces it
        /// with its intersection with variableTypesAllowed.
        /// </summary>
        protected LabelManager2.enumDataSource[] variableTypeFilter;
        /// <summary>
        /// Filled once in the constructor, and its order fixes the order of the filtered list.
        /// </summary>
        protected LabelManager2.enumDataSource[] variableTypesAllowed;
        /// <summary>
        /// When false, navigation never leads to the host objects page; editing an existing
        /// variable turns it off.
        /// </summary>
        protected bool _createHostObjects = true;
        /// <summary>
        /// Set when a type is forced by Param1 or by editing; OnLoad then removes the basics page
        /// and starts on the type's own page.
        /// </summary>
        protected bool _isVariableTypeFixed = false;
        /// <summary>
        /// Cached by WizardIcon on first read so the image is loaded once per instance.
        /// </summary>
        protected ImageSource wizardIcon = null;

        #endregion


        public VariableWizard()
            : base()
        {
            // The basics page must stay at index 0: OnLoad removes index 0 when the type is fixed,
            // while navigation finds every page by name rather than by position.
            Pages.Add(new VariableBasicsWizardPage());
            Pages.Add(new VariableDatabaseWizardPage());
            Pages.Add(new VariableDateWizardPage());
            Pages.Add(new VariableFormWizardPage());
            Pages.Add(new VariableFormulaWizardPage());
            Pages.Add(new VariableTableLookupWizardPage());
            Pages.Add(new VariableCounterWizardPage());
            Pages.Add(new VariableFreeWizardPage());
            Pages.Add(new VariableOutputWizardPage());
            Pages.Add(new VariableHostObjectsWizardPage());

            // A type is offered unless a product restriction flag forbids it. The insertion order
            // here carries into the filtered list, so when OnLoad has to pick a type it takes the
            // earliest allowed one, for instance the form type when nothing is restricted.
            List<LabelManager2.enumDataSource> varTypes = new List<LabelManager2.enumDataSource>();
            if (!ProductInfos.HasRestriction(FlagsProducts.Flags._NO_VARIABLE_IMPORT_FORM))
                varTypes.Add(LabelManager2.enumDataSource.enumVariableForm);
            if (!ProductInfos.HasRestriction(FlagsProducts.Flags._NO_VARIABLE_IMPORT_FREE))
                varTypes.Add(LabelManager2.enumDataSource.enumVariableFree);
            if (!ProductInfos.HasRestriction(FlagsProducts.Flags._NO_VARIABLE_COUNTER))
                varTypes.Add(LabelManager2.enumDataSource.enumVariableCounter);
            if (!ProductInfos.HasRestriction(FlagsProducts.Flags._NO_VARIABLE_DATE))
                varTypes.Add(LabelManager2.enumDataSource.enumVariableDate);
            if (!ProductInfos.HasRestriction(FlagsProducts.Flags._NO_VARIABLE_IMPORT_DATABASE))
                varTypes.Add(LabelManager2.enumDataSource.enumVariableODBC);
            if (!ProductInfos.HasRestriction(FlagsProducts.Flags._NO_VARIABLE_LINKEDTABLE))
                varTypes.Add(LabelManager2.enumDataSource.enumVariableTableLookup);
            if (!ProductInfos.HasRestriction(FlagsProducts.Flags._NO_VARIABLE_FORMULA))
                varTypes.Add(LabelManager2.enumDataSource.enumVariableFormula);
            variableTypesAllowed = varTypes.ToArray();
        }

        protected override string WizardCaption
        {
            get { return Wizards.GetString("VAR_WizardCaption"); }
        }
        #region Properties

        protected override ImageSource WizardIcon
        {
            get
            {
                if (wizardIcon == null)
                {
                    wizardIcon = Wizards.GetImage("IcoVariable.png");
                }
                return wizardIcon;
            }
        }
        public VariableDescription VariableDescription
        {
            // The cast throws InvalidCastException if WizardData holds another type; OnLoad
            // assigns a fresh description here before calling base.OnLoad.
            get { return (VariableDescription)WizardData; }
            set { WizardData = value; }
        }

        public LabelManager2.Variable VariableToEdit
        {
            // Null when nothing is being edited or ObjectToEdit is not a Variable; OnLoad and
            // OnFinished treat null as creating a new variable.
            get { return this.ObjectToEdit as LabelManager2.Variable; }
            set { ObjectToEdit = value; }
        }

        /// <summary>
        /// Copied from the description in OnFinished, so it holds the final type only after the
        /// wizard completes.
        /// </summary>
        [WizardReturnAttributes]
        public LabelManager2.enumDataSource VariableType
        {
            get { return variableType; }
            set { variableType = value; }
        }

        /// <summary>
        /// Set in OnFinished from the first variable object after creation, not from the page
        /// input.
        /// </summary>
        [WizardReturnAttributes]
        public string VariableName
        {
            get { return variableName; }
            set { variableName = value; }
        }

        /// <summary>
        /// Setting this takes effect only in OnLoad, where it is intersected with the allowed
        /// types.
        /// </summary>
        public LabelManager2.enumDataSource[] VariableTypeFilter
        {
            get { return variableTypeFilter; }
            set { variableTypeFilter = value; }
        }
        public LabelManager2.enumDataSource[] VariableTypesAllowed
        {
            get { return variableTypesAllowed; }
        }

        public bool IsVariableTypeFixed
        {
            get { return _isVariableTypeFixed; }
            set { _isVariableTypeFixed = value; }
        }

        public bool CreateHostObjects
        {
            get { return _createHostObjects; }
            set { _createHostObjects = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resolves the variable type, builds the description and trims the pages before delegating
        /// to base.OnLoad, so the base class sees the final page list, start page and WizardData.
        /// </summary>
        protected override void OnLoad()
        {
            // first of all, check whether table lookup variables can be used
            VariableDescription.AllVariableTypes = null;
            // Skipped when preloading. Otherwise the table lookup type is enabled only if the
            // document already holds at least one variable; with none it is disabled and carries
            // the reason text, and the Variables wrapper is released right after counting.
            if (!this.PreloadWizard)
            {
                for (int i = 0, ct = VariableDescription.AllVariableTypes.Length; i < ct; i++)
                {
                    if (VariableDescription.AllVariableTypes[i].Code == LabelManager2.enumDataSource.enumVariableTableLookup)
                    {
                        LabelManager2.Variables csvar = this.Document.Variables;
                        VariableDescription.AllVariableTypes[i].IsItemEnabled = (csvar.Count > 0);
                        VariableDescription.AllVariableTypes[i].InfoMessage = (csvar.Count > 0) ? null : Wizards.GetString("VAR_ReasonNoVariables");
                        Marshal.ReleaseComObject(csvar);
                        break;
                    }
                }
            }

            // filter the view.
            AdjustVariableTypeFilterToAllowedTypes();
            // A type outside the filtered list is replaced by its first entry, and an empty list
            // leaves the type unchanged. Example: filter [Counter, Date] with type Free gives
            // Counter.
            if (Array.IndexOf(variableTypeFilter, variableType) < 0 && variableTypeFilter.Length > 0)
                variableType = variableTypeFilter[0];

            // A nonzero Param1 entry forces the type and fixes it, overriding the filter choice,
            // while a null or zero entry is ignored. The value is unboxed as the enum, so it must
            // be stored as that enum or its underlying integer type.
            if (this.objects.Contains("Param1"))
            {
                object param1 = this.objects["Param1"];
                if (param1 != null && (LabelManager2.enumDataSource)param1 != 0)
                {
                    variableType = (LabelManager2.enumDataSource)param1;
                    IsVariableTypeFixed = true;
                }
            }

            // modifying existing variable
            if (VariableToEdit != null)
            {
                // Editing takes precedence over Param1: the type comes from the existing variable,
                // cannot be changed, and no host objects are offered.
                this.Window.WizardCaption = Wizards.GetString("VAR_WizardCaptionEdit");
                VariableType = VariableToEdit.DataSource;
                IsVariableTypeFixed = true;
                CreateHostObjects = false;
            }

            // Fill page with data but do no Instanciate host objects
            VariableDescription Triavar = VariableDescription.CreateVariableDescription(variableType, this);
            VariableDescription = Triavar;

            if (VariableToEdit != null)
            {
                // Copies the existing variable's name and type-specific settings into the
                // description; types without a case here, such as database and table lookup,
                // receive only the name.
                VariableDescription.VariableName = VariableToEdit.Name;
                switch (VariableType)
                {
                    case LabelManager2.enumDataSource.enumVariableFree:
                        {
                            VariableDescriptionFree vf = Triavar as VariableDescriptionFree;
                            // AutoLength is treated as true whenever it is nonzero.
                            if (vf != null)
                            {
                                ((VariableDescriptionWithFormat)Triavar).IsAutoLength = (VariableToEdit.AutoLength != 0 ? true : false);
                                vf.VariableToDescription((LabelManager2.Free) VariableToEdit);
                            }
                        }
                        break;
                    case LabelManager2.enumDataSource.enumVariableForm:
                        {
                            VariableDescriptionForm vf = Triavar as VariableDescriptionForm;
                            if (vf != null)
                            {
                                ((VariableDescriptionWithFormat)Triavar).IsAutoLength = (VariableToEdit.AutoLength != 0 ? true : false);
                                // Form variables are read through the Free interface, the same way
                                // as free variables.
                                vf.VariableToDescription((LabelManager2.Free) VariableToEdit);
                            }
                        }
                        break;
                    case LabelManager2.enumDataSource.enumVariableDate:
                        {
                            // Dates copy no auto-length flag, so only VariableToDescription runs.
                            VariableDescriptionDate vd = Triavar as VariableDescriptionDate;
                            if (vd != null)
                            {
                                vd.VariableToDescription((LabelManager2.DateTime) VariableToEdit);
                            }
                        }
                        break;
                    case LabelManager2.enumDataSource.enumVariableCounter:
                        {
                            // Counters also copy the variable's Length into MaxLength, in addition
                            // to the auto-length flag.
                            VariableDescriptionCounter vc = Triavar as VariableDescriptionCounter;
                            if (vc != null)
                            {
                                ((VariableDescriptionWithFormat)Triavar).IsAutoLength = (VariableToEdit.AutoLength != 0 ? true : false);
                                ((VariableDescriptionWithFormat)Triavar).MaxLength = VariableToEdit.Length;
                                vc.VariableToDescription((LabelManager2.Counter) VariableToEdit);
                            }
                        }
                        break;
                    case LabelManager2.enumDataSource.enumVariableFormula:
                        {
                            VariableDescriptionFormula vf = Triavar as VariableDescriptionFormula;
                            if (vf != null)
                            {
                                ((VariableDescriptionWithFormat)Triavar).IsAutoLength = (VariableToEdit.AutoLength != 0 ? true : false);
                                vf.VariableToDescription((LabelManager2.Formula) VariableToEdit);
                            }
                        }
                        break;
                }
            }

            // ok, variable type is mandatory
            if (IsVariableTypeFixed)
            {
                // With the type fixed, the basics page is removed. The start page is then looked
                // up by name after the removal, so its index matches the shortened list. Database
                // variables set no start page.
                switch (variableType)
                {
                    case LabelManager2.enumDataSource.enumVariableODBC:
                        Pages.RemoveAt(0);
                        break;
                    case LabelManager2.enumDataSource.enumVariableTableLookup:
                        Pages.RemoveAt(0);
                        InitialPage = Pages.IndexOf("VariableTableLookupWizardPage");
                        break;
                    case LabelManager2.enumDataSource.enumVariableDate:
                        Pages.RemoveAt(0);
                        // A generated default name fills an empty name; an edited variable already
                        // has its name copied above, so this applies when creating.
                        if (Triavar.VariableName.Length == 0)
                            Triavar.VariableName = Triavar.GetDefaultVariableName(string.Empty);
                        InitialPage = Pages.IndexOf("VariableDateWizardPage");
                        break;
                    case LabelManager2.enumDataSource.enumVariableCounter:
                        Pages.RemoveAt(0);
                        if (Triavar.VariableName.Length == 0)
                            Triavar.VariableName = Triavar.GetDefaultVariableName(string.Empty);
                        InitialPage = Pages.IndexOf("VariableCounterWizardPage");
                        break;
                    case LabelManager2.enumDataSource.enumVariableForm:
                        Pages.RemoveAt(0);
                        if (Triavar.VariableName.Length == 0)
                            Triavar.VariableName = Triavar.GetDefaultVariableName(string.Empty);
                        InitialPage = Pages.IndexOf("VariableFormWizardPage");
                        break;
                    case LabelManager2.enumDataSource.enumVariableFree:
                        Pages.RemoveAt(0);
                        if (Triavar.VariableName.Length == 0)
                            Triavar.VariableName = Triavar.GetDefaultVariableName(string.Empty);
                        InitialPage = Pages.IndexOf("VariableFreeWizardPage");
                        break;
                    case LabelManager2.enumDataSource.enumVariableFormula:
                        Pages.RemoveAt(0);
                        if (Triavar.VariableName.Length == 0)
                            Triavar.VariableName = Triavar.GetDefaultVariableName(string.Empty);
                        InitialPage = Pages.IndexOf("VariableFormulaWizardPage");
                        break;
                }
            }
            base.OnLoad();
        }

        /// <summary>
        /// Returns the index of the page after the current one, or -1 when no page applies. The
        /// basics page leads to the options page the description names, and later pages lead on to
        /// the optional counter, output format and host objects pages.
        /// </summary>
        public override int GetNextPage()
        {
            VariableDescription var = this.VariableDescription;
            IWizardPage currentPage = Pages[CurrentPage];

            string pageName = null;
            if (currentPage is VariableBasicsWizardPage)
            {
                // the only page in which we could specify information about
                // variable type or options is the basics page, so replace it
                pageName = var.OptionsWizardPageName;
            }
            else if (currentPage is VariableCounterWizardPage)
            {
                // From the counter page the output format page comes first, and host objects
                // follow only if the description has that page and host objects are wanted;
                // otherwise the result is -1.
                if (var.HasOutputFormatWizardPage)
                {
                    pageName = "VariableOutputWizardPage";
                }
                else if (var.HasHostObjectsWizardPage && this.CreateHostObjects)
                {
                    pageName = "VariableHostObjectsWizardPage";
                }
            }
            else if (currentPage is VariableOptionsWizardPage)
            {
                // The extra counter page is checked first, so when it is allowed it always comes
                // before output format and host objects.
                if (var.AllowExtraCounterWizardPage)
                {
                    pageName = "VariableCounterWizardPage";
                }
                else if (var.HasOutputFormatWizardPage)
                {
                    pageName = "VariableOutputWizardPage";
                }
                else if (var.HasHostObjectsWizardPage && this.CreateHostObjects)
                {
                    pageName = "VariableHostObjectsWizardPage";
                }
            }

            // -1 means no further page. A name missing from Pages shows a message and returns 0,
            // the first page in the list.
            int nextPage = -1;
            if (pageName != null)
            {
                nextPage = this.Pages.IndexOf(pageName);
                if (nextPage < 0)
                {
                    MessageBox.Show("This feature is not implemented yet");
                    nextPage = 0;
                }
            }

            return nextPage;
        }

        /// <summary>
        /// Mirrors GetNextPage backward. The output and host objects pages return to the extra
        /// counter page when it is allowed, and otherwise to the options page.
        /// </summary>
        public override int GetPreviousPage()
        {
            VariableDescription var = this.VariableDescription;
            IWizardPage currentPage = this.Pages[CurrentPage];

            string pageName = null;
            if (currentPage is VariableOutputWizardPage)
            {
                pageName = var.AllowExtraCounterWizardPage ? "VariableCounterWizardPage" : var.OptionsWizardPageName;
            }
            else if (currentPage is VariableHostObjectsWizardPage)
            {
                pageName = var.AllowExtraCounterWizardPage ? "VariableCounterWizardPage" : var.OptionsWizardPageName;
            }
            else if (currentPage is VariableCounterWizardPage)
            {
                // A counter variable goes back to basics only while its type can still change,
                // giving -1 otherwise; any other type reached this page from its options page.
                // Example: a fixed counter type yields null and so -1.
                pageName = var.VariableType == LabelManager2.enumDataSource.enumVariableCounter
                               ? (!var.CanChangeVariableType ? null : "VariableBasicsWizardPage")
                               : var.OptionsWizardPageName;
            }
            else if (currentPage is VariableOptionsWizardPage)
            {
                // Options pages lead back to basics only while the type can change; otherwise the
                // result is -1.
                if (var.CanChangeVariableType)
                {
                    pageName = "VariableBasicsWizardPage";
                }
            }

            // Same fallback as GetNextPage: -1 when no page applies, 0 with a message when the
            // name is not in Pages.
            int previousPage = -1;
            if (pageName != null)
            {
                previousPage = this.Pages.IndexOf(pageName);
                if (previousPage < 0)
                {
                    MessageBox.Show("This feature is not implemented yet");
                    previousPage = 0;
                }
            }

            return previousPage;
        }

        /// <summary>
        /// Runs the base cancel first, then removes the temporary variable from the document and
        /// disposes the description.
        /// </summary>
        protected override void OnCancel()
        {
            base.OnCancel();
            
            // Remove remaining temp variable from document
            if (VariableDescription.TempVar != null)
            {
                // The name is read before the wrapper is released, since a released runtime
                // callable wrapper can no longer be used. The field is cleared so nothing later
                // reaches the released object, and the removal goes through the name alone.
                string VarName = VariableDescription.TempVar.Name;
                if (Marshal.IsComObject(VariableDescription.TempVar))
                {
                    Marshal.ReleaseComObject(VariableDescription.TempVar);
                }
                VariableDescription.TempVar = null;
                Document.Variables.Remove(VarName);
            }
            // Clean everything. 
            VariableDescription.ClearAllVariableTypes();
            VariableDescription.Dispose();
        }

        /// <summary>
        /// Order matters here. The temporary variable is removed first, then the real variables are
        /// created or the edited one renamed and its settings written. Names and values are
        /// captured before the wrappers are released, and only then are host objects built from the
        /// captured values.
        /// </summary>
        protected override void OnFinished()
        {
            base.OnFinished();

            // Remove remaining temp variable from document
            if (VariableDescription.TempVar != null)
            {
                string VarName = VariableDescription.TempVar.Name;
                if (Marshal.IsComObject(VariableDescription.TempVar))
                {
                    Marshal.ReleaseComObject(VariableDescription.TempVar);
                }
                VariableDescription.TempVar = null;
                Document.Variables.Remove(VarName);
            }

            // Create all variables
            VariableDescription triaVar = VariableDescription;
            LabelManager2.Document csDoc = Document;

            LabelManager2.Variable[] variables = null;
            // New variables come from the description; when editing, the existing variable is
            // renamed and treated as the single result, so UpdateVariables writes settings the
            // same way in both cases.
            if (this.VariableToEdit == null)
            {
                variables = triaVar.CreateVariables(csDoc);
            }
            else
            {
                this.VariableToEdit.Name = triaVar.VariableName;
                variables = new LabelManager2.Variable[] { this.VariableToEdit };
            }
            triaVar.UpdateVariables(variables, csDoc);

            // Stores the first variable's name back, so the reported name is the one the document
            // holds.
            if (variables.Length > 0)
            {
                triaVar.VariableName = variables[0].Name;
            }

            VariableDescriptionDatabase ODBCDatabaseVariableDescription = this.VariableDescription as VariableDescriptionDatabase;
            Dictionary<string, string> odbcVarColl = null;

            // For database descriptions with host objects, each variable's name and current value
            // go into a dictionary keyed by name. The i-th host object is pointed at the i-th
            // variable's actual name, pairing the two lists by position. Dictionary.Add throws on
            // a repeated name.
            if (ODBCDatabaseVariableDescription != null && ODBCDatabaseVariableDescription.HostObjects.Count > 0)
            {
                odbcVarColl = new Dictionary<string, string>();
                for (int i = 0; i < variables.Length; i++)
                {
                    odbcVarColl.Add(variables[i].Name, variables[i].Value);
                    if (ODBCDatabaseVariableDescription.HostObjects[i].Variable != variables[i].Name)
                        ODBCDatabaseVariableDescription.HostObjects[i].Variable = variables[i].Name;
                }
            }

            // All variable wrappers are released here; later steps use only the captured names and
            // values.
            for (int i = 0; i < variables.Length; i++)
            {
                Marshal.ReleaseComObject(variables[i]);
            }

            // copy informations to the original data structure.
            variableType = triaVar.VariableType;
            variableName = triaVar.VariableName;

            Wizards.CreatedVariable = variableName;

            #region Create host object
            // Host objects are created, laid out, and then have their wrappers released. This is
            // the same condition as above, so odbcVarColl is not null here.
            if (ODBCDatabaseVariableDescription != null && ODBCDatabaseVariableDescription.HostObjects.Count > 0)
            {
                List<object> allCreatedObjects = CreateObjectsCollection(ODBCDatabaseVariableDescription.HostObjects, odbcVarColl);
                FinalizeObjectsCreation(allCreatedObjects);
                this.ReleaseAllObjects(allCreatedObjects);
            }
            #endregion //Create host object

            // Clean everything. 
            this.VariableDescription.ClearAllVariableTypes();
            this.VariableDescription.Dispose();
        }

        /// <summary>
        /// Releases the wrappers of Text, Barcode and Image objects in the list; other entries are
        /// left alone, and a null list does nothing.
        /// </summary>
        protected void ReleaseAllObjects(List<object> allCreatedObjects)
        {
            //Release all the objects:
            if (allCreatedObjects != null)
            {
                foreach (object obj in allCreatedObjects)
                {
                    if (this.IsCSCOMObject(obj))
                        Marshal.ReleaseComObject(obj);
                }
            }
        }

        /// <summary>
        /// True only for the three object kinds that CreateObjectsCollection produces.
        /// </summary>
        private bool IsCSCOMObject(object obj)
        {
            return (obj is LabelManager2.Text || obj is LabelManager2.Barcode || obj is LabelManager2.Image);
        }

        /// <summary>
        /// Adds one label object per host object, bound to that host's variable name, and returns
        /// them in host order for layout and later release. Host objects of any other type add
        /// nothing.
        /// </summary>
        protected List<object> CreateObjectsCollection(List<VariableHostObject> hostObjects, Dictionary<string, string> varValues)
        {
            List<object> allCreatedObjects = new List<object>();

            LabelManager2.DocObjects TriaDocObject = Document.DocObjects;
            LabelManager2.Texts TriaTexts = TriaDocObject.Texts;
            LabelManager2.Barcodes TriaBarcodes = TriaDocObject.Barcodes;
            LabelManager2.Images TriaImages = TriaDocObject.Images;

            #region Instanciate host objects
            if (Document != null)
            {
                string ImageFolder = string.Empty;
                if (Application != null)
                {
                    // The application's default image path is read once for all images. Without an
                    // Application it stays empty, so a relative image name only gets a leading
                    // backslash.
                    LabelManager2.Options opt = Application.Options;
                    ImageFolder = opt.DefaultImagePath;
                    Marshal.ReleaseComObject(opt);
                }

                // Appended to image values that have no extension.
                string DefaultFormat = "BMP";

                foreach (VariableHostObject HostObject in hostObjects)
                {
                    switch (HostObject.HostObjectType)
                    {
                        case VariableHostObjectType.Text:
                            {
                                Document.ViewMode = LabelManager2.enumViewMode.enumViewObjects;
                                LabelManager2.Text TriaText = TriaTexts.Add("Text0");
                                // Each text starts empty and gets its content only through the
                                // bound variable.
                                TriaText.Value = string.Empty;
                                TriaText.VariableName = HostObject.Variable;
                                allCreatedObjects.Add(TriaText);
                            }
                            break;
                        case VariableHostObjectType.Barcode:
                            {
                                Document.ViewMode = LabelManager2.enumViewMode.enumViewObjects;
                                LabelManager2.Barcode TriaBarcode = TriaBarcodes.Add("Barcode0");
                                // Barcodes default to Code 128. If the new barcode reports a zero
                                // width or height, Refresh is called so that layout later reads a
                                // real size.
                                TriaBarcode.Symbology = LabelManager2.enumSymbology.enumCode128;
                                TriaBarcode.Value = null; // To avoid the Barcode wizard to open at Add.
                                TriaBarcode.VariableName = HostObject.Variable;
                                if (TriaBarcode.Width == 0 || TriaBarcode.Height == 0)
                                {
                                    TriaBarcode.Refresh();
                                }
                                allCreatedObjects.Add(TriaBarcode);
                            }
                            break;
                        case VariableHostObjectType.Image:
                            {
                                // Images get the default folder and their size from
                                // AdjustImageSize. The captured variable values are passed along
                                // because the variable wrappers were already released.
                                LabelManager2.Image TriaImage = TriaImages.Add("Image0");
                                TriaImage.FolderName = ImageFolder;
                                TriaImage.VariableName = HostObject.Variable;
                                this.AdjustImageSize(HostObject, TriaImage, ImageFolder, varValues, DefaultFormat);
                                allCreatedObjects.Add(TriaImage);
                            }
                            break;
                    }
                }
            }
            #endregion //Instanciate host objects

            Marshal.ReleaseComObject(TriaDocObject);
            return allCreatedObjects;
        }

        /// <summary>
        /// Sizes an image from the file named by its variable's current value. A missing extension
        /// gets DefaultFormat, a name without a backslash is placed in ImageFolder, and a missing
        /// file or any failure while reading falls back to 1000 by 1000. Example: value logo with
        /// folder Pics becomes Pics\logo.BMP. A variable absent from varValues throws
        /// KeyNotFoundException before the try, so that case is not caught by the fallback.
        /// </summary>
        private void AdjustImageSize(VariableHostObject host, LabelManager2.Image CsImage, string ImageFolder, Dictionary<string, string> varValues, string DefaultFormat)
        {
            string varVal_ = varValues[host.Variable];
            try
            {
                FileInfo fi = new FileInfo(varVal_);
                if (fi.Extension.Length == 0)
                {
                    varVal_ = varVal_ + '.' + DefaultFormat;
                    fi = new FileInfo(varVal_);
                }
                // Only a backslash counts as a path here, so a value containing just forward
                // slashes is still prefixed with the folder.
                if (varVal_.IndexOf('\\') < 0)
                {
                    varVal_ = ImageFolder + '\\' + varVal_;
                    fi = new FileInfo(varVal_);
                }
                if (fi.Exists == false)
                {
                    CsImage.Width = CsImage.Height = 1000;
                }
                else
                {
                    // An existing file is loaded only to read its pixel size, and the bitmap is
                    // disposed after sizing.
                    System.Drawing.Image im = System.Drawing.Image.FromFile(varVal_);

                    //Adjust the size of the Image Variable as it is too big by default for our label
                    LabelManager2.Format TriaFormat = Document.Format;
                    // The image takes a third of the label width and keeps its aspect ratio.
                    // Example: label width 60000 and a 400 by 200 pixel file give width 20000 and
                    // height 20000*200/400 = 10000. With no label width, or a zero-width image,
                    // the size from Add stays.
                    if (TriaFormat.LabelWidth > 0 && im.Width != 0)
                    {
                        System.Windows.Size Size = new System.Windows.Size(TriaFormat.LabelWidth / 3, TriaFormat.LabelWidth / 3 * im.Height / im.Width);
                        CsImage.Height = (int)Size.Height;
                        CsImage.Width = (int)Size.Width;
                    }
                    Marshal.ReleaseComObject(TriaFormat);
                    im.Dispose();
                }
            }
            catch (Exception)
            {
                CsImage.Width = CsImage.Height = 1000;
            }
        }

        /// <summary>
        /// Places the new objects in columns starting a third of the way across the label and a
        /// tenth of the way down, 100 units apart. If the total width of all columns would pass the
        /// label edge, the objects are placed again with narrower columns from a smaller left
        /// margin. Example: a 60000 by 30000 label starts at x 19800, y 3000.
        /// </summary>
        protected void FinalizeObjectsCreation(List<object> allCreatedObjects)
        {
            if (allCreatedObjects != null)
            {
                int maxWidth = 0; //to remember the maximum width of an object

                //top margin
                int currYPosition = (int)(Document.Format.LabelHeight * 0.1);
                //left margin
                int currXPosition = (int)(Document.Format.LabelWidth * 0.33);
                int gap = 100; //distance between objects
                int rows = 1;
                int objWidth = 0;

                // Returns the width of the last column, while objWidth collects the widths of the
                // earlier columns and rows counts the columns.
                maxWidth = PlaceObjectsNormally(allCreatedObjects, maxWidth, currYPosition, currXPosition, gap, ref rows, ref objWidth);

                // Example: finished columns totalling 40000 plus a last column of 25000 give
                // 65000, which exceeds a 60000 label width and triggers the re-layout.
                if (objWidth + maxWidth > Document.Format.LabelWidth)
                {
                    this.ChangeObjectsPositionsAccordingToTheLabelWidth(allCreatedObjects, maxWidth, gap, rows, objWidth);
                }
            }
        }

        /// <summary>
        /// Returns false as soon as any text, barcode, image, OLE object or shape in the document
        /// has exactly this Top and Left; only exact matches count, not overlaps. The collections
        /// are 1-based, hence Item(k + 1). The objects just added are in the document as well, so
        /// they take part in the comparison.
        /// </summary>
        private bool CheckIfObjectHasUniqueCoordinates(int coordX, int coordY)
        {
            bool hasUniqueCoordinates = true;
            LabelManager2.DocObjects docObjects = Document.DocObjects;
            if (docObjects.Texts != null)
            {
                for (int k = 0; k < docObjects.Texts.Count; k++)
                {
                    if (docObjects.Texts.Item(k + 1).Top == coordY && docObjects.Texts.Item(k + 1).Left == coordX)
                    {
                        hasUniqueCoordinates = false;
                        break;
                    }
                }
            }

            if (hasUniqueCoordinates && docObjects.Barcodes != null)
            {
                for (int k = 0; k < docObjects.Barcodes.Count; k++)
                {
                    if (docObjects.Barcodes.Item(k + 1).Top == coordY && docObjects.Barcodes.Item(k + 1).Left == coordX)
                    {
                        hasUniqueCoordinates = false;
                        break;
                    }
                }
            }

            if (hasUniqueCoordinates && docObjects.Images != null)
            {
                for (int k = 0; k < docObjects.Images.Count; k++)
                {
                    if (docObjects.Images.Item(k + 1).Top == coordY && docObjects.Images.Item(k + 1).Left == coordX)
                    {
                        hasUniqueCoordinates = false;
                        break;
                    }
                }
            }

            if (hasUniqueCoordinates && docObjects.OLEObjects != null)
            {
                for (int k = 0; k < docObjects.OLEObjects.Count; k++)
                {
                    if (docObjects.OLEObjects.Item(k + 1).Top == coordY && docObjects.OLEObjects.Item(k + 1).Left == coordX)
                    {
                        hasUniqueCoordinates = false;
                        break;
                    }
                }
            }

            if (hasUniqueCoordinates && docObjects.Shapes != null)
            {
                for (int k = 0; k < docObjects.Shapes.Count; k++)
                {
                    if (docObjects.Shapes.Item(k + 1).Top == coordY && docObjects.Shapes.Item(k + 1).Left == coordX)
                    {
                        hasUniqueCoordinates = false;
                        break;
                    }
                }
            }

            Marshal.ReleaseComObject(docObjects);
            return hasUniqueCoordinates;
        }

        /// <summary>
        /// Re-lays out the objects in equal columns. The average column width becomes both the
        /// width limit and the column step. Example: objWidth 40000, maxWidth 20000 and rows 3 give
        /// (40000 + 20000) / 3 = 20000.
        /// </summary>
        private void ChangeObjectsPositionsAccordingToTheLabelWidth(List<object> allCreatedObjects, int maxWidth, int gap, int rows, int objWidth)
        {
            // The static MaxWidth left by PlaceObjectsNormally sets a floor for the last column's
            // width.
            if (maxWidth < VariableHostObject.MaxWidth)
                maxWidth = VariableHostObject.MaxWidth;

            int newObjWidth = (objWidth + maxWidth) / rows;

            //left margin
            int currXPosition = (int)(Document.Format.LabelWidth * 0.1);
            //top margin
            int currYPosition = (int)(Document.Format.LabelHeight * 0.1);
            int firstYPosition = currYPosition;

            //refresh the position of each of the host objects
            foreach (object obj in allCreatedObjects)
            {
                if (obj is LabelManager2.Text)
                {
                    LabelManager2.Text temp = (LabelManager2.Text)obj;

                    //update the width of the Text if it is to wide
                    if (temp.Width > newObjWidth)
                        temp.Width = newObjWidth;

                    // A new column starts when the object would run past the label bottom. Columns
                    // step by newObjWidth with no gap, unlike PlaceObjectsNormally.
                    if (currYPosition >= (Document.Format.LabelHeight) || currYPosition + temp.Height > Document.Format.LabelHeight)
                    {
                        currXPosition += newObjWidth;
                        currYPosition = firstYPosition;
                    }
                    // If another object already sits exactly here, placement resumes from the
                    // static position saved after the previous object, which may belong to an
                    // earlier call.
                    if (!this.CheckIfObjectHasUniqueCoordinates(currXPosition, currYPosition))
                    {
                        currXPosition = VariableHostObject.CurrentXCoordinate;
                        currYPosition = VariableHostObject.CurrentYCoordinate;
                    }
                    temp.Top = currYPosition;
                    temp.Left = currXPosition;
                    currYPosition = currYPosition + gap + temp.Height;
                }
                else if (obj is LabelManager2.Barcode)
                {
                    LabelManager2.Barcode temp = obj as LabelManager2.Barcode;

                    //update the width of the Barcode if it is to wide
                    if (temp.Width > newObjWidth)
                    {
                        temp.Width = newObjWidth;
                    }

                    if (currYPosition >= (Document.Format.LabelHeight) || currYPosition + temp.Height > Document.Format.LabelHeight)
                    {
                        currXPosition += newObjWidth;
                        currYPosition = firstYPosition;
                    }
                    if (!this.CheckIfObjectHasUniqueCoordinates(currXPosition, currYPosition))
                    {
                        currXPosition = VariableHostObject.CurrentXCoordinate;
                        currYPosition = VariableHostObject.CurrentYCoordinate;
                    }
                    temp.Top = currYPosition;
                    temp.Left = currXPosition;
                    currYPosition = currYPosition + gap + temp.Height;
                }
                else if (obj is LabelManager2.Image)
                {
                    LabelManager2.Image temp = obj as LabelManager2.Image;

                    //update the width of the Image if it is to wide
                    if (temp.Width > newObjWidth)
                    {
                        // Height is scaled before Width is changed, because the scaling reads the
                        // current Width to find the ratio.
                        this.RecalculateImageHeightAccordingToTheNewWidth(newObjWidth, temp);
                        temp.Width = newObjWidth;
                    }

                    if (currYPosition >= (Document.Format.LabelHeight) || currYPosition + temp.Height > Document.Format.LabelHeight)
                    {
                        currXPosition += newObjWidth;
                        currYPosition = firstYPosition;
                    }

                    if (!this.CheckIfObjectHasUniqueCoordinates(currXPosition, currYPosition))
                    {
                        currXPosition = VariableHostObject.CurrentXCoordinate;
                        currYPosition = VariableHostObject.CurrentYCoordinate;
                    }
                    temp.Top = currYPosition;
                    temp.Left = currXPosition;
                    currYPosition = currYPosition + gap + temp.Height;
                }
                else
                {
                    continue;
                }
                // Saved after each placed object so that a later collision or a later call can
                // resume from here. Objects of other types are skipped by continue and save
                // nothing.
                VariableHostObject.CurrentYCoordinate = currYPosition;
                VariableHostObject.CurrentXCoordinate = currXPosition;
            }
        }

        /// <summary>
        /// Scales Height by the new width divided by the current Width and truncates the result.
        /// Example: width 40000 narrowed to 20000 gives a factor of 0.5, so a height of 12000
        /// becomes 6000.
        /// </summary>
        private void RecalculateImageHeightAccordingToTheNewWidth(int currWidth, LabelManager2.Image CsImage)
        {
            double changeFactor = (double)currWidth / CsImage.Width;
            double newHeight = changeFactor * (double)CsImage.Height;
            CsImage.Height = (int)newHeight;
        }

        /// <summary>
        /// Stacks objects top to bottom in columns from the given start point, moving to a new
        /// column when the next object would pass the label bottom. Returns the widest object in
        /// the final column; objWidth collects the widths of completed columns, and rows counts
        /// columns starting at 1.
        /// </summary>
        private int PlaceObjectsNormally(List<object> allCreatedObjects, int maxWidth, int currYPosition, int currXPosition, int gap, ref int rows, ref int objWidth)
        {
            int firstYPosition = (int)(Document.Format.LabelHeight * 0.1); //top margin

            foreach (object obj in allCreatedObjects)
            {
                if (obj is LabelManager2.Text)
                {
                    LabelManager2.Text temp = obj as LabelManager2.Text;

                    // The width is folded in before the column check. The object that opens a new
                    // column is therefore counted in the previous column's width, and the new
                    // column's width starts at 0.
                    if (temp.Width > maxWidth)
                        maxWidth = temp.Width;

                    // Example: with label height 3000, top margin 300, gap 100 and objects 1000
                    // high, the first two land at 300 and 1400. The third would end at 3500 >
                    // 3000, so it starts a new column at 300, shifted right by the gap plus the
                    // column width.
                    if (currYPosition >= (Document.Format.LabelHeight) || currYPosition + temp.Height > Document.Format.LabelHeight)
                    {
                        currXPosition += gap + maxWidth;
                        currYPosition = firstYPosition;
                        rows++;
                        objWidth += maxWidth;
                        maxWidth = 0;
                    }

                    // On an exact collision with an existing object, position and column width
                    // come from the static values saved after the previous placement, which may be
                    // from an earlier call, instead of the computed ones.
                    if (!this.CheckIfObjectHasUniqueCoordinates(currXPosition, currYPosition))
                    {
                        currYPosition = VariableHostObject.CurrentYCoordinate;
                        currXPosition = VariableHostObject.CurrentXCoordinate;
                        maxWidth = VariableHostObject.MaxWidth;
                    }
                    temp.Top = currYPosition;
                    temp.Left = currXPosition;
                    currYPosition = currYPosition + gap + temp.Height;
                }
                else if (obj is LabelManager2.Barcode)
                {
                    LabelManager2.Barcode temp = obj as LabelManager2.Barcode;

                    if (temp.Width > maxWidth)
                        maxWidth = temp.Width;

                    if (currYPosition >= (Document.Format.LabelHeight) || currYPosition + temp.Height > Document.Format.LabelHeight)
                    {
                        currXPosition += gap + maxWidth;
                        currYPosition = firstYPosition;
                        rows++;
                        objWidth += maxWidth;
                        maxWidth = 0;
                    }

                    if (!this.CheckIfObjectHasUniqueCoordinates(currXPosition, currYPosition))
                    {
                        currYPosition = VariableHostObject.CurrentYCoordinate;
                        currXPosition = VariableHostObject.CurrentXCoordinate;
                        maxWidth = VariableHostObject.MaxWidth;
                    }
                    temp.Top = currYPosition;
                    temp.Left = currXPosition;
                    currYPosition = currYPosition + gap + temp.Height;
                }
                else if (obj is LabelManager2.Image)
                {
                    LabelManager2.Image temp = obj as LabelManager2.Image;

                    if (temp.Width > maxWidth)
                        maxWidth = temp.Width;

                    if (currYPosition >= (Document.Format.LabelHeight) || currYPosition + temp.Height > Document.Format.LabelHeight)
                    {
                        currXPosition += gap + maxWidth;
                        currYPosition = firstYPosition;
                        rows++;
                        objWidth += maxWidth;
                        maxWidth = 0;
                    }

                    if (!this.CheckIfObjectHasUniqueCoordinates(currXPosition, currYPosition))
                    {
                        currYPosition = VariableHostObject.CurrentYCoordinate;
                        currXPosition = VariableHostObject.CurrentXCoordinate;
                        maxWidth = VariableHostObject.MaxWidth;
                    }
                    temp.Top = currYPosition;
                    temp.Left = currXPosition;
                    currYPosition = currYPosition + gap + temp.Height;
                }
                else
                {
                    continue;
                }
                // The static fields carry the latest position and column width to the next object
                // and to later calls.
                VariableHostObject.CurrentYCoordinate = currYPosition;
                VariableHostObject.CurrentXCoordinate = currXPosition;
                VariableHostObject.MaxWidth = maxWidth;
            }
            return maxWidth;
        }

        /// <summary>
        /// Replaces the filter with the allowed types it contains, in allowed order; a null filter
        /// means all allowed types. Example: allowed [Form, Free, Counter] and filter [Counter,
        /// Date] give [Counter]. An empty result leaves the type in OnLoad unchanged.
        /// </summary>
        protected void AdjustVariableTypeFilterToAllowedTypes()
        {
            List<LabelManager2.enumDataSource> varTypes = new List<LabelManager2.enumDataSource>();
            foreach (LabelManager2.enumDataSource type in variableTypesAllowed)
            {
                if (variableTypeFilter == null || Array.IndexOf(variableTypeFilter, type) >= 0)
                {
                    varTypes.Add(type);
                }
            }
            variableTypeFilter = varTypes.ToArray();
        }
        #endregion
    }
}
