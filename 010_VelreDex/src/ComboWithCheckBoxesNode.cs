/*
 * Represents a list of titled entries that can each be checked on or off. A node raises a change
 * notification whenever its check state flips, and then asks the VariableDescriptionDatabase it
 * was given, if any, to refresh its tables. ObservableCollectionNode turns the checked titles into
 * one semicolon-separated string.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using Dravenex.BindingV2;
using LabelManager2;
using Dravenex.Windows;

namespace VelreDex
{
    public class ComboWithCheckBoxesNode : Dravenex.BindableObject
    {
        private VariableDescriptionDatabase _desc;
        private bool _isChecked;

        public string Title
        {
            get;private set;
        }

        /// <summary>
        /// Assigning the current value does nothing. A real change notifies bindings first and only
        /// then calls DoTablesUpdate.
        /// </summary>
        public bool IsChecked
        {
            get { return this._isChecked; }
            set 
            {
                if (value != this._isChecked)
                {
                    this._isChecked = value;
                    OnPropertyChanged("IsChecked");
                    if (_desc != null)
                        _desc.DoTablesUpdate();
                }
            }
        }

        public ComboWithCheckBoxesNode(string title, bool isChecked, VariableDescriptionDatabase desc)
        {
            Title = title;
            // Sets the field rather than the property, so building a node raises no notification
            // and triggers no table update.
            _isChecked = isChecked;
            _desc = desc;
        }
    }

    public class ObservableCollectionNode : ObservableCollection<ComboWithCheckBoxesNode>
    {
        public override string ToString()
        {
            StringBuilder output = new StringBuilder();
            foreach (ComboWithCheckBoxesNode node in this.Items)
            {
                if (node.IsChecked)
                {
                    output.Append(node.Title);
                    output.Append(";");
                }
            }
            // Checked titles "A" and "C" give "A;C;", which is trimmed to "A;C". With nothing
            // checked the result is an empty string. TrimEnd removes every trailing semicolon,
            // including one that ends the last title itself.
            return output.ToString().TrimEnd(';');
        }
    }
}
