/*
 * Holds the wizard settings of a label counter variable: its base, current, minimum, maximum and
 * increment values, its interval and its custom digit set. It keeps these in step across plain
 * text fields, cached BigNumber values bound to the editor, their spin descriptors, a preview
 * string and the LabelManager2 COM counter. Values are stored as strings, either in the counter's
 * own base or in base 10 when ValuesInDecimalBase is set. Changing the base, the decimal mode or
 * the digit set re-encodes all four strings through CounterValue and clears the BigNumber caches,
 * and UpdateBigNumberDescriptorsBase must follow so the spin steps match the new base. GetError
 * checks ranges and signs for each bound column, and UpdateCounter and VariableToDescription copy
 * settings to and from COM variables.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows;
using LabelManager2;
using Dravenex.MakeLabel;
using Dravenex.Numbers;
using Dravenex.Windows;
using Dravenex.Windows.Data;
using Math = System.Math;

namespace VelreDex
{
    public class VariableDescriptionCounter : VariableDescriptionWithFormat, IDataValidation
    {
        #region Members
        /// <summary>
        /// Whether counting is switched on; when true the pad character and pad width are reported
        /// as fixed, and the pad length editor is reported inactive.
        /// </summary>
        protected bool counterActive;
        /// <summary>
        /// Lazily built list of selectable bases shared by all instances; each constructor call
        /// sets it back to null, so the next AllCounterBases read rebuilds it.
        /// </summary>
        protected static GenericItemData<enumCounterBase>[] allCounterBases;
        /// <summary>
        /// Cached BigNumber form of currentValue; null means CurrValue must rebuild it from the
        /// string in the active base.
        /// </summary>
        private BigNumber _currValue;
        protected bool allowChangeCurrentValue = true;
        protected LabelManager2.enumCounterBase counterBase = enumCounterBase.cntBase10;
        /// <summary>
        /// The current value as text, in CounterBase or in base 10 when valuesInDecimalBase is
        /// true; the same rule applies to increment, minValue and maxValue below.
        /// </summary>
        protected string currentValue = "0";
        protected string increment = "1";
        /// <summary>
        /// Cached BigNumber form of increment, cleared by UpdateBigNumberValues and rebuilt by the
        /// IncrementValue getter.
        /// </summary>
        private BigNumber _incrementValue;
        protected string minValue = "0";
        private BigNumber _minValue;
        protected string maxValue = "9999";
        private BigNumber _maxValue;
        /// <summary>
        /// Label copies between counter steps, written to the COM LabelCopies property by
        /// UpdateCounter.
        /// </summary>
        protected int interval = 1;
        /// <summary>
        /// Digit set used when the base is cntBase255; AnalyzeNewCustomCharacters rejects
        /// replacements shorter than two characters, with duplicates, or containing '-', '+' or a
        /// space.
        /// </summary>
        protected string customCharacters = "012ABC";
        /// <summary>
        /// When true the four value strings are held in base 10 and converted to CounterBase only
        /// when written to COM or shown in the preview.
        /// </summary>
        protected bool valuesInDecimalBase;
        private Int32NumericValueDescriptor _intervalDescriptor = new Int32NumericValueDescriptor();
        /// <summary>
        /// Spin descriptors for the four BigNumber values; their numbers are rebased together by
        /// UpdateBigNumberDescriptorsBase.
        /// </summary>
        private BigNumberNumericValueDescriptor _maxValueDescriptor;
        private BigNumberNumericValueDescriptor _minValueDescriptor;
        private BigNumberNumericValueDescriptor _incrementValueDescriptor;
        private BigNumberNumericValueDescriptor _currentValueDescriptor;
        /// <summary>
        /// Target length of the preview string; UpdatePreviewText appends further counter values
        /// until the preview reaches it or the range ends.
        /// </summary>
        private int _maxSymbolsNumber;
        #endregion
        #region Constructors
        /// <summary>
        /// Field initializers run first, so the descriptors below are built with the default base
        /// 10, and the constructor then sets the shared base list back to null.
        /// </summary>
        public VariableDescriptionCounter(Wizard wizard) :
            base(wizard)
        {
            InitIntervalDesciptor();
            InitAllBigNumberDescriptors();
            allCounterBases = null;
        }

        /// <summary>
        /// Builds the four BigNumber spin descriptors in the current base. Each minimum and maximum
        /// holds only a value status and no text, the default is "0" for the current value and "1"
        /// for the others, and the small and big steps are "1" and "10" in that base.
        /// </summary>
        private void InitAllBigNumberDescriptors()
        {
            _currentValueDescriptor = InitBigNumberDescriptor(new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), ValStatus = BigNumber.ValueStatus.ValMandatory }, new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), ValStatus = BigNumber.ValueStatus.ValExceptionallyAllowed }, new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = "0" }, new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = "1" },
                new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = "10" });
            _incrementValueDescriptor = InitBigNumberDescriptor(new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), ValStatus = BigNumber.ValueStatus.ValMandatory }, new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), ValStatus = BigNumber.ValueStatus.ValExceptionallyAllowed }, new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = "1" }, new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = "1" },
                new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = "10" });
            _minValueDescriptor = InitBigNumberDescriptor(new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), ValStatus = BigNumber.ValueStatus.ValMandatory }, new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), ValStatus = BigNumber.ValueStatus.ValExceptionallyAllowed }, new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = "1" }, new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = "1" },
                new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = "10" });
            _maxValueDescriptor = InitBigNumberDescriptor(new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), ValStatus = BigNumber.ValueStatus.ValMandatory }, new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), ValStatus = BigNumber.ValueStatus.ValExceptionallyAllowed }, new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = "1" }, new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = "1" },
                new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = "10" });
        }

        /// <summary>
        /// Configures the integer spin for Interval: whole numbers from 1 to 99999 that step by one
        /// and default to 1.
        /// </summary>
        private void InitIntervalDesciptor()
        {
            IntervalDescriptor.Minimum = 1;
            IntervalDescriptor.Maximum = 99999;
            IntervalDescriptor.Default = 1;
            IntervalDescriptor.StepSmall = 1;
            IntervalDescriptor.StepBig = 1;
            IntervalDescriptor.Format = "D";
            IntervalDescriptor.NumberStyles = NumberStyles.Integer;
        }

        /// <summary>
        /// Packs the five bound numbers into one descriptor; AllowLeadingSign lets typed text carry
        /// a sign, which GetError later rejects for non-decimal bases.
        /// </summary>
        private static BigNumberNumericValueDescriptor InitBigNumberDescriptor(BigNumber min, BigNumber max, BigNumber def, BigNumber stepSmall,
            BigNumber stepBig)
        {
            return new BigNumberNumericValueDescriptor
            {
                Minimum = min,
                Maximum = max,
                Default = def,
                StepSmall = stepSmall,
                StepBig = stepBig,
                NumberStyles = NumberStyles.AllowLeadingSign
            };
        }
        #endregion Constructors

        #region IDataValidation Members
        /// <summary>
        /// Returns the validation messages for one bound column, or for every column when
        /// columnName is null or empty, joined by new lines; it returns null when no check adds
        /// text, which the caller treats as valid.
        /// </summary>
        public string GetError(string columnName)
        {
            var msg = new StringBuilder();
            // An empty column name runs every block below, so the full-form check adds every
            // message that applies.
            var validateAll = string.IsNullOrEmpty(columnName);

            // --- varName
            if (validateAll || columnName == "VariableName")
            {
                msg.Append(CheckVariableInput());
            }

            // --- CurrValue
            if (validateAll || columnName == "CurrValue")
            {
                // Any parse or conversion failure inside this try is reported as the length
                // message in the catch, not as a range error.
                try
                {
                    // The three values are parsed in base 10 when decimal mode is on, otherwise in
                    // CounterBase with the custom digits, so they are compared as plain decimals
                    // whatever their display base.
                    var currValue = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : CounterBase, CurrentValue, CustomCharacters);
                    var minValue = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : CounterBase, MinValue, CustomCharacters);
                    var maxValue = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : CounterBase, MaxValue, CustomCharacters);
                    decimal currValueDecNumber = currValue.NumericValue;
                    decimal minValueDecNumber = minValue.NumericValue;
                    decimal maxValueDecNumber = maxValue.NumericValue;
                    // Negative values are allowed only for base-10 counters; any other base adds
                    // the negative-counter message.
                    if (currValueDecNumber < 0 && CounterBase != enumCounterBase.cntBase10)
                    {
                        msg.Append(Wizards.GetString("VAR_NegativeCounter"));
                        msg.Append(Environment.NewLine);
                    }
                    // Range check on the decoded numbers, for example min 10, max 20 and current
                    // 25 gives the specify-in-range message, while current 15 passes.
                    if (currValueDecNumber < minValueDecNumber || currValueDecNumber > maxValueDecNumber)
                    {
                        msg.Append(Wizards.GetString("VAR_CounterSpecifyValueInRange"));
                        msg.Append(Environment.NewLine);
                    }
                    // In decimal mode, converting the decimal text into the real counter base
                    // checks that the value can be shown in that base; the result is discarded and
                    // only an exception counts.
                    if (ValuesInDecimalBase)
                    {
                        new CounterValue(CounterBase, decimal.Parse(CurrentValue), CustomCharacters);
                    }
                }
                catch (Exception)
                {
                    msg.Append(Wizards.GetString("VAR_LengthGreaterMaximal"));
                    msg.Append(Environment.NewLine);
                }
            }

            if (validateAll || columnName == "PadWidth")
            {
                // Pad width is checked only when padding is on; the upper bound is the variable's
                // current MaxLength, not a fixed limit.
                if (Pad && (PadWidth < PadLengthDesc.Minimum || PadWidth > MaxLength))
                {
                    msg.AppendFormat(Wizards.GetString("VAR_PadOutOfRange"),
                        PadLengthDesc.Minimum, MaxLength);
                    msg.Append(Environment.NewLine);
                }
            }

            if (validateAll || columnName == "MaximalValue")
            {
                // Parse failures here are swallowed on purpose because the CurrValue block already
                // reports unreadable values; only the sign is checked.
                try
                {
                    var maxValue = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : CounterBase, MaxValue, CustomCharacters);
                    decimal maxValueDecNumber = maxValue.NumericValue;
                    if (maxValueDecNumber < 0 && CounterBase != enumCounterBase.cntBase10)
                    {
                        msg.Append(Wizards.GetString("VAR_NegativeCounter"));
                        msg.Append(Environment.NewLine);
                    }
                }
                catch (Exception)
                { }
            }

            if (validateAll || columnName == "MinimalValue")
            {
                try
                {
                    var minValue = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : CounterBase, MinValue, CustomCharacters);
                    decimal minValueDecNumber = minValue.NumericValue;
                    if (minValueDecNumber < 0 && CounterBase != enumCounterBase.cntBase10)
                    {
                        msg.Append(Wizards.GetString("VAR_NegativeCounter"));
                        msg.Append(Environment.NewLine);
                    }
                }
                catch (Exception)
                { }
            }

            // The min-not-above-max rule runs whenever either bound changes, so editing one bound
            // can raise or clear the message for the pair.
            if (validateAll || columnName == "MaximalValue" || columnName == "MinimalValue")
            {
                try
                {
                    var minValue = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : CounterBase, MinValue, CustomCharacters);
                    var maxValue = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : CounterBase, MaxValue, CustomCharacters);
                    decimal minValueDecNumber = minValue.NumericValue;
                    decimal maxValueDecNumber = maxValue.NumericValue;
                    if (minValueDecNumber > maxValueDecNumber)
                    {
                        msg.Append(Wizards.GetString("VAR_CounterSpecifyValidMin"));
                        msg.Append(Environment.NewLine);
                    }
                }
                catch (Exception)
                { }
            }
            // Trim drops the last trailing new line, so a single message comes back without a line
            // break.
            return (msg.Length > 0 ? msg.ToString().Trim() : null);
        }
        /// <summary>
        /// No counter setting produces a warning; null means none.
        /// </summary>
        public string GetWarning(string columnName)
        {
            return null;
        }
        #endregion
        #region Properties
        public override enumDataSource VariableType
        {
            get { return enumDataSource.dsCounter; }
        }
        public override string OptionsWizardPageName
        {
            get { return "VariableCounterWizardPage"; }
        }
        public override string NewVariableNameTemplate
        {
            get
            {
                return Wizards.GetString("VAR_NewNameCounter");
            }
        }
        /// <summary>
        /// The pad settings are fixed while the counter is active; IsPadLengthActive reports the
        /// opposite state.
        /// </summary>
        public override bool PadCharacterFixed
        {
            get
            {
                return counterActive;
            }
        }
        public override bool PadWidthFixed
        {
            get
            {
                return counterActive;
            }
        }
        public override bool HasPadWidth
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Switching decimal mode re-encodes the current, minimum, maximum and increment strings so
        /// they keep the same numeric value in the new representation, then refreshes the preview.
        /// </summary>
        public bool ValuesInDecimalBase
        {
            get
            {
                return valuesInDecimalBase;
            }

            set
            {
                if (valuesInDecimalBase != value)
                {
                    valuesInDecimalBase = value;
                    // The real base is saved first because both branches change counterBase while
                    // they convert and must restore it afterwards.
                    enumCounterBase tmpBase = CounterBase;
                    if (ValuesInDecimalBase)
                    {
                        // Turning decimal mode on converts every value from the counter base into
                        // base 10.
                        UpdateCounterValueToDecimalBase(tmpBase);
                    }
                    else
                    {
                        string newCurrentVal;
                        string newMinVal;
                        string newMaxVal;
                        string newIncVal;
                        // Turning decimal mode off: counterBase is set to base 10 for the
                        // duration, so GetCounterValueInNewBase reads the decimal strings as base
                        // 10 and writes them out in the saved base.
                        counterBase = enumCounterBase.cntBase10;
                        try
                        {
                            newCurrentVal = GetCounterValueInNewBase(tmpBase, CurrentValue);
                        }
                        catch
                        {
                            // A value that cannot be converted falls back to 0 in the target base;
                            // the maximum falls back to 9999 and the increment to 1 in the same
                            // way.
                            var counter = new CounterValue(tmpBase, 0, CustomCharacters);
                            newCurrentVal = counter.ToString();
                        }
                        try
                        {
                            newMinVal = GetCounterValueInNewBase(tmpBase, MinValue);
                        }
                        catch
                        {
                            var counter = new CounterValue(tmpBase, 0, CustomCharacters);
                            newMinVal = counter.ToString();
                        }
                        try
                        {
                            newMaxVal = GetCounterValueInNewBase(tmpBase, MaxValue);
                        }
                        catch
                        {
                            var counter = new CounterValue(tmpBase, 9999, CustomCharacters);
                            newMaxVal = counter.ToString();
                        }
                        try
                        {
                            newIncVal = GetCounterValueInNewBase(tmpBase, IncrementValue.Text);
                        }
                        catch
                        {
                            var counter = new CounterValue(tmpBase, 1, CustomCharacters);
                            newIncVal = counter.ToString();
                        }
                        // The real base must be restored before the values are stored and the
                        // descriptors rebuilt, or the BigNumber getters would rebuild them in base
                        // 10.
                        counterBase = tmpBase;
                        UpdateBigNumberValues(newCurrentVal, newMinVal, newMaxVal, newIncVal);
                        UpdateBigNumberDescriptorsBase();
                    }
                    OnPropertyChanged("ValuesInDecimalBase");
                    OnPropertyChanged("PreviewText");
                }
            }
        }

        protected static bool AnalyzeNewCustomCharacters(string Value)
        {
            if (Value.Length < 2 || Value.IndexOf('-') >= 0 ||
                Value.IndexOf('+') >= 0 ||
                Value.IndexOf(' ') >= 0)
            {
                return false;
            }
            // Each character is searched for only after its own position, so every pair is
            // compared once; the last character needs no search of its own.
            for (int I = 0; I < Value.Length - 1; ++I)
            {
                if (Value.IndexOf(Value[I], I + 1) >= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Changing the digit set keeps the numeric values of the counter and re-spells them with
        /// the new digits.
        /// </summary>
        public string CustomCharacters
        {
            get
            {
                return customCharacters;
            }

            set
            {
                if (customCharacters != value)
                {
                    // Fallbacks used when the old strings cannot be parsed: current 0, increment
                    // 1, minimum 0, maximum 9999.
                    decimal currValue = 0;
                    decimal incValue = 1;
                    decimal minValue = 0;
                    decimal maxValue = 9999;
                    try
                    {
                        // These reads happen before customCharacters is replaced, so the strings
                        // are decoded with the old digit set.
                        currValue = new CounterValue(CounterBase, CurrentValue, CustomCharacters).NumericValue;
                        incValue = new CounterValue(CounterBase, Increment, CustomCharacters).NumericValue;
                        minValue = new CounterValue(CounterBase, MinValue, CustomCharacters).NumericValue;
                        maxValue = new CounterValue(CounterBase, MaxValue, CustomCharacters).NumericValue;
                    }
                    catch
                    { }
                    if (AnalyzeNewCustomCharacters(value))
                    {
                        customCharacters = value;
                        OnPropertyChanged("CustomCharacters");
                        // Now that customCharacters holds the new set, the same decimal numbers
                        // are encoded again with it and stored through UpdateBigNumberValues,
                        // which clears the BigNumber caches.
                        UpdateBigNumberValues(new CounterValue(CounterBase, currValue, CustomCharacters).ToString(),
                            new CounterValue(CounterBase, minValue, CustomCharacters).ToString(),
                            new CounterValue(CounterBase, maxValue, CustomCharacters).ToString(),
                            new CounterValue(CounterBase, incValue, CustomCharacters).ToString());
                        UpdateBigNumberDescriptorsBase();
                    }
                    else
                    {
                        // A rejected set leaves the field unchanged; the deferred change
                        // notification makes bindings read back the stored value instead of the
                        // rejected text.
                        MessageBox.Show(Wizards.GetString("VAR_SequenceError"), Wizards.GetString("VAR_SequenceErrorCaption"), MessageBoxButton.OK, MessageBoxImage.Error);
                        this.ScheduleAction(() => OnPropertyChanged("CustomCharacters"));
                    }
                }
            }
        }
        public bool AllowChangeCurrentValue
        {
            get
            {
                return allowChangeCurrentValue;
            }

            set
            {
                allowChangeCurrentValue = value;
            }
        }

        public bool IsPadLengthActive
        {
            get
            {
                return !counterActive;
            }
        }

        /// <summary>
        /// Turning the counter on or off also switches automatic length, and subclasses of the free
        /// type revalidate their source file name.
        /// </summary>
        public bool CounterActive
        {
            get
            {
                return counterActive;
            }
            set
            {
                if (counterActive != value)
                {
                    counterActive = value;
                    OnPropertyChanged("CounterActive");
                    OnPropertyChanged("CurrentValue");
                    OnPropertyChanged("PreviewText");
                    if (CounterActive)
                    {
                        IsAutoLength = true;
                        // Start length when the counter is enabled: four characters plus the
                        // prefix and suffix, for example prefix "N-" and no suffix give 6;
                        // UpdatePreviewText recomputes it while IsAutoLength stays true.
                        MaxLength = 4 + Prefix.Length + Suffix.Length;
                    }
                    else
                    {
                        IsAutoLength = false;
                    }
                    // Runs only when the object is a VariableDescriptionFree whose subtype reads
                    // from a non-empty file name.
                    var descFree = this as VariableDescriptionFree;
                    if (descFree != null && descFree.SubType.SubType == enumFreeSubTypes.FromFile && descFree.FileName.Length > 0)
                    {
                        descFree.ValidateFileName();
                    }
                }
            }
        }
        /// <summary>
        /// Choosing a base is enabled for every program code except ProductInfos.PROGRAM_XLT.
        /// </summary>
        public bool IsCounterBaseActive
        {
            get
            {
                return Wizard.Application.ProgramCode != ProductInfos.PROGRAM_XLT; 
            }
        }
        /// <summary>
        /// Changing the base re-encodes the four value strings so their numeric values stay the
        /// same, unless decimal mode is on, where the base-10 strings are kept as they are.
        /// </summary>
        public LabelManager2.enumCounterBase CounterBase
        {
            get
            {
                return counterBase;
            }
            set
            {
                if (counterBase != value)
                {
                    string newCurrentVal;
                    string newMinVal;
                    string newMaxVal;
                    string newIncVal;
                    if (ValuesInDecimalBase)
                    {
                        // In decimal mode the strings are already base 10 and stay valid for any
                        // counter base.
                        newCurrentVal = CurrentValue;
                        newMinVal = MinValue;
                        newMaxVal = MaxValue;
                        newIncVal = Increment;
                    }
                    else
                    {
                        try
                        {
                            // Conversion runs while counterBase still holds the old base, because
                            // GetCounterValueInNewBase parses its input in CounterBase.
                            newCurrentVal = GetCounterValueInNewBase(value, CurrentValue);
                        }
                        catch
                        {
                            var counter = new CounterValue(value, 0, CustomCharacters);
                            newCurrentVal = counter.ToString();
                        }
                        try
                        {
                            newMinVal = GetCounterValueInNewBase(value, MinValue);
                        }
                        catch
                        {
                            var counter = new CounterValue(value, 0, CustomCharacters);
                            newMinVal = counter.ToString();
                        }
                        try
                        {
                            newMaxVal = GetCounterValueInNewBase(value, MaxValue);
                        }
                        catch
                        {
                            var counter = new CounterValue(value, 9999, CustomCharacters);
                            newMaxVal = counter.ToString();
                        }
                        try
                        {
                            newIncVal = GetCounterValueInNewBase(value, Increment);
                        }
                        catch
                        {
                            var counter = new CounterValue(value, 1, CustomCharacters);
                            newIncVal = counter.ToString();
                        }
                    }



                    // The new base is stored only after every string is converted; the values are
                    // written next, then the descriptors are rebased to it.
                    counterBase = value;
                    UpdateBigNumberValues(newCurrentVal, newMinVal, newMaxVal, newIncVal);
                    UpdateBigNumberDescriptorsBase();

                    OnPropertyChanged("CounterBase");
                    // A custom digit base cannot keep decimal mode, so it is switched off here,
                    // which runs that setter's conversion from base 10 into the custom digits.
                    if (CounterBase == enumCounterBase.cntBase255)
                    {
                        ValuesInDecimalBase = false;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the four value strings and nulls each cached BigNumber before raising its change,
        /// so the bound getter rebuilds it from the new text in the current base.
        /// </summary>
        private void UpdateBigNumberValues(string newCurrentValue, string newMinValue, string newMaxValue, string newIncrementValue)
        {
            CurrentValue = newCurrentValue;
            _currValue = null;
            OnPropertyChanged("CurrValue");
            MinValue = newMinValue;
            _minValue = null;
            OnPropertyChanged("MinimalValue");
            MaxValue = newMaxValue;
            _maxValue = null;
            OnPropertyChanged("MaximalValue");
            Increment = newIncrementValue;
            _incrementValue = null;
            OnPropertyChanged("IncrementValue");
        }


        /// <summary>
        /// Puts every number in the four descriptors into the active base (base 10 in decimal
        /// mode), gives them the custom digit set when the converter returns -1, and resets the
        /// small and big steps to the values 1 and 10 spelled in that base.
        /// </summary>
        protected void UpdateBigNumberDescriptorsBase()
        {
            CurrentValueDescriptor.Maximum.Base = CurrentValueDescriptor.Minimum.Base = CurrentValueDescriptor.Default.Base = CurrentValueDescriptor.StepSmall.Base = CurrentValueDescriptor.StepBig.Base =
                CounterEnumConverter.FromCounterEnumToNumberBase(ValuesInDecimalBase ? enumCounterBase.cntBase10 : counterBase);
            // A base of -1 from the converter is the case where digits come from CustomCharacters
            // instead of a radix.
            if (CurrentValueDescriptor.Minimum.Base == -1)
            {
                CurrentValueDescriptor.StepSmall.Sequence = CurrentValueDescriptor.StepBig.Sequence = CurrentValueDescriptor.Default.Sequence = CurrentValueDescriptor.Maximum.Sequence =
                CurrentValueDescriptor.Minimum.Sequence = CustomCharacters;
            }
            // Step texts are rebuilt from numbers so that, for example, the big step 10 is spelled
            // correctly in the new base and digit set.
            CurrentValueDescriptor.StepSmall.Text = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : counterBase, 1, CustomCharacters).ToString();

            CurrentValueDescriptor.StepBig.Text = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : counterBase, 10, CustomCharacters).ToString();
            OnPropertyChanged("CurrentValueDescriptor");

            MinValueDescriptor.Maximum.Base = MinValueDescriptor.Minimum.Base = MinValueDescriptor.Default.Base = MinValueDescriptor.StepSmall.Base = MinValueDescriptor.StepBig.Base =
                CounterEnumConverter.FromCounterEnumToNumberBase(ValuesInDecimalBase ? enumCounterBase.cntBase10 : counterBase);
            if (MinValueDescriptor.Minimum.Base == -1)
            {
                MinValueDescriptor.StepSmall.Sequence = MinValueDescriptor.StepBig.Sequence = MinValueDescriptor.Default.Sequence = MinValueDescriptor.Maximum.Sequence =
                MinValueDescriptor.Minimum.Sequence = CustomCharacters;
            }
            MinValueDescriptor.StepSmall.Text = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : counterBase, 1, CustomCharacters).ToString();

            MinValueDescriptor.StepBig.Text = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : counterBase, 10, CustomCharacters).ToString();
            OnPropertyChanged("MinValueDescriptor");

            MaxValueDescriptor.Maximum.Base = MaxValueDescriptor.Minimum.Base = MaxValueDescriptor.Default.Base = MaxValueDescriptor.StepSmall.Base = MaxValueDescriptor.StepBig.Base =
                CounterEnumConverter.FromCounterEnumToNumberBase(ValuesInDecimalBase ? enumCounterBase.cntBase10 : counterBase);
            if (MaxValueDescriptor.Minimum.Base == -1)
            {
                MaxValueDescriptor.StepSmall.Sequence = MaxValueDescriptor.StepBig.Sequence = MaxValueDescriptor.Default.Sequence = MaxValueDescriptor.Maximum.Sequence =
                MaxValueDescriptor.Minimum.Sequence = CustomCharacters;
            }
            MaxValueDescriptor.StepSmall.Text = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : counterBase, 1, CustomCharacters).ToString();

            MaxValueDescriptor.StepBig.Text = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : counterBase, 10, CustomCharacters).ToString();
            OnPropertyChanged("MaxValueDescriptor");

            IncrementValueDescriptor.Maximum.Base = IncrementValueDescriptor.Minimum.Base = IncrementValueDescriptor.Default.Base = IncrementValueDescriptor.StepSmall.Base = IncrementValueDescriptor.StepBig.Base =
                CounterEnumConverter.FromCounterEnumToNumberBase(ValuesInDecimalBase ? enumCounterBase.cntBase10 : counterBase);
            if (IncrementValueDescriptor.Minimum.Base == -1)
            {
                IncrementValueDescriptor.StepSmall.Sequence = IncrementValueDescriptor.StepBig.Sequence = IncrementValueDescriptor.Default.Sequence =
                IncrementValueDescriptor.Maximum.Sequence = IncrementValueDescriptor.Minimum.Sequence = CustomCharacters;
            }
            IncrementValueDescriptor.StepSmall.Text = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : counterBase, 1, CustomCharacters).ToString();
            IncrementValueDescriptor.StepBig.Text = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : counterBase, 10, CustomCharacters).ToString();
            OnPropertyChanged("IncrementValueDescriptor");
        }

        /// <summary>
        /// Parses value in the current CounterBase with the custom digits and returns it spelled in
        /// newBase; a parse failure throws, and every caller catches it to use its own fallback.
        /// </summary>
        private string GetCounterValueInNewBase(enumCounterBase newBase, string value)
        {
            var counter = new CounterValue(CounterBase, value, CustomCharacters) { CounterBase = newBase };
            if (newBase == enumCounterBase.cntBase255)
            {
                // A custom target base also needs the digit set to spell the value.
                counter.Characters = CustomCharacters;
            }
            return counter.ToString();
        }

        /// <summary>
        /// Plain text of the current value; setting it refreshes the preview binding but leaves the
        /// cached CurrValue alone, so callers that change the text also clear _currValue.
        /// </summary>
        public string CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                if (currentValue != value)
                {
                    currentValue = value;
                    OnPropertyChanged("CurrentValue");
                    OnPropertyChanged("PreviewText");
                }
            }
        }
        /// <summary>
        /// Lazily builds the bound BigNumber from CurrentValue in the active base; setting it
        /// writes its text back to CurrentValue.
        /// </summary>
        public BigNumber CurrValue
        {
            get
            {
                if (_currValue == null)
                {
                    try
                    {

                        // Base is set before Text, and the sequence before Text for custom digits,
                        // because the text is parsed in whatever base the number has at that
                        // moment.
                        _currValue = new BigNumber
                        {
                            Base = ValuesInDecimalBase ? CounterEnumConverter.FromCounterEnumToNumberBase(enumCounterBase.cntBase10) : CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase)
                        };
                        if (_currValue.Base == -1)
                            _currValue.Sequence = CustomCharacters;
                        _currValue.Text = CurrentValue;
                    }
                    catch (Exception)
                    {
                        // Text that will not parse resets the counter to base 10 with value "0",
                        // and the preview is refreshed on a thread-pool thread.
                        counterBase = enumCounterBase.cntBase10;
                        currentValue = "0";
                        _currValue = new BigNumber { Base = CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase), Text = CurrentValue };
                        ThreadPool.QueueUserWorkItem((o) => UpdatePreviewText(Wizard.Document));
                    }

                }
                return _currValue;
            }
            set
            {
                if (_currValue != value)
                {
                    _currValue = value;
                    // The minimum and maximum are re-raised too, so range validation on those
                    // columns runs again after the current value changes.
                    OnPropertyChanged("CurrValue");
                    OnPropertyChanged("MaximalValue");
                    OnPropertyChanged("MinimalValue");
                    if (value != null)
                    {
                        // The incoming text is copied before the base is set on the number, so it
                        // must already be in the active base.
                        CurrentValue = _currValue.Text;
                        _currValue.Base = ValuesInDecimalBase ? CounterEnumConverter.FromCounterEnumToNumberBase(enumCounterBase.cntBase10) : CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase);
                        if (_currValue.Base == -1)
                            _currValue.Sequence = CustomCharacters;
                    }
                }
            }
        }

        /// <summary>
        /// Lazily builds the increment BigNumber; unreadable text is replaced by the value 1 in
        /// CounterBase, and that replacement is also written to the increment field.
        /// </summary>
        public BigNumber IncrementValue
        {
            get
            {
                if (_incrementValue == null)
                {
                    _incrementValue = new BigNumber
                    {
                        Base = ValuesInDecimalBase ? CounterEnumConverter.FromCounterEnumToNumberBase(enumCounterBase.cntBase10) : CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase)
                    };
                    if (_incrementValue.Base == -1)
                        _incrementValue.Sequence = CustomCharacters;
                    try
                    {
                        _incrementValue.Text = Increment;
                    }
                    catch (Exception)
                    {
                        var counter = new CounterValue(CounterBase, 1, CustomCharacters);
                        // Default increment
                        increment = counter.ToString();
                        _incrementValue.Text = Increment;
                    }
                }
                return _incrementValue;
            }
            set
            {
                if (_incrementValue != value)
                {
                    _incrementValue = value;
                    OnPropertyChanged("IncrementValue");
                    Increment = _incrementValue.Text;
                    _incrementValue.Base = ValuesInDecimalBase ? CounterEnumConverter.FromCounterEnumToNumberBase(enumCounterBase.cntBase10) : CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase);
                    if (_incrementValue.Base == -1)
                        _incrementValue.Sequence = CustomCharacters;
                }
            }
        }
        /// <summary>
        /// Lazily builds the minimum BigNumber; unreadable text falls back to 0 in CounterBase, and
        /// that value is also stored in minValue.
        /// </summary>
        public BigNumber MinimalValue
        {
            get
            {
                if (_minValue == null)
                {
                    _minValue = new BigNumber
                    {
                        Base = ValuesInDecimalBase ? CounterEnumConverter.FromCounterEnumToNumberBase(enumCounterBase.cntBase10) : CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase)
                    };
                    if (_minValue.Base == -1)
                        _minValue.Sequence = CustomCharacters;
                    try
                    {
                        _minValue.Text = MinValue;
                    }
                    catch (Exception)
                    {
                        var counter = new CounterValue(CounterBase, 0, CustomCharacters);
                        minValue = counter.ToString();
                        _minValue.Text = MinValue;
                    }
                }
                return _minValue;
            }
            set
            {
                if (_minValue != value)
                {
                    // Here the base is set on the incoming number before its text is copied, and
                    // the current and maximum values are re-raised so their range checks run
                    // again.
                    _minValue = value;
                    _minValue.Base = ValuesInDecimalBase ? CounterEnumConverter.FromCounterEnumToNumberBase(enumCounterBase.cntBase10) : CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase);
                    if (_minValue.Base == -1)
                        _minValue.Sequence = CustomCharacters;
                    OnPropertyChanged("MinimalValue");
                    OnPropertyChanged("CurrValue");
                    OnPropertyChanged("MaximalValue");
                    MinValue = _minValue.Text;
                }
            }
        }

        /// <summary>
        /// Lazily builds the maximum BigNumber; unreadable text falls back to 9999 in CounterBase
        /// and is stored back into maxValue.
        /// </summary>
        public BigNumber MaximalValue
        {
            get
            {
                if (_maxValue == null)
                {
                    _maxValue = new BigNumber
                    {
                        Base = ValuesInDecimalBase ? CounterEnumConverter.FromCounterEnumToNumberBase(enumCounterBase.cntBase10) : CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase)
                    };
                    if (_maxValue.Base == -1)
                        _maxValue.Sequence = CustomCharacters;
                    try
                    {
                        _maxValue.Text = MaxValue;
                    }
                    catch (Exception)
                    {
                        var counter = new CounterValue(CounterBase, 9999, CustomCharacters);
                        maxValue = counter.ToString();
                        _maxValue.Text = MaxValue;
                    }
                }
                return _maxValue;
            }
            set
            {
                if (_maxValue != value)
                {
                    _maxValue = value;
                    _maxValue.Base = ValuesInDecimalBase ? CounterEnumConverter.FromCounterEnumToNumberBase(enumCounterBase.cntBase10) : CounterEnumConverter.FromCounterEnumToNumberBase(CounterBase);
                    if (_maxValue.Base == -1)
                        _maxValue.Sequence = CustomCharacters;
                    OnPropertyChanged("MaximalValue");
                    OnPropertyChanged("MinimalValue");
                    OnPropertyChanged("CurrValue");
                    MaxValue = _maxValue.Text;
                }
            }
        }

        /// <summary>
        /// Raw text setters for increment and the bounds raise only their own names; the BigNumber
        /// wrappers and UpdateBigNumberValues take care of the caches.
        /// </summary>
        public string Increment
        {
            get
            {
                return increment;
            }
            set
            {
                if (increment != value)
                {
                    increment = value;
                    OnPropertyChanged("Increment");
                }
            }
        }
 
        public string MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                if (minValue != value)
                {
                    minValue = value;
                    OnPropertyChanged("MinValue");
                }
            }
        }
        public string MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                if (maxValue != value)
                {
                    maxValue = value;
                    OnPropertyChanged("MaxValue");
                }
            }
        }
        public int Interval
        {
            get
            {
                return interval;
            }
            set
            {
                if (interval != value)
                {
                    interval = value;
                    OnPropertyChanged("Interval");
                }
            }
        }
        public Int32NumericValueDescriptor IntervalDescriptor
        {
            get
            {
                return _intervalDescriptor;
            }

            set
            {
                if (value != _intervalDescriptor)
                {
                    _intervalDescriptor = value;
                    OnPropertyChanged("IntervalDescriptor");
                }
            }
        }


        public BigNumberNumericValueDescriptor CurrentValueDescriptor
        {
            get
            {
                return _currentValueDescriptor;
            }

            set
            {
                if (_currentValueDescriptor != value)
                {
                    _currentValueDescriptor = value;
                    OnPropertyChanged("CurrentValueDescriptor");
                }
            }
        }

        public BigNumberNumericValueDescriptor IncrementValueDescriptor
        {
            get
            {
                return _incrementValueDescriptor;
            }

            set
            {
                if (_incrementValueDescriptor != value)
                {
                    _incrementValueDescriptor = value;
                    OnPropertyChanged("IncrementValueDescriptor");
                }
            }
        }

        public BigNumberNumericValueDescriptor MinValueDescriptor
        {
            get
            {
                return _minValueDescriptor;
            }

            set
            {
                if (_minValueDescriptor != value)
                {
                    _minValueDescriptor = value;
                    OnPropertyChanged("MinValueDescriptor");
                }
            }
        }

        public BigNumberNumericValueDescriptor MaxValueDescriptor
        {
            get
            {
                return _maxValueDescriptor;
            }

            set
            {
                if (_maxValueDescriptor != value)
                {
                    _maxValueDescriptor = value;
                    OnPropertyChanged("MaxValueDescriptor");
                }
            }
        }
        #endregion

        #region Static

        /// <summary>
        /// Rebuilds the shared base list on first read after any constructor has cleared it.
        /// </summary>
        public static GenericItemData<enumCounterBase>[] AllCounterBases
        {
            get
            {
                if (allCounterBases == null)
                {
                    CreateAllCounterBases();
                }
                return allCounterBases;
            }
        }
        #endregion

        /// <summary>
        /// Setting a new target length immediately regenerates the preview for the wizard's
        /// document.
        /// </summary>
        public int MaxSymbolsNumber
        {
            get
            {
                return _maxSymbolsNumber;
            }
            set
            {
                if (_maxSymbolsNumber != value)
                {
                    _maxSymbolsNumber = value;
                    UpdatePreviewText(Wizard.Document);
                }
            }
        }

        /// <summary>
        /// Converts all four values from tmpBase to base 10 for decimal mode; unreadable values
        /// fall back to "0", "0", "9999" and "1".
        /// </summary>
        private void UpdateCounterValueToDecimalBase(enumCounterBase tmpBase)
        {
            string newCurrentVal;
            try
            {
                newCurrentVal = GetCounterValueInNewBase(enumCounterBase.cntBase10, CurrentValue);
            }
            catch
            {
                newCurrentVal = "0";
            }
            string newMinVal;
            try
            {
                newMinVal = GetCounterValueInNewBase(enumCounterBase.cntBase10, MinValue);
            }
            catch
            {
                newMinVal = "0";
            }
            string newMaxVal;
            try
            {
                newMaxVal = GetCounterValueInNewBase(enumCounterBase.cntBase10, MaxValue);
            }
            catch
            {
                newMaxVal = "9999";
            }
            string newIncVal;
            try
            {
                newIncVal = GetCounterValueInNewBase(enumCounterBase.cntBase10, IncrementValue.Text);
            }
            catch
            {
                newIncVal = "1";
            }

            // counterBase is set to base 10 only while the new texts are stored, then restored
            // before the descriptors are rebased; the descriptors use base 10 anyway because
            // decimal mode is already on.
            counterBase = enumCounterBase.cntBase10;
            UpdateBigNumberValues(newCurrentVal, newMinVal, newMaxVal, newIncVal);
            counterBase = tmpBase;
            UpdateBigNumberDescriptorsBase();
        }

        #region Functions

        /// <summary>
        /// Builds the base choices with localized labels: a restricted product gets only decimal
        /// and base 36, any other gets the seven bases from binary to custom digits.
        /// </summary>
        static protected void CreateAllCounterBases()
        {
            var countersBases = new List<GenericItemData<enumCounterBase>>();
            //L’option est désactivée si les produits prennent en charge le flag _NO_COUNTER_OTHERTYPE
            if (ProductInfos.HasRestriction(FlagsProducts.Flags._NO_COUNTER_OTHERTYPE))
            {
                countersBases.Add(new GenericItemData<enumCounterBase>(Wizards.GetString("VAR_CounterBase_Decimal"), enumCounterBase.cntBase10));
                countersBases.Add(new GenericItemData<enumCounterBase>(Wizards.GetString("VAR_CounterBase_Alphanumeric"), enumCounterBase.cntBase36));
            }
            else
            {
                countersBases.Add(new GenericItemData<enumCounterBase>(Wizards.GetString("VAR_CounterBase_Binary"), enumCounterBase.cntBase2));
                countersBases.Add(new GenericItemData<enumCounterBase>(Wizards.GetString("VAR_CounterBase_Octal"), enumCounterBase.cntBase8));
                countersBases.Add(new GenericItemData<enumCounterBase>(Wizards.GetString("VAR_CounterBase_Decimal"), enumCounterBase.cntBase10));
                countersBases.Add(new GenericItemData<enumCounterBase>(Wizards.GetString("VAR_CounterBase_Hexadecimal"), enumCounterBase.cntBase16));
                countersBases.Add(new GenericItemData<enumCounterBase>(Wizards.GetString("VAR_CounterBase_Alphabetical"), enumCounterBase.cntBase26));
                countersBases.Add(new GenericItemData<enumCounterBase>(Wizards.GetString("VAR_CounterBase_Alphanumeric"), enumCounterBase.cntBase36));
                countersBases.Add(new GenericItemData<enumCounterBase>(Wizards.GetString("VAR_CounterBase_Custom"), enumCounterBase.cntBase255));
            }

            allCounterBases = countersBases.ToArray();
        }

        /// <summary>
        /// Writes the counter settings to a COM variable through ComSetProperty; a native counter
        /// skips the CounterUse flag.
        /// </summary>
        protected void UpdateCounter(object var, bool bNativeCounter)
        {
            if (!bNativeCounter)
            {
                ComSetProperty(var, "CounterUse", CounterActive);
            }
            if (CounterActive)
            {
                ComSetProperty(var, "BaseType", CounterBase);
                ComSetProperty(var, "ValuesInDecimalBase", ValuesInDecimalBase);
                ComSetProperty(var, "LabelCopies", Interval);
                // The digit set is written only for the custom base, where it defines the digits.
                if (CounterBase == enumCounterBase.cntBase255)
                {
                    ComSetProperty(var, "CustomSet", CustomCharacters);
                }
                // In decimal mode every base-10 string is converted to the counter base before it
                // is written, so the COM counter always receives values in its own base; the
                // minimum is sent as ResetToValue.
                if (ValuesInDecimalBase)
                {
                    var counter = new CounterValue(CounterBase, decimal.Parse(Increment), CustomCharacters);
                    ComSetProperty(var, "Increment", counter.ToString());
                    counter = new CounterValue(CounterBase, decimal.Parse(MinValue), CustomCharacters);
                    ComSetProperty(var, "ResetToValue", counter.ToString());
                    counter = new CounterValue(CounterBase, decimal.Parse(MaxValue), CustomCharacters);
                    ComSetProperty(var, "MaxValue", counter.ToString());
                    counter = new CounterValue(CounterBase, decimal.Parse(CurrentValue), CustomCharacters);
                    ComSetProperty(var, "Value", counter.ToString());
                }
                else
                {
                    ComSetProperty(var, "Increment", Increment);
                    ComSetProperty(var, "ResetToValue", MinValue);
                    ComSetProperty(var, "MaxValue", MaxValue);
                    ComSetProperty(var, "Value", CurrentValue);
                }
            }
            else
            {
                // An inactive counter sends only its value text.
                ComSetProperty(var, "Value", CurrentValue);
            }
        }
        /// <summary>
        /// Copies the counter fields straight into the backing fields, so no change is raised and
        /// the cached BigNumbers are left as they were; counterActive is taken over only while this
        /// object is inactive.
        /// </summary>
        public override void CopyFrom(VariableDescription desc)
        {
            base.CopyFrom(desc);
            var descCounter = desc as VariableDescriptionCounter;
            if (descCounter != null)
            {
                if (!CounterActive)
                    counterActive = descCounter.CounterActive;
                counterBase = descCounter.CounterBase;
                currentValue = descCounter.CurrentValue;
                increment = descCounter.Increment;
                minValue = descCounter.MinValue;
                maxValue = descCounter.MaxValue;
                interval = descCounter.Interval;
            }
        }

        /// <summary>
        /// Rebuilds PreviewText from the current value and, up to MaxSymbolsNumber characters, the
        /// values that follow it; any exception leaves the previous preview in place.
        /// </summary>
        public override void UpdatePreviewText(Document doc)
        {
            try
            {
                // Valeurs actuelles du compteurs
                var counterCurrValue = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : CounterBase, CurrentValue, CustomCharacters);
                var counterIncValue = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : CounterBase, Increment, CustomCharacters);
                var counterMinValue = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : CounterBase, MinValue, CustomCharacters);
                var counterMaxValue = new CounterValue(ValuesInDecimalBase ? enumCounterBase.cntBase10 : CounterBase, MaxValue, CustomCharacters);
                // Conversions en décimal
                decimal currValue = counterCurrValue.NumericValue;
                decimal incValue = counterIncValue.NumericValue;
                decimal minValue = counterMinValue.NumericValue;
                decimal maxValue = counterMaxValue.NumericValue;
                // With automatic length, MaxLength becomes the longer of the minimum and maximum
                // spelled in CounterBase plus the prefix and suffix, for example 0 to 9999 in base
                // 10 with prefix "N" gives 4 + 1 = 5.
                if (IsAutoLength)
                {
                    var counterMinStrVal = new CounterValue(CounterBase, minValue, CustomCharacters);
                    var counterMaxStrVal = new CounterValue(CounterBase, maxValue, CustomCharacters);
                    MaxLength = Math.Max(counterMinStrVal.ToString().Length, counterMaxStrVal.ToString().Length)
                        + Prefix.Length + Suffix.Length; // recalculer la longueur de la variable
                }

                // Déterminer la valeur actuelle du compteur
                decimal currCounterValue;
                BigNumber counterValue;
                // A current value outside the range is clamped for display: below the minimum
                // starts at the minimum, above the maximum starts at the maximum.
                if (currValue < minValue)
                {
                    counterValue = new BigNumber(MinimalValue);
                    currCounterValue = minValue;
                }
                else if (currValue > maxValue)
                {
                    counterValue = new BigNumber(MaximalValue);
                    currCounterValue = maxValue;
                }
                else
                {
                    counterValue = new BigNumber(CurrValue);
                    currCounterValue = currValue;
                }
                string text;
                // In decimal mode the base-10 number is converted to the counter base before
                // padding, so the preview shows what the label prints.
                if(ValuesInDecimalBase)
                {
                    var counter = new CounterValue(CounterBase, decimal.Parse(counterValue.ToString()), CustomCharacters);
                    // Padding uses only the first character of PadString and fills on the left up
                    // to PadWidth.
                    text = Prefix + (Pad ? counter.ToString().PadLeft(PadWidth, PadString[0]) : counter.ToString()) + Suffix;
                }
                else
                {
                    text = Prefix + (Pad ? counterValue.ToString().PadLeft(PadWidth, PadString[0]) : counterValue.ToString()) + Suffix;
                }

                // Each value is cut to MaxLength characters, prefix and suffix included.
                string previewTxt = text.Length > MaxLength ? text.Substring(0, MaxLength) : text;
                // The BigNumber and its decimal copy advance together; the decimal drives the
                // bounds test. For current 5, increment 3, maximum 12 and a large MaxSymbolsNumber
                // the preview is "5 8 11", because 14 would pass the maximum.
                while (MaxSymbolsNumber > previewTxt.Length && currCounterValue + incValue <= maxValue && currCounterValue + incValue >= minValue)
                {
                    counterValue += IncrementValue;
                    currCounterValue += incValue;
                    if (ValuesInDecimalBase)
                    {
                        var counter = new CounterValue(CounterBase, decimal.Parse(counterValue.ToString()), CustomCharacters);
                        text = Prefix + (Pad ? counter.ToString().PadLeft(PadWidth, PadString[0]) : counter.ToString()) + Suffix;
                    }
                    else
                    {
                        text = Prefix + (Pad ? counterValue.ToString().PadLeft(PadWidth, PadString[0]) : counterValue.ToString()) + Suffix;
                    }
                    previewTxt += " " + (text.Length > MaxLength ? text.Substring(0, MaxLength) : text);
                }
                PreviewText = previewTxt;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Updates the shared settings through the base class and then the counter settings of each
        /// COM variable; the native-counter flag is true whenever VariableType reports dsCounter.
        /// </summary>
        public override void UpdateVariables(
            LabelManager2.Variable[] vars, Document doc)
        {
            base.UpdateVariables(vars, doc);
            foreach (LabelManager2.Variable var in vars)
            {
                UpdateCounter(var, VariableType == enumDataSource.dsCounter);
            }
        }
        /// <summary>
        /// Loads the settings from a COM counter; base and digit set go straight into their fields
        /// without re-encoding, because the COM values are already in that base.
        /// </summary>
        public void VariableToDescription(LabelManager2.Counter var)
        {
            CurrentValue = var.Value;
            Prefix = var.Prefix;
            Suffix = var.Suffix;
            // An empty pad character means no padding, and then the stored pad string and width
            // are left as they were.
            Pad = var.PadCharacter.Length > 0;
            if (Pad)
            {
                PadString = var.PadCharacter;
                PadWidth = var.PadLength;
            }
            Interval = var.LabelCopies;
            counterBase = var.BaseType;
            if (counterBase == enumCounterBase.cntBase255 && !string.IsNullOrEmpty(var.CustomSet))
            {
                customCharacters = var.CustomSet;
            }
            // A leading '+' on the increment is dropped so the text matches the unsigned form used
            // by the editor.
            increment = var.Increment.ToString().TrimStart(new[] { '+' });
            minValue = var.ResetToValue.ToString();
            maxValue = var.MaxValue.ToString();
            // Decimal mode is applied after the base and digit set are loaded because the
            // conversion parses the values in that base.
            if (var.ValuesInDecimalBase != 0)
            {
                ValuesInDecimalOn();
            }
            // The descriptors are rebased last so they match whichever base the values ended up
            // in.
            UpdateBigNumberDescriptorsBase();
        }

        /// <summary>
        /// Converts the four backing strings from CounterBase to base 10 and sets the flag
        /// directly, which skips the setter's own conversion and raises no change; a value that
        /// cannot be parsed throws to the caller.
        /// </summary>
        protected void ValuesInDecimalOn()
        {
            currentValue = GetCounterValueInNewBase(enumCounterBase.cntBase10, currentValue);
            minValue = GetCounterValueInNewBase(enumCounterBase.cntBase10, minValue);
            maxValue = GetCounterValueInNewBase(enumCounterBase.cntBase10, maxValue);
            increment = GetCounterValueInNewBase(enumCounterBase.cntBase10, increment);
            valuesInDecimalBase = true;
        }
        #endregion
    }
}
