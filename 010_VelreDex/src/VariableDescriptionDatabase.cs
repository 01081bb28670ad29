/*
 * Builds database variables from a chosen connection, its checked tables and their selected
 * fields. The constructor loads the ODBC and OLE DB connections. Setting CurrentConnection lists
 * its tables unchecked and rebuilds the fields. DoTablesUpdate lists the fields of the checked
 * tables and records which table each came from. SyncHostObjects and CreateVariables both name
 * variables through GetFieldVariableName, so IncludeTableName should be settled before host
 * objects are synced and variables created. GetError reports a missing connection or an empty
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Dravenex.Windows.Data;
using LabelManager2;

namespace VelreDex
{
    /// <summary>
    /// Database variables: one variable per chosen field of the checked tables of a connection,
    /// each of which can get a text, barcode or image object on the label.
    /// </summary>
    public class VariableDescriptionDatabase : VariableDescription, IDataValidation
    {
        protected DatabaseConnections _connections;
        protected DatabaseConnection _currentConnection;
        /// <summary>
        /// Replaced rather than cleared on every connection change; bindings learn of the new list
        /// through the Tables notice.
        /// </summary>
        protected ObservableCollectionNode _tables = new ObservableCollectionNode();
        protected ObservableCollection<DatabaseField> _fields = new ObservableCollection<DatabaseField>();
        /// <summary>
        /// Entries are added together with the fields of _fields and cleared with them, so lookups
        /// for any field from SelectedFields always find one.
        /// </summary>
        protected Dictionary<DatabaseField, string> _fieldTables = new Dictionary<DatabaseField, string>();
        protected bool _includeTableName;
        private List<VariableHostObject> _hostObjects = new List<VariableHostObject>();

        public VariableDescriptionDatabase(Wizard wizard)
            : base(wizard)
        {
            LoadConnections();
        }

        /// <summary>
        /// The ODBC data sources, then the OLE DB connections.
        /// </summary>
        protected void LoadConnections()
        {
            _connections = DatabaseConnections.GetOdbcConnections();
            // OLE DB connections are appended after the ODBC ones in the same collection.
            foreach (DatabaseConnection c in DatabaseConnections.GetOleDbConnections())
                _connections.Add(c);
            OnPropertyChanged("Connections");
        }

        public DatabaseConnections Connections
        {
            get { return _connections; }
        }

        /// <summary>
        /// Choosing a connection lists its tables, none checked.
        /// </summary>
        public DatabaseConnection CurrentConnection
        {
            get { return _currentConnection; }
            set
            {
                if (_currentConnection != value)
                {
                    _currentConnection = value;
                    _tables = new ObservableCollectionNode();
                    if (_currentConnection != null)
                    {
                        foreach (string table in _currentConnection.GetTables())
                            _tables.Add(new ComboWithCheckBoxesNode(table, false, this));
                    }
                    OnPropertyChanged("CurrentConnection");
                    OnPropertyChanged("Tables");
                    // Rebuilding the fields right away leaves the list empty, since no table is
                    // checked yet.
                    DoTablesUpdate();
                }
            }
        }

        public ObservableCollectionNode Tables
        {
            get { return _tables; }
        }

        /// <summary>
        /// The checked tables, joined with ';'.
        /// </summary>
        public string TablesText
        {
            get { return _tables.ToString(); }
        }

        /// <summary>
        /// Lists the fields of the checked tables again, none chosen.
        /// </summary>
        public virtual void DoTablesUpdate()
        {
            // A new collection, so any field selection made before is lost.
            _fields = new ObservableCollection<DatabaseField>();
            _fieldTables.Clear();
            if (_currentConnection != null)
            {
                foreach (ComboWithCheckBoxesNode table in _tables)
                {
                    // Unchecked tables contribute no fields.
                    if (!table.IsChecked)
                        continue;
                    foreach (DatabaseField field in _currentConnection.GetTableFields(table.Title, false))
                    {
                        _fields.Add(field);
                        // The indexer is used instead of Add, so a field seen again overwrites its
                        // table instead of throwing.
                        _fieldTables[field] = table.Title;
                    }
                }
            }
            OnPropertyChanged("TablesText");
            OnPropertyChanged("Fields");
        }

        public ObservableCollection<DatabaseField> Fields
        {
            get { return _fields; }
        }

        /// <summary>
        /// Variable names are "Table_Field" instead of "Field".
        /// </summary>
        public bool IncludeTableName
        {
            get { return _includeTableName; }
            set
            {
                if (_includeTableName != value)
                {
                    _includeTableName = value;
                    OnPropertyChanged("IncludeTableName");
                }
            }
        }

        public List<DatabaseField> SelectedFields
        {
            // Copies the list before filtering, so each call returns a new list.
            get { return new List<DatabaseField>(_fields).FindAll(f => f.IsSelected); }
        }

        /// <summary>
        /// The name the variable of a field gets.
        /// </summary>
        public string GetFieldVariableName(DatabaseField field)
        {
            // Table Orders and field Id give "Orders_Id" with the option and "Id" without; names
            // longer than MaxNameLength are cut to that length.
            string name = IncludeTableName ? _fieldTables[field] + "_" + field.Name : field.Name;
            return name.Length > MaxNameLength ? name.Substring(0, MaxNameLength) : name;
        }

        #region Host objects

        public List<VariableHostObject> HostObjects
        {
            get { return _hostObjects; }
        }

        /// <summary>
        /// One host object per chosen field, in field order; a field chosen before keeps its
        /// object type, a new one gets a text.
        /// </summary>
        public void SyncHostObjects()
        {
            // Built afresh and swapped in, so objects for fields that are no longer chosen drop
            // out.
            List<VariableHostObject> hostObjects = new List<VariableHostObject>();
            foreach (DatabaseField field in SelectedFields)
            {
                string varName = GetFieldVariableName(field);
                // Objects are matched by variable name, so switching IncludeTableName renames
                // every field and all of them fall back to new text objects.
                VariableHostObject old = _hostObjects.Find(h => h.Variable == varName);
                hostObjects.Add(old ?? new VariableHostObject() { Variable = varName, HostObjectType = VariableHostObjectType.Text });
            }
            _hostObjects = hostObjects;
            OnPropertyChanged("HostObjects");
        }

        public override bool HasHostObjectsWizardPage
        {
            get { return true; }
        }

        #endregion

        #region Variables

        /// <summary>
        /// One database variable per chosen field.
        /// </summary>
        public override Variable[] CreateVariables(Document doc)
        {
            Variables docVariables = doc.Variables;
            List<Variable> vars = new List<Variable>();
            foreach (DatabaseField field in SelectedFields)
            {
                // The variable is named from its field; the cast expects the host to return a
                // database variable for VariableType.
                Database var = (Database)docVariables.Add(VariableType, GetFieldVariableName(field));
                // Connection, table and field tie the variable to its source column.
                var.ConnectionName = _currentConnection.Name;
                var.TableName = _fieldTables[field];
                var.FieldName = field.Name;
                var.Length = field.FieldLength;
                vars.Add(var);
            }
            // Only the variables-collection wrapper is released; the variables themselves go back
            // to the caller.
            Marshal.ReleaseComObject(docVariables);
            return vars.ToArray();
        }

        public override enumDataSource VariableType
        {
            get { return enumDataSource.lppxDataSourceDatabase; }
        }

        public override string OptionsWizardPageName
        {
            get { return "VariableDatabaseWizardPage"; }
        }

        public override string NewVariableNameTemplate
        {
            get { return Wizards.GetString("VAR_NewNameDatabase"); }
        }

        /// <summary>
        /// The chosen fields, one "Table.Field" a line.
        /// </summary>
        public override void UpdatePreviewText(Document doc)
        {
            StringBuilder text = new StringBuilder();
            foreach (DatabaseField field in SelectedFields)
                text.AppendLine(_fieldTables[field] + "." + field.Name);
            // Empty when no field is chosen.
            PreviewText = text.ToString();
        }

        #endregion

        #region IDataValidation

        public virtual string GetError(string columnName)
        {
            switch (columnName)
            {
                case "CurrentConnection":
                    // A null message means no error for that column.
                    return _currentConnection == null ? Wizards.GetString("VAR_ErrorNoConnection") : null;
                case "Fields":
                    return SelectedFields.Count == 0 ? Wizards.GetString("VAR_ErrorNoField") : null;
            }
            // Other columns never report an error.
            return null;
        }

        public string GetWarning(string columnName)
        {
            // No column ever reports a warning.
            return null;
        }

        #endregion
    }
}
