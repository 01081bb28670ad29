/*
 * Holds one named variable with a default and a current value. Only a real change to Value raises
 * Changed, which passes the variable itself to handlers. The name, flags and default are plain
 * stored fields and raise nothing.
 */
using System.ComponentModel;

using PropertyDescriptorNameSpace;

namespace FormDataNameSpace
{
    [TypeConverter(typeof(VariableConverter))]
    public class Variable
    {
        #region Types
        public delegate void ChangeEventHandler(Variable Variable);
        #endregion
        #region Events
        public event ChangeEventHandler Changed;
        #endregion
        #region Fields
        string name;
        bool isFormVariable;
        bool isImported;
        string val;
        string defaultValue;
        #endregion
        #region Constructor
        public Variable() : base()
        {
            // Set through the property, so new variables start out as form variables.
            IsFormVariable = true;
            // Value starts empty rather than null, so a first assignment of string.Empty raises no
            // event, while assigning null would.
            defaultValue = val = string.Empty;
        }
        #endregion
        #region Properties
        [PropertyOrder(10)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        [PropertyOrder(20)]
        [Browsable(true)]
        public bool IsFormVariable
        {
            get { return isFormVariable; }
            set { isFormVariable = value; }
        }
        [Browsable(false)]
        public bool IsImported
        {
            get { return isImported; }
            set { isImported = value; }
        }
        [PropertyOrder(30)]
        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }
        [Browsable(false)]
        public string Value
        {
            get { return val; }
            set { 
                // Strings compare by content. For example, with val "a", setting "a" does nothing,
                // while setting "b" stores it and fires once.
                if(val != value) 
                { 
                    val = value;
                    // Fires after the store, so handlers that read Value see the new text.
                    if (Changed != null) Changed(this);
                }
            }
        }
#endregion
    }
}
