/*
 * Keeps an ordered list of Variable objects on CollectionBase, with lookup by position or by name.
 * Add, Insert and Remove raise the parameterless Changed event only while AutoEvents is true. The
 * indexer setters and the inherited Clear and RemoveAt never raise it, so after silent edits a
 * caller can notify once through FireChangedEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

using PropertyDescriptorNameSpace;

namespace FormDataNameSpace
{
    [TypeConverter(typeof(VariableCollectionConverter))]
    [Editor(typeof(VariableCollectionEditor), typeof(UITypeEditor))]
    public class VariableCollection : CollectionBase
    {
        #region Types
        public delegate void ChangeEventHandler();
        #endregion
        #region Events
        public event ChangeEventHandler Changed;
        #endregion
        #region Fields
        /// <summary>
        /// This is a public field that defaults to false, so list edits stay silent until a caller
        /// turns it on.
        /// </summary>
        public bool AutoEvents = false;
        #endregion
        #region Constructor
        public VariableCollection()
        {
        }
        #endregion
        #region Properties
        public Variable this[int index]
        {
            get
            {
                return (Variable)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        public Variable this[string Name]
        {
            get
            {
                // A linear scan that returns the first entry whose name matches exactly. Later
                // duplicates can't be reached here, and a missing name gives null.
                for (int i = 0; i < List.Count; i++)
                    if (((Variable)List[i]).Name == Name)
                        return (Variable)List[i];
                return null;
            }
            set
            {
                // Unlike the getter, this replaces every entry with that name, not just the first.
                // It does nothing when no name matches and raises no Changed event.
                for (int i = 0; i < List.Count; i++)
                    if (((Variable)List[i]).Name == Name)
                        List[i] = value;
            }
        }
        #endregion
        #region Methods
        public int Add(Variable value)
        {
            int ret = List.Add(value);
            if (AutoEvents && Changed != null) Changed();
            return ret;
        }
        public int IndexOf(Variable value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, Variable value)
        {
            List.Insert(index, value);
            if (AutoEvents && Changed != null) Changed();
        }
        public void Remove(Variable value)
        {
            List.Remove(value);
            if (AutoEvents && Changed != null) Changed();
        }
        /// <summary>
        /// Fires regardless of AutoEvents, which lets batched silent edits announce themselves
        /// once.
        /// </summary>
        public void FireChangedEvent()
        {
            if (Changed != null) Changed();
        }
        #endregion
    }
}
