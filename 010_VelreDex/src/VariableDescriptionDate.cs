/*
 * Holds and edits the settings of one label date variable: its format, a language prefix, an
 * optional time offset (none, fixed, or read from another variable) with its unit, and whether the
 * printer clock or the computer clock supplies the date. The constructor creates a temporary date
 * variable in the document, and that variable is reused to render sample text for the format list
 * and the preview. Printer driver capabilities read through GetDriverCaps decide whether the
 * printer clock is offered and, when it is on, which format tokens, offset units and offset types
 * remain selectable. Switching UsePrinterClock rebuilds those lists and moves the current
 * selections onto allowed values. VariableToDescription loads an existing variable into the
 * fields, UpdateVariables and UpdateDate write them back, and GetError validates the format and
 * offset variable for the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

using LabelManager2;
using Dravenex.Numbers;
using Dravenex.Windows;
using Dravenex.Windows.Data;

namespace VelreDex
{
    //Ancien code imporé facilement
    //Transfert en C#
    public class VariableDescriptionDate : VariableDescription, IDataValidation
    {
        /// <summary>
        /// How the offset is applied in UpdateDate: None clears it, Fixed writes OffsetValue,
        /// Variable names another document variable whose value is the offset.
        /// </summary>
        public enum enumOffsetType
        {
            None = 0,
            Fixed = 1,
            Variable = 2
        }

        /// <summary>
        /// These numeric values are cast to short into the date variable's OffsetUnit and cast back
        /// when loading, so renumbering them changes what gets stored.
        /// </summary>
        public enum enumOffsetUnit
        {
            Minute = 0,
            Hour = 1,
            Day = 2,
            Month = 3
        }

        // Object Classes
        public const int OC_DATE = 5;
        /// <summary>
        /// Used as the second GetDriverCaps argument together with OC_DATE; the returned word is
        /// tested against the DTC_PROCESS_* and DTS_PROCESS1_ADD_VAR bits below.
        /// </summary>
        public const int OC_DATE_PROCESS = 3;

        // Day 1 Attributes
        public const int OC_DATE_DAY1 = 0;

        // Time 1 Attributes
        public const int OC_DATE_TIME1 = 2;

        // Process 1 Attributes
        public const int DTC_PROCESS_PRNDATE = 0x0001;
        /// <summary>
        /// Each ADD bit enables one offset unit in CreateAllOffsetUnits (N minute, H hour, D day, M
        /// month); together 0x0002+0x0004+0x0008+0x0010 give the 0x001E mask tested in
        /// CheckIsPrinterTypeEnabled.
        /// </summary>
        public const int DTC_PROCESS_ADD_N = 0x0002;
        public const int DTC_PROCESS_ADD_H = 0x0004;
        public const int DTC_PROCESS_ADD_D = 0x0008;
        public const int DTC_PROCESS_ADD_M = 0x0010; // Due to XLT4

        // //////// Due to XLT4 ///////////
        public const int DTS_PROCESS1_ADD_VAR = 0x0080;
        // /////////////////////////////////////////////////

        protected enumOffsetType offsetType = enumOffsetType.None;
        /// <summary>
        /// Format string without the language prefix; the variable receives Language + format.
        /// </summary>
        protected string format = string.Empty;
        /// <summary>
        /// Backing field of IsPrinterTypeEnabled, not of the separate IsPrinterDateEnabled
        /// auto-property.
        /// </summary>
        protected bool isPrinterDataEnbled = false;
        protected int offsetValue = 1;
        /// <summary>
        /// DateOffset writes its value into offsetValue as well, so offsetDate is the edited number
        /// and offsetValue is what UpdateDate sends to the variable; both start at 1.
        /// </summary>
        protected int offsetDate = 1; // Value that is updated every time OffsetType is changed
        /// <summary>
        /// Text of a document variable, used only when the offset type is Variable.
        /// </summary>
        protected string offsetVariable;
        protected enumOffsetUnit offsetUnit = enumOffsetUnit.Day;
        protected bool usePrinterClock = false;
        /// <summary>
        /// Parenthesised four-character code such as "(FR)" returned by GetDafaultLanguage; it is
        /// prepended to the format when writing the variable.
        /// </summary>
        protected string language;

        /// <summary>
        /// Set only when editing an existing variable, so that variable can be left out of its own
        /// offset choices.
        /// </summary>
        public string ThisDateName{ get; set; }

        /// <summary>
        /// Each item's Code is a raw format string and its Text is the sample date rendered with it
        /// by CreateDateFormats.
        /// </summary>
        protected GenericItemData<string>[] allDateFormats = null;
        protected GenericItemData<enumOffsetUnit>[] allOffsetUnits;
        protected GenericItemData<enumDataSource>[] offsetVariables;
        protected GenericItemData<enumOffsetType>[] allOffsetTypes;
        protected GenericItemData<string>[] allLanguages;

        /// <summary>
        /// Token to supported-flag pairs, filled only by CheckAvailableFormats; while empty, no
        /// format is rejected by the token checks. Order matters because each supported token found
        /// is removed from the format before the next check: for "dd/mm/yy", "dd" is removed before
        /// "d" is tested, so the shorter token never matches what was left of a longer one.
        /// </summary>
        protected List<GenericItemData<bool>> _availFormats = new List<GenericItemData<bool>>();

        /// <summary>
        /// Range and parse settings for the offset number editor; bounds are recomputed by
        /// SetMinMaxDateOffset whenever the unit or clock source changes.
        /// </summary>
        private Int32NumericValueDescriptor _DateOffset = new Int32NumericValueDescriptor();

        /// <summary>
        /// Static, so every instance shares it; VariableToDescription appends formats it does not
        /// know, and those stay available to later instances in the same process.
        /// </summary>
        public static ObservableCollection<string> allFormatString = new ObservableCollection<string>(new string[]{"d/m", 			                  
			  "d/mmmm",
			  "dd/mm/yy",
			  "dd/mm/yyyy",
			  "m/d",
			  "mmmm/d",
			  "mm/dd/yy",
			  "mm/dd/yyyy",
			  "mmm-yy",
			  "mmmm-yy",
			  "dd-mmm-yy",
			  "dd-mmmm-yy",
			  "d/m/yy",
			  "dddd/m/yy",
			  "ddddd/m/yy",
			  "d/m/yyyy",
			  "dd/mmmm/yyyy",
			  "d mmmm yyyy",
			  "ddddd dd yyyy",
			  "dd/mm/yy h:nn",
			  "mm/dd/yy h:nn"});

        #region constructor
        /// <summary>
        /// The order of steps matters: the temporary variable must exist before Language is set,
        /// because the Language setter and CreateDateFormats render samples through it, and the
        /// printer checks must run before any format filtering can happen.
        /// </summary>
        public VariableDescriptionDate(Wizard wizard)
            : base(wizard)
        {
            // Temporary date variable added to the document under TempVarName; every sample and
            // preview is produced by writing settings into it and reading its Value.
            TempVar = ((IDocument)wizard.Document).Variables.Add(enumDataSource.lpDate, TempVarName); 
            Language = GetDafaultLanguage();
            Format = "dd/mm/yy";

            // UsePrinterClock is still false here, so no token filtering applies and every entry
            // of allFormatString that renders is listed.
            this.AllDateFormats = CreateDateFormats();
            // If the default "dd/mm/yy" is not among the rendered codes, the first listed format
            // becomes the selection instead.
            if (this.AllDateFormats.Length > 0 &&
                GenericItemData<string>.FindItemByCode(this.AllDateFormats, this.Format) < 0)
            {
                this.Format = this.AllDateFormats[0].Code;
            }
            // Using Printer Date is not allowed if printer is disconnected of if the printer 
            // has not the capacity to print it. 
            if (ProductInfos.HasRestriction(FlagsProducts.Flags._NO_VARIABLE_DATE_PRINTER))
            {
                this.IsPrinterDateEnabled = false;
            }
            else
            {
                LabelManager2.Printer prn = ((IDocument)this.Wizard.Document).Printer;
                // The printer clock is offered only for a real device whose date process caps
                // include the PRNDATE bit.
                this.IsPrinterDateEnabled = prn.IsDevice() && (prn.GetDriverCaps(OC_DATE, OC_DATE_PROCESS) & DTC_PROCESS_PRNDATE) != 0;
                // Token support is read once, here; if the printer date is not enabled
                // _availFormats stays empty.
                if (this.IsPrinterDateEnabled == true)            
                    CheckAvailableFormats(prn);
			    
                // Released here to avoid a crash when changing printer.
                // The whole Windows crashes and you need to reset by the power switch. 
                Marshal.ReleaseComObject(prn);
            }

            // With the computer clock all four units are listed, so the default Day unit stays
            // selected.
            this.AllOffsetUnits = CreateAllOffsetUnits();

            if (this.Wizard.ObjectToEdit != null)
            {
                // ObjectToEdit is cast directly, so it must be a Variable when set.
                Variable dateVar = ((Variable)this.Wizard.ObjectToEdit);
                this.ThisDateName = dateVar.Name;
                
                // reject selected date variable to prevent recursion bug
                var variables = GetDocumentVariables(this.Wizard.Document);
                // Variables are compared by display text, so any entry whose Text equals this
                // variable's name is left out.
                var listFiltered = new List<GenericItemData<enumDataSource>>();
                foreach(var v in variables)
                {
                    if (v.Text != this.ThisDateName)
                        listFiltered.Add(v);
                }
                this.OffsetVariables = listFiltered.ToArray();
            }
            else
                this.OffsetVariables = GetDocumentVariables(this.Wizard.Document);

            // The first remaining variable becomes the default; with none, OffsetVariable stays
            // null and GetError reports a missing selection once Variable offset is chosen.
            if (this.OffsetVariables.Length > 0)
                this.OffsetVariable = this.OffsetVariables[0].Text;

            this.IsPrinterTypeEnabled = true; // Will compute IsVariableOffsetAvailable
            // Sets the initial range from the current unit and clock (Day with computer clock
            // gives -9999 to 9999) and a default of 1.
            InitDateOffsetDesciptor();
        }

        // XLT3, XLT4, LPPA 
        // the right-side list that shows all formats should be updated once the printer applied.
        // All formats not supported for the printer should be grayed as for other drivers.
        private void CheckAvailableFormats(LabelManager2.Printer prn)
        {
            // Two capability words are read: the OC_DATE_TIME1 word supplies the time tokens and
            // the OC_DATE_DAY1 word supplies day, month, year and the "j" and "w" tokens, each
            // token paired with one bit. Entries are appended, never cleared, so this runs once
            // per instance.
            int dtcProcess2 = prn.GetDriverCaps(OC_DATE, OC_DATE_TIME1);

            _availFormats.Add(new GenericItemData<bool>("am|pm", (dtcProcess2 & 0x0010) != 0));
            _availFormats.Add(new GenericItemData<bool>("hhhh", (dtcProcess2 & 0x0008) != 0));
            _availFormats.Add(new GenericItemData<bool>("hhh", (dtcProcess2 & 0x0004) != 0));
            _availFormats.Add(new GenericItemData<bool>("hh", (dtcProcess2 & 0x0002) != 0));

            _availFormats.Add(new GenericItemData<bool>("nn", (dtcProcess2 & 0x0100) != 0));
            _availFormats.Add(new GenericItemData<bool>("n", (dtcProcess2 & 0x0080) != 0));

            _availFormats.Add(new GenericItemData<bool>("ss", (dtcProcess2 & 0x0800) != 0));
            _availFormats.Add(new GenericItemData<bool>("s", (dtcProcess2 & 0x0400) != 0));

            // The same variable is reused for the second capability word; the bit positions below
            // refer to this word only.
            dtcProcess2 = prn.GetDriverCaps(OC_DATE, OC_DATE_DAY1);

            // Within each letter group longer tokens come first, so for "dddd/m/yy" the "dddd"
            // entry is matched and removed before "dd" or "d" are tested.
            _availFormats.Add(new GenericItemData<bool>("ddddd", (dtcProcess2 & 0x0004) != 0));
            _availFormats.Add(new GenericItemData<bool>("dddd", (dtcProcess2 & 0x0002) != 0));
            _availFormats.Add(new GenericItemData<bool>("ddd", (dtcProcess2 & 0x0001) != 0));
            _availFormats.Add(new GenericItemData<bool>("dd", (dtcProcess2 & 0x0010) != 0));
            _availFormats.Add(new GenericItemData<bool>("d", (dtcProcess2 & 0x0008) != 0));

            _availFormats.Add(new GenericItemData<bool>("mmmm", (dtcProcess2 & 0x0400) != 0));
            _availFormats.Add(new GenericItemData<bool>("mmm", (dtcProcess2 & 0x0200) != 0));
            _availFormats.Add(new GenericItemData<bool>("mm", (dtcProcess2 & 0x0100) != 0));
            _availFormats.Add(new GenericItemData<bool>("m", (dtcProcess2 & 0x0080) != 0));

            _availFormats.Add(new GenericItemData<bool>("yyyy", (dtcProcess2 & 0x2000) != 0));
            _availFormats.Add(new GenericItemData<bool>("yy", (dtcProcess2 & 0x1000) != 0));
            _availFormats.Add(new GenericItemData<bool>("y", (dtcProcess2 & 0x0800) != 0));

            _availFormats.Add(new GenericItemData<bool>("jj", (dtcProcess2 & 0x0040) != 0));
            _availFormats.Add(new GenericItemData<bool>("j", (dtcProcess2 & 0x0020) != 0));

            _availFormats.Add(new GenericItemData<bool>("ww", (dtcProcess2 & 0x8000) != 0));
            _availFormats.Add(new GenericItemData<bool>("w", (dtcProcess2 & 0x4000) != 0));
        }
        #endregion

        #region IDataValidation Members
        /// <summary>
        /// An empty or null columnName validates every field; otherwise only the named one.
        /// Messages are concatenated, and the result is null when nothing failed or the trimmed
        /// text otherwise.
        /// </summary>
        public string GetError(string columnName)
        {
            StringBuilder strErr = new StringBuilder();

            bool all = string.IsNullOrEmpty(columnName);

            if (all || columnName == "VariableName")
            {
                strErr.Append(CheckVariableInput());
            }

            if (all || columnName == "Format")
            {
                // Format tokens are checked only with the printer clock, because _availFormats
                // describes what the printer can render.
                if (this.UsePrinterClock)
                {
                    string formatString = this.Format;
                    // Example: with "dd/mm/yy" and "dd" marked unsupported, the "dd" entry
                    // matches, the error is appended and the loop stops; if it were supported,
                    // "dd" would be removed and checking continues on "/mm/yy". Characters not
                    // matching any listed token are not checked.
                    foreach (GenericItemData<bool> item in _availFormats)
                    {
                        // Once every recognised token has been removed there is nothing left to
                        // test.
                        if (formatString.Length == 0)
                            break;
                        if (formatString.IndexOf(item.Text) >= 0)
                        {
                            if (item.Code == false)
                            {
                                strErr.Append(Wizards.GetString("VAR_DateFormatNotSupported"));
                                break;
                            }
                            else
                                formatString = formatString.Replace(item.Text, "");
                        }
                    }
                }
            }

            if (all || columnName == "OffsetVariable")
            {
                // The offset variable is validated only when the offset type is Variable.
                if (this.OffsetType == enumOffsetType.Variable)
                {
                    if (string.IsNullOrEmpty(this.OffsetVariable))
                    {
                        strErr.Append(Wizards.GetString("OBJ_SelVarMessage"));
                    }
                    else
                    {
                        Variables vars;
                        Variable var;
                        vars = ((IDocument)this.Wizard.Document).Variables;
                        // Looks the variable up by name; if it is not found, no error is reported
                        // for it.
                        var = vars.Item(this.OffsetVariable);
                        if (var != null)
                        {
                            try
                            {
                                // The variable's current value must parse as an Int32: a parse
                                // failure always reports an invalid value, while a negative number
                                // is rejected only with the printer clock, matching the zero
                                // minimum set in SetMinMaxDateOffset.
                                int i = Int32.Parse(var.Value);
                                if (i < 0 && this.UsePrinterClock)
                                {
                                    strErr.AppendFormat(Wizards.GetString("OBJ_VarValue"), this.OffsetVariable, System.Environment.NewLine, var.Value);
                                    strErr.Append(System.Environment.NewLine);
                                    strErr.Append(Wizards.GetString("VAR_DateInvalidValue"));
                                }
                            }
                            catch (Exception)
                            {
                                strErr.AppendFormat(Wizards.GetString("OBJ_VarValue"), this.OffsetVariable, System.Environment.NewLine, var.Value);
                                strErr.Append(System.Environment.NewLine);
                                strErr.Append(Wizards.GetString("VAR_DateInvalidValue"));
                            }

                            // Released here to avoid a crash when changing printer.
                            // The whole Windows crashes and you need to reset by the power switch. 
                            Marshal.ReleaseComObject(var);
                        }
                        // The collection is released whether or not the named variable was found.
                        Marshal.ReleaseComObject(vars);
                    }
                }
            }

            // Trim drops the line breaks the messages may leave at either end.
            if (strErr.Length > 0)
                return strErr.ToString().Trim();

            return null;
        }

        /// <summary>
        /// No warnings are produced for this variable type.
        /// </summary>
        public string GetWarning(string columnName)
        {
            return null;
        }
        #endregion

        #region Properties

        public override enumDataSource VariableType
        {
            get { return enumDataSource.lpDate; }
        }

        public override string OptionsWizardPageName
        {
            get { return "VariableDateWizardPage"; }
        }

        public override string NewVariableNameTemplate
        {
            get { return Wizards.GetString("VAR_NewNameDate"); }
        }

        /// <summary>
        /// Null is ignored; the value is not checked against AllDateFormats here, callers do that.
        /// </summary>
        public string Format
        {
            get { return this.format; }
            set
            {
                if (value != this.format && value != null)
                {
                    this.format = value;
                    OnPropertyChanged("Format");
                }
            }
        }

        /// <summary>
        /// Notifies the three Is*OffsetEnabled properties too, since they are derived from this
        /// value.
        /// </summary>
        public enumOffsetType OffsetType
        {
            // 0 = none, 1 = fixed, 2 = dataname
            get { return this.offsetType; }
            set
            {
                if (value != offsetType)
                {
                    this.offsetType = value;
                    OnPropertyChanged("OffsetType");
                    OnPropertyChanged("IsOffsetEnabled");
                    OnPropertyChanged("IsFixedOffsetEnabled");
                    OnPropertyChanged("IsVariableOffsetEnabled");
                }
            }
        }

        /// <summary>
        /// Setting DateOffset also sets OffsetValue, but not the reverse, so code that assigns
        /// OffsetValue directly assigns DateOffset afterwards to keep both in step.
        /// </summary>
        public int DateOffset
        {
            get { return offsetDate; }
            set
            {
                if (value != offsetDate)
                {
                    offsetDate = value;
                    this.OffsetValue = this.DateOffset;

                    OnPropertyChanged("DateOffset");  //Date offset might have changed
                }
            }
        }

        
        public Int32NumericValueDescriptor DateOffsetDescriptor
        {
            get
            {
                return this._DateOffset;
            }
        }

        /// <summary>
        /// Value written to the variable for a Fixed offset by UpdateDate.
        /// </summary>
        public int OffsetValue
        {
            get { return offsetValue; }
            set 
            { 
                if (value != offsetValue)
                {
                    offsetValue = value;
                    OnPropertyChanged("OffsetValue");
                }
            }
        }

        public string OffsetVariable
        {
            get { return offsetVariable; }
            set
            {
                if (value != offsetVariable)
                {
                    offsetVariable = value;
                    OnPropertyChanged("OffsetVariable");
                }
            }
        }

        /// <summary>
        /// A unit change recomputes the allowed range and may raise DateOffset: switching from Hour
        /// to Day with the computer clock and DateOffset -50000 sets the minimum to -9999, so
        /// DateOffset becomes -9999. Only the lower bound is applied to the value here.
        /// </summary>
        public enumOffsetUnit OffsetUnit
        {
            get { return this.offsetUnit; }
            set
            {
                if (value != offsetUnit)
                {
                    offsetUnit = value;
                    OnPropertyChanged("OffsetUnit");
		            SetMinMaxDateOffset();
                }
            }
        }

        /// <summary>
        /// Changing the clock source rebuilds everything that depends on printer support: date
        /// type, offset availability, unit list, format list and offset type list, then the offset
        /// range. Notifications are raised even where the selection did not change so bound lists
        /// refresh.
        /// </summary>
        public bool UsePrinterClock
        {
            get { return this.usePrinterClock; }
            set
            {
                if (value != usePrinterClock)
                {
                    usePrinterClock = value;

					// DateType drives IsVariableOffsetAvailable, so it must be updated before the
					// offset type list is rebuilt below.
					this.DateType = this.UsePrinterClock ? enumDateType.lpPrinterDate : enumDateType.lpComputerDate;

                    OnPropertyChanged("UsePrinterClock");
                    // May set OffsetType to None when the printer supports no offset unit at all.
                    CheckIsPrinterTypeEnabled();

                    // The AllOffsetUnits setter already moves OffsetUnit onto an allowed unit;
                    // this block repeats the check and, when the unit is still valid, only
                    // notifies.
                    this.AllOffsetUnits = CreateAllOffsetUnits();
                    if (GenericItemData<enumOffsetUnit>.FindItemByCode(this.AllOffsetUnits, this.OffsetUnit) < 0 && this.AllOffsetUnits.Length > 0)
                    {
                        this.OffsetUnit = this.AllOffsetUnits[0].Code;
                    }
                    else
                    {
                        OnPropertyChanged("OffsetUnit");
                    }

                    // With the printer clock on, formats using unsupported tokens disappear from
                    // the list, and a Format no longer listed is replaced by the first one listed.
                    this.AllDateFormats = CreateDateFormats();
                    if (GenericItemData<string>.FindItemByCode(this.AllDateFormats, this.Format) < 0 && this.AllDateFormats.Length > 0)
                    {
                        this.Format = this.AllDateFormats[0].Code;
                    }
                    else
                    {
                        OnPropertyChanged("Format");
                    }

                    if (this.IsVariableOffsetEnabled)
                        OnPropertyChanged("OffsetVariable");

                    // Clearing the cached list makes the next AllOffsetTypes read rebuild it
                    // against the new DateType.
                    this.allOffsetTypes = null;
                    OnPropertyChanged("AllOffsetTypes");
                    // Example: Variable offset selected, then the printer clock is turned on with
                    // a driver lacking the DTS_PROCESS1_ADD_VAR bit; Variable is no longer
                    // offered, so the type becomes Fixed.
                    if (this.OffsetType == enumOffsetType.Variable && IsVariableOffsetAvailable == false)
                        this.OffsetType = enumOffsetType.Fixed;
                    
                    OnPropertyChanged("OffsetType");

                    // The printer clock raises the minimum offset to 0, which may raise
                    // DateOffset.
                    SetMinMaxDateOffset();
                }
            }
        }

        /// <summary>
        /// Set from UsePrinterClock and overwritten from the loaded variable in
        /// VariableToDescription; UpdateDate and IsVariableOffsetAvailable read it.
        /// </summary>
        private enumDateType DateType
        {
            get;
            set;
        }

        /// <summary>
        /// False under the product restriction or for the matching program code; with the printer
        /// date it also needs the ADD_VAR driver bit; in every other case, including a missing
        /// printer, it is true.
        /// </summary>
        private bool IsVariableOffsetAvailable
        {
            get
            {
                // Do not show variable option for Print Sort V1 and XLT 3
                if (ProductInfos.HasRestriction(FlagsProducts.Flags._NO_DATE_ADD_VARIABLE) ||
                    ((IApplication)this.Wizard.Application).ProgramCode == ProductInfos.PROGRAM_XLT) // Workaround for XLT 3
                {
                    return false;
                }

                //	If printer-based clock - check for variable offsets
                //	If not printer-based - ok (we have Now / now + fixed / now + variable
                if (this.DateType == enumDateType.lpPrinterDate 
                    && this.Wizard != null 
                    && this.Wizard.Document != null
                    && ((IDocument)this.Wizard.Document).Printer != null)
                {
                    if ((((IDocument)this.Wizard.Document).Printer.GetDriverCaps(OC_DATE, OC_DATE_PROCESS) & DTS_PROCESS1_ADD_VAR) == 0)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Sample texts are rendered with the language prefix, so a new language rebuilds the
        /// format list; Format itself is kept and only re-notified.
        /// </summary>
        public string Language
        {
            get { return this.language; }
            set
            {
                if (value != this.language)
                {
                    this.language = value;
                    OnPropertyChanged("Language");
                    
                    AllDateFormats = CreateDateFormats();
                    OnPropertyChanged("Format");
                }
            }
        }

        /// <summary>
        /// The current OffsetVariable is saved and written back after the list notification, so a
        /// handler that changes the selection while the list is swapped does not lose it.
        /// </summary>
        public GenericItemData<enumDataSource>[] OffsetVariables
        {
            get { return this.offsetVariables; }
            set
            {
                if (value != offsetVariables)
                {
                    string s = this.OffsetVariable;
                    offsetVariables = value;
                    OnPropertyChanged("OffsetVariables");

                    this.OffsetVariable = s;
                }
            }
        }

        /// <summary>
        /// Replaced only by a different array reference; the selected Format is not adjusted here.
        /// </summary>
        public GenericItemData<string>[] AllDateFormats
        {
            get { return this.allDateFormats; }
            set
            {
                if (value != this.allDateFormats)
                {
                    this.allDateFormats = value;
                    OnPropertyChanged("AllDateFormats");
                }
            }
        }

        /// <summary>
        /// When the current unit is not in the new list it moves to the first entry, or to Day when
        /// the list is empty even though Day is then not listed.
        /// </summary>
        public GenericItemData<enumOffsetUnit>[] AllOffsetUnits
        {
            get { return this.allOffsetUnits; }
            set
            {
                if (value != allOffsetUnits)
                {
                    this.allOffsetUnits = value;
                    OnPropertyChanged("AllOffsetUnits");
                
                    if (GenericItemData<enumOffsetUnit>.FindItemByCode(this.AllOffsetUnits, this.OffsetUnit) < 0)
                    {
                        if (this.AllOffsetUnits.Length > 0)
                            this.OffsetUnit = this.AllOffsetUnits[0].Code;
                        else
                            this.OffsetUnit = enumOffsetUnit.Day;
                    }
                }
            }
        }

        /// <summary>
        /// Derived from offsetType; OffsetType's setter raises their change notifications.
        /// </summary>
        public bool IsOffsetEnabled
        {
            get { return this.offsetType != enumOffsetType.None; }
        }

        public bool IsFixedOffsetEnabled
        {
            get { return this.offsetType == enumOffsetType.Fixed; }
        }

        public bool IsVariableOffsetEnabled
        {
            get { return this.offsetType == enumOffsetType.Variable; }
        }

        /// <summary>
        /// Set once in the constructor; VariableToDescription only honours a stored printer device
        /// when this is true.
        /// </summary>
        public bool IsPrinterDateEnabled
        {
            get;
            set;
        }
        
        /// <summary>
        /// Cleared by CheckIsPrinterTypeEnabled when the printer cannot apply any offset unit.
        /// </summary>
        public bool IsPrinterTypeEnabled
        {
            get { return this.isPrinterDataEnbled; }
            set
            {
                if (this.isPrinterDataEnbled != value)
                {
                    this.isPrinterDataEnbled = value;
                    OnPropertyChanged("IsPrinterTypeEnabled");
                }
            }
        }

        /// <summary>
        /// With the printer clock on, a device whose date process caps contain none of the four ADD
        /// unit bits forces the offset type to None and clears the flag; if at least one bit is set
        /// the flag is left as it was. With the computer clock the flag is set back to true.
        /// </summary>
        protected void CheckIsPrinterTypeEnabled()
        {
            // If Dynamic Date with Printer Date, check if supported
            if (this.UsePrinterClock)
            {
                LabelManager2.Printer prn = ((IDocument)this.Wizard.Document).Printer;
                if (prn.IsDevice() && (prn.GetDriverCaps(OC_DATE, OC_DATE_PROCESS) & 0x001E) == 0)
                {
                    this.OffsetType = enumOffsetType.None;
                    IsPrinterTypeEnabled = false;
                }

                // Released here to avoid a crash when changing printer.
                // The whole Windows crashes and you need to reset by the power switch. 
                Marshal.ReleaseComObject(prn);
            }
            else
                IsPrinterTypeEnabled = true;
        }
        
        /// <summary>
        /// Built lazily and rebuilt after UsePrinterClock clears the cache, since the Variable
        /// option depends on the clock source.
        /// </summary>
        public GenericItemData<enumOffsetType>[] AllOffsetTypes
        {
            get
            {
                if (allOffsetTypes == null)
                    CreateAllOffsetTypes();
                return allOffsetTypes;
            }
        }

        /// <summary>
        /// Built once on first read; the icons are released in Dispose.
        /// </summary>
        public GenericItemData<string>[] AllLanguages
        {
            get
            {
                if (allLanguages == null)
                    CreateAllLanguages();
                return allLanguages;
            }
        }

        #endregion

#region Copy, UpdatePreviewText, UpdateVariables and VariableToDescription methods
        /// <summary>
        /// Copies only when desc is also a date description. Format and offset settings are
        /// assigned before UsePrinterClock, whose setter may then replace an unsupported format or
        /// unit and downgrade a Variable offset; Language comes last and rebuilds the sample list.
        /// </summary>
        public override void CopyFrom(VariableDescription desc)
        {
            base.CopyFrom(desc);

            VariableDescriptionDate date = desc as VariableDescriptionDate;
            if (date != null)
            {
                this.Format = date.Format;
                this.OffsetType = date.OffsetType;
                this.OffsetValue = date.OffsetValue;
                this.DateOffset = this.OffsetValue;  // Sync
                this.OffsetVariable = date.OffsetVariable;
                this.OffsetUnit = date.OffsetUnit;
                this.UsePrinterClock = date.UsePrinterClock;
                this.Language = date.Language;
            }
        }

        /// <summary>
        /// Writes the current settings into the temporary variable and shows its Value; any
        /// exception, such as TempVar not being a DateTime, leaves an empty preview.
        /// </summary>
        public override void UpdatePreviewText(Document doc)
        {
            try
            {
                LabelManager2.DateTime var = TempVar as LabelManager2.DateTime;
				UpdateDate(var);
                PreviewText = var.Value;
            }
            catch (System.Exception)
            {
                PreviewText = string.Empty;
            }
        }

        /// <summary>
        /// Each variable is cast to LabelManager2.DateTime, so a variable of another type throws
        /// InvalidCastException.
        /// </summary>
        public override void UpdateVariables(Variable[] vars, Document doc)
        {
            base.UpdateVariables(vars, doc);
            LabelManager2.DateTime var;
            foreach (Variable v in vars)
            {
                var = (LabelManager2.DateTime)v;
                UpdateDate(var);
            }
        }

		/// <summary>
		/// Shared by the preview and the real update, so the preview reflects exactly what will be
		/// written.
		/// </summary>
		protected void UpdateDate(LabelManager2.DateTime var)
		{
			// Language code and format are joined, for example "(FR)" and "dd/mm/yy" give
			// "(FR)dd/mm/yy", which VariableToDescription splits again.
			var.Format = this.Language + this.Format;
			switch (offsetType)
			{
				case enumOffsetType.None:		// None
					var.OffsetValue = 0;
					var.OffsetVariableName = string.Empty;
					break;

				case enumOffsetType.Fixed:		// Fixed
					var.OffsetValue = offsetValue;
					var.OffsetVariableName = string.Empty;
					var.OffsetUnit = (short)offsetUnit;
					break;

				// The variable's OffsetValue is left as it was; the named variable provides the
				// offset.
				case enumOffsetType.Variable:		// Variable
					var.OffsetVariableName = offsetVariable;
					var.OffsetUnit = (short)offsetUnit;
					break;
			}

			var.Value = string.Empty;
			// Device is 1 for the printer clock and 0 for the computer clock;
			// VariableToDescription reads it back the same way.
			var.Device = this.usePrinterClock ? 1 : 0;
			if (this.DateType == enumDateType.lpDatePrinter)
				var.Type = enumDateType.lpDatePrinter;
		}

        /// <summary>
        /// Splits a stored format like "(FR)dd/mm/yy": ')' at index 3 gives Language "(FR)" and
        /// Format "dd/mm/yy"; without that, the whole string becomes Format and Language keeps its
        /// value.
        /// </summary>
        public void VariableToDescription(LabelManager2.DateTime var)
        {
            int i = var.Format.IndexOf(')');
            if (i == 3)
            {
                this.Language = var.Format.Substring(0, 4);
                this.Format = var.Format.Substring(4);
            }
            else
            {
                this.Format = var.Format;
            }
            // An unknown format is added to the shared list and the sample list is rebuilt so it
            // can be shown as selected.
            if (!VariableDescriptionDate.allFormatString.Contains(Format))
            {
                VariableDescriptionDate.allFormatString.Add(Format);
                this.AllDateFormats = CreateDateFormats();
            }
            // Goes through the setter, so all dependent lists are rebuilt for the stored clock
            // source.
            this.UsePrinterClock = this.IsPrinterDateEnabled ? (var.Device != 0) : false;

            // Overwrites the date type that the UsePrinterClock setter chose with the stored one.
            this.DateType = var.Type;
            if (!string.IsNullOrEmpty(var.OffsetVariableName))
            {
                this.OffsetType = enumOffsetType.Variable;
                this.OffsetUnit = (enumOffsetUnit)var.OffsetUnit;
				this.OffsetVariable = var.OffsetVariableName;

                // A printer clock with a variable offset the driver cannot apply is switched back
                // to the computer clock, keeping the variable offset.
                if (this.UsePrinterClock && this.OffsetType == enumOffsetType.Variable && !IsVariableOffsetAvailable)
                {
                    // This fixes a strange bug on the driver that happened when we set
                    // a date variable type to lpComputerDate and reopened it.
                    this.UsePrinterClock = false;
                    this.DateType = enumDateType.lpDatePrinter;
                    OnPropertyChanged("UsePrinterClock");
                    OnPropertyChanged("OffsetType");
                }
            }
            else
            {
                // Without an offset variable, an offset value of 0 loads as None, so a Fixed
                // offset of 0 comes back as None.
                this.OffsetType = (var.OffsetValue == 0 ? enumOffsetType.None : enumOffsetType.Fixed);
                if (this.OffsetType == enumOffsetType.Fixed)
                {
                    this.OffsetUnit = (enumOffsetUnit)var.OffsetUnit;
                    this.OffsetValue = var.OffsetValue;
                    this.DateOffset = this.OffsetValue; // Sync
                }
            }
        }

#endregion

        /// <summary>
        /// With the printer clock only units whose ADD bit is set are listed, for example caps with
        /// only ADD_H and ADD_D give Hour and Day; the list can be empty. The computer clock always
        /// lists all four units.
        /// </summary>
        protected GenericItemData<enumOffsetUnit>[] CreateAllOffsetUnits()
        {
            List<GenericItemData<enumOffsetUnit>> items = new List<GenericItemData<enumOffsetUnit>>();

            if (this.UsePrinterClock)
            {
                LabelManager2.Printer prn = ((IDocument)this.Wizard.Document).Printer;
                int dtcProcess2 = prn.GetDriverCaps(OC_DATE, OC_DATE_PROCESS);
                
                if ((dtcProcess2 & DTC_PROCESS_ADD_N) != 0)
                    items.Add(new GenericItemData<enumOffsetUnit>(Wizards.GetString("VAR_DescriptionDate_OffsetUnit_Minute"), enumOffsetUnit.Minute));
                if ((dtcProcess2 & DTC_PROCESS_ADD_H) != 0)
                    items.Add(new GenericItemData<enumOffsetUnit>(Wizards.GetString("VAR_DescriptionDate_OffsetUnit_Hour"), enumOffsetUnit.Hour));
                if ((dtcProcess2 & DTC_PROCESS_ADD_D) != 0)
                    items.Add(new GenericItemData<enumOffsetUnit>(Wizards.GetString("VAR_DescriptionDate_OffsetUnit_Day"), enumOffsetUnit.Day));
                if ((dtcProcess2 & DTC_PROCESS_ADD_M) != 0)
                    items.Add(new GenericItemData<enumOffsetUnit>(Wizards.GetString("VAR_DescriptionDate_OffsetUnit_Month"), enumOffsetUnit.Month));

                // Released here to avoid a crash when changing printer.
                // The whole Windows crashes and you need to reset by the power switch. 
                Marshal.ReleaseComObject(prn);
            }
            else
            {
                // All units are allowed
                items.Add(new GenericItemData<enumOffsetUnit>(Wizards.GetString("VAR_DescriptionDate_OffsetUnit_Minute"), enumOffsetUnit.Minute));
                items.Add(new GenericItemData<enumOffsetUnit>(Wizards.GetString("VAR_DescriptionDate_OffsetUnit_Hour"), enumOffsetUnit.Hour));
                items.Add(new GenericItemData<enumOffsetUnit>(Wizards.GetString("VAR_DescriptionDate_OffsetUnit_Day"), enumOffsetUnit.Day));
                items.Add(new GenericItemData<enumOffsetUnit>(Wizards.GetString("VAR_DescriptionDate_OffsetUnit_Month"), enumOffsetUnit.Month));
            }

            return items.ToArray();
        }

        /// <summary>
        /// None and Fixed are always offered; Variable only when IsVariableOffsetAvailable is true.
        /// </summary>
        protected void CreateAllOffsetTypes()
        {
            List<GenericItemData<enumOffsetType>> items = new List<GenericItemData<enumOffsetType>>();
            items.Add(new GenericItemData<enumOffsetType>(Wizards.GetString("VAR_DescriptionDate_OffsetNone"), enumOffsetType.None));
            items.Add(new GenericItemData<enumOffsetType>(Wizards.GetString("VAR_DescriptionDate_OffsetFixed"), enumOffsetType.Fixed));
            if (IsVariableOffsetAvailable)
                items.Add(new GenericItemData<enumOffsetType>(Wizards.GetString("VAR_DescriptionDate_OffsetVariable"), enumOffsetType.Variable));

            this.allOffsetTypes = items.ToArray();
        }

        /// <summary>
        /// Orders languages by their display text with string.CompareTo.
        /// </summary>
        private static int CompareLanguages(GenericItemData<string> x, GenericItemData<string> y)
        {
            return x.Text.CompareTo(y.Text);
        }

        /// <summary>
        /// Maps the application's interface language to the four-character code used as a format
        /// prefix; any language not listed falls back to "(UK)".
        /// </summary>
        private string GetDafaultLanguage()
        {
            switch (((IApplication)this.Wizard.Application).Options.Language)
            {
                //Français
                case enumLanguage.lpFrench:
                    return "(FR)";

                //Allemand
                case enumLanguage.lpGerman:
                    return "(GE)";

                //Italien
                case enumLanguage.lpItalian:
                    return "(IT)";

                //Espagnol
                case enumLanguage.lpSpanish:
                    return "(SP)";

                //Danois
                case enumLanguage.lpDanish:
                    return "(DK)";

                //Suedois
                case enumLanguage.lpSwedish:
                    return "(SW)";

                //Japonais
                case enumLanguage.lpJapanese:
                    return "(JA)";

                //Hongrois
                case enumLanguage.lpHungarian:
                    return "(HU)";

                //Neerlandais
                case enumLanguage.lpDutch:
                    return "(NL)";

                //Tchèque
                case enumLanguage.lpCzech:
                    return "(CS)";

                //Roumain
                case enumLanguage.lpRomanian:
                    return "(RO)";

                //Slovène
                case enumLanguage.lpSlovenian:
                    return "(SL)";

                //Norvégien
                case enumLanguage.lpNorwegian:
                    return "(NO)";

                //Finlandais
                case enumLanguage.lpFinnish:
                    return "(SF)";

                //Portugais
                case enumLanguage.lpPortuguese:
                    return "(PO)";

                //Simplifié chinois
                case enumLanguage.lpSimplifiedChinese:
                    return "(SC)";

                //Traditionnel chinois
                case enumLanguage.lpTraditionalChinese:
                    return "(CT)";

                //Coréen
                case enumLanguage.lpKorean:
                    return "(KO)";

                //Polonais
                case enumLanguage.lpPolish:
                    return "(PL)";

                //Turque
                case enumLanguage.lpTurkish:
                    return "(TU)";

                //Arabe
                case enumLanguage.lpArabic:
                    return "(AR)";

                //Hébreu
                case enumLanguage.lpHebrew:
                    return "(HE)";

                //Russe
                case enumLanguage.lpRussian:
                    return "(RU)";

                //Brésilien
                case enumLanguage.lpBrazilian:
                    return "(BR)";

                //Estonien
                case enumLanguage.lpEstonian:
                    return "(EE)";

                //Letton
                case enumLanguage.lpLatvian:
                    return "(LV)";

                //Lituanien
                case enumLanguage.lpLithuanian:
                    return "(LT)";

                //Anglais
                default:
                    return "(UK)";
            }
        }

        protected void CreateAllLanguages()
        {
            List<GenericItemData<string>> items = new List<GenericItemData<string>>();
            // The resource's first character is the separator for the rest, so "|A|B" yields "A"
            // and "B"; names are matched to codedLanguages by position.
            string[] localLanguages = Wizards.GetString("VAR_DateLanguageItems").Substring(1).Split(Wizards.GetString("VAR_DateLanguageItems")[0]);
            string[] codedLanguages = new string[]{"(UK)", "(FR)", "(GE)", "(IT)", "(SP)", "(DK)", "(SW)", "(JA)", "(HU)", "(NL)", "(CS)", "(RO)", "(SL)",
                                            "(NO)", "(SF)", "(PO)", "(SC)", "(CT)", "(KO)", "(PL)", "(TU)", "(AR)", "(HE)", "(RU)", "(BR)", "(EE)", "(LV)", "(LT)"};

            // Math.Min keeps the index inside both arrays when the resource holds a different
            // number of names.
            for (int i = 0; i < Math.Min(localLanguages.Length, codedLanguages.Length); i++)
            {
                // These three codes are not offered in the list, although GetDafaultLanguage can
                // still return them.
                if (codedLanguages[i] != "(BR)" && codedLanguages[i] != "(LT)" && codedLanguages[i] != "(SL)")
                {
                    // The icon file is named from the two letters inside the parentheses, for
                    // example "(FR)" gives "FR.gif".
                    items.Add(new GenericItemData<string>(localLanguages[i], codedLanguages[i], Wizards.GetImage(codedLanguages[i].Substring(1, 2) + ".gif")));
                }
            }

            // Sorting happens after the name-to-code pairing, so positions no longer follow
            // codedLanguages.
            items.Sort(CompareLanguages);

            allLanguages = items.ToArray();
        }

        /// <summary>
        /// Bounds are set first so the descriptor's range is in place before its default and
        /// display format.
        /// </summary>
        private void InitDateOffsetDesciptor()
        {
            SetMinMaxDateOffset();
            this._DateOffset.Default = 1;
			this._DateOffset.Format = "D";
			this._DateOffset.NumberStyles = System.Globalization.NumberStyles.Integer;
        }

        /// <summary>
        /// Hour and Minute allow up to 99999, Day and Month up to 9999; the minimum is the negative
        /// of that with the computer clock and 0 with the printer clock. Example: DateOffset -5
        /// with the printer clock gives minimum 0, so DateOffset and OffsetValue become 0.
        /// </summary>
        private void SetMinMaxDateOffset()
        {
            if (this.OffsetUnit == enumOffsetUnit.Hour || this.OffsetUnit == enumOffsetUnit.Minute)
            {
                this._DateOffset.Maximum = 99999;
                this._DateOffset.Minimum = this.UsePrinterClock ? 0 : -99999;
            }
            else
            {
                this._DateOffset.Maximum = 9999;
                this._DateOffset.Minimum = this.UsePrinterClock ? 0 : -9999;
            }

            if (_DateOffset.Minimum >= this.DateOffset)
              this.DateOffset = this._DateOffset.Minimum;

            // Both are notified so the editor picks up the new range and any clamped value.
            this.OnPropertyChanged("DateOffsetDescriptor");
            OnPropertyChanged("DateOffset");
        }


        #region IDisposable Members

        /// <summary>
        /// Runs the base cleanup first, then drops the language icons.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            
            ClearAllLanguagesIcons();
        }

        /// <summary>
        /// Does nothing if AllLanguages was never read.
        /// </summary>
        protected void ClearAllLanguagesIcons()
        {
            if (this.allLanguages != null)
            {
                foreach (GenericItemData<string> item in this.allLanguages)
                {
                    item.Icon = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Renders each known format through the temporary variable with its offset cleared, so
        /// samples show the date without offset. Under the printer clock, formats containing an
        /// unsupported token are skipped using the same removal logic as GetError. Any exception
        /// ends the loop and returns the items rendered so far.
        /// </summary>
        protected GenericItemData<string>[] CreateDateFormats()
        {
            List<GenericItemData<string>> items = new List<GenericItemData<string>>();

            try
            {
                LabelManager2.DateTime var = (LabelManager2.DateTime)TempVar;
                var.OffsetValue = 0;
                var.OffsetVariableName = string.Empty;

                foreach (string item in VariableDescriptionDate.allFormatString)
                {
                    // Check for those we can't print
                    if (this.UsePrinterClock)
                    {
                        string formatString = item;
                        bool formatOk = true;
                        foreach (GenericItemData<bool> check in _availFormats)
                        {
                            if (formatString.Length == 0)
                                break;
                            if (formatString.IndexOf(check.Text) >= 0)
                            {
                                if (check.Code == false)
                                {
                                    formatOk = false;
                                    break;
                                }
                                else
                                    formatString = formatString.Replace(check.Text, "");
                            }
                        }
                        // A format rejected by the token checks is not listed at all.
                        if (!formatOk)  //One of the above was not allowed, continue
                            continue;
                    }

                    // Format is OK
                    var.Format = this.Language + item;
                    var.Value = string.Empty;
                    // Value is cleared after the format is set and then read back as the display
                    // text; the raw format is kept as the item's code.
                    items.Add(new GenericItemData<string>(var.Value, item));

                }
            }
            catch (System.Exception) { }

            return items.ToArray();
        }
    }
}
