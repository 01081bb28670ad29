/*
 * Holds the data choice for one label object in a wizard: either a fixed text kept in FixedValue,
 * or the name of a variable of the open label document together with the variable type that
 * filters which variables are listed. Setting DataSource, Value or VariableType cascades through
 * the others. Choosing a variable reloads the cached type and variable lists and picks a default
 * variable, and assigning a variable name looks up its type in the document. Choosing to create a
 * new variable runs a modal variable wizard and then re-sets DataSource later on the UI
 * dispatcher. Product restrictions decide which sources and types are offered, and GetError checks
 * the chosen variable's current value for barcode and image wizards.
 */
using LabelManager2;
using System;
using System.Collections.Generic;
using Dravenex;
using Dravenex.Windows;
using Dravenex.Windows.Data;
using System.Windows;
using System.Text;
using System.IO;
using System.Windows.Threading;
using System.Threading;
using Dravenex.Windows.Controls;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace VelreDex
{
    /// <summary>
    /// This class describes a variable used as label object data.
    /// Data is related to document variables.
    /// </summary>
    public class ObjectData : BindableObject, IDataValidation
    {
        /// <summary>
        /// Fixed and Variable are stored states; CreateNewVariable is only a request, and the
        /// DataSource setter never stores it.
        /// </summary>
        public enum enumObjectDataSource 
            { 
                Fixed, 
                Variable, 
                CreateNewVariable,
            }

        private Wizard _wizard;
        private enumObjectDataSource _dataSource;
        private string _value = string.Empty;
        private LabelManager2.enumDataSource _variableType = LabelManager2.enumDataSource._dsVarTypeFree; 
        /// <summary>
        /// Null means not built yet; the getter then fills it from the restriction map.
        /// </summary>
        private LabelManager2.enumDataSource[] _variableFilter = null; 
        private VariableType[] _variableTypes;
        /// <summary>
        /// Static cache shared by all instances; every constructor resets it to null so the next
        /// read rebuilds it.
        /// </summary>
        private static GenericItemData<enumObjectDataSource>[] allDataSources = null;
        private GenericItemData<LabelManager2.enumDataSource>[] _variables;
        
        /// <summary>
        /// Maps each offered variable type to the product flag that hides it. Only types listed
        /// here go into the default filter, and IsDataSourceAvailable treats any type not listed as
        /// available.
        /// </summary>
        public static readonly Dictionary<LabelManager2.enumDataSource, FlagsProducts.Flags> VariableTypesRestrictions =
            new Dictionary<LabelManager2.enumDataSource, FlagsProducts.Flags>()
        {
            {LabelManager2.enumDataSource._dsVarTypeDatabase, FlagsProducts.Flags._NO_VARIABLE_IMPORT_DATABASE},
            {LabelManager2.enumDataSource._dsVarTypeDate, FlagsProducts.Flags._NO_VARIABLE_DATE},
            {LabelManager2.enumDataSource._dsVarTypeFormula, FlagsProducts.Flags._NO_VARIABLE_FORMULA},
            {LabelManager2.enumDataSource._dsVarTypeImportForm, FlagsProducts.Flags._NO_VARIABLE_IMPORT_FORM},
            {LabelManager2.enumDataSource._dsVarTypeLinkTable, FlagsProducts.Flags._NO_VARIABLE_LINKEDTABLE},
            {LabelManager2.enumDataSource._dsVarTypeCounter, FlagsProducts.Flags._NO_VARIABLE_COUNTER},
            {LabelManager2.enumDataSource._dsVarTypeFree, FlagsProducts.Flags._NO_VARIABLE_IMPORT_FREE},
        };
        /// <summary>
        /// Set when a binding tries to write null into Value or Undefined into VariableType;
        /// OnPropertyChanged then raises that property again so the control re-reads the kept
        /// value.
        /// </summary>
        private bool _bNotifyValueChanged;
        private bool _bNotifyVariableTypeChanged;
        public string _newVariableName = null;
        /// <summary>
        /// Lets the deferred re-set in DataSource run even when the value equals the stored one.
        /// </summary>
        private bool _forceUpdateDataSource;

        public ObjectData(Wizard wizard)
        {
            _wizard = wizard;
            // Clearing the static caches here, including the one on VariableDescription, makes
            // them be rebuilt for this wizard instead of reused from an earlier instance.
            allDataSources = null;
            VariableDescription.AllVariableTypes = null;
            this.ActiveVarName = string.Empty;
        }

        public Wizard Wizard
        {
            get { return _wizard; }
        }

        public bool IsDataSourceComboEnabled
        {
            // The data-source combo is locked when the product restricts graphics variables.
            get { return !ProductInfos.HasRestriction(FlagsProducts.Flags._NO_GRAPHICS_VARIABLE); }
        }

        public enumObjectDataSource DataSource
        {
            get { return _dataSource; }
            set
            {
                // The force flag is needed by the cancel path below, which re-assigns the
                // unchanged _dataSource only to refresh the UI.
                if (_dataSource != value || _forceUpdateDataSource)
                {
                    // _dataSource is left as it was, so CreateNewVariable shows only until the
                    // scheduled action sets a real source.
                    if (value == enumObjectDataSource.CreateNewVariable)
                    {
                        this.IsCreateNew = true;
                        _newVariableName = null;
                        // Runs the modal variable wizard; on success the new name comes back in
                        // _newVariableName.
                        if (CreateNewVariable(out _newVariableName))
                        {
                            // Runs later on the window's dispatcher at idle priority, after this
                            // set has returned. The Variable branch then finds _newVariableName
                            // and selects the new variable instead of the first one.
                            ScheduleAction(delegate
                            {
                                _forceUpdateDataSource = true;
                                this.DataSource = enumObjectDataSource.Variable;
                                _forceUpdateDataSource = false;
                                _newVariableName = null;
                            });
                        }
                        else
                        {
                            // On cancel the current variable name is kept, so re-entering the
                            // Variable branch selects it again instead of the first variable of
                            // the filter; coming from Fixed there is nothing to keep.
                            _newVariableName = (_dataSource == enumObjectDataSource.Variable) ? this.Value : null;
                            ScheduleAction(delegate
                            {
                                _forceUpdateDataSource = true;
                                this.DataSource = _dataSource;
                                _forceUpdateDataSource = false;
                                _newVariableName = null;
                            });
                        }
                    }
                    else
                    {
                        _dataSource = value;
                        // Going back to Fixed restores the last fixed text, which Value copies
                        // into FixedValue while the source is fixed; an empty FixedValue leaves
                        // Value as it is.
                        if (_dataSource == enumObjectDataSource.Fixed && !string.IsNullOrEmpty(FixedValue))
                        {
                            this.Value = FixedValue;
                        }
                        OnPropertyChanged("DataSource");
                        OnPropertyChanged("IsFixed");
                        OnPropertyChanged("IsVariable");
                        if (DataSource == enumObjectDataSource.Variable)
                        {
                            // The caches are dropped so VariableTypes and Variables rebuild from
                            // the current document when the controls read them again.
                            _variableTypes = null;
                            _variables = null;
                            OnPropertyChanged("VariableTypes");
                            OnPropertyChanged("VariableType");
                            OnPropertyChanged("Variables");

                            // A name from the create-new or cancel path wins. Otherwise the first
                            // document variable matching the whole filter is chosen, or empty text
                            // when there is none.
                            if (_newVariableName != null)
                                this.Value = _newVariableName;
                            else
                                SetInitialVariable(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the value kept for the fixed data source.
        /// </summary>
        public string FixedValue
        {
            get;
            set;
        }

        public string Value
        {
            get { return _value; }
            set 
            {
                // Null is never stored; see _bNotifyValueChanged.
                if (value != null)
                {
                    if (value != _value)
                    {
                        _value = value;
                        // While the source is fixed, every new text is also kept in FixedValue, so
                        // it survives a switch to Variable and back.
                        if (IsFixed)
                        {
                            FixedValue = _value;
                        }
                        // For the Variable source this looks up the named variable and sets
                        // VariableType. That setter calls SetInitialVariable, which can overwrite
                        // _value with the first variable of that type.
                        UpdateVariableType();
                        if (IsVariable)
                        {
                            // Puts back the name just assigned in case UpdateVariableType replaced
                            // it. Example: picking the second counter variable sets the type to
                            // counter, which sets Value to the first counter variable; this line
                            // restores the second.
                            _value = value;
                        }
                        OnPropertyChanged("Value");
                    }
                }
                else
                    _bNotifyValueChanged = true;
            }
        }

        public bool IsFixed
        { 
            get { return _dataSource == enumObjectDataSource.Fixed; }
        }

        public bool IsVariable
        {
            get { return _dataSource == enumObjectDataSource.Variable; }
        }

        public bool IsCreateNew
        {
            get;
            set;
        }

        public string NewVariableName
        {
            get { return _newVariableName; }
            set { _newVariableName = value; }
        }

        #region Variables

        public LabelManager2.enumDataSource VariableType
        {
            get { return _variableType; }
            set
            {
                // Undefined is refused the same way null is in Value, and only triggers a later
                // re-notification.
                if (value != LabelManager2.enumDataSource._dsVarTypeUndefined)
                {
                    // A type blocked by a product restriction is ignored, and the previous type
                    // stays.
                    if (value != _variableType && IsDataSourceAvailable(value))
                    {
                        _variableType = value;
                        OnPropertyChanged("VariableType");
                        _variables = null;
                        OnPropertyChanged("Variables");

                        // A new type selects that type's first document variable as Value.
                        SetInitialVariable(true);
                    }
                }
                else
                    _bNotifyVariableTypeChanged = true;
            }
        }

        /// <summary>
        /// Gets an array of variable sources that are
        /// available as variable source types.
        /// </summary>
        public LabelManager2.enumDataSource[] VariableFilter
        {
            get
            { 
                // Built once from each key of VariableTypesRestrictions whose flag is not set.
                if (_variableFilter == null)
                {
                    List<LabelManager2.enumDataSource> lstVariableTypes = new List<LabelManager2.enumDataSource>();
                    foreach (var varTypeRestrict in VariableTypesRestrictions)
                    {
                        if (IsDataSourceAvailable(varTypeRestrict.Key))
                            lstVariableTypes.Add(varTypeRestrict.Key);
                    }
                    _variableFilter = lstVariableTypes.ToArray();
                }
                return _variableFilter;
            }
            set
            {
                // Compares references, so assigning a new array with the same items still resets
                // the caches.
                if (value != _variableFilter)
                {
                    _variableFilter = value;
                    OnPropertyChanged("VariableFilter");
                    _variableTypes = null;
                    _variables = null;
                    OnPropertyChanged("VariableTypes");
                    OnPropertyChanged("Variables");
                }
            }
        }

        public VariableType[] VariableTypes
        {
            get
            {
                if (_variableTypes == null)
                    CollectVariableTypes();
                return _variableTypes;
            }
        }

        public GenericItemData<LabelManager2.enumDataSource>[] Variables
        {
            get
            {
                // Lists only variables of the current VariableType, not of the whole filter.
                if (_variables == null)
                    CollectVariables();
                return _variables;
            }
        }

        public bool VarPropertiesButtonEnabled
        {
            get
            {
                if (ProductInfos.HasUserRestriction(FlagsProducts.Flags._NO_EDIT_VARIABLES))
                    return false;
                // Reading Variables here may build the list, which raises this property again from
                // CollectVariables.
                return Variables.Length > 0;
            }
        }

        #endregion Variables

        public string ActiveVarName
        {
            get;
            set;
        }

        #region Static Properties

        protected static bool IsDataSourceAvailable(LabelManager2.enumDataSource dataSource)
        {
            bool res = true;
            // Example: Date is available unless _NO_VARIABLE_DATE is set; Undefined is not in the
            // map and so counts as available.
            if (VariableTypesRestrictions.ContainsKey(dataSource))
                res = !ProductInfos.HasRestriction(VariableTypesRestrictions[dataSource]);
            return res;
        }

        protected static bool IsVariablesAvailable
        {
            get
            {
                // True as soon as any one type in the map is unrestricted.
                foreach (var varTypeRestrict in VariableTypesRestrictions)
                {
                    if (IsDataSourceAvailable(varTypeRestrict.Key))
                        return true;
                }
                return false;
            }
        }

        public static GenericItemData<enumObjectDataSource>[] AllDataSources
        {
            get
            {
                if (allDataSources == null)
                {
                    // Fixed is always offered.
                    List<GenericItemData<ObjectData.enumObjectDataSource>> lstAllDataSources = new List<GenericItemData<enumObjectDataSource>>()
                    {
                        new GenericItemData<enumObjectDataSource>(Wizards.GetString("OBJ_FIXED"), enumObjectDataSource.Fixed),
                    };

                    if (IsVariablesAvailable)
                        lstAllDataSources.Add(new GenericItemData<enumObjectDataSource>(Wizards.GetString("OBJ_VARIABLE"), enumObjectDataSource.Variable));

                    // Creating a new variable also requires that the user may edit variables.
                    if (!ProductInfos.HasUserRestriction(FlagsProducts.Flags._NO_EDIT_VARIABLES) && IsVariablesAvailable)
                        lstAllDataSources.Add(new GenericItemData<enumObjectDataSource>(Wizards.GetString("OBJ_NEWVARIABLE"), enumObjectDataSource.CreateNewVariable));

                    allDataSources = lstAllDataSources.ToArray();
                }

                return allDataSources;
            }
        }

        #endregion Static Properties

        #region Public methods

        /// <summary>
        /// Only re-raises the Value change so bound controls and validation read it again; the
        /// value itself is unchanged.
        /// </summary>
        public void ScheduleValue()
        {
            OnPropertyChanged("Value");
        }

        #endregion Public methods

        #region protected Methods

        protected bool CreateNewVariable(out string newVarName)
        {
            VariableWizard newVarWizard = new VariableWizard();
            newVarWizard.IsAnimationEnabled = this._wizard.IsAnimationEnabled;
            try
            {
                newVarName = null;
                // Creating host objects won't work properly in this case 
                // as LM re-opens wizard document during this dialog.
                newVarWizard.Objects["CodesoftApp"] = this.Wizard.Application;
                newVarWizard.Objects["Document"] = this.Wizard.Document;
                newVarWizard.CreateHostObjects = false;
                // The dialog is owned by the host application's main window through its native
                // handle.
                IntPtr mainWnd = new IntPtr(this.Wizard.Application.MainWndHandle);
                // ShowDialog returns a nullable bool; only true counts as a created variable.
                if (newVarWizard.ShowDialog(mainWnd).Value)
                {
                    newVarName = newVarWizard.VariableName;
                    return true;
                }
                else
                    return false;
            }
            finally
            {
                // The sub-wizard is disposed whether the dialog succeeded, was cancelled or threw.
                newVarWizard.Dispose();
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Each flag is cleared before its recursive call, so the nested call does not raise it
            // again. Any property change therefore flushes pending re-notifications.
            if (_bNotifyVariableTypeChanged)
            {
                _bNotifyVariableTypeChanged = false;
                OnPropertyChanged("VariableType");
            }
            if (_bNotifyValueChanged)
            {
                _bNotifyValueChanged = false;
                OnPropertyChanged("Value");
            }
        }

        protected void SetInitialVariable(bool bByVariableType)
        {
            GenericItemData<LabelManager2.enumDataSource>[] lstVars;
            LabelManager2.enumDataSource[] filter;

            // True narrows the search to the current type; false uses the whole filter, as when
            // switching to the Variable source.
            if (bByVariableType)
                filter = new LabelManager2.enumDataSource[] { this.VariableType };
            else
                filter = this.VariableFilter;

            lstVars = VariableDescription.GetDocumentVariables(this.Wizard.Document, filter);
            // Empty text rather than null when nothing matches, so Value's null guard is not
            // triggered.
            this.Value = (lstVars.Length > 0) ? lstVars[0].Text : string.Empty;
        }

        protected void UpdateVariableType()
        {
            if (_dataSource == enumObjectDataSource.Variable && this.Value != null)
            {
                Variables vars = null;
                Variable var = null;
                // The COM collection and variable are released in finally even if the lookup
                // throws.
                try
                {
                    vars = this.Wizard.Document.Variables;
                    var = vars._Item(Value);
                    if (var != null)
                    {
                        // Resetting to Undefined first makes the VariableType setter see a change
                        // even when the variable has the same type as before. The list is then
                        // rebuilt and a default variable set. If the type is restricted,
                        // _variableType stays Undefined.
                        _variableType = LabelManager2.enumDataSource._dsVarTypeUndefined;
                        OnPropertyChanged("VariableType");
                        this.VariableType = var.DataSource;
                    }
                }
                finally
                {
                    if (vars != null)
                        Marshal.ReleaseComObject(vars);
                    if (var != null)
                        Marshal.ReleaseComObject(var);
                }
            }
        }

        protected VariableType[] ObtainAllVariableTypes()
        {
            // Seven types with localized names and icons; the last argument is passed to
            // VariableType as given.
            VariableType[] variableTypes =  new List<VariableType>()
            {
                new VariableType(LabelManager2.enumDataSource._dsVarTypeDatabase, Wizards.GetString("VAR_TypeNameDatabase"), Wizards.GetImage("IcoVarTypeDatabase.png"), 0),
                new VariableType(LabelManager2.enumDataSource._dsVarTypeCounter, Wizards.GetString("VAR_TypeNameCounter"), Wizards.GetImage("IcoVarTypeCounter.png"), 5),
                new VariableType(LabelManager2.enumDataSource._dsVarTypeDate, Wizards.GetString("VAR_TypeNameDate"), Wizards.GetImage("IcoVarTypeDate.png"), 1),
                new VariableType(LabelManager2.enumDataSource._dsVarTypeImportForm, Wizards.GetString("VAR_TypeNameForm"), Wizards.GetImage("IcoVarTypeForm.png"), 3),
                new VariableType(LabelManager2.enumDataSource._dsVarTypeFormula, Wizards.GetString("VAR_TypeNameFormula"), Wizards.GetImage("IcoVarTypeFormula.png"), 2),
                new VariableType(LabelManager2.enumDataSource._dsVarTypeFree, Wizards.GetString("VAR_TypeNameFree"), Wizards.GetImage("IcoVarTypeFree.png"), 6),
                new VariableType(LabelManager2.enumDataSource._dsVarTypeLinkTable, Wizards.GetString("VAR_TypeNameTableLookup"), Wizards.GetImage("IcoVarTypeTableLookup.png"), 4),
            }.ToArray();

            return variableTypes;
        }

        protected void CollectVariableTypes()
        {
            List<VariableType> lstVariableTypes = new List<VariableType>();
            VariableType[] allVariableTypes = ObtainAllVariableTypes();

            foreach (VariableType variableType in allVariableTypes)
            {
                // A null filter would keep every type. Count is the number of document variables
                // of that type.
                if (this.VariableFilter == null || Array.IndexOf(this.VariableFilter, variableType.Code) >= 0)
                {
                    lstVariableTypes.Add(variableType);
                    lstVariableTypes[lstVariableTypes.Count - 1].Count = VariableDescription.GetDocumentVariables(
                        this.Wizard.Document, new LabelManager2.enumDataSource[] { variableType.Code }).Length;
                }
            }
            _variableTypes = lstVariableTypes.ToArray();
        }

        protected void CollectVariables()
        {
            // Only the current type is used, unlike SetInitialVariable(false), which uses the
            // whole filter.
            LabelManager2.enumDataSource[] filter = new LabelManager2.enumDataSource[] { _variableType };

            // The old items lose their icons before the array is replaced.
            this.ClearVariables();
            _variables = VariableDescription.GetDocumentVariables(this.Wizard.Document, filter);
            OnPropertyChanged("VarPropertiesButtonEnabled");
        }

        /// <summary>
        /// This method clears local image array from images.
        /// This prevents leaks before wizard window gets closed.
        /// </summary>
        public void ClearVariables()
        {
            if (_variables != null)
            {
                foreach (GenericItemData<LabelManager2.enumDataSource> item in _variables)
                {
                    if (item.Icon != null)
                    {
                        item.Icon = null;
                    }
                }
            }
        }

        /// <summary>
        /// Clears icons the same way for the cached variable type list.
        /// </summary>
        public void ClearVariableTypeArrImages()
        {
            if (_variableTypes != null)
            {
                foreach (VariableType variableType in _variableTypes)
                {
                    if (variableType.Icon != null)
                    {
                        variableType.Icon = null;
                    }
                }
            }
        }

        public void LaunchVariablePropertiesDialog()
        {
            if (this.Wizard.Document != null)
            {
                Variables lmVariables = Wizard.Document.Variables;
                if (Value != null)
                {
                    Variable lmVariable = lmVariables.Item(Value);
                    if (lmVariable != null)
                    {
                        int res = lmVariable.ShowDialog(0);
                        // A result of -1 is handled as a confirmed edit: the list is rebuilt and
                        // Value is set to the variable's name, which the dialog may have changed.
                        if (res == -1)
                        {
                            CollectVariables();
                            OnPropertyChanged("Variables");
                            Value = lmVariable.Name;
                        }
                        Marshal.ReleaseComObject(lmVariable);
                    }
                }
                Marshal.ReleaseComObject(lmVariables);
            }
        }

        #endregion protected Methods

        #region dispatch actions

        /// <summary>
        /// Parameterless delegate used by ScheduleAction.
        /// </summary>
        protected delegate void Action();

        protected void DispatchAction(object param)
        {
            // Invoke blocks the pool thread until the action has run on the UI thread at
            // ApplicationIdle priority.
            Wizard.Window.Window.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, (Action)param);
        }

        protected virtual void ScheduleAction(Action action)
        {
            // The action is dropped when there is no wizard window to dispatch to.
            if (this.Wizard != null && this.Wizard.Window != null)
                ThreadPool.QueueUserWorkItem(DispatchAction, action);
        }

        #endregion dispatch actions

        #region IDataValidation

        public string GetError(string columnName)
        {
            StringBuilder sErrs = new StringBuilder();

            // Only Value is checked; an empty column name asks for the whole object.
            if (string.IsNullOrEmpty(columnName) || columnName == "Value")
            {
                if (this.DataSource == enumObjectDataSource.Variable)
                {
                    // A pending null from the binding also counts as no selection, as does an
                    // empty list for the current type.
                    if (string.IsNullOrEmpty(this.Value) || _bNotifyValueChanged || this.Variables.Length == 0)
                        sErrs.Append(Wizards.GetString("OBJ_SelVarMessage") + Environment.NewLine);
                    else
                    {
                        #region Barcode check

                        BarcodeWizard barcodeWizard = Wizard as BarcodeWizard;
                        if (barcodeWizard != null)
                        {
                            BarcodeDescription barD = barcodeWizard.BarcodeDescription;
                            Document doc = barcodeWizard.Document;
                            Variables vars = doc.Variables;
                            Variable var = vars.Item(Value);
                            if (var != null)
                            {
                                string varValue = var.Value;
                                if (barD.BarcodeInfos != null)
                                {
                                    string sBarErr = string.Empty;
                                    // The variable's current value is validated as barcode data.
                                    // sBarErr is picked for every code but used only when the code
                                    // is negative.
                                    LabelManager2.enumBarcodeError barErr= barD.BarcodeInfos.IsValidData(varValue);
                                    switch (barErr)
                                    {
                                        case LabelManager2.enumBarcodeError._bcerrDataShort:
                                            sBarErr = Wizards.GetString("BAR_Error_DataShort"); break;
                                        case LabelManager2.enumBarcodeError._bcerrDataLong:
                                            sBarErr = Wizards.GetString("BAR_Error_DataLong"); break;
                                        default:
                                            sBarErr = Wizards.GetString("BAR_Error_DataBad"); break;
                                    }
                                    if ((int)barErr < 0)
                                    {
                                        // OBJ_VarValue receives the variable name, a newline and
                                        // its value as format arguments.
                                        sErrs.AppendFormat(Wizards.GetString("OBJ_VarValue"), Value,
                                            Environment.NewLine, varValue);
                                        sErrs.Append(Environment.NewLine + sBarErr);
                                    }
                                }
                                Marshal.ReleaseComObject(var);
                            }
                            Marshal.ReleaseComObject(vars);
                        }

                        #endregion Barcode check

                        #region Image file check

                        ImageWizard imageWizard = Wizard as ImageWizard;
                        if (imageWizard != null)
                        {
                            ImageDescription imageD = imageWizard.ImageDescription;
                            Document doc = imageWizard.Document;
                            Variables vars = doc.Variables;
                            Variable var = vars.Item(Value);
                            if (var != null)
                            {
                                string varValue = var.Value;
                                try
                                {
                                    FileInfo fi = new FileInfo(varValue);
                                    // Example: value 'logo' with DefaultFormat 'png' and
                                    // DefaultFolder 'Img' becomes 'logo.png', then 'Img\logo.png',
                                    // and that file must exist.
                                    if (fi.Extension.Length == 0) // file name without extension
                                    {
                                        varValue += '.' + imageD.DefaultFormat;
                                        fi = new FileInfo(varValue);
                                    }
                                    // Any backslash counts as a path, so a relative path such as
                                    // 'a\b.png' is checked as given.
                                    if (varValue.IndexOf('\\') < 0) // file name without path
                                    {
                                        varValue = imageD.DefaultFolder + '\\' + varValue;
                                        fi = new FileInfo(varValue);
                                    }
                                    if (!fi.Exists)
                                    {
                                        sErrs.AppendFormat(Wizards.GetString("OBJ_VarValue"), Value,
                                            Environment.NewLine, varValue);
                                        sErrs.Append(Environment.NewLine + Wizards.GetString("IMG_FileDoesNotExists"));
                                    }
                                }
                                catch (Exception)
                                {
                                    // Reached when FileInfo rejects the name; the report shows the
                                    // name as built up to that point.
                                    sErrs.AppendFormat(Wizards.GetString("OBJ_VarValue"), Value,
                                        Environment.NewLine, varValue);
                                    sErrs.Append(Environment.NewLine + Wizards.GetString("DB_MsgFileNameNotValid"));
                                }
                                Marshal.ReleaseComObject(var);
                            }
                            Marshal.ReleaseComObject(vars);
                        }

                        #endregion Image file check
                    }
                }
            }

            // The trailing newline is trimmed; null means no error.
            if (sErrs.Length > 0) return sErrs.ToString().Trim(); return null;
        }

        /// <summary>
        /// No warnings are produced.
        /// </summary>
        public string GetWarning(string columnName)
        {
            return null;
        }

        #endregion IDataValidation
    }
}
