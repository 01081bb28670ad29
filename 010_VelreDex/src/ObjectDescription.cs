using System;
using Dravenex.Numbers;
using Dravenex.Windows.Data;

namespace VelreDex
{
    /// <summary>
    /// Base of the views of a label object (text, barcode, image): its data source and its
    /// position on the label, in hundredths of the document's unit.
    /// </summary>
    public class ObjectDescription : WizardData, IDataValidation
    {
        protected ObjectData _data;
        protected int _left;
        protected int _top;
        protected bool _isWizardActive;
        protected Int32NumericValueDescriptor _locationLeftDescriptor;
        protected Int32NumericValueDescriptor _locationTopDescriptor;

        public ObjectDescription(Wizard wizard)
            : base(wizard)
        {
            _data = new ObjectData(wizard);
            _locationLeftDescriptor = CreateLengthDescriptor(0);
            _locationTopDescriptor = CreateLengthDescriptor(0);
        }

        public ObjectData Data
        {
            get { return _data; }
        }

        /// <summary>
        /// True while the wizard shows its pages; the host object follows the description only
        /// then.
        /// </summary>
        public bool IsWizardActive
        {
            get { return _isWizardActive; }
            set { _isWizardActive = value; }
        }

        public int Left
        {
            get { return _left; }
            set
            {
                if (_left != value)
                {
                    _left = value;
                    OnPropertyChanged("Left");
                }
            }
        }

        public int Top
        {
            get { return _top; }
            set
            {
                if (_top != value)
                {
                    _top = value;
                    OnPropertyChanged("Top");
                }
            }
        }

        public Int32NumericValueDescriptor LocationLeftDescriptor
        {
            get { return _locationLeftDescriptor; }
        }

        public Int32NumericValueDescriptor LocationTopDescriptor
        {
            get { return _locationTopDescriptor; }
        }

        /// <summary>
        /// The position may go up to the label's size.
        /// </summary>
        public virtual void UpdatePositionSizeDescriptors(int labelWidth, int labelHeight)
        {
            _locationLeftDescriptor = CreateLengthDescriptor(labelWidth);
            _locationTopDescriptor = CreateLengthDescriptor(labelHeight);
            OnPropertyChanged("LocationLeftDescriptor");
            OnPropertyChanged("LocationTopDescriptor");
        }

        protected Int32NumericValueDescriptor CreateLengthDescriptor(int max)
        {
            bool bMetric = MeasureSystemInMillimeter;
            return new Int32NumericValueDescriptor
            {
                Minimum = 0,
                Maximum = max,
                Default = 0,
                StepSmall = 100,
                StepBig = 1000,
                Format = bMetric ? "F2" : "F3",
                NumberStyles = System.Globalization.NumberStyles.Float,
                Measure = NumberMeasure.Length,
                UnitStorage = bMetric ? LengthUnit.Millimeter : LengthUnit.Inch,
                FactorStorage = bMetric ? 0.01 : 0.001,
                UnitDisplay = bMetric ? LengthUnit.Millimeter : LengthUnit.Inch,
                FactorDisplay = 1,
                StepSmallDisplay = bMetric ? 1 : 0.1,
                StepBigDisplay = bMetric ? 10 : 1
            };
        }

        /// <summary>
        /// Reads the data source of a host object: its variable, else its fixed value.
        /// </summary>
        protected void TargetDataToDescription(string variableName, string value)
        {
            if (!string.IsNullOrEmpty(variableName))
            {
                Data.DataSource = ObjectData.enumObjectDataSource.Variable;
                Data.Value = variableName;
            }
            else
            {
                Data.DataSource = ObjectData.enumObjectDataSource.Fixed;
                Data.Value = value;
            }
        }

        #region IDataValidation

        /// <summary>
        /// Binding paths into the data ("Data.Value") are checked by the data itself.
        /// </summary>
        public virtual string GetError(string columnName)
        {
            if (columnName != null && columnName.StartsWith("Data."))
                return Data.GetError(columnName.Substring(5));
            return null;
        }

        public virtual string GetWarning(string columnName)
        {
            if (columnName != null && columnName.StartsWith("Data."))
                return Data.GetWarning(columnName.Substring(5));
            return null;
        }

        #endregion
    }
}
