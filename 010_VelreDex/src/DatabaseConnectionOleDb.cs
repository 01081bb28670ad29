/*
 * Represents a database connection that goes through OLE DB. It stores a raw connection string
 * and, whenever it needs the server, merges the base class's UserID and Password into a fresh
 * connection string, opens a new connection and closes it before returning; no connection is kept
 * between calls. Saved connections live in the current user's registry, one subkey per connection
 * name holding an InitializationString value: CollectConnections reads them into a collection and
 * SaveConnection writes one. Table and column names come from the provider's schema metadata, and
 * column lookup falls back to a metadata scan when querying the table fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data;
using System.Windows.Media;

namespace VelreDex
{
    public class DatabaseConnectionOleDb : DatabaseConnection
    {
        /// <summary>
        /// Icon cache shared by every instance of this class; it stays null until the first read of
        /// Icon loads it.
        /// </summary>
        private static ImageSource _icon = null;

        /// <summary>
        /// Connection string exactly as supplied, without the credentials, which are merged in each
        /// time a connection is opened.
        /// </summary>
        protected string _connectionString;

        /// <summary>
        /// Constructor
        /// </summary>
        public DatabaseConnectionOleDb(string name, string connectionString) : base(name)
        {
            // Stored without parsing, so a malformed string only fails later, when a connection
            // string builder is created from it.
            _connectionString = connectionString;
        }

        /// <summary>
        /// Connection String Property.
        /// </summary>
        public string ConnectionString
        {
            get { return _connectionString; }
        }

        public override DatabaseConnectionTechnology Technology { get { return DatabaseConnectionTechnology.OleDB; } }

        public override ImageSource Icon
        {
            get
            {
                // Loads the image once; after that, all instances return the same cached object.
                if (_icon == null)
                {
                    _icon = Wizards.GetImage("IcoConnectionOleDb.png");
                }

                return _icon;
            }
        }

        /// <summary>
        /// Each read opens a real connection, so reading this property is slow and may block. It is
        /// true only when the server version text contains ORACLE in any letter case. A bad
        /// connection string, a failed open or any other exception gives false.
        /// </summary>
        public override bool IsOracle
        {
            get
            {
                try
                {
                    // Build the connection string with the user credentials
                    OleDbConnectionStringBuilder connStringBuilder = new OleDbConnectionStringBuilder(_connectionString);
                    // Credentials are added only when they are non-empty. A non-empty value
                    // replaces the same key in the stored string, and an empty one leaves the
                    // stored string's own value in place.
                    if (UserID.Length > 0)
                    {
                        connStringBuilder.Add("User ID", UserID);
                    }
                    if (Password.Length > 0)
                    {
                        connStringBuilder.Add("Password", Password);
                    }

                    // Check whether the server reports itself as an Oracle DB
                    OleDbConnection oledbConnection = new OleDbConnection(connStringBuilder.ToString());
                    oledbConnection.Open();
                    // An empty or null server version skips the check and ends in false.
                    if (String.IsNullOrEmpty(oledbConnection.ServerVersion) == false)
                    {
                        // ToUpper makes the match case-insensitive, so a version text containing
                        // "Oracle" matches.
                        if (oledbConnection.ServerVersion.ToUpper().Contains("ORACLE"))
                        {
                            // Closing connection
                            if (oledbConnection.State == ConnectionState.Open)
                            {
                                // Closed here because the early return below would otherwise skip
                                // the close at the end of the block.
                                oledbConnection.Close();
                            }

                            return true;
                        }
                    }

                    // Closing connection
                    if (oledbConnection.State == ConnectionState.Open)
                    {
                        oledbConnection.Close();
                    }
                }
                catch (Exception e)
                {
                }

                // Reached for servers that are not matched and for every exception caught above.
                return false;
            }
        }

        //Generic Property - able to check FenritorDAO OLEDB connections...
        public static string RegistryKey
        {
            // Registry path, relative to the current user hive, under which CollectConnections
            // reads and SaveConnection writes. Neither method creates this key.
            get { return "Software\\Fenritor.Applications\\FenritorDAO\\OLEDB\\DATASOURCES"; }
        }

        /// <summary>
        /// This method reads the OLE DB connections stored in the registry
        /// (the connection name is the key, the InitializationString its value) and adds them to the collection
        /// </summary>
        /// <param name="connections"></param>
        public static void CollectConnections(DatabaseConnections connections)
        {
            // Declared outside the try block so the finally block can close it on every path.
            Microsoft.Win32.RegistryKey baseregkey = null;

            try
            {
                // Getting the location of the registry where those details are stored
                string baseregKeyString = RegistryKey;
                // Opened read-only. The result is null when the path does not exist, and that case
                // is reported as an error below.
                baseregkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(baseregKeyString);

                if (baseregkey != null)
                {
                    // Each subkey name becomes a connection name, and connections are added in the
                    // order the registry returns the subkeys.
                    string[] OleConnectionNames = baseregkey.GetSubKeyNames();
                    foreach (string oleConnectionName in OleConnectionNames)
                    {
                        Microsoft.Win32.RegistryKey regkey = null;

                        try
                        {
                            regkey = baseregkey.OpenSubKey(oleConnectionName);
                            if (regkey != null)
                            {
                                // If a subkey has no InitializationString value, GetValue returns
                                // null and this call throws. The loop then stops, but the
                                // connections added before it stay in the collection.
                                string connString = regkey.GetValue("InitializationString").ToString();

                                DatabaseConnectionOleDb database = new DatabaseConnectionOleDb(oleConnectionName, connString);
                                connections.Add(database);
                            }
                            else
                            {
                                // The exception propagates out of the method, so the remaining
                                // subkeys are not read. Connections already added remain in the
                                // collection.
                                throw new DatabaseException(String.Format("Error opening registry of OLE connection '{0}'", oleConnectionName));
                            }

                        }
                        finally
                        {
                            // Closes each subkey even when reading its value or adding the
                            // connection throws.
                            if (regkey != null)
                            {
                                regkey.Close();
                            }
                        }
                    }
                }
                else
                {
                    // A missing base key raises an exception instead of producing an empty result,
                    // so callers must handle DatabaseException even when no connection was ever
                    // saved.
                    throw new DatabaseException("Error opening registry for OLE connections");
                }
            }
            finally
            {
                // Runs on every path, including the exceptions thrown above.
                if (baseregkey != null) { baseregkey.Close(); }
            }
        }

        /// <summary>
        /// Writes connString exactly as given, without merging any credentials. The base key must
        /// already exist, because it is opened here but never created.
        /// </summary>
        public static void SaveConnection(string connName, string connString)
        {
            Microsoft.Win32.RegistryKey baseregkey = null;

            try
            {
                string regKeyString = RegistryKey;
                // Passing true requests write access, which SetValue needs.
                baseregkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regKeyString, true);

                if (baseregkey != null)
                {
                    Microsoft.Win32.RegistryKey regkey = null;
                    try
                    {
                        // CreateSubKey opens an existing subkey of the same name, so saving under
                        // an existing name overwrites its InitializationString.
                        regkey = baseregkey.CreateSubKey(connName);
                        if (regkey != null)
                        {
                            regkey.SetValue("InitializationString", connString);
                        }
                        else
                        {
                            throw new DatabaseException(String.Format("Error creating registry of OLE connection '{0}'", connName));
                        }
                    }
                    finally
                    {
                        if (regkey != null) { regkey.Close(); }
                    }
                }
                else
                {
                    // Raised when the base key is missing, because this method does not create it.
                    throw new DatabaseException(String.Format("Error opening registry for OLE connections"));
                }
            }
            finally
            {
                if (baseregkey != null) { baseregkey.Close(); }
            }
        }

        /// <summary>
        /// This method will test opening the connection using a specific connection string
        /// </summary>
        /// <returns></returns>
        public override bool TestConnection()
        {
            // Merges the credentials the same way IsOracle does. The result is true only if Open
            // succeeds, and any exception while building or opening the connection gives false.
            OleDbConnection connection = null;
            try
            {
                OleDbConnectionStringBuilder b = new OleDbConnectionStringBuilder(_connectionString);
                if (UserID.Length > 0) { b.Add("User ID", UserID); }
                if (Password.Length > 0) { b.Add("Password", Password); }
                connection = new OleDbConnection(b.ToString());

                connection.Open();
                // No query is run. Only the success of opening is tested, and Dispose closes the
                // connection straight away.
                connection.Dispose();
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The body is empty, so calling it leaves _connectionString unchanged.
        /// </summary>
        public override void ClearConnectionSettings()
        {
        }

        /// <summary>
        /// Reads the provider's Tables metadata and passes each row's name, schema and type to
        /// AddTableAccordingToTheTablesFilter. When the user's schema list is not empty, TABLE,
        /// SYNONYM and VIEW rows from other schemas are skipped.
        /// </summary>
        protected override void CollectTables(List<string> tables)
        {
            OleDbConnection connection = null;
            DataTable schemaTable = null;

            try
            {
                OleDbConnectionStringBuilder b = new OleDbConnectionStringBuilder(_connectionString);
                if (UserID.Length > 0) { b.Add("User ID", UserID); }
                if (Password.Length > 0) { b.Add("Password", Password); }
                connection = new OleDbConnection(b.ToString());
                connection.Open();

                // Get the schema
                schemaTable = connection.GetSchema(OleDbMetaDataCollectionNames.Tables);

                // Find index of the colume we want to read
                int idxTableName = schemaTable.Columns.IndexOf("TABLE_NAME");
                int idxTableSchema = schemaTable.Columns.IndexOf("TABLE_SCHEMA");
                int idxTableType = schemaTable.Columns.IndexOf("TABLE_TYPE");
                // Lists the schemas found for the current User ID. The list is empty when the
                // lookup fails, and in that case no rows are filtered by schema.
                var usersSchemaDB = GetOleDbUserSchemas(b, connection);

                // Read the name of all tables...
                foreach (DataRow rowSchema in schemaTable.Rows)
                {
                    string tableName = rowSchema[idxTableName].ToString();
                    string tableSchema = rowSchema[idxTableSchema].ToString();
                    string tableType = rowSchema[idxTableType].ToString();

                    // Example: with user schemas {"SALES"}, a VIEW row in schema "HR" is skipped.
                    // A SYSTEM TABLE row in "HR" still reaches the filter, because its type is not
                    // one of the three checked here.
                    if (usersSchemaDB.Count > 0 && (tableType.ToUpper() == "TABLE" || tableType.ToUpper() == "SYNONYM" || tableType.ToUpper() == "VIEW"))
                    {
                        if (!usersSchemaDB.Contains(tableSchema))
                            continue;

                        AddTableAccordingToTheTablesFilter(tableType, tableSchema, tables, tableName);
                    }
                    else
                        AddTableAccordingToTheTablesFilter(tableType, tableSchema, tables, tableName);
                }
            }
            finally
            {
                // Runs whether or not the code above threw: it disposes the schema table, closes
                // the connection only if its Open flag is set, and then disposes the connection.
                if (schemaTable != null) { schemaTable.Dispose(); }
                if (connection != null)
                {
                    if ((connection.State & ConnectionState.Open) != 0) { connection.Close(); }
                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Asks for Schemata rows with a null catalog restriction and the User ID as the
        /// schema-name restriction. Each row adds its SCHEMA_NAME to the list.
        /// </summary>
        protected List<string> GetOleDbUserSchemas(OleDbConnectionStringBuilder b, OleDbConnection conn)
        {
            var usersSchemaDB = new List<string>();

            try
            {
                // Throws when the builder holds no User ID. The catch below turns that, like any
                // other failure, into an empty list.
                string conName = b["User ID"].ToString();
                var schemaTable = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Schemata, new object[] { null, conName });
                foreach (DataRow r in schemaTable.Rows)
                {
                    usersSchemaDB.Add(r["SCHEMA_NAME"].ToString());
                }
            }
            catch (Exception) { }

            // An empty list makes CollectTables pass every row to the filter without checking its
            // schema.
            return usersSchemaDB;
        }

        /// <summary>
        /// Splits the name at its first dot. "dbo.Orders" gives schema "dbo" and table "Orders",
        /// "a.b.c" gives schema "a" and table "b.c", and "Orders" has no schema.
        /// </summary>
        protected override void CollectFields(string tableName, List<DatabaseField> fields)
        {
            OleDbConnection connection = null;
            DataTable schemaTable = null;


            string tableNameOut = tableName;
            string schemaName = null;

            int i = tableName.IndexOf('.');
            // Requiring i > 0 means a leading dot, as in ".Orders", is not treated as a separator
            // and the whole name is used.
            if (i > 0)
            {
                schemaName = tableName.Substring(0, i);
                tableNameOut = tableName.Substring(i + 1);
            }

            try
            {
                OleDbConnectionStringBuilder b = new OleDbConnectionStringBuilder(_connectionString);
                if (UserID.Length > 0) { b.Add("User ID", UserID); }
                if (Password.Length > 0) { b.Add("Password", Password); }
                connection = new OleDbConnection(b.ToString());
                connection.Open();

                // Read the name of all tables...
                OleDbDataReader oleDbDR = null;

                // Trying to use ExecuteReader with CommondBehavior.KeyInfo
                // This is the best option because we have the Length as well (fields.Add(new DatabaseField(columnName, fieldLength)))
                OleDbCommand oleCommand = new OleDbCommand() { Connection = connection };
                // Brackets quote each identifier, and a "]" inside a name is doubled, so "my]tab"
                // becomes [my]]tab].
                if (!String.IsNullOrEmpty(schemaName))
                    oleCommand.CommandText = String.Format("SELECT * FROM [{0}].[{1}]", schemaName.Replace("]", "]]"), tableNameOut.Replace("]", "]]"));
                else
                    oleCommand.CommandText = String.Format("SELECT * FROM [{0}]", tableName.Replace("]", "]]"));

                try
                {
                    // KeyInfo asks the provider for full column metadata, including size. Only the
                    // schema is read, never the rows.
                    oleDbDR = oleCommand.ExecuteReader(CommandBehavior.KeyInfo);
                    schemaTable = oleDbDR.GetSchemaTable();

                    // ColumnName and ColumnSize are the column names of the table returned by
                    // GetSchemaTable.
                    int iColumnName = schemaTable.Columns.IndexOf("ColumnName");
                    int iColumnSize = schemaTable.Columns.IndexOf("ColumnSize");

                    foreach (var crow in schemaTable.Rows)
                    {
                        DataRow row = (DataRow)crow;
                        string columnName = row[iColumnName].ToString();

                        // Adding to fields collection
                        OleDbAddToFieldsCollection(row, iColumnSize, fields, columnName);
                    }
                }
                catch (Exception e)//it failed, trying another way
                {
                    // Get the schema
                    schemaTable = connection.GetSchema(OleDbMetaDataCollectionNames.Columns);

                    // Find index of the colume we want to read
                    int idxTableName = schemaTable.Columns.IndexOf("TABLE_NAME");
                    // Fallback path, reached when the query or its schema read throws. It scans
                    // the Columns metadata for all tables and keeps only the rows that belong to
                    // the requested table.
                    int idxTableSchema = schemaTable.Columns.IndexOf("TABLE_SCHEMA");
                    int idxColumnName = schemaTable.Columns.IndexOf("COLUMN_NAME");
                    int idxColumnSize = schemaTable.Columns.IndexOf("COLUMN_SIZE");

                    foreach (DataRow row in schemaTable.Rows)
                    {
                        string _tableNameOut = row[idxTableName].ToString();
                        string _schemaName = row[idxTableSchema].ToString();
                        string columnName = row[idxColumnName].ToString();

                        // Adding to fields collection
                        bool TheTableIsToBeAdded;
                        // With a schema, both the schema and the table name must match. Without
                        // one, only the table name is compared, so columns from same-named tables
                        // in different schemas are all added. Both comparisons are case-sensitive.
                        if (!String.IsNullOrEmpty(schemaName))
                            TheTableIsToBeAdded = (_schemaName == schemaName) && (_tableNameOut == tableNameOut);
                        else
                            TheTableIsToBeAdded = (_tableNameOut == tableNameOut);

                        if (TheTableIsToBeAdded)
                        {
                            OleDbAddToFieldsCollection(row, idxColumnSize, fields, columnName);
                        }
                    }
                }


            }
            finally
            {
                // Disposes whichever schema table was set last, either the reader's or the
                // fallback metadata table.
                if (schemaTable != null) { schemaTable.Dispose(); }
                if (connection != null)
                {
                    if ((connection.State & ConnectionState.Open) != 0) { connection.Close(); }
                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// This function will add the column to the field list
        /// </summary>
        /// <param name="row"></param>
        /// <param name="idxColumnSize"></param>
        /// <param name="fields"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private void OleDbAddToFieldsCollection(DataRow row, int idxColumnSize, List<DatabaseField> fields, string columnName)
        {
            // Adding to fields collection
            // A size is passed only when the schema holds a size value for the column.
            if (idxColumnSize >= 0 && !row.IsNull(idxColumnSize))
            {
                // The size is parsed from the cell's text. Example: a ColumnSize of 50 gives
                // FieldLength 50.
                fields.Add(new DatabaseField(columnName, Int32.Parse(row[idxColumnSize].ToString())));
            }
            else
            {
                // Used when the size column is absent (index -1) or the cell is null. The
                // single-argument constructor leaves FieldLength at its default of 25.
                fields.Add(new DatabaseField(columnName));
            }
        }

    }
}
