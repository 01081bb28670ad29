using System;
using System.IO;
using System.Linq;
using Dravenex.Windows;
using Dravenex.Windows.Data;
using LabelManager2;

namespace VelreDex
{
    /// <summary>
    /// Free variables: a value kept in the document (optionally counting), or read from a text
    /// file.
    /// </summary>
    public class VariableDescriptionFree : VariableDescriptionCounter, IDataValidation
    {
        /// <summary>
        /// A way of getting the free variable's value, as offered in the list.
        /// </summary>
        public class FreeSubType : GenericItemData<enumFreeSubTypes>
        {
            public FreeSubType(string text, enumFreeSubTypes code)
                : base(text, code)
            {
            }

            public enumFreeSubTypes SubType
            {
                get { return Code; }
            }
        }

        private FreeSubType[] _allSubTypes;
        private FreeSubType _subType;
        private string _fileName = string.Empty;
        private string _fileNameError;
        private IntPtr _wndHost;

        public VariableDescriptionFree(Wizard wizard)
            : base(wizard)
        {
            // The free-variable plug-ins are not part of this product here, so the plug-in kind is
            // not offered.
            _allSubTypes = new FreeSubType[]
            {
                new FreeSubType(Wizards.GetString("VAR_FreeLocal"), enumFreeSubTypes.Local),
                new FreeSubType(Wizards.GetString("VAR_FreeFromFile"), enumFreeSubTypes.FromFile),
            };
            _subType = _allSubTypes[0];
        }

        public FreeSubType[] AllSubTypes
        {
            get { return _allSubTypes; }
        }

        public FreeSubType SubType
        {
            get { return _subType; }
            set
            {
                if (_subType != value && value != null)
                {
                    _subType = value;
                    OnPropertyChanged("SubType");
                    if (_subType.SubType == enumFreeSubTypes.FromFile)
                        ValidateFileName();
                }
            }
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                if (_fileName != value)
                {
                    _fileName = value ?? string.Empty;
                    OnPropertyChanged("FileName");
                    ValidateFileName();
                }
            }
        }

        /// <summary>
        /// The first lines of the file, shown under its name.
        /// </summary>
        public string FileContent
        {
            get
            {
                try
                {
                    return File.Exists(_fileName) ? string.Join(Environment.NewLine, File.ReadLines(_fileName).Take(10).ToArray()) : string.Empty;
                }
                catch (Exception e)
                {
                    return e.Message;
                }
            }
        }

        /// <summary>
        /// Checks that the file exists and reads its first line as the current value.
        /// </summary>
        public void ValidateFileName()
        {
            _fileNameError = null;
            if (_fileName.Length == 0 || !File.Exists(_fileName))
                _fileNameError = Wizards.GetString("DB_MsgFileNotFound");
            else if (!CounterActive)
                CurrentValue = File.ReadLines(_fileName).FirstOrDefault() ?? string.Empty;
            OnPropertyChanged("FileContent");
        }

        /// <summary>
        /// Window handle of the panel that would host a plug-in's own controls.
        /// </summary>
        public IntPtr WndHost
        {
            get { return _wndHost; }
            set { _wndHost = value; }
        }

        /// <summary>
        /// No plug-in is offered (see the constructor), so no plug-in window follows the panel.
        /// </summary>
        public void ResizePluginUI()
        {
        }

        public new string GetError(string columnName)
        {
            if (columnName == "FileName")
                return _subType.SubType == enumFreeSubTypes.FromFile ? _fileNameError : null;
            return base.GetError(columnName);
        }

        public override void UpdateVariables(Variable[] vars, Document doc)
        {
            base.UpdateVariables(vars, doc);
            foreach (Variable var in vars)
            {
                Free aVar = var as Free;
                if (aVar != null)
                    aVar.FileName = _subType.SubType == enumFreeSubTypes.FromFile ? _fileName : string.Empty;
            }
        }

        /// <summary>
        /// Rebuilds the description from an existing free variable.
        /// </summary>
        public void VariableToDescription(Free var)
        {
            base.VariableToDescription(var);
            if (!string.IsNullOrEmpty(var.FileName))
            {
                SubType = _allSubTypes[1];
                FileName = var.FileName;
            }
        }

        public override enumDataSource VariableType
        {
            get { return enumDataSource.lppxDataSourceFree; }
        }

        public override string OptionsWizardPageName
        {
            get { return "VariableFreeWizardPage"; }
        }

        public override string NewVariableNameTemplate
        {
            get { return Wizards.GetString("VAR_NewNameVar"); }
        }

        public override bool AllowExtraCounterWizardPage
        {
            get { return counterActive; }
        }
    }
}
