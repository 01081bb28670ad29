using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace Dravenex.Database
{
    /// <summary>
    /// A table or view of a database. Filter is a row filter expression (DataColumn.Expression
    /// syntax, e.g. "[Name] = 'A' AND [Qty] > 2") that selects the rows the data set holds.
    /// </summary>
    public class Table
    {
        private DataBase dataBase;
        private string name;
        private bool isView = false;
        private bool exists = false;
        private string filter = "";
        private string defaultFilter = "";
        private string wrongFilter = null;
        private FieldCollection fields = new FieldCollection();
        private DataSet dataSet = null;

        /// <summary>
        /// A table of dataBase; a table not yet in the file is created when its structure is
        /// committed.
        /// </summary>
        public Table(DataBase dataBase, string name)
        {
            this.dataBase = dataBase;
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public DataBase Database
        {
            get { return dataBase; }
        }

        public bool IsView
        {
            get { return isView; }
            set { isView = value; }
        }

        /// <summary>
        /// The structure may be changed: a table (not a view) of a database that is not read-only.
        /// </summary>
        public bool AlterAllowed
        {
            get { return !isView && !dataBase.ReadOnly; }
        }

        public string Filter
        {
            get { return filter; }
            set { filter = value; wrongFilter = null; }
        }

        public string DefaultFilter
        {
            get { return defaultFilter; }
            set { defaultFilter = value; }
        }

        public FieldCollection Fields
        {
            get { return fields; }
        }

        internal bool Exists
        {
            get { return exists; }
        }

        /// <summary>
        /// The rows selected by Filter, in a data set whose table is named after the table. The data
        /// set is read once and kept until ClearDataSet.
        /// </summary>
        public DataSet CreateDataSet()
        {
            if (dataSet == null)
                dataSet = Fill(null);
            return dataSet;
        }

        public void ClearDataSet()
        {
            dataSet = null;
        }

        /// <summary>
        /// Reads the rows selected by Filter and by query into a new data set.
        /// </summary>
        internal DataSet Fill(string query)
        {
            DataSet ds = new DataSet();
            if (!exists)
            {
                DataTable empty = ds.Tables.Add(name);
                foreach (Field field in fields)
                    empty.Columns.Add(field.Name);
                return ds;
            }
            using (SqliteConnection connection = dataBase.Open())
            {
                SqliteCommand command = new SqliteCommand("SELECT * FROM " + DataBase.Quote(name), connection);
                // The provider reads REAL columns as Single: they are read as Double, so that
                // values keep their precision and an update finds its rows.
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    DataTable dataTable = ds.Tables.Add(name);
                    for (int i = 0; i < reader.FieldCount; i++)
                        dataTable.Columns.Add(reader.GetName(i), reader.GetFieldType(i) == typeof(float) ? typeof(double) : reader.GetFieldType(i));
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        for (int i = 0; i < values.Length; i++)
                            if (values[i] is float)
                                values[i] = reader.GetDouble(i);
                        dataTable.Rows.Add(values);
                    }
                    dataTable.AcceptChanges();
                }
            }
            Select(ds.Tables[name], filter);
            Select(ds.Tables[name], query);
            return ds;
        }

        /// <summary>
        /// Writes the changed, added and deleted rows of dataTable to the table.
        /// </summary>
        internal void Update(DataTable dataTable)
        {
            using (SqliteConnection connection = dataBase.Open())
            {
                SqliteDataAdapter adapter = new SqliteDataAdapter("SELECT * FROM " + DataBase.Quote(name), connection);
                SqliteCommandBuilder builder = new SqliteCommandBuilder(adapter);
                adapter.Update(dataTable);
            }
            ClearDataSet();
        }

        /// <summary>
        /// Creates the table with these fields, or changes its columns to them. A field keeps the
        /// data of the column named by its OriginalName.
        /// </summary>
        internal void Alter(FieldCollection newFields)
        {
            string columns = "";
            string keys = "";
            string target = "";
            string source = "";
            foreach (Field field in newFields)
            {
                columns += (columns.Length > 0 ? ", " : "") + DataBase.Quote(field.Name) + " " + field.Type
                    + (field.Size > 0 ? "(" + field.Size + ")" : "");
                if (field.Key)
                    keys += (keys.Length > 0 ? ", " : "") + DataBase.Quote(field.Name);
                if (field.OriginalName != null && fields[field.OriginalName] != null)
                {
                    target += (target.Length > 0 ? ", " : "") + DataBase.Quote(field.Name);
                    source += (source.Length > 0 ? ", " : "") + DataBase.Quote(field.OriginalName);
                }
            }
            if (keys.Length > 0)
                columns += ", PRIMARY KEY (" + keys + ")";

            using (SqliteConnection connection = dataBase.Open())
            {
                SqliteCommand command = connection.CreateCommand();
                // The views naming the table are kept as they are written while it is replaced.
                command.CommandText = "PRAGMA legacy_alter_table = ON";
                command.ExecuteNonQuery();
                SqliteTransaction transaction = connection.BeginTransaction();
                command.Transaction = transaction;
                if (!exists)
                {
                    command.CommandText = "CREATE TABLE " + DataBase.Quote(name) + " (" + columns + ")";
                    command.ExecuteNonQuery();
                }
                else
                {
                    string temp = DataBase.Quote(name + "_alter");
                    command.CommandText = "CREATE TABLE " + temp + " (" + columns + ")";
                    command.ExecuteNonQuery();
                    if (target.Length > 0)
                    {
                        command.CommandText = "INSERT INTO " + temp + " (" + target + ") SELECT " + source + " FROM " + DataBase.Quote(name);
                        command.ExecuteNonQuery();
                    }
                    command.CommandText = "DROP TABLE " + DataBase.Quote(name);
                    command.ExecuteNonQuery();
                    command.CommandText = "ALTER TABLE " + temp + " RENAME TO " + DataBase.Quote(name);
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
                ReadFields(connection);
            }
            ClearDataSet();
        }

        /// <summary>
        /// Reads the columns of the table from the file.
        /// </summary>
        internal void ReadFields(SqliteConnection connection)
        {
            fields.Clear();
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = "PRAGMA table_info(" + DataBase.Quote(name) + ")";
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    string type = reader["type"].ToString();
                    int size = 0;
                    int open = type.IndexOf('(');
                    if (open > 0)
                    {
                        size = Convert.ToInt32(type.Substring(open + 1).TrimEnd(')', ' ').Split(',')[0]);
                        type = type.Substring(0, open).Trim();
                    }
                    Field field = new Field(reader["name"].ToString(), type, size, Convert.ToInt32(reader["pk"]) > 0);
                    field.OriginalName = field.Name;
                    fields.Add(field);
                }
            }
            exists = true;
        }

        /// <summary>
        /// Takes out of dataTable the rows that expression does not select; they stay in the file.
        /// A wrong expression selects no row; the user is told of it once, not by every view that
        /// reads the rows, until the filter is set again.
        /// </summary>
        private void Select(DataTable dataTable, string expression)
        {
            if (expression == null || expression.Trim().Length == 0)
                return;
            Hashtable selected = new Hashtable();
            try
            {
                foreach (DataRow row in dataTable.Select(expression))
                    selected[row] = row;
            }
            catch (InvalidExpressionException ex)
            {
                if (expression != wrongFilter)
                    MessageBox.Show("The filter " + expression + " is wrong: " + ex.Message, "Database", MessageBoxButtons.OK, MessageBoxIcon.Error);
                wrongFilter = expression;
            }
            for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
                if (!selected.ContainsKey(dataTable.Rows[i]))
                    dataTable.Rows.RemoveAt(i);
        }
    }

    /// <summary>
    /// A column of a table: its name, its declared type and size, and whether it is part of the
    /// primary key.
    /// </summary>
    public class Field
    {
        private string name;
        private string type;
        private int size;
        private bool key;
        internal string OriginalName = null;

        public Field(string name, string type, int size, bool key)
        {
            this.name = name;
            this.type = type;
            this.size = size;
            this.key = key;
        }

        public string Name
        {
            get { return name; }
        }

        public string Type
        {
            get { return type; }
        }

        public int Size
        {
            get { return size; }
        }

        public bool Key
        {
            get { return key; }
        }
    }

    public class FieldCollection : CollectionBase
    {
        public Field this[int index]
        {
            get { return (Field)List[index]; }
        }

        /// <summary>
        /// Null when there is no such field.
        /// </summary>
        public Field this[string name]
        {
            get
            {
                foreach (Field field in List)
                    if (string.Compare(field.Name, name, true) == 0)
                        return field;
                return null;
            }
        }

        public int Add(Field field)
        {
            return List.Add(field);
        }
    }
}
