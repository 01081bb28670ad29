/*
 * Adds output formatting to variable descriptions: a maximum length or automatic length, a prefix,
 * a suffix, and padding to a width with one character. FormatPreview applies these settings to
 * sample text for display. UpdateOutputFormat writes them into the document variables by property
 * name through ComSetProperty, and UpdateVariables calls it for each variable. When the wizard's
 * description is an active counter, PadWidth is derived from the counter's range rather than read
 * from the stored value. The two numeric descriptors give bound editors an integer range from 1 to
 * Int16.MaxValue with a step of 1.
 */
using LabelManager2;
using System;
using System.Text;
using Dravenex.Numbers;

namespace VelreDex
{
    /// <summary>
    /// VariableDescriptionWithFormat: Description common to variable types with an output format.
    /// 
    /// </summary>
    public abstract class VariableDescriptionWithFormat : VariableDescription
    {
        protected int maxLength;
		protected bool isAutoLength;
        protected string prefix = string.Empty;
        protected string suffix = string.Empty;
        protected bool pad;
        /// <summary>
        /// Only the first character is ever used as the pad character.
        /// </summary>
        protected string padString = "0";
        /// <summary>
        /// Stored width; the getter overwrites it from the counter range when the wizard's
        /// description is an active counter.
        /// </summary>
        protected int padWidth = 4;
        private Int32NumericValueDescriptor _maxLengthDesc = new Int32NumericValueDescriptor();
        private Int32NumericValueDescriptor _padLengthDesc = new Int32NumericValueDescriptor();

		#region Constructor

		protected VariableDescriptionWithFormat(Wizard wizard)
			: base(wizard)
        {
            _maxLengthDesc.Minimum = 1;
            _maxLengthDesc.Maximum = Int16.MaxValue;
            _maxLengthDesc.Default = 1;
            _maxLengthDesc.StepSmall = 1;
            _maxLengthDesc.StepBig = 1;
            _maxLengthDesc.Format = "D";
            _maxLengthDesc.NumberStyles = System.Globalization.NumberStyles.Integer;

            _padLengthDesc.Minimum = 1;
            _padLengthDesc.Maximum = Int16.MaxValue;
            _padLengthDesc.Default = 1;
            _padLengthDesc.StepSmall = 1;
            _padLengthDesc.StepBig = 1;
            _padLengthDesc.Format = "D";
            _padLengthDesc.NumberStyles = System.Globalization.NumberStyles.Integer;

            // Defaults to 100 when the product restriction flag is present, and to 255 otherwise.
            maxLength = ProductInfos.HasRestriction(FlagsProducts.Flags._NO_VARIABLE_IMPORT_LIMITED_SIZE) ? 100 : 255;
           }

		#endregion


        public override bool HasOutputFormatWizardPage { get { return true; } }

        public Int32NumericValueDescriptor MaxLengthDesc
        {
            get { return this._maxLengthDesc; }
            set
            {
                if (value != this._maxLengthDesc)
                {
                    this._maxLengthDesc = value;
                    this.OnPropertyChanged("MaxLengthDesc");
                }
            }
        }

        public Int32NumericValueDescriptor PadLengthDesc
        {
            get { return this._padLengthDesc; }
            set
            {
                if (value != this._padLengthDesc)
                {
                    this._padLengthDesc = value;
                    this.OnPropertyChanged("PadLengthDesc");
                }
            }
        }

        #region Public Properties

        public bool IsAutoLength
        {
            get { return isAutoLength; }
            set 
            {
                if (value != isAutoLength)
                {
                    isAutoLength = value; 
                    OnPropertyChanged("IsAutoLength");
                    // A change to auto length, maximum length or padding also notifies PadWidth,
                    // so views bound to it read it again.
                    OnPropertyChanged("PadWidth");
                }
            }
        }

		public int MaxLength
        {
			get { return maxLength; }
			set 
            {
				if (maxLength != value)
				{
					maxLength = value; 
                    OnPropertyChanged("MaxLength");
                    OnPropertyChanged("PadWidth");
                }
            }
        }
		public string Prefix
        {
			get { return prefix; }
			set 
            {
				if (prefix != value)
				{
					prefix = value;
                    OnPropertyChanged("Prefix");
                    // A changed prefix or suffix also notifies MaxLength, so views bound to it
                    // read it again.
                    OnPropertyChanged("MaxLength");
                }
            }
        }
        public string Suffix
        {
			get { return suffix; }
			set 
            {
				if (suffix != value)
				{
					suffix = value;
                    OnPropertyChanged("Suffix");
                    OnPropertyChanged("MaxLength");
                }
            }
        }


        public bool Pad
        {
            get { return pad; }
            set 
            {
                if (pad != value)
                {
                    pad = value; 
                    OnPropertyChanged("Pad");
                    OnPropertyChanged("PadWidth");
                }
            }
        }
        public string PadString
        {
            get { return padString; }
            set 
            {
                if (value != padString)
                {
                    padString = value;
                    OnPropertyChanged("PadString");
                }
            }
        }
        public int PadWidth
        {
			get
            {
                // Specialize pad width in the counter case.
                VariableDescriptionCounter counter = this.Wizard.VariableDescription as VariableDescriptionCounter;
                if (counter != null && counter.CounterActive)
                {
                    if (counter.ValuesInDecimalBase)
                    {
                        try
                        {
                            // Min and max are parsed as decimals and rendered in the counter's
                            // base with its custom characters. The width is the longer of the two
                            // renderings, so renderings "1" and "FA" give a width of 2. If parsing
                            // fails, the last width is kept. The getter changes padWidth without
                            // raising a notification.
                            var max = new CounterValue(counter.CounterBase, Decimal.Parse(counter.MaxValue), counter.CustomCharacters);
                            var min = new CounterValue(counter.CounterBase, Decimal.Parse(counter.MinValue), counter.CustomCharacters);
                            padWidth = Math.Max(min.ToString().Length, max.ToString().Length);
                        }
                        catch (Exception) { }
                    }
                    else
                        padWidth = Math.Max(counter.MaximalValue.ToString().Length, counter.MinimalValue.ToString().Length);
                }

                return padWidth; 
            }
            set 
            { 
                if (value != padWidth)
                {
				    padWidth = value; 
                    OnPropertyChanged("PadWidth");
                }
            }
        }

        /// <summary>
        /// Indicates whether the pad character is fixed for this kind of variable (like in Form variables)
        /// </summary>
        public virtual bool PadCharacterFixed { get { return false; } }
        
        /// <summary>
        /// Indicates whether the pad width is fixed for this kind of variables
        /// </summary>
        public virtual bool PadWidthFixed { get { return false; }}

        /// <summary>
        /// Indicates whether the pad width can be used for this kind of variables; this means that buttons should be shown
        /// </summary>
        public virtual bool HasPadWidth { get { return true; } }

        #endregion

        #region Overrides

        public override void CopyFrom(VariableDescription desc)
        {
            base.CopyFrom(desc);
            var other = desc as VariableDescriptionWithFormat;
            if (other != null)
            {
                // Copies through the property setters so each change raises its notifications.
                // PadString is cut to its first character, and a PadWidth read from a counter may
                // be the derived width.
                IsAutoLength = other.IsAutoLength;
                MaxLength = other.MaxLength;
                Prefix = other.Prefix;
                Suffix = other.Suffix;
                Pad = other.Pad;
                PadString = new String(other.PadString[0], 1);
                PadWidth = other.PadWidth;
            }
        }

        public override void UpdateVariables(Variable[] vars, Document doc)
        {
            base.UpdateVariables(vars, doc);

            foreach (Variable v in vars)
            {
                // Each variable gets the base update first and then this description's output
                // format.
                UpdateOutputFormat(v);
            }
        }

        #endregion

        #region Utilities

        public string FormatPreview(string data)
        {
            var fst = new StringBuilder();
            fst.Append(this.Prefix);
            // With prefix "N-", padding on, PadWidth 4, PadString "0" and data "7", this builds
            // "N-0007". A MaxLength of 5 then cuts it to "N-000", because the cut keeps the
            // leftmost characters and the suffix is lost first.
            fst.Append(this.Pad ? data.PadLeft(PadWidth, PadString[0]) : data);
            fst.Append(this.Suffix);
            if (fst.Length <= MaxLength)
                return fst.ToString();
            return fst.ToString().Substring(0, this.MaxLength);
        }

        protected void UpdateOutputFormat(object var)
        {
            // These four settings are written outside the try, so a failure here reaches the
            // caller. Failures while writing the pad settings are ignored.
            ComSetProperty(var, "AutoLength", this.IsAutoLength);
            ComSetProperty(var, "Length", this.MaxLength);
            ComSetProperty(var, "Prefix", this.Prefix);
            ComSetProperty(var, "Suffix", this.Suffix);
            try
            {
                if (this.Pad)
                {
                    ComSetProperty(var, "PadCharacter", new string(PadString[0], 1));
                    ComSetProperty(var, "PadLength", this.PadWidth);
                }
                else
                {
                    // With padding off, the pad length is set to 0 and the pad character is left
                    // unchanged.
                    ComSetProperty(var, "PadLength", 0);
                }
            }
            catch (System.Exception)
            {
            }
        }

        #endregion
    }
}
