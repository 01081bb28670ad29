/*
 * Holds the state and logic shared by every kind of variable in the variable wizard. Name,
 * description, their visibility flags and preview text raise change notifications for data
 * binding, and names are checked against the document's Variables collection. A static table of
 * the seven variable types is built lazily, together with a dictionary keyed by data source.
 * CreateVariableDescription picks the concrete subclass for a data source. Subclasses supply the
 * type code, options page, name template and preview text. CreateVariables adds the variable to
 * the document, and UpdateVariables lets subclasses write their settings into it. Most methods
 * release the COM objects they fetch with Marshal.ReleaseComObject.
 */
using LabelManager2;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;


namespace VelreDex
{
    /// <summary>
    /// VariableDescription: Description common to all variable types.
    /// 
    /// </summary>
    public abstract class VariableDescription : WizardData, IDisposable
    {
        #region Static Type Information

        /// <summary>
        /// Built on first access by InitAllVariableTypes. The setter and ClearAllVariableTypes can
        /// replace it or set it to null; after a null, the next read rebuilds it.
        /// </summary>
        protected static VariableType[] allVariableTypes = null;
        /// <summary>
        /// GetDocumentVariables leaves any document variable with exactly this name out of its
        /// list.
        /// </summary>
        public static readonly string TempVarName = "!$%__^@@_@_@@^__%$!"; // CAVEAT!  This needs to be unique and used only here and testing
        /// <summary>
        /// When set, the next CreateVariableDescription call releases this reference and removes
        /// the variable of that name from the document.
        /// </summary>
        public static LabelManager2.Variable TempVar = null;
        /// <summary>
        /// Max characters in a variable name
        /// </summary>
        public static readonly int MaxNameLength = 40;

        /// <summary>
        /// Filled together with allVariableTypes and maps each of the seven data source codes to
        /// its entry. A code that is not in the list makes GetVariableType throw
        /// KeyNotFoundException.
        /// </summary>
        protected static Dictionary<enumDataSource, VariableType> variableTypesByDataSource;

        #endregion


        #region Utilities

        /// <summary>
        /// Result of CheckVariableName; CheckVariableInput turns each value other than ValidName
        /// into a message.
        /// </summary>
        public enum VariableNameCheck
        {
            ValidName,
            InvalidName,
            DuplicateName,
            NameTooLong
        };

        #endregion


        #region Protected Members

        protected string variableName = string.Empty;
        protected bool variableNameVisible = true;

        protected string variableDescription = string.Empty;
        protected bool variableDescriptionVisible = true;

        protected string previewText = string.Empty;

        #endregion


        #region Constructors

        public VariableDescription(Wizard wizard)
            : base(wizard)
        {
        }

        #endregion

        #region Virtual Functions

        public virtual VariableNameCheck CheckVariableName(string name, Document doc)
        {
            name = name.Trim();
            if (name.Length == 0)
                return VariableNameCheck.InvalidName;
            if (name == "@") // reserved for macro strings
                return VariableNameCheck.InvalidName;
            if (name.IndexOfAny(new char[] { '{', '}' }) >= 0)
                return VariableNameCheck.InvalidName;

            string[] reservedNames = { 
				"@K", "@LABNAME", "@PORTNAME", "@PRINTERNAME",
				"@USERNAME", "@COMPUTERNAME", "@PROGNAME", "@PROGVERSION",
				"@LABPATH", "@AUTHOR", "@TITLE", "@SUBJECT", "@COMPANY", "@COMMENTS",
				"@USERNAME", "@LABELPERROW", "@LABELPERCOLUMN"
			};
            // The name is upper-cased before the lookup, so a reserved name matches whatever its
            // letter case.
            if (Array.IndexOf(reservedNames, name.ToUpper()) >= 0)
                return VariableNameCheck.InvalidName;
            // The trimmed length is used, so a 41-character name returns NameTooLong and a
            // 40-character name goes on to the document lookup.
            if (name.Length > MaxNameLength)
                return VariableNameCheck.NameTooLong;

            Variables docVariables = null;
            Variable var = null;
            // Starting at InvalidName means that any exception from the document lookup, which the
            // empty catch absorbs, makes the method report the name as invalid.
            VariableNameCheck ret = VariableNameCheck.InvalidName;

            try
            {
                docVariables = doc.Variables;
                // A null result means the document has no variable of that name, so the name
                // counts as valid.
                var = docVariables._Item(name);
                if (var != null)
                    ret = VariableNameCheck.DuplicateName;
                else
                    ret = VariableNameCheck.ValidName;
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Released in finally, so both COM references are dropped whether the lookup
                // succeeds or throws.
                if (var != null)
                    Marshal.ReleaseComObject(var);
                if (docVariables != null)
                    Marshal.ReleaseComObject(docVariables);
            }

            return ret;
        }

        /// <summary>
        /// Checks if the general parameters (Name, Text,...) are valid.
        /// </summary>
        /// <returns>An error message, or the empty string if everything is ok</returns>
        public string CheckVariableInput()
        {
            // When the name field is hidden, no check runs and the empty string is returned.
            string checkVariableResult = string.Empty;
            if (this.VariableNameVisible)
            {
                // Check the variable name
                if (VariableName.Length == 0)
                    checkVariableResult = Wizards.GetString("VAR_EnterVariableName");
                else
                {
                    VariableNameCheck check = CheckVariableName(VariableName, this.Wizard.Document);
                    switch (check)
                    {
                        case VariableNameCheck.ValidName:
                            break;
                        case VariableNameCheck.InvalidName:
                            // Messages for invalid, duplicate and too-long names end with a
                            // newline; the empty-name message does not.
                            checkVariableResult = Wizards.GetString("VAR_SpecifyValidName") + System.Environment.NewLine;
                            break;
                        case VariableNameCheck.DuplicateName:
                            // treat as ok if variable exists and we are editing variable with same name
                            if (this.Wizard.VariableToEdit != null && this.Wizard.VariableToEdit.Name.CompareTo(this.VariableName) == 0)
                                break;
                            // Reached when no variable is being edited, or when the edited
                            // variable's name differs from the one entered.
                            checkVariableResult = Wizards.GetString("VAR_SpecifyUniqueName") + System.Environment.NewLine;
                            break;
                        case VariableNameCheck.NameTooLong:
                            checkVariableResult = Wizards.GetString("VAR_NameTooLong") + System.Environment.NewLine;
                            break;
                    }
                }
            }

            return checkVariableResult;
        }

        /// <summary>
        /// Subclasses override these flags to add optional wizard pages; the base class adds none.
        /// </summary>
        public virtual bool HasOutputFormatWizardPage { get { return false; } }
        public virtual bool HasHostObjectsWizardPage { get { return false; } }
        public virtual bool AllowExtraCounterWizardPage { get { return false; } }

        #endregion

        #region Public Properties

        public VariableWizard Wizard
        {
            // The explicit cast throws InvalidCastException if the base wizard is not a
            // VariableWizard.
            get { return (VariableWizard)base.Wizard; }
        }

        public string VariableName
        {
            get { return variableName; }
            set
            {
                // The property setters here notify only on a real change, so writing the same
                // value again sends nothing.
                if (value != variableName)
                {
                    variableName = value;
                    OnPropertyChanged("VariableName");
                }
            }
        }
        public bool VariableNameVisible
        {
            get { return variableNameVisible; }
            set
            {
                if (value != variableNameVisible)
                {
                    variableNameVisible = value;
                    OnPropertyChanged("VariableNameVisible");
                }
            }
        }

        public string VariableDesc
        {
            get { return variableDescription; }
            set
            {
                if (value != variableDescription)
                {
                    variableDescription = value;
                    OnPropertyChanged("VariableDesc");
                }
            }
        }
        public bool VariableDescVisible
        {
            get { return variableDescriptionVisible; }
            set
            {
                if (value != variableDescriptionVisible)
                {
                    variableDescriptionVisible = value;
                    OnPropertyChanged("VariableDescVisible");
                }
            }
        }

        public string PreviewText
        {
            get { return previewText; }
            set
            {
                if (value != previewText)
                {
                    previewText = value;
                    OnPropertyChanged("PreviewText");
                }
            }
        }

        public bool CanChangeVariableType
        {
            // The type can change only while a new variable is being created and the wizard has
            // not fixed the type.
            get { return this.Wizard.VariableToEdit == null && !this.Wizard.IsVariableTypeFixed; }
        }

        #endregion

        #region Types

        /// <summary>
        /// Static property returning information about all variable types
        /// </summary>
        public static VariableType[] AllVariableTypes
        {
            get
            {
                // A rebuild also refills variableTypesByDataSource.
                if (allVariableTypes == null)
                    InitAllVariableTypes();
                return allVariableTypes;
            }
            // Replacing the array leaves variableTypesByDataSource as it was, so once that
            // dictionary exists, GetVariableType keeps returning the entries built by
            // InitAllVariableTypes.
            set { if (allVariableTypes != value) allVariableTypes = value; }
        }


        public string VariableTypeIntro
        {
            get
            {
                // The enum prefix is stripped from the type name, so lppxDataSourceDate gives the
                // resource key VAR_TypeIntro_Date. The type has other spellings of the same value,
                // so the lppxDataSource one is looked up by name.
                string typeName = Array.Find(Enum.GetNames(typeof(enumDataSource)),
                    n => n.StartsWith("lppxDataSource") && (enumDataSource)Enum.Parse(typeof(enumDataSource), n) == VariableType);
                string resName = string.Format("VAR_TypeIntro_{0}", typeName).Replace("lppxDataSource", "");
                return Wizards.GetString(resName);
            }
        }

        #endregion Types

        #region Static Utilities


        /// <summary>
        /// Uses the variable name template of the concrete description class and the
        /// surrounding context (document and optionally another to be created variable)
        /// to determine a concrete variable name
        /// </summary>
        /// <param name="extraNameToCheck">An additional name that must not be used</param>
        /// <returns>A concret variable name</returns>
        public string GetDefaultVariableName(string extraNameToCheck)
        {
            string candidateVarName = string.Empty;

            Variables docVariables = null;
            try
            {
                docVariables = Wizard.Document.Variables;

                string prototype = NewVariableNameTemplate;
                int index = 0;
                // The template's {0} takes an index that counts up from 0. The first candidate
                // that no document variable uses, and that differs from extraNameToCheck ignoring
                // case, is returned. For example, with template "Var{0}", an existing Var0 and an
                // extra name of "VAR1", Var0 and Var1 are skipped and Var2 is returned.
                while (true)
                {
                    candidateVarName = string.Format(prototype, index);
                    if (docVariables._Item(candidateVarName) == null && 
                        (string.IsNullOrEmpty(extraNameToCheck) || candidateVarName.ToLower() != extraNameToCheck.ToLower()) )
                        break;
                    index += 1;
                }
            }
            finally
            {
                // Released in finally, so an exception from formatting or from the lookup still
                // frees the collection.
                if (docVariables != null)
                    Marshal.ReleaseComObject(docVariables);
            }

            return candidateVarName;
        }

        #endregion Utility Functions

        #region Abstract Functions

        /// <summary>The variable type ID (i.e. database, date, formula, ...)</summary>
        public abstract enumDataSource VariableType { get; }

        /// <summary>The wizard sub-page specific to the variable type</summary>
        public abstract string OptionsWizardPageName { get; }

        /// <summary>A proto-name template for new variables of this type</summary>
        public abstract string NewVariableNameTemplate { get; }

        /// <summary>
        /// Subclasses compute PreviewText for the given document.
        /// </summary>
        public abstract void UpdatePreviewText(Document doc);

        #endregion Abstract Functions

        #region Virtual Functions

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Drops each cached type's icon and the cached array, so the next read of AllVariableTypes
        /// rebuilds it with fresh strings and images.
        /// </summary>
        public void ClearAllVariableTypes()
        {
            if (allVariableTypes != null)
            {
                foreach (VariableType vt in allVariableTypes)
                {
                    if (vt.Icon != null)
                        vt.Icon = null;
                }
                allVariableTypes = null;
            }
        }

        /// <summary>
        /// Only the name and its visibility are copied at this level; description and preview text
        /// keep their current values, and subclasses extend the copy.
        /// </summary>
        public virtual void CopyFrom(VariableDescription desc)
        {
            base.CopyFrom(desc);
            variableName = desc.VariableName;
            variableNameVisible = desc.VariableNameVisible;
        }

        /// <summary>
        /// Adds a single variable of this description's type under variableName. The returned
        /// variable is not released here, so releasing it is left to the caller.
        /// </summary>
        public virtual Variable[] CreateVariables(Document doc)
        {
            Variables docVariables = doc.Variables;
            Variable var = docVariables.Add(VariableType, variableName);
            Marshal.ReleaseComObject(docVariables);
            Variable[] vars = new Variable[1];
            vars[0] = var;
            return vars;
        }

        /// <summary>
        /// Does nothing in the base class; subclasses write their settings into the variables that
        /// CreateVariables returned.
        /// </summary>
        public virtual void UpdateVariables(Variable[] vars, Document doc)
        {
        }

        #endregion Virtual Functions

        #region CreateVariable Methods

        /// <summary>
        /// Creates one instance of the appropriate derived class
        /// </summary>
        /// <param name="varType"></param>
        /// <returns></returns>
        public static VariableDescription CreateVariableDescription(enumDataSource varType, Wizard wizard)
        {
            // Delete temporary known variables, if any 
            if (TempVar != null)
            {
                // The name is read before the reference is released and cleared, because the
                // released object can no longer be used; the variable is then removed by name.
                string tmpVarName = TempVar.Name;
                if (System.Runtime.InteropServices.Marshal.IsComObject(TempVar))
                    Marshal.ReleaseComObject(TempVar);
                TempVar = null;
                wizard.Document.Variables.Remove(tmpVarName);
            }

            VariableDescription desc;

            enumDataSource varsource = (enumDataSource)varType;
            switch (varsource)
            {
                case enumDataSource.lppxDataSourceDatabase:
                    desc = new VariableDescriptionDatabase(wizard);
                    break;
                case enumDataSource.lppxDataSourceDate:
                    desc = new VariableDescriptionDate(wizard);
                    break;
                case enumDataSource.lppxDataSourceFormula:
                    desc = new VariableDescriptionFormula(wizard);
                    break;
                case enumDataSource.lppxDataSourceForm:
                    desc = new VariableDescriptionForm(wizard);
                    break;
                case enumDataSource.lppxDataSourceTableLookup:
                    desc = new VariableDescriptionTableLookup(wizard);
                    break;
                case enumDataSource.lppxDataSourceCounter:
                    // Counter descriptions start with the counter active, and PadWidth checks that
                    // flag before deriving a width from the counter's range.
                    desc = new VariableDescriptionCounter(wizard);
                    ((VariableDescriptionCounter)desc).CounterActive = true;
                    break;
                case enumDataSource.lppxDataSourceFree:
                    desc = new VariableDescriptionFree(wizard);
                    break;
                // Any data source not listed above gets a free-variable description.
                default:
                    desc = new VariableDescriptionFree(wizard);
                    break;
            }
            return desc;
        }

        public static VariableType GetVariableType(enumDataSource varType)
        {
            // Builds the static tables on first use; a code that is not in the dictionary throws
            // from the indexer.
            if (variableTypesByDataSource == null)
                InitAllVariableTypes();
            return variableTypesByDataSource[varType];
        }

        /// <summary>
        /// Return all existing variables of the document.
        /// </summary>
        /// <param name="doc">the document</param>
        /// <returns>all the variables of the document</returns>
        public static Dravenex.Windows.GenericItemData<enumDataSource>[] GetDocumentVariables(Document doc)
        {
            return GetDocumentVariables(doc, null);
        }

        /// <summary>
        /// Return all existing variables of the document.
        /// </summary>
        /// <param name="doc">the document</param>
        /// <returns>all the variables of the document</returns>
        public static Dravenex.Windows.GenericItemData<enumDataSource>[] GetDocumentVariables(Document doc, enumDataSource[] filter)
        {
            // The COM collection is indexed from 1 to Count. A null filter lists every type;
            // otherwise only variables whose data source is in the filter are listed. Each item is
            // released after it is inspected, whether or not it was added.
            Variables vars = doc.Variables;
            List<Dravenex.Windows.GenericItemData<enumDataSource>> all = new List<Dravenex.Windows.GenericItemData<enumDataSource>>((int)vars.Count);
            for (int i = 1; i <= vars.Count; i++)
            {
                Variable var = vars.Item(i);

                if (filter == null || Array.IndexOf(filter, var.DataSource) >= 0)
                {
                    VariableType varType = GetVariableType(var.DataSource);
                    if (var.Name != VariableDescription.TempVarName)
                    {
                        // Each of the seven known types gets its own icon; a type outside these
                        // cases is skipped.
                        switch (varType.Code)
                        {
                            case LabelManager2.enumDataSource.lppxDataSourceCounter:
                                all.Add(new Dravenex.Windows.GenericItemData<enumDataSource>(var.Name, varType.Code, Wizards.GetImage("IcoVarTypeCounter.png"), varType.SortKey));
                                break;
                            case LabelManager2.enumDataSource.lppxDataSourceDatabase:
                                all.Add(new Dravenex.Windows.GenericItemData<enumDataSource>(var.Name, varType.Code, Wizards.GetImage("IcoVarTypeDatabase.png"), varType.SortKey));
                                break;
                            case LabelManager2.enumDataSource.lppxDataSourceDate:
                                all.Add(new Dravenex.Windows.GenericItemData<enumDataSource>(var.Name, varType.Code, Wizards.GetImage("IcoVarTypeDate.png"), varType.SortKey));
                                break;
                            case LabelManager2.enumDataSource.lppxDataSourceForm:
                                all.Add(new Dravenex.Windows.GenericItemData<enumDataSource>(var.Name, varType.Code, Wizards.GetImage("IcoVarTypeForm.png"), varType.SortKey));
                                break;
                            case LabelManager2.enumDataSource.lppxDataSourceFormula:
                                all.Add(new Dravenex.Windows.GenericItemData<enumDataSource>(var.Name, varType.Code, Wizards.GetImage("IcoVarTypeFormula.png"), varType.SortKey));
                                break;
                            case LabelManager2.enumDataSource.lppxDataSourceFree:
                                all.Add(new Dravenex.Windows.GenericItemData<enumDataSource>(var.Name, varType.Code, Wizards.GetImage("IcoVarTypeFree.png"), varType.SortKey));
                                break;
                            case LabelManager2.enumDataSource.lppxDataSourceTableLookup:
                                all.Add(new Dravenex.Windows.GenericItemData<enumDataSource>(var.Name, varType.Code, Wizards.GetImage("IcoVarTypeTableLookup.png"), varType.SortKey));
                                break;
                        }
                    }
                }
                Marshal.ReleaseComObject(var);
            }
            Marshal.ReleaseComObject(vars);

            // Sorted with VariableComparer only when there are at least two entries.
            if (all.Count > 1)
                all.Sort(new VariableComparer());

            return all.ToArray();
        }

        #endregion CreateVariable Methods

        #region Utilities

        /// <summary>
        /// Sets one property of COM object obj via .Net Reflection; if necessary, will throw exception
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <param name="val"></param>
        protected void ComSetProperty(object obj, string name, object val)
        {
            // The property is set by late binding; a missing or rejected property throws to the
            // caller. Late binding on a COM object converts the value to the property's type (a
            // bool to a short flag); a managed host object gets the same conversion here.
            PropertyInfo pi = null;
            // Walks from the runtime type up through its base types and takes the first public
            // instance property declared at each level. DeclaredOnly avoids the
            // AmbiguousMatchException that GetProperty raises when a derived class redeclares the
            // property, and the most derived declaration wins.
            for (Type t = obj.GetType(); pi == null && t != null; t = t.BaseType)
                pi = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (pi != null)
            {
                if (val is IConvertible && !pi.PropertyType.IsInstanceOfType(val))
                    val = pi.PropertyType.IsEnum ? Enum.ToObject(pi.PropertyType, Convert.ToInt32(val)) : Convert.ChangeType(val, pi.PropertyType);
                pi.SetValue(obj, val, null);
                return;
            }
            // Used when reflection finds no property on the runtime type, as with a COM object
            // seen through a generic wrapper; InvokeMember with SetProperty sets the property by
            // name through late binding.
            obj.GetType().InvokeMember(name, BindingFlags.SetProperty, null, obj, new object[] { val });
        }

        protected static void InitAllVariableTypes()
        {
            // The array keeps the order written here, while the sort keys 0 to 6 give the display
            // order Database, Date, Formula, Form, TableLookup, Counter, Free.
            allVariableTypes = new List<VariableType>
                {
                    new VariableType(enumDataSource.lppxDataSourceDatabase, Wizards.GetString("VAR_TypeNameDatabase"), Wizards.GetImage("IcoVarTypeDatabase.png"), 0),
                    new VariableType(enumDataSource.lppxDataSourceCounter, Wizards.GetString("VAR_TypeNameCounter"), Wizards.GetImage("IcoVarTypeCounter.png"), 5),
                    new VariableType(enumDataSource.lppxDataSourceDate, Wizards.GetString("VAR_TypeNameDate"), Wizards.GetImage("IcoVarTypeDate.png"), 1),
                    new VariableType(enumDataSource.lppxDataSourceForm, Wizards.GetString("VAR_TypeNameForm"), Wizards.GetImage("IcoVarTypeForm.png"), 3),
                    new VariableType(enumDataSource.lppxDataSourceFormula, Wizards.GetString("VAR_TypeNameFormula"), Wizards.GetImage("IcoVarTypeFormula.png"), 2),
                    new VariableType(enumDataSource.lppxDataSourceFree, Wizards.GetString("VAR_TypeNameFree"), Wizards.GetImage("IcoVarTypeFree.png"), 6),
                    new VariableType(enumDataSource.lppxDataSourceTableLookup, Wizards.GetString("VAR_TypeNameTableLookup"), Wizards.GetImage("IcoVarTypeTableLookup.png"), 4)
                }.ToArray();

            variableTypesByDataSource = new Dictionary<enumDataSource, VariableType>();
            foreach (VariableType vt in allVariableTypes)
            {
                // Dictionary.Add throws on a repeated code, so each data source may appear only
                // once in the list above.
                variableTypesByDataSource.Add(vt.Code, vt);
            }
        }

        #endregion Utilities
    }

}
