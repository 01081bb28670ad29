/*
 * Describes a form variable: a free value with a prompt and optional input control that limits the
 * allowed character class and the minimum and maximum length. It builds on the counter
 * description, so the value can also work as a counter. GetError serves IDataValidation and checks
 * a single column, or every column when the name is empty. VariableToDescription loads a Free
 * variable into the description, decoding its input mask. UpdateVariables and UpdateForm write the
 * settings back, encoding the character class as the mask's repeated character. Several options
 * are reported unavailable or collapsed when the program code equals ProductInfos.PROGRAM_XLT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LabelManager2;
using enumBase = LabelManager2.enumCounterBase;
using Dravenex.Windows;
using Dravenex.Windows.Data;
using Dravenex.Numbers;

namespace VelreDex
{
    public class VariableDescriptionForm : VariableDescriptionCounter, IDataValidation
    {
        /// <summary>
        /// Written to the variable's FormPrompt by UpdateForm.
        /// </summary>
        protected string prompt = string.Empty;
        protected bool controlInput;

        #region data members
        /// <summary>
        /// UpdateForm maps these to mask characters: AllCharacters to '*', Numeric to '#',
        /// Alphabetic to '@'. VariableToDescription maps them back from the mask's first character.
        /// </summary>
        public enum enumCharactersAllowed
        {
            AllCharacters,
            Numeric,
            Alphabetic
        }
        protected enumCharactersAllowed charsAllowed;

        protected int minInputLength;
        /// <summary>
        /// Starts at 25, which matches the Default of _maxLengthDescriptor.
        /// </summary>
        protected int maxInputLength = 25;
        /// <summary>
        /// Static, so the array is shared by every instance. AllCharactersAllowed fills it on
        /// demand.
        /// </summary>
        protected static GenericItemData<enumCharactersAllowed>[] allCharactersAllowed;

        #endregion

        #region construtor

        public VariableDescriptionForm(Wizard wizard) : base(wizard)
        {
            InitLengthDesciptors();
            // Clearing the shared cache makes the next AllCharactersAllowed read rebuild the
            // items, fetching the display strings again.
            allCharactersAllowed = null;
        }

        #endregion

        #region private method

        /// <summary>
        /// These descriptors hold the ranges GetError enforces: minimum length 0 to 500, maximum
        /// length 1 to 500.
        /// </summary>
        private Dravenex.Numbers.Int32NumericValueDescriptor _minLengthDescriptor = new Dravenex.Numbers.Int32NumericValueDescriptor();
        private Dravenex.Numbers.Int32NumericValueDescriptor _maxLengthDescriptor = new Dravenex.Numbers.Int32NumericValueDescriptor();
        
        private void InitLengthDesciptors()
        {
            _minLengthDescriptor.Minimum = 0;
            _minLengthDescriptor.Maximum = 500;
            _minLengthDescriptor.Default = 0;
            _minLengthDescriptor.StepSmall = 1;
            _minLengthDescriptor.StepBig = 1;
            _minLengthDescriptor.Format = "D";
            _minLengthDescriptor.NumberStyles = System.Globalization.NumberStyles.Integer;
            
            _maxLengthDescriptor.Minimum = 1;
            _maxLengthDescriptor.Maximum = 500;
            _maxLengthDescriptor.Default = 25;
            _maxLengthDescriptor.StepSmall = 1;
            _maxLengthDescriptor.StepBig = 1;
            _maxLengthDescriptor.Format = "D";
            _maxLengthDescriptor.NumberStyles = System.Globalization.NumberStyles.Integer;
        }

        #endregion
    
        #region public methods

        public Dravenex.Numbers.Int32NumericValueDescriptor MinLengthDescriptor
        {
            get { return _minLengthDescriptor; }
            set 
            {
                // Notifies only when a different descriptor is assigned.
                if (value != _minLengthDescriptor)
                {
                    _minLengthDescriptor = value;
                    OnPropertyChanged("MinLengthDescriptor");
                }
            }
        }

        public Dravenex.Numbers.Int32NumericValueDescriptor MaxLengthDescriptor
        {
            get { return _maxLengthDescriptor; }
            set 
            {
                if (value != _maxLengthDescriptor)
                {
                    _maxLengthDescriptor = value;
                    OnPropertyChanged("MaxLengthDescriptor");
                }
            }
        }

        /// <summary>
        /// Returns null when nothing is wrong. Otherwise it returns each message on its own line,
        /// with surrounding whitespace trimmed. A null or empty column name runs every rule.
        /// Example: input control on with Numeric, Min 2, Max 5 and CurrentValue "1a" gives no
        /// length message but one VAR_SpecifyValidChar message naming 'a'.
        /// </summary>
        public string GetError(string columnName)
        {
            StringBuilder errors = new StringBuilder();

            bool all = string.IsNullOrEmpty(columnName);

            if (all || columnName == "VariableName")
            {
                errors.Append(CheckVariableInput());
            }

            // The length and character-class rules apply only while input control is on.
            if (ControlInput)
            {
                if (all || columnName == "MinInputLength")
                {
                    if (MinInputLength < MinLengthDescriptor.Minimum || MinInputLength > MinLengthDescriptor.Maximum)
                    {
                        errors.AppendFormat(Wizards.GetString("VAR_MinNotInRange"), MinLengthDescriptor.Minimum, MinLengthDescriptor.Maximum);
                        errors.Append(Environment.NewLine);
                    }
                }

                if (all || columnName == "MaxInputLength")
                {
                    if (MaxInputLength < MaxLengthDescriptor.Minimum || MaxInputLength > MaxLengthDescriptor.Maximum)
                    {
                        errors.AppendFormat(Wizards.GetString("VAR_MaxNotInRange"), MaxLengthDescriptor.Minimum, MaxLengthDescriptor.Maximum);
                        errors.Append(Environment.NewLine);
                    }
                }

                // Reported under MinInputLength, not MaxInputLength. For example, Min 10 with Max
                // 5 shows this message for the MinInputLength column or a full check.
                if (all || columnName == "MinInputLength")
                {
                    if (MinInputLength > MaxInputLength)
                    {
                        errors.Append(Wizards.GetString("VAR_MinNotGreaterMax") + Environment.NewLine);
                    }
                }

                if (all || columnName == "CurrentValue")
                {
                    // Lengths are checked in both directions, so a value that is too short and one
                    // that is too long each get their own message.
                    if (CurrentValue.Length < MinInputLength)
                    {
                        errors.Append(Wizards.GetString("VAR_SpecifyCurrentValueMinLength") + Environment.NewLine);
                    }

                    if (CurrentValue.Length > MaxInputLength)
                    {
                        errors.Append(Wizards.GetString("VAR_SpecifyCurrentValueMaxLength") + Environment.NewLine);
                    }
                    
                    // AllCharacters needs no check. For the other classes the inner break stops at
                    // the first bad character, so at most one character message is produced.
                    switch (CharsAllowed)
                    {
                        case enumCharactersAllowed.Numeric:
                            foreach (char c in CurrentValue)
                            {
                                if (!char.IsDigit(c))
                                {
                                    errors.AppendFormat(Wizards.GetString("VAR_SpecifyValidChar"), c);
                                    errors.Append(Environment.NewLine);
                                    break;
                                }
                            }
                            break;
                        case enumCharactersAllowed.Alphabetic:
                            foreach (char c in CurrentValue)
                            {
                                if (!char.IsLetter(c))
                                {
                                    errors.AppendFormat(Wizards.GetString("VAR_SpecifyValidChar"), c);
                                    errors.Append(Environment.NewLine);
                                    break;
                                }
                            }
                            break;
                    }                    
                }
            }
            if (all || columnName == "CurrentValue")
            {
                // The counter check runs whether or not input control is on. Constructing a
                // CounterValue is the test: any exception marks the value invalid. In decimal-base
                // mode the text must first pass decimal.Parse, so for example "12a" fails there.
                if (counterActive)
                {
                    try
                    {
                        if (ValuesInDecimalBase)
                        {
                            CounterValue cval = new CounterValue((enumBase)CounterBase, decimal.Parse(CurrentValue), CustomCharacters);
                        }
                        else
                        {
                            CounterValue cval = new CounterValue((enumBase)CounterBase, CurrentValue, CustomCharacters);
                        }
                    }
                    catch (Exception)
                    {
                        errors.Append(Wizards.GetString("VAR_InvalidCounterValue"));
                        errors.Append(Environment.NewLine);
                    }
                }
            }

            if (all || columnName == "PadWidth")
            {
                if (Pad)
                {
                    // The upper bound is the counter's MaxLength rather than a fixed descriptor
                    // maximum. For example, with MaxLength 6 a pad width of 8 is rejected.
                    if (PadWidth < PadLengthDesc.Minimum || PadWidth > MaxLength)
                    {
                        errors.AppendFormat(Wizards.GetString("VAR_PadOutOfRange"), PadLengthDesc.Minimum, MaxLength);
                        errors.Append(Environment.NewLine);
                    }
                }
            }

            if (all || columnName == "MaxLength")
            {
                if (CounterActive)
                {
                    try
                    {
                        if (ValuesInDecimalBase)
                        {
                            CounterValue cval = new CounterValue((enumBase)CounterBase, decimal.Parse(CurrentValue), CustomCharacters);
                        }
                        else
                        {
                            CounterValue cval = new CounterValue((enumBase)CounterBase, CurrentValue, CustomCharacters);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            if (errors.Length > 0)
                return errors.ToString().Trim();
            return null;
        }

        /// <summary>
        /// Copies the form settings onto a Free variable: it is always shown in the form, with the
        /// current prompt. The mask and minimum length are written only while input control is on.
        /// </summary>
        protected void UpdateForm(Free var)
        {
            var.DisplayInForm = true;
            var.FormPrompt = Prompt;
            if (ControlInput)
            {
                char cinput;
                switch (charsAllowed)
                {
                    case enumCharactersAllowed.AllCharacters:
                        cinput = '*';
                        break;
                    case enumCharactersAllowed.Numeric:
                        cinput = '#';
                        break;
                    case enumCharactersAllowed.Alphabetic:
                        cinput = '@';
                        break;
                    default:
                        cinput = '*';
                        break;
                }
                // For example, MaxInputLength 4 with Numeric gives the mask "####". Its length is
                // what VariableToDescription reads back as MaxInputLength.
                var.InputMask = new string(cinput, this.MaxInputLength);
                // The descriptor range 0 to 500 fits in a short.
                var.InputMiniLength = (short)this.MinInputLength;
            }
            // A counter variable's value is left as it is; only non-counter variables receive
            // CurrentValue.
            if (!this.counterActive)
            {
                var.Value = this.CurrentValue;
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// IsCounterAllowed, UseAsCounterVisibility, DataControlVisibility and IsControlInputActive
        /// all test the same program code.
        /// </summary>
        public bool IsCounterAllowed
        {
            get
            {
                return Wizard.Application.ProgramCode != ProductInfos.PROGRAM_XLT;
            }
        }

        public System.Windows.Visibility UseAsCounterVisibility
        {
            get
            {
                // Collapsed rather than Hidden, so the element takes no layout space when not
                // available.
                if (Wizard.Application.ProgramCode != ProductInfos.PROGRAM_XLT)
                    return System.Windows.Visibility.Visible;
                else
                    return System.Windows.Visibility.Collapsed;
            }
        }

        public System.Windows.Visibility DataControlVisibility
        {
            get
            {
                if (Wizard.Application.ProgramCode != ProductInfos.PROGRAM_XLT)
                    return System.Windows.Visibility.Visible;
                else
                    return System.Windows.Visibility.Collapsed;
            }
        }

        public string Prompt
        {
            get { return this.prompt; }

            set
            {
                if (this.prompt != value)
                {
                    this.prompt = value;
                    OnPropertyChanged("Prompt");
                }
            }
        }

        public bool IsControlInputActive
        {
            get
            {
                return Wizard.Application.ProgramCode != ProductInfos.PROGRAM_XLT;
            }
        }

        public bool ControlInput
        {
            get
            {
                return this.controlInput;
            }
            set
            {
                // Turning input control off also resets CharsAllowed to AllCharacters.
                // CurrentValue is re-notified because its validation depends on this flag.
                if (this.controlInput != value)
                {
                    this.controlInput = value;
                    OnPropertyChanged("ControlInput");
                    OnPropertyChanged("CurrentValue");
                    if (!value)
                        CharsAllowed = enumCharactersAllowed.AllCharacters;
                }
            }
        }

        public enumCharactersAllowed CharsAllowed
        {
            get
            {
                return this.charsAllowed;
            }
            set
            {
                if (this.charsAllowed != value)
                {
                    this.charsAllowed = value;
                    OnPropertyChanged("CharsAllowed");
                    // Re-notifying CurrentValue makes bindings re-run its validation against the
                    // new character class.
                    OnPropertyChanged("CurrentValue");
                }
            }
        }

        public int MinInputLength
        {
            get
            {
                return this.minInputLength;
            }
            set
            {
                if (this.minInputLength != value)
                {
                    this.minInputLength = value;
                    OnPropertyChanged("MinInputLength");
                    // CurrentValue is re-notified so its length validation reruns with the new
                    // bound.
                    OnPropertyChanged("CurrentValue");
                }
            }
        }
        
        public int MaxInputLength
        {
            get
            {
                return this.maxInputLength;
            }
            set
            {
                if (this.maxInputLength != value)
                {
                    this.maxInputLength = value;
                    OnPropertyChanged("MaxInputLength");
                    OnPropertyChanged("CurrentValue");
                }
            }
        }

        public static GenericItemData<enumCharactersAllowed>[] AllCharactersAllowed
        {
            get
            {
                // Built on first access and reused until a new instance clears the cache.
                if (allCharactersAllowed == null)
                {
                    CreateAllCharactersAllowed();
                }
                return allCharactersAllowed;
            }
        }

        #endregion

        #region protected methods

        protected static void CreateAllCharactersAllowed()
        {
            // Items appear in the order All, Alphabetic, Numeric, which differs from the enum's
            // declaration order.
            allCharactersAllowed = new List<GenericItemData<enumCharactersAllowed>>()
            {
                new GenericItemData<enumCharactersAllowed>(Wizards.GetString("VAR_Form_AllowChar_All"), enumCharactersAllowed.AllCharacters),
                new GenericItemData<enumCharactersAllowed>(Wizards.GetString("VAR_Form_AllowChar_Alphabetic"), enumCharactersAllowed.Alphabetic),
                new GenericItemData<enumCharactersAllowed>(Wizards.GetString("VAR_Form_AllowChar_Numeric"), enumCharactersAllowed.Numeric)
            }.ToArray();

        }

        #endregion

        #region public member functions

        /// <summary>
        /// Fields are assigned directly, so these five copied values raise no change notifications.
        /// A source that is not a VariableDescriptionForm only gets the base copy.
        /// </summary>
        public override void CopyFrom(VariableDescription desc)
        {
            base.CopyFrom(desc);
            VariableDescriptionForm varDesc = desc as VariableDescriptionForm;
            if (varDesc != null)
            {
                prompt = varDesc.Prompt;
                controlInput = varDesc.ControlInput;
                charsAllowed = varDesc.CharsAllowed;
                minInputLength = varDesc.MinInputLength;
                maxInputLength = varDesc.MaxInputLength;
            }
        }

        public override void UpdatePreviewText(Document doc)
        {
            if (CounterActive)
            {
                base.UpdatePreviewText(doc);
            }
            else
            {
                // Without a counter, the preview shows the current value, or a placeholder string
                // when it is empty, formatted by FormatPreview.
                string text = CurrentValue.Length > 0 ? CurrentValue : Wizards.GetString("VAR_PreviewDataForm");
                this.PreviewText = FormatPreview(text);
            }
        }

        public override void UpdateVariables(Variable[] vars, Document doc)
        {
            // The base update runs first, and then each variable gets the form settings.
            base.UpdateVariables(vars, doc);
            foreach (Variable var in vars)
            {
                // Every variable passed in must be a Free; any other type throws
                // InvalidCastException here.
                Free aVar = (Free)var;
                UpdateForm(aVar);
            }
        }

        /// <summary>
        /// This method simply notifies binding that value has changed
        /// It is used for multi-selection wizard, when sharing current value.
        /// </summary>
        public void UpdateCurrentValue()
        {
            OnPropertyChanged("CurrentValue");
        }

        /// <summary>
        /// Assignments go through properties, so bindings are notified. The exceptions are
        /// counterActive, increment, minValue, maxValue and counterBase, which are set as fields.
        /// </summary>
        public void VariableToDescription(Free var)
        {
            this.CurrentValue = var.Value;
            this.MaxLength = var.Length;
            this.Prefix = var.Prefix;
            this.Suffix = var.Suffix;
            // Padding counts as on when PadCharacter is non-empty. Only then are the pad string
            // and width read.
            this.Pad = var.PadCharacter.Length > 0;
            if (this.Pad)
            {
                this.PadString = var.PadCharacter;
                this.PadWidth = var.PadLength;
            }

            counterActive = var.CounterUse != (short)(enmVarCounter.vcDisabled);
            if (this.CounterActive)
            {
                this.Interval = var.LabelCopies;

                // CustomCharacters is replaced only for a custom base with a non-empty set;
                // otherwise it keeps its previous value.
                if (var.BaseType == (enumBase)enmVarCounter.vcbCustom && !string.IsNullOrEmpty(var.CustomSet))
                {
                    this.CustomCharacters = var.CustomSet;
                }
                // Leading plus signs are stripped, so an increment rendered as "+5" is stored as
                // "5".
                this.increment = var.Increment.ToString().TrimStart('+');
                this.minValue = var.ResetToValue.ToString();
                this.maxValue = var.MaxValue.ToString();
                this.counterBase = var.BaseType;
                if (var.ValuesInDecimalBase != 0)
                {
                    this.ValuesInDecimalOn();
                }
                // Runs after the base and decimal mode are set, so the descriptors reflect both.
                UpdateBigNumberDescriptorsBase();
            }
            this.Prompt = var.FormPrompt;
            // A non-empty input mask means input control was on. Its length becomes the maximum
            // and its first character chooses the class. For example, "@@@@@@" gives Alphabetic
            // with a maximum of 6. ControlInput is set first, so its reset of CharsAllowed cannot
            // overwrite the class chosen below.
            if (!string.IsNullOrEmpty(var.InputMask))
            {
                this.ControlInput = true;
                this.MaxInputLength = var.InputMask.Length;
                this.MinInputLength = var.InputMiniLength;
                switch (var.InputMask[0])
                {
                    case '#' :
                        this.CharsAllowed = enumCharactersAllowed.Numeric;
                        break;
                    case '@' :
                        this.CharsAllowed = enumCharactersAllowed.Alphabetic;
                        break;
                    default:
                        this.CharsAllowed = enumCharactersAllowed.AllCharacters;
                        break;
                }
            }
        }
        #endregion

        #region Overriden properties

        override public enumDataSource VariableType
        {
            // Identifies this description as the form data source.
            get { return enumDataSource.dsForm; }
        }

        override public string OptionsWizardPageName
        {
            get { return "VariableFormWizardPage"; }
        }

        override public string NewVariableNameTemplate
        {
            get
            {
                return Wizards.GetString("VAR_NewNameVar");
            }
        }

        override public bool AllowExtraCounterWizardPage
        {
            get
            {
                // The extra counter page is offered only while the value acts as a counter.
                return counterActive;
            }
        }

        override public bool HasPadWidth
        {
            get
            {
                // Form variables always expose a pad width.
                return true;
            }
        }


        #endregion
    }
}
