using System;
using System.Collections;
using Mono.Data.Sqlite;

namespace Dravenex.Database
{
    /// <summary>
    /// A file database reached through its connection string ("Data Source=file"). The database is a
    /// SQLite file: opening one for a file that does not exist creates the file.
    /// </summary>
    public class DataBase
    {
        private string name = "";
        private string connectionString = "";
        private bool readOnly = false;
        private bool readWriteOnly = false;
        private bool showViews = false;
        private TableCollection tables;

        public DataBase()
        {
            tables = new TableCollection(this);
        }

        /// <summary>
        /// The name under which the caller knows the connection.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        /// <summary>
        /// No data may be written and no table altered.
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        /// <summary>
        /// Data may be read and written, but the structure is not shown.
        /// </summary>
        public bool ReadWriteOnly
        {
            get { return readWriteOnly; }
            set { readWriteOnly = value; }
        }

        /// <summary>
        /// Load lists the views beside the tables.
        /// </summary>
        public bool ShowViews
        {
            get { return showViews; }
            set { showViews = value; }
        }

        public TableCollection Tables
        {
            get { return tables; }
        }

        /// <summary>
        /// Reads the list of tables (and views when ShowViews) and their fields from the file.
        /// </summary>
        public void Load()
        {
            tables.Clear();
            using (SqliteConnection connection = Open())
            {
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = "SELECT name, type FROM sqlite_master WHERE (type = 'table' AND name NOT LIKE 'sqlite_%') OR (type = 'view' AND @views = 1) ORDER BY name";
                command.Parameters.Add(new SqliteParameter("@views", showViews ? 1 : 0));

                ArrayList list = new ArrayList();
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Table table = new Table(this, reader.GetString(0));
                        table.IsView = reader.GetString(1) == "view";
                        list.Add(table);
                    }
                }
                foreach (Table table in list)
                {
                    table.ReadFields(connection);
                    tables.AddNoAlter(table);
                }
            }
        }

        /// <summary>
        /// Reads the tables again, after the structure changed.
        /// </summary>
        public void Refresh()
        {
            Load();
        }

        internal SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(connectionString);
            connection.Open();
            return connection;
        }

        internal void Execute(string sql)
        {
            using (SqliteConnection connection = Open())
            {
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        internal static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }
    }

    /// <summary>
    /// The tables of a database, by name (names are compared without case, as SQLite does).
    /// </summary>
    public class TableCollection : IEnumerable
    {
        private DataBase dataBase;
        private ArrayList list = new ArrayList();

        internal TableCollection(DataBase dataBase)
        {
            this.dataBase = dataBase;
        }

        public int Count
        {
            get { return list.Count; }
        }

        /// <summary>
        /// Null when there is no such table.
        /// </summary>
        public Table this[string name]
        {
            get
            {
                if (name != null)
                    foreach (Table table in list)
                        if (string.Compare(table.Name, name, true) == 0)
                            return table;
                return null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }

        /// <summary>
        /// A new table with the fields of table; it is created in the file when its structure is
        /// committed.
        /// </summary>
        public Table Clone(Table table, string name)
        {
            Table clone = new Table(dataBase, name);
            foreach (Field field in table.Fields)
                clone.Fields.Add(new Field(field.Name, field.Type, field.Size, field.Key));
            return clone;
        }

        /// <summary>
        /// Adds the table to the list without changing the file.
        /// </summary>
        public void AddNoAlter(Table table)
        {
            list.Add(table);
        }

        /// <summary>
        /// Drops the table (or view) from the file and from the list.
        /// </summary>
        public void Remove(string name)
        {
            Table table = this[name];
            if (table == null)
                return;
            if (table.Exists)
                dataBase.Execute((table.IsView ? "DROP VIEW " : "DROP TABLE ") + DataBase.Quote(table.Name));
            list.Remove(table);
        }

        internal void Clear()
        {
            list.Clear();
        }
    }
}
