using System;
using System.Data;
using Dravenex.Database;
using System.Windows.Forms ;
using System.IO;


namespace PribeVex
{
    public class DBHandler
    {
        // ***************************
        // Public methodes & Variables
        // ***************************
        #region Public
        public event EventTableChange TableChanged;
        /// <summary>
        /// Raised before m_QueryName changes, so handlers still see the old name.
        /// </summary>
        public event EventQueryChange QueryChanged;

        public DBHandler()
        {
            TableSvgCollection = new TableSvgCollection();

            // The settings and query archive share this folder under CommonApplicationData with
            // ApplicationSettings.
            folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\OBTETRA\\DMan\\";

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            ReadQueries();
        }

        public DataBase DataBase
        {
            get
            {
                return m_DataBase;
            }
            set
            {
                m_DataBase = value;
                if (m_DataBase != null)
                    m_DataBase.ShowViews = true;
            }
        }

        public Table Table
        {
            get
            {
                return m_Table;
            }
            set
            {
                // TableChanged is raised before m_Table is assigned, so handlers see the previous
                // table. Changing the table clears both the query name and the query string.
                if (m_Table != value)
                {
                    OnTableChanged(System.EventArgs.Empty); // Raise event
                    m_Table = value;
                    m_QueryName = "";
                    querystring = "";
                }
            }
        }

        protected virtual void OnTableChanged(EventArgs e)
        {
            if (TableChanged != null)
                TableChanged(this, e);
        }

        public string TableName
        {
            get
            {
                if (m_Table==null)
                    return "";

                return m_Table.Name;
            }
        }

        public string QueryName
        {
            get
            {
                return m_QueryName;
            }
            set
            {
                if (m_QueryName != value)
                {
                    OnQueryChanged(System.EventArgs.Empty);
                }

                m_QueryName = value;

                // A null or empty name clears the filter. Any other name loads the saved string,
                // which is null if no match exists, and the table's default filter is then
                // restored.
                if (m_QueryName == null || m_QueryName == "")
                {
                    QueryString = "";
                }
                else
                {
                    // Throws if DataBase has not been set.
                    QueryString = FindQueryString(m_DataBase.Name, TableName, m_QueryName);
                }
            }
        }

        protected virtual void OnQueryChanged(EventArgs e)
        {
            if (QueryChanged != null)
                QueryChanged(this, e);
        }

        public string QueryString
        {
            get
            {
                return querystring;
            }
            set
            {
                querystring = value;
                // An empty or null string falls back to the table's DefaultFilter rather than
                // leaving no filter at all.
                if (m_Table != null)
                    if (querystring != null && querystring != string.Empty)
                    {
                        m_Table.Filter = querystring;
                    }
                    else
                    {
                        m_Table.Filter = m_Table.DefaultFilter;
                    }
            }
        }

        /// <summary>
        /// Clears the table's cached data set only when this table is new to the cache or when its
        /// filter or connection string changed since the last read, so repeated reads reuse the
        /// data.
        /// </summary>
        public DataTable DataTable
        {
            get
            {
                dtData = new DataTable();

                TableSvg tablesvg = this.TableSvgCollection[m_Table];
                if (tablesvg == null || m_Table.Filter != tablesvg.Filter || m_Table.Database.ConnectionString != tablesvg.DbConnectionString)
                {
                    m_Table.ClearDataSet();

                    if (tablesvg == null)
                    {
                        tablesvg = new TableSvg();
                        tablesvg.Table = m_Table;
                        this.TableSvgCollection.Add(tablesvg);
                    }
                    tablesvg.Filter = m_Table.Filter;
                    tablesvg.DbConnectionString = m_Table.Database.ConnectionString;
                }


                DataSet ds = m_Table.CreateDataSet();
                if (ds != null)
                {
                    dtData = ds.Tables[TableName];
                }

                return dtData;
            }
        }

        public DataRow[] Queries
        {
            get
            {
                string criteria = "ConName = '#ConName#' AND TableName = '#TableName#'";
                // Quotes are stored as "&quote" so that the value can sit inside the single-quoted
                // Select expression; lookups must encode the same way.
                criteria = criteria.Replace("#ConName#", DataBase.Name.Replace("'", "&quote"));
                criteria = criteria.Replace("#TableName#", TableName.Replace("'", "&quote"));

                // Throws if DataBase is null, since its name is used in the criteria above.
                DataRow[] rows = dtQueries.Select(criteria);

                return rows;
            }
        }

        public void SaveQuery()
        {
            if (querystring != null && querystring.Length > 0)
            {
                AddQuery(m_DataBase.Name, TableName, m_QueryName, querystring);
            }
        }
        #endregion

        // *****************************
        // Private methodes & Variables
        // *****************************

        #region Private
        private string folder = "";

        /// <summary>
        /// Queries are stored one row per connection, table and name, and persisted to
        /// QueryStringArchive.xml in folder.
        /// </summary>
        private DataSet dsQueries;
        private DataTable dtQueries;
        private DataTable dtData = new DataTable();

        private Table m_Table = null;
        private string m_QueryName = "";
        private string querystring = "";
        private DataBase m_DataBase = null;

        private void WriteQueries()
        {
            FileInfo fi = new FileInfo(folder + "\\QueryStringArchive.xml");

            dtQueries.DataSet.WriteXml(fi.FullName);
        }

        private void ReadQueries()
        {
            dsQueries = new DataSet();

            try
            {
                // The archive XML is read with its schema when there is one, else its schema is
                // inferred. When the XML is missing or holds no query, a fresh table and schema
                // are created.
                FileInfo fi = new FileInfo(folder + "\\QueryStringArchive.xsd");
                if (fi.Exists)
                {
                    dsQueries.ReadXmlSchema(fi.FullName);
                }
                fi = new FileInfo(folder + "\\QueryStringArchive.xml");

                if (fi.Exists)
                {
                    dsQueries.ReadXml(fi.FullName);
                    dtQueries = dsQueries.Tables["QueryStringArchive"];
                }
                if (dtQueries == null)
                {
                    dsQueries = new DataSet();
                    dtQueries = dsQueries.Tables.Add("QueryStringArchive");

                    DataColumn column;

                    column = new DataColumn();
                    column.DataType = Type.GetType("System.String");
                    column.ColumnName = "ConName";
                    dtQueries.Columns.Add(column);
                    
                    column = new DataColumn();
                    column.DataType = Type.GetType("System.String");
                    column.ColumnName = "TableName";
                    dtQueries.Columns.Add(column);

                    column = new DataColumn();
                    column.DataType = Type.GetType("System.String");
                    column.ColumnName = "QueryName";
                    dtQueries.Columns.Add(column);
                    
                    column = new DataColumn();
                    column.DataType = Type.GetType("System.String");
                    column.ColumnName = "QueryString";
                    dtQueries.Columns.Add(column);

                    fi = new FileInfo(folder + "\\QueryStringArchive.xsd");

                    dtQueries.DataSet.WriteXmlSchema(fi.FullName);
                    WriteQueries();
                }
            }
            catch (Exception ex)
            {
                // A read failure shows a message; the queries then start empty, as with no archive.
                MessageBox.Show(ex.Message);
                if (dtQueries == null)
                {
                    dsQueries = new DataSet();
                    dtQueries = dsQueries.Tables.Add("QueryStringArchive");
                    foreach (string name in new string[] { "ConName", "TableName", "QueryName", "QueryString" })
                        dtQueries.Columns.Add(name, typeof(string));
                }
            }
        }

        public void AddQuery(string ConName, string TableName, string QueryName, string queryString)
        {
            // An empty name saves nothing. An empty string but non-null query is still saved.
            if (QueryName == null || QueryName == string.Empty)
                return; // do not save a query with no name

            if (queryString == null)
                return; // do not save a query with no content

            DataRow row = FindQuery(ConName, TableName, QueryName);

            if (row == null)
            {
                // Apostrophes are stripped from query names, not encoded, because FindQuery
                // removes them the same way; "Bob's" and "Bobs" map to the same row.
                m_QueryName = QueryName.Replace("'", "");

                row = dtQueries.NewRow();
                row["ConName"] = ConName.Replace("'", "&quote");
                row["TableName"] = TableName.Replace("'", "&quote");
                row["QueryName"] = m_QueryName;
                row["QueryString"] = queryString;

                dtQueries.Rows.Add(row);
            }
            else
            {
                row.BeginEdit();
                row["QueryString"] = queryString;
                row.EndEdit();
            }

            // Every add or update rewrites the whole archive file.
            WriteQueries();
        }

        public void DeleteQuery(string ConName, string TableName, string QueryName)
        {
            DataRow row = FindQuery(ConName, TableName, QueryName);

            if (row != null)
            {
                // Delete only marks the row, and WriteXml leaves deleted rows out of the file.
                row.Delete();
                WriteQueries();
            }

        }

        private DataRow FindQuery(string ConName, string TableName, string QueryName)
        {
            string criteria = "ConName = '#ConName#' AND TableName = '#TableName#' AND QueryName = '#QueryName#'";
            criteria = criteria.Replace("#ConName#", ConName.Replace("'", "&quote"));
            criteria = criteria.Replace("#TableName#", TableName.Replace("'", "&quote"));
            criteria = criteria.Replace("#QueryName#", QueryName.Replace("'", ""));

            DataRow[] rows = dtQueries.Select(criteria);

            // Names are unique per connection and table through AddQuery, so the first match is
            // used.
            if (rows.GetLength(0) > 0)
            {
                return rows[0];
            }
            else
            {
                return null;
            }
        }

        public string FindQueryString(string ConName, string TableName, string QueryName)
        {
            string val = null;

            DataRow row = FindQuery(ConName, TableName, QueryName);
            if (row != null)
                if (row["QueryString"] != System.DBNull.Value)
                    val = (string)row["QueryString"];

            return val;
        }
        #endregion

        private TableSvgCollection TableSvgCollection;

    }

    public class TableSvg
    {
        public Table Table;
        public string Filter;
        public string DbConnectionString;
    }

    /// <summary>
    /// A linear lookup by reference; it is a cache of the filter and connection string last used to
    /// fill each table.
    /// </summary>
    public class TableSvgCollection : System.Collections.CollectionBase
    {

        public TableSvg this[Table Table]
        {
            get
            {
                for (int i = 0; i < this.List.Count; i++)
                {
                    object o = this.List[i];
                    if (o is TableSvg)
                        if (((TableSvg)o).Table == Table)
                            return (TableSvg)o;
                }

                return null;
            }
        }

        public int Add(TableSvg value)
        {
            return this.List.Add(value);
        }
    }
}
