using System;
using System.Collections.Generic;
using Dravenex;

namespace VelreDex
{
    /// <summary>
    /// Bindable field entry; the setters raise PropertyChanged only when the value actually
    /// changes.
    /// </summary>
    public class DatabaseField : BindableObject
    {
        private bool _isSelected;
        private String _name = String.Empty;
        /// <summary>
        /// Default length of 25 is used whenever the source gives no column size.
        /// </summary>
        private int _fieldLength = 25;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DatabaseField()
        {
        }

        /// <summary>
        /// Constructor with only the field name
        /// </summary>
        public DatabaseField(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Constructor with fieldname and selection
        /// </summary>
        public DatabaseField(string name, Boolean isSelected)
        {
            _name = name;
            _isSelected = isSelected;
        }

        /// <summary>
        /// Constructor with fieldname and legth (mostly database)
        /// </summary>
        public DatabaseField(string name, Int32 fieldLength)
        {
            _name = name;
            _fieldLength = fieldLength;
        }

        /// <summary>
        /// Field name property
        /// </summary>
        public String Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = (String)value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Selection of the field property
        /// </summary>
        public Boolean IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = (Boolean)value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Length of the field property
        /// </summary>
        public Int32 FieldLength
        {
            get { return _fieldLength; }
            set
            {
                if (value != _fieldLength)
                {
                    _fieldLength = (Int32)value;
                    OnPropertyChanged("FieldLength");
                }
            }
        }

        /// <summary>
        /// Tosting will be the name of the field (usefull for the Combobox List)
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Combo boxes display the field name through ToString.
            return Name;
        }
    }
}
