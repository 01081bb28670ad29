/*
 * Models database connections for browsing tables and fields. DatabaseConnections gathers ODBC and
 * OLE DB connections into one observable list. The abstract DatabaseConnection holds the name, the
 * credentials and a TablesFilter, and leaves testing, the icon and the table and field collectors
 * to each technology subclass. GetTables and GetTableFields wrap those collectors in fresh lists.
 * AddTableAccordingToTheTablesFilter is the helper a collector can use: it keeps a catalog row
 * only when its type is switched on in TablesFilter, and qualifies the name with its schema.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace VelreDex
{
    /// <summary>
    /// Orders connections by Name with string.CompareTo, which is culture-sensitive, so
    /// GetOdbcConnections returns them alphabetically.
    /// </summary>
    public class DatabaseConnectionComparer : IComparer<DatabaseConnection>
    {
        public int Compare(DatabaseConnection x, DatabaseConnection y)
        {
            return x.Name.CompareTo(y.Name);
        }
    }
    public class DatabaseConnections : System.Collections.ObjectModel.ObservableCollection<DatabaseConnection>
    {
        /// <summary>
        /// Clearing first keeps a repeated call from duplicating entries; the ODBC collector then
        /// runs before the OLE DB one.
        /// </summary>
        public void Collect()
        {
            this.Clear();

            DatabaseConnectionOdbc.CollectConnections(this);
            DatabaseConnectionOleDb.CollectConnections(this);
        }

        static public DatabaseConnections GetOdbcConnections()
        {
            DatabaseConnections connections = new DatabaseConnections();

            DatabaseConnectionOdbc.CollectConnections(connections);

            // The collection has no Sort of its own, so a copy is sorted and written back slot by
            // slot. The counts match, so each index assignment replaces an entry and raises a
            // Replace notification rather than changing the size.
            List<DatabaseConnection> list = new List<DatabaseConnection>(connections);
            list.Sort(new DatabaseConnectionComparer());

            for (int cnt = 0; cnt < list.Count; cnt++)
            {
                connections[cnt] = list[cnt];
            }

            return connections;
        }
        /// <summary>
        /// Unlike the ODBC list, these connections are returned in the order the collector produced
        /// them.
        /// </summary>
        static public DatabaseConnections GetOleDbConnections()
        {
            DatabaseConnections connections = new DatabaseConnections();
            DatabaseConnectionOleDb.CollectConnections(connections);
            return connections;
        }

    }
    /// <summary>
    /// Chooses which catalog object types a table listing keeps. Each flag pairs with the constant
    /// of the same name, and that constant is matched against the upper-cased type reported for a
    /// row.
    /// </summary>
    public class TablesFilter
    {
        public const string AccessTableStr = "ACCESS TABLE";
        public const string SynonymStr = "SYNONYM";
        public const string SystemTableStr = "SYSTEM TABLE";
        public const string TableStr = "TABLE";
        public const string ViewStr = "VIEW";

        public bool AccessTable { get; set; }
        public bool Synonym { get; set; }
        public bool SystemTable { get; set; }
        public bool Table { get; set; }
        public bool View { get; set; }

        public TablesFilter(bool accessTable, bool synonym, bool systemTable, bool table, bool view)
        {
            AccessTable = accessTable;
            Synonym = synonym;
            SystemTable = systemTable;
            Table = table;
            View = view;
        }
        /// <summary>
        /// Leaves every flag false; the connection constructor uses it with an initializer to
        /// switch on only Table and View.
        /// </summary>
        public TablesFilter()
        { }
    }
    public abstract class DatabaseConnection
    {
        #region Protected Fields /////////////////////////////////////////////////////

        protected string _name;
        protected string _userID;
        protected string _password;
        protected TablesFilter _filter;

        #endregion /////////////////////////////////////////////////////////////////

        #region Constructor //////////////////////////////////////////////////////////

        public DatabaseConnection(string name)
        {
            _name = name;
            _userID = string.Empty;
            _password = string.Empty;
            // The default filter lists ordinary tables and views only. System tables, synonyms and
            // access tables stay out until a caller replaces or edits TablesFilter.
            TablesFilter = new TablesFilter(){Table = true, View = true};
        }

        #endregion /////////////////////////////////////////////////////////////////

        #region Properties ///////////////////////////////////////////////////////////

        public string Name
        {
            get { return _name; }
        }

        public abstract DatabaseConnectionTechnology Technology
        {
            get;
        }

        public abstract ImageSource Icon
        {
            get;
        }

        public abstract bool IsOracle
        {
            get;
        }

        public string UserID
        {
            get
            {
                return _userID;
            }
            set
            {
                _userID = value;
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        public TablesFilter TablesFilter { get; set; }

        public static string DefaultDataPath { get; set; }
        #endregion /////////////////////////////////////////////////////////////////

        #region Public Methods ///////////////////////////////////////////////////////

        public abstract bool TestConnection();
        public List<string> GetTables()
        {
            List<string> tables = new List<string>();
            CollectTables(tables);
            return tables;
        }
        /// <summary>
        /// When areFieldsSelected is true, every collected field is marked selected in one pass.
        /// When it is false, IsSelected is left as the collector set it.
        /// </summary>
        public List<DatabaseField> GetTableFields(string table, bool areFieldsSelected)
        {
            List<DatabaseField> fields = new List<DatabaseField>();
            CollectFields(table, fields);

            if (areFieldsSelected)
            {
                foreach (DatabaseField field in fields)
                {
                    field.IsSelected = true;
                }
            }

            return fields;
        }

        public abstract void ClearConnectionSettings();
        #endregion /////////////////////////////////////////////////////////////////

        #region Protected Methods ////////////////////////////////////////////////////

        protected abstract void CollectTables(List<string> tables);

        /// <summary>
        /// Inside this class, TablesFilter.XxxStr resolves to the type's constants while
        /// TablesFilter.Xxx reads this connection's filter instance. The type is upper-cased first,
        /// so "view" and "View" both match, and type must not be null. Example: type "table",
        /// schema "dbo" and name "Orders" with the default filter add "dbo.Orders", while a "SYSTEM
        /// TABLE" row is dropped. A type matching none of the five constants is never added.
        /// </summary>
        protected void AddTableAccordingToTheTablesFilter(string type, string schema, List<string> tables, string name)
        {
            if (type.ToUpper() == TablesFilter.AccessTableStr && TablesFilter.AccessTable)
            {
                AddTableToTablesList(schema, tables, name);
            }
            else if (type.ToUpper() == TablesFilter.SynonymStr && TablesFilter.Synonym)
            {
                AddTableToTablesList(schema, tables, name);
            }
            else if (type.ToUpper() == TablesFilter.SystemTableStr && TablesFilter.SystemTable)
            {
                AddTableToTablesList(schema, tables, name);
            }
            else if (type.ToUpper() == TablesFilter.TableStr && TablesFilter.Table)
            {
                AddTableToTablesList(schema, tables, name);
            }
            else if (type.ToUpper() == TablesFilter.ViewStr && TablesFilter.View)
            {
                AddTableToTablesList(schema, tables, name);
            }

        }
        /// <summary>
        /// A null or empty schema leaves the bare name; otherwise the name gets the schema and a
        /// dot in front, e.g. "sales" and "Orders" give "sales.Orders".
        /// </summary>
        protected void AddTableToTablesList(string schema, List<string> tables, string name)
        {
            if (string.IsNullOrEmpty(schema))
            {
                tables.Add(name);
            }
            else
            {
                tables.Add(schema + "." + name);
            }

        }
        protected abstract void CollectFields(string table, List<DatabaseField> fields);

        #endregion /////////////////////////////////////////////////////////////////
    }
}
