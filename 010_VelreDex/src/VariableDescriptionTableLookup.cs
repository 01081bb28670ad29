/*
 * Describes a table-lookup variable while the wizard builds it: it holds the key field and the
 * document variable that pick one row, and it keeps a cached count of the selected fields. When
 * the wizard finishes, CreateVariables lets the base class build the variables and then writes the
 * key pair onto each one. The setters raise change notifications only on a real change, which lets
 * bound controls and GetError refresh. CountSel is just the cached count, so GetCountSel must run
 * after any change to the selection.
 */
using System;
using System.Collections.Generic;
using LabelManager2;

namespace VelreDex
{
    /// <summary>
    /// Table lookup variables: the chosen fields of the row of one table whose key field equals
    /// the value of a document variable.
    /// </summary>
    public class VariableDescriptionTableLookup : VariableDescriptionDatabase
    {
        /// <summary>
        /// Both keys start empty, so GetError reports them as missing until the user sets them.
        /// </summary>
        private string _keyField = string.Empty;
        private string _keyVariable = string.Empty;
        /// <summary>
        /// Only GetCountSel writes this field, so CountSel returns a stale count if the selection
        /// changed without that call.
        /// </summary>
        private int _countSel;

        public VariableDescriptionTableLookup(Wizard wizard)
            : base(wizard)
        {
        }

        /// <summary>
        /// The document variables the key can be compared with.
        /// </summary>
        public Dravenex.Windows.GenericItemData<enumDataSource>[] KeyVariables
        {
            // Built from the wizard's document on every read rather than stored.
            get { return GetDocumentVariables(Wizard.Document); }
        }

        public string KeyVariable
        {
            get { return _keyVariable; }
            // The equality test keeps a repeated assignment from raising a notification and
            // causing a needless revalidation.
            set { if (_keyVariable != value) { _keyVariable = value; OnPropertyChanged("KeyVariable"); } }
        }

        public string KeyField
        {
            get { return _keyField; }
            set { if (_keyField != value) { _keyField = value; OnPropertyChanged("KeyField"); } }
        }

        public int CountSel
        {
            get { return _countSel; }
        }

        /// <summary>
        /// Runs the Database Connection wizard and chooses the connection it made.
        /// </summary>
        public void CreateNewConnection()
        {
            DatabaseWizard wiz = new DatabaseWizard();
            wiz.Objects["CodesoftApp"] = Wizard.Application;
            wiz.Objects["Document"] = Wizard.Document;
            // The dialog is owned by the host's main window. A cancelled dialog, or one that
            // returns an empty connection name, leaves the current connection unchanged.
            if (wiz.ShowDialog(new IntPtr(Wizard.Application.MainWndHandle)) == true && !string.IsNullOrEmpty(wiz.ConnectionName))
            {
                // The list is reloaded so that the connection the dialog just made is in
                // Connections before the search.
                LoadConnections();
                foreach (DatabaseConnection c in Connections)
                {
                    // Names are compared ignoring case, and the loop never breaks, so if several
                    // connections match, the last one wins. If none match, the current connection
                    // stays as it was.
                    if (string.Equals(c.Name, wiz.ConnectionName, StringComparison.OrdinalIgnoreCase))
                        CurrentConnection = c;
                }
            }
        }

        /// <summary>
        /// Counts the chosen fields.
        /// </summary>
        public int GetCountSel()
        {
            // Reads the base class's SelectedFields, then notifies listeners so anything bound to
            // CountSel updates.
            _countSel = SelectedFields.Count;
            OnPropertyChanged("CountSel");
            return _countSel;
        }

        public void SetAllFieldsSelected()
        {
            foreach (DatabaseField field in Fields)
                field.IsSelected = true;
            // Refreshes the cached count and its notification after the bulk change.
            GetCountSel();
        }

        public void SetAllFieldsUnselected()
        {
            foreach (DatabaseField field in Fields)
                field.IsSelected = false;
            GetCountSel();
        }

        public override Variable[] CreateVariables(Document doc)
        {
            Variable[] vars = base.CreateVariables(doc);
            // The explicit Database type in foreach casts each element, so any created variable
            // that is not a Database throws InvalidCastException.
            foreach (Database var in vars)
            {
                var.KeyField = KeyField;
                var.KeyVariable = KeyVariable;
            }
            return vars;
        }

        public override bool HasHostObjectsWizardPage
        {
            get { return false; }
        }

        public override enumDataSource VariableType
        {
            get { return enumDataSource.lppxDataSourceTableLookup; }
        }

        public override string OptionsWizardPageName
        {
            get { return "VariableTableLookupWizardPage"; }
        }

        public override string NewVariableNameTemplate
        {
            get { return Wizards.GetString("VAR_NewNameTableLookup"); }
        }

        public override string GetError(string columnName)
        {
            switch (columnName)
            {
                case "KeyField":
                    // Null and empty both count as missing. A null result means the column has no
                    // error.
                    return string.IsNullOrEmpty(KeyField) ? Wizards.GetString("VAR_ErrorNoKeyField") : null;
                case "KeyVariable":
                    return string.IsNullOrEmpty(KeyVariable) ? Wizards.GetString("VAR_ErrorNoKeyVariable") : null;
            }
            // Every other column, and the key columns once they are valid, fall through to the
            // base class's checks.
            return base.GetError(columnName);
        }
    }
}
