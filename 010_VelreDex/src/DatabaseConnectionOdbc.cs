/*
 * Represents one ODBC data source as a DatabaseConnection. It lists system and user DSNs and the
 * installed drivers through direct odbc32 calls, can launch the ODBC administrator, and reads
 * tables and columns through System.Data.Odbc schema queries. Every operation that opens a
 * database first builds its connection string with FormODBCConnectionString, which prefers a
 * string captured by ObtainConnectionString and otherwise combines DSN or FILEDSN, credentials and
 * DBQ. CollectConnections also fills the static DriverInfos map of driver name to file extensions,
 * which the file dialogs later use as their filter, so the filter lookup relies on
 * CollectConnections having run first. When a file-based source cannot be opened, the user is
 * asked for a file or folder, and the choice is kept in DBQ so later connection strings include
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;


namespace VelreDex {

  public class DatabaseConnectionOdbc : DatabaseConnection {
    // Some ODBC constants
    private const short SQL_SUCCESS = 0;
    private const short SQL_SUCCESS_WITH_INFO = 1;
    private const short SQL_NO_DATA = 100;
    private const short SQL_HANDLE_ENV = 1;
    private const int SQL_HANDLE_DBC = 2;
    private const int SQL_ATTR_ODBC_VERSION = 200;
    private const int SQL_OV_ODBC3 = 3;
    /// <summary>
    /// Directions for SQLDataSources: each FIRST_USER or FIRST_SYSTEM value restarts enumeration
    /// limited to one DSN kind, and SQL_FETCH_NEXT then continues within that kind.
    /// </summary>
    private const int SQL_FETCH_FIRST_USER = 31;
    private const int SQL_FETCH_FIRST_SYSTEM = 32;
    private const int SQL_FETCH_NEXT = 1;
    private const int SQL_FETCH_FIRST = 2;
    /// <summary>
    /// Buffer size for a DSN name; the driver manager truncates longer names and reports success
    /// with info, which the enumeration loop accepts.
    /// </summary>
    private const int MAX_DSN_LENGTH = 32;
    private const int SQL_LOGIN_TIMEOUT = 103;
    private const int SQL_DRIVER_PROMPT = 1;
    /// <summary>
    /// Length argument meaning the input string is null-terminated, so SQLDriverConnect measures it
    /// itself.
    /// </summary>
    private const int SQL_NTSL = -3;
    /// <summary>
    /// Key searched for in a driver's attribute list to find the file extensions that the driver
    /// handles.
    /// </summary>
    private const string FileExtns = "FileExtns=";

    /// <summary>
    /// Maps a driver description to its extension list, with commas turned into semicolons. It is
    /// shared by all instances, created lazily in CollectDriverInfos and never cleared, so later
    /// enumerations only add drivers that are not yet present.
    /// </summary>
    private static Dictionary<string, string> DriverInfos;

    /// <summary>
    /// Selects which DSN set EnumerateDataSources walks.
    /// </summary>
    private enum DnsType {
      System,
      User
    };

    // ODBC methods
    [DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
    private static extern short SQLAllocHandle(short HandleType, IntPtr InputHandle, out IntPtr OutputHandle);

    [DllImport("odbc32.dll")]
    private static extern short SQLSetEnvAttr(IntPtr henv, int attribute, IntPtr valuePtr, int strLength);

    [DllImport("odbc32.dll")]
    private static extern short SQLFreeHandle(short hType, IntPtr handle);

    /// <summary>
    /// SQLDataSources is bound with ANSI strings, unlike SQLDrivers and SQLDriverConnect, which use
    /// Unicode, so the StringBuilder buffers are marshalled differently per call.
    /// </summary>
    [DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
    private static extern short SQLDataSources(IntPtr EnvironmentHandle, short Direction, StringBuilder ServerName, short BufferLength1,
                                               ref short NameLength1Ptr, StringBuilder Description, short BufferLength2, ref short NameLength2Ptr);

    /// <summary>
    /// Driver attributes come back as a char array rather than a StringBuilder because the list is
    /// a series of key=value entries, each ended by a null character, and a StringBuilder would
    /// stop at the first null.
    /// </summary>
    [DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
    private static extern short SQLDrivers(IntPtr EnvironmentHandle, short Direction, StringBuilder DriverDescription, short BufferLength1,
                                           ref short DescriptionLengthPtr, Char[] DriverAttributes, short BufferLength2, ref short AttributesLengthPtr);

    [DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
    private static extern short SQLSetConnectAttr(IntPtr ConnectionHandle, int Attribute, IntPtr ValuePtr, int StringLength);

    [DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
    private static extern short SQLDriverConnect(IntPtr ConnectionHandle, IntPtr WindowHandle, StringBuilder InConnectionString, short StringLength1,
                                                 StringBuilder OutConnectionString, short BufferLength, ref short StringLength2Ptr, UInt16 DriverCompletion);

    [DllImport("odbc32.dll", CharSet = CharSet.Unicode)]
    private static extern short SQLDisconnect(IntPtr ConnectionHandle);

    static ImageSource _icon;

    /// <summary>
    /// The name is the DSN name; FormODBCConnectionString uses it as the DSN key when neither
    /// FileDSN nor a captured connection string is set.
    /// </summary>
    public DatabaseConnectionOdbc(string name) : base(name) {
    }

    // Get the database name/path of the connection
    public string DBQ {
      // Set only from the file or folder dialogs and cleared by ClearConnectionSettings; when
      // non-empty, it is added as the DBQ key to every connection string built here.
      get;
      private set;
    }

    // Get and set the database path and name of a FileDSN connection
    public string FileDSN {
      // When non-empty, it replaces the DSN key with FILEDSN in built connection strings.
      get;
      set;
    }

    // The connection technology 
    public override DatabaseConnectionTechnology Technology {
      get { return DatabaseConnectionTechnology.Odbc; }
    }

    // An ImageSource holding the icon for ODBC connections
    public override ImageSource Icon {
      get { return null; }
    }

    // Check if connection points to an Oracle database
    public override Boolean IsOracle {
      // Each read opens a real connection and compares the loaded driver's file name
      // case-insensitively; any exception while opening or checking is swallowed and reported as
      // false.
      get {
        OdbcConnectionStringBuilder connStr = new OdbcConnectionStringBuilder();
        FormODBCConnectionString(connStr);
        OdbcConnection conn = new OdbcConnection(connStr.ToString());
        try {
          conn.Open();
          if (!String.IsNullOrEmpty(conn.Driver)) {
            if (conn.Driver.ToUpper() == "SQORA32.DLL"    // driver ODBC Oracle
                || conn.Driver.ToUpper() == "MSORCL32.DLL") {   // driver Microsoft ODBC pour Oracle
              if (conn.State == ConnectionState.Open)
                conn.Close();
              return true;
            }
          }
          if (conn.State == ConnectionState.Open)
            conn.Close();
        } catch (Exception) {
        }
        return false;
      }
    }


    // Open the standard ODBC administrator to modify existing ODBC connections
    // or create new ones. Return the name of a new connection if one has been created.
    public static string OpenOdbcAdministration(Window wndParent) {

      // Name of newly inserted ODBC connection
      String connectionName = String.Empty;
      // When another administrator is already open, only a message is shown and the empty name is
      // returned.
      if (!IsOdbcAdministrationRunning()) {

        // Collect all currently available connections
        DatabaseConnections oldConnections = new DatabaseConnections();
        // Snapshot of DSN names taken before the administrator runs; a name present afterwards but
        // missing here is treated as newly created.
        CollectConnections(oldConnections);

        // Start ODBC administrator and wait for end
        Boolean success;
        // Major version 6 and above takes the Vista branch, which calls the same launcher as the
        // older branch.
        if (Environment.OSVersion.Version.Major >= 6) {
          success = OpenOdbcAdministrationVista(wndParent);
        } else {
          success = OpenOdbcAdministrationOldWindows(wndParent);
        }

        // Check if user entered a new connection
        if (success) {
          DatabaseConnections newConnections = new DatabaseConnections();
          CollectConnections(newConnections);

          // A new connection must not be in the old connection list
          Boolean found;
          // Names are compared case-insensitively by lowercasing, and only the first new name in
          // enumeration order is returned. Example: old {Sales, HR} and new {sales, HR, Stock}
          // return Stock.
          foreach (DatabaseConnection newConn in newConnections) {
            found = false;
            foreach (DatabaseConnection oldConn in oldConnections) {
              if (oldConn.Name.ToLower() == newConn.Name.ToLower()) {
                found = true;
                break;
              }
            }
            if (!found) {
              connectionName = newConn.Name;
              break;
            }
          }
        }
      } else {

        // Another ODBC Administration is running
        System.Windows.MessageBox.Show(Wizards.GetString("ODBC_OpenODBCAdministration_Running"));
      }

      // Empty when nothing was added, when the administrator was not started, or when it was
      // already running.
      return connectionName;
    }

    // Look for a running ODBCAD32.EXE process
    protected static Boolean IsOdbcAdministrationRunning() {
      // Matches processes by name first, then confirms the main module's file name. Reading
      // MainModule can throw for processes the current user cannot inspect, and any exception ends
      // the search and returns what was found so far.
      Boolean found = false;
      try {
        Process[] processes = Process.GetProcesses();
        foreach (Process proc in processes) {
          if (proc.ProcessName.ToLower() == "odbcad32") {
            ProcessModule mainModule = proc.MainModule;
            String fileName = mainModule.FileName;
            if (Path.GetFileName(fileName).ToLower() == "odbcad32.exe") {
              found = true;
              break;
            }
          }
        }
      } catch (Exception) {
      }
      return found;
    }

    public static bool OpenOdbcAdministrationVista(Window wndParent) {
      return OpenOdbcAdministrationOldWindows(wndParent);
    }

    // start odbc administration on other windows versions than Vista
    public static bool OpenOdbcAdministrationOldWindows(Window wndParent) {
      // Starts the administrator and blocks until it exits, polling every 10 ms and calling
      // Wizard.DoEvents between polls. The result is false only when Start reports that no new
      // process was started.
      bool ret = false;
      Process proc = new Process();
      proc.StartInfo.FileName = "odbcad32.exe";
      if (proc.Start()) {
        while (!proc.WaitForExit(10)) {
          Wizard.DoEvents();
        }
        ret = true;
      }
      return ret;
    }


    /// <summary>
    /// Allocates a temporary ODBC environment and declares ODBC 3 behaviour. It then adds system
    /// DSNs followed by user DSNs to the given collection and refreshes DriverInfos. The handle is
    /// freed in finally even when enumeration throws, and a failed allocation or version setting
    /// raises DatabaseException.
    /// </summary>
    public static void CollectConnections(DatabaseConnections connections) {

      IntPtr henv = IntPtr.Zero;
      try {

        // Allocate an environment
        if (SQLAllocHandle(SQL_HANDLE_ENV, henv, out henv) == SQL_SUCCESS) {

          // We use the latest ODBC standard. Enumeration will stop with ODBC version 2.
          if (SQLSetEnvAttr(henv, SQL_ATTR_ODBC_VERSION, (IntPtr)SQL_OV_ODBC3, 0) == SQL_SUCCESS) {
            EnumerateDataSources(henv, DnsType.System, connections);
            EnumerateDataSources(henv, DnsType.User, connections);
            CollectDriverInfos(henv);
          } else {
            throw new DatabaseException("ODBC initialization failed");
          }
        } else {
          throw new DatabaseException("ODBC initialization failed");
        }
      } finally {
        if (henv != IntPtr.Zero)
          SQLFreeHandle(SQL_HANDLE_ENV, henv);
      }
    }


    /// <summary>
    /// Walks the installed drivers with SQLDrivers, starting at SQL_FETCH_FIRST and continuing with
    /// SQL_FETCH_NEXT until a non-success code, such as SQL_NO_DATA at the end, is returned. Only
    /// drivers whose attributes contain FileExtns are stored, and a driver already in the map keeps
    /// its first value.
    /// </summary>
    private static void CollectDriverInfos(IntPtr hEnv) {

      if (DriverInfos == null) {
        DriverInfos = new Dictionary<string, string>();
      }

      StringBuilder driverName = new StringBuilder(1024);
      Int16 driverNameLen = 0;
      char[] driverAttribs = new char[1024];
      Int16 driverAttribsLen = 0;
      int ret = SQLDrivers(hEnv, SQL_FETCH_FIRST, driverName, 1024, ref driverNameLen, driverAttribs, 1024, ref driverAttribsLen);
      while (ret == SQL_SUCCESS || ret == SQL_SUCCESS_WITH_INFO) {
        // driverAttribsLen bounds the copy, so the string keeps the null separators between
        // entries. Example: "APILevel=1\0FileExtns=*.dbf,*.ndx\0" becomes "*.dbf;*.ndx" in the
        // following steps.
        String attributes = new String(driverAttribs, 0, driverAttribsLen);
        if (attributes.Contains(FileExtns)) {
          // ix points just past the key and eos at the null ending that entry, so the substring is
          // the value alone.
          int ix = attributes.IndexOf(FileExtns) + FileExtns.Length;
          int eos = attributes.IndexOf('\0', ix);
          // The semicolon is the separator the file dialog expects between patterns within one
          // filter entry, as built in InitDbFilesFilterAccordingToTheRegistryKey.
          String fileExtns = attributes.Substring(ix, eos - ix).Replace(",", ";"); // separate extensions with comma -> prepare for dialog
          if (!DriverInfos.ContainsKey(driverName.ToString()))
            DriverInfos.Add(driverName.ToString(), fileExtns);
        }
        ret = SQLDrivers(hEnv, SQL_FETCH_NEXT, driverName, 1024, ref driverNameLen, driverAttribs, 1024, ref driverAttribsLen);
      }
    }


    /// <summary>
    /// Adds one new DatabaseConnectionOdbc, named by the DSN, for each DSN of the requested kind;
    /// descriptions are read but not kept. Enumeration must end with SQL_NO_DATA; any other code
    /// raises DatabaseException, and connections already added stay in the collection.
    /// </summary>
    private static void EnumerateDataSources(IntPtr hEnv, DnsType dnsType, DatabaseConnections connections) {

      StringBuilder name = new StringBuilder(MAX_DSN_LENGTH);
      StringBuilder desc = new StringBuilder(1024);
      Int16 nameLen = 0;
      Int16 descLen = 0;
      Int16 direction;
      // The default branch covers values outside the two named members and keeps direction
      // definitely assigned.
      switch (dnsType) {
        case DnsType.System:
          direction = SQL_FETCH_FIRST_SYSTEM;
          break;
        case DnsType.User:
          direction = SQL_FETCH_FIRST_USER;
          break;
        default:
          direction = SQL_FETCH_FIRST_SYSTEM;
          break;
      }

      // Buffer lengths come from the StringBuilder capacities (32 and 1024), so the driver manager
      // stays within them; the same builders are reused for every following fetch.
      int ret = SQLDataSources(hEnv, direction, name, (Int16)name.Capacity, ref nameLen, desc, (Int16)desc.Capacity, ref descLen);
      while (ret == SQL_SUCCESS || ret == SQL_SUCCESS_WITH_INFO) {
        DatabaseConnectionOdbc conn = new DatabaseConnectionOdbc(name.ToString());
        connections.Add(conn);

        ret = SQLDataSources(hEnv, SQL_FETCH_NEXT, name, (Int16)name.Capacity, ref nameLen, desc, (Int16)desc.Capacity, ref descLen);
      }
      if (ret != SQL_NO_DATA) {
        throw new DatabaseException("ODBC connection enumeration failed");
      }
    }


    /// <summary>
    /// Returns true only when Open does not throw; the connection is closed and disposed on
    /// success, and any exception yields false.
    /// </summary>
    public override Boolean TestConnection() {
      OdbcConnection conn = null;
      try {
        OdbcConnectionStringBuilder connStr = new OdbcConnectionStringBuilder();
        FormODBCConnectionString(connStr);
        conn = new OdbcConnection(connStr.ToString());
        conn.Open();
        if (conn.State == ConnectionState.Open) {
          conn.Close();
        }
        conn.Dispose();
      } catch (Exception) {
        return false;
      }
      return true;
    }


    /// <summary>
    /// Only DBQ is reset; ConnectionString and FileDSN stay as they are, so a captured connection
    /// string still takes precedence in FormODBCConnectionString.
    /// </summary>
    public override void ClearConnectionSettings() {
      DBQ = "";
    }

    /// <summary>
    /// Set by ObtainConnectionString from the driver's completed output; once non-empty,
    /// FormODBCConnectionString uses it verbatim instead of DSN, credentials and DBQ.
    /// </summary>
    public String ConnectionString { get; private set; }

    // Ensure odbc suport for the paradox and microsoft access file-based drivers by
    // modifying the FoxPro driver shipped with Windows (its settings are compatible with
    // the Paradox and Microsoft Access drivers supplied by Microsoft).
    public void VerifyDriver(IntPtr mainWndHandle) {
      OdbcConnectionStringBuilder connStr = new OdbcConnectionStringBuilder();
      FormODBCConnectionString(connStr);
      // The returned string is discarded here, but ObtainConnectionString stores it in
      // ConnectionString, so later connections use the completed string.
      ObtainConnectionString(mainWndHandle, connStr.ToString());
    }

    public String ObtainFileDsnConnectionString(IntPtr mainWndHandle) {
      // An empty input string makes SQLDriverConnect with SQL_DRIVER_PROMPT show the driver
      // manager's data source selection dialog, owned by mainWndHandle.
      return ObtainConnectionString(mainWndHandle, "");
    }

    /// <summary>
    /// Allocates environment and connection handles and lets SQLDriverConnect prompt the user to
    /// complete paradoxStr. Whatever SQLDriverConnect returns, the text in outConStr is stored in
    /// ConnectionString and returned, so when nothing was written, both become empty.
    /// </summary>
    public String ObtainConnectionString(IntPtr mainWndHandle, String paradoxStr) {
      IntPtr henv = IntPtr.Zero;
      IntPtr hdbc = IntPtr.Zero;
      // Starts at 1024 but is overwritten by SQLDriverConnect with the length of the completed
      // string.
      Int16 outConnStrLength = 1024;
      StringBuilder outConStr = new StringBuilder(1024);

      try {
        if (SQLAllocHandle(SQL_HANDLE_ENV, henv, out henv) == SQL_SUCCESS) {
          if (SQLSetEnvAttr(henv, SQL_ATTR_ODBC_VERSION, (IntPtr)SQL_OV_ODBC3, 0) == SQL_SUCCESS) {
            // If the connection handle cannot be allocated, no exception is raised and the method
            // returns an empty string.
            if (SQLAllocHandle(SQL_HANDLE_DBC, henv, out hdbc) == SQL_SUCCESS) {
              SQLDriverConnect(hdbc, mainWndHandle, new StringBuilder(paradoxStr), SQL_NTSL, outConStr, 1024, ref outConnStrLength, SQL_DRIVER_PROMPT);
            }
          } else {
            throw new DatabaseException("ODBC initialization failed");
          }
        } else {
          throw new DatabaseException("ODBC initialization failed");
        }
      } finally {
        if (henv != IntPtr.Zero)
          SQLFreeHandle(SQL_HANDLE_ENV, henv);
        // SQLDisconnect runs before the connection handle is freed because ODBC rejects freeing a
        // connection that is still connected; the output string has already been copied into
        // outConStr.
        if (hdbc != IntPtr.Zero) {
          SQLDisconnect(hdbc);
          SQLFreeHandle(SQL_HANDLE_DBC, hdbc);
        }
      }

      ConnectionString = outConStr.ToString();

      return outConStr.ToString();
    }


    // Return a list containing the names of all tables defined in the given connection
    protected override void CollectTables(List<string> tables) {
      OdbcConnection conn = null;
      DataTable tablesTable = null;
      DataTable viewsTable = null;
      try {
        OdbcConnectionStringBuilder connStr = new OdbcConnectionStringBuilder();
        FormODBCConnectionString(connStr);
        conn = new OdbcConnection(connStr.ToString());
        // A DBASE data source triggers the folder check. An IM006 open failure triggers a file
        // prompt and a retry, and any other ODBC error propagates out through the finally, which
        // closes and disposes the connection.
        try {
          conn.Open();
          if (conn.State == ConnectionState.Open
              && conn.DataSource == "DBASE") // connection is Dbf folder
            DoTheDbfFolderRetrieval(connStr, conn);
        } catch (OdbcException odbcEx) {
          ProcessOpenConnectionException(conn, odbcEx);
        }

        // Ask for the database file when the connection could not be opened
        if (conn.State != ConnectionState.Open) {
          RetrieveMissingDbFile(conn);
        }

        // Return immediately when no database connection has been opened successfully
        if (conn.State == ConnectionState.Open) {
          // Owner, name and type columns are located by name because drivers lay out the Tables
          // schema differently.
          tablesTable = conn.GetSchema("Tables");
          int ixColOwner = tablesTable.Columns.IndexOf("TABLE_SCHEM");
          if (ixColOwner == -1) {
            // The Microsoft ODBC Driver for Oracle names the owner column differently. So let's try
            // another name for the owner column.
            ixColOwner = tablesTable.Columns.IndexOf("TABLE_OWNER");
          }
          int ixColName = tablesTable.Columns.IndexOf("TABLE_NAME");
          int ixTableType = tablesTable.Columns.IndexOf("TABLE_TYPE");

          // Gather owners for views
          List<String> viewOwners = new List<String>();

          foreach (DataRow tableRow in tablesTable.Rows) {
            String tableName = tableRow[ixColName].ToString();
            String tableOwner = tableRow[ixColOwner].ToString();
            String tableType = tableRow[ixTableType].ToString();

            AddTableAccordingToTheTablesFilter(tableType, tableOwner, tables, tableName);

            // Gather possible owners of views
            if (!String.IsNullOrEmpty(tableOwner)) {
              if (tableType == "TABLE" || tableType == "VIEW" || tableType == "SYNONYM") {
                if (!viewOwners.Contains(tableOwner)) {
                  viewOwners.Add(tableOwner);
                }
              }
            }
          }

          // Runs only when the filter asks for views and at least one owner was seen, so a driver
          // that reports no owners never triggers the extra Views query.
          if (TablesFilter.View && viewOwners.Count > 0) {
            // Some ODBC implementations don't populate the views into the usual table schema data
            // (e.g. sql server). We have to add views with an additional retrieval. As owners for views
            // we use the current owner and possible owners of regular tables.
            viewsTable = conn.GetSchema("Views");
            foreach (DataRow viewRow in viewsTable.Rows) {
              // The Views schema is read with column positions found in the Tables schema, so it
              // relies on both schemas placing owner and name at the same index.
              String tableName = viewRow[ixColName].ToString();
              String tableOwner = viewRow[ixColOwner].ToString();
              if (viewOwners.Contains(tableOwner)) {
                AddTableToTablesList(tableOwner, tables, tableName);
              }
            }
          }
        }
      } finally {
        if (tablesTable != null)
          tablesTable.Dispose();
        if (viewsTable != null)
          viewsTable.Dispose();
        // Disposal runs on every exit path; State is tested as a flag, so a connection that is
        // open while also in another state is still closed.
        if (conn != null) {
          if ((conn.State & ConnectionState.Open) != 0)
            conn.Close();
          conn.Dispose();
        }
      }
    }

    /// <summary>
    /// When the connection's Database is not an existing directory, this looks for a folder in the
    /// DBQ key of the built string and then in conn.Database. If neither exists and the connection
    /// is open, a folder dialog lets the user pick one, which is applied with ChangeDatabase and
    /// kept in DBQ. Cancelling leaves everything unchanged.
    /// </summary>
    private void DoTheDbfFolderRetrieval(OdbcConnectionStringBuilder connStr, OdbcConnection conn) {
      if (!Directory.Exists(conn.Database)) {
        OdbcConnectionStringBuilder s = new OdbcConnectionStringBuilder(conn.ConnectionString);
        string dbq = string.Empty;
        try {
          // Reading a key the builder does not hold throws, so the catch turns a missing DBQ into
          // an empty value.
          dbq = connStr["DBQ"] as string;
        } catch (Exception) {
        }
        bool fileAssigned = (!String.IsNullOrEmpty(dbq)) && Directory.Exists(dbq);

        // use this if above fails, don't know if this might also contain mistake in Windows when it didn't find the _MemTables folder
        if (!fileAssigned) {
          fileAssigned = Directory.Exists(conn.Database);
        }
        if (!fileAssigned && (conn.State & ConnectionState.Open) != 0) {

          FolderBrowserDialog dataFolderBrowserDlg = InitDbfFolderBrowserDlg();
          if (dataFolderBrowserDlg.ShowDialog() == DialogResult.OK) {
            // Inform connection about a new database file/folder
            conn.ChangeDatabase(dataFolderBrowserDlg.SelectedPath);
            DBQ = dataFolderBrowserDlg.SelectedPath;
          }
        }
      }
    }

    /// <summary>
    /// The dialog starts at DefaultDataPath and hides the new-folder button.
    /// </summary>
    private FolderBrowserDialog InitDbfFolderBrowserDlg() {
      FolderBrowserDialog dataFolderBrowserDlg = new FolderBrowserDialog {
        Description = Wizards.GetString("DB_OdbcDbfFolderTitle"),
        ShowNewFolderButton = false,
        SelectedPath = DefaultDataPath
      };
      return dataFolderBrowserDlg;
    }

    /// <summary>
    /// Same check as the folder case but for files: first DBQ from the connection's own string,
    /// then conn.Database. When neither names an existing file and the connection is open, an
    /// open-file dialog is shown, filtered by the extensions of the DSN's driver. The system
    /// registry is tried before the user registry, and without a matching filter no dialog appears.
    /// </summary>
    private void RetrieveMissingDbFile(OdbcConnection conn) {
      OdbcConnectionStringBuilder s = new OdbcConnectionStringBuilder(conn.ConnectionString);
      string dbq = string.Empty;
      try {
        dbq = s["DBQ"] as string;
      } catch (Exception) {
      }
      bool fileAssigned = (!String.IsNullOrEmpty(dbq)) && File.Exists(dbq);

      // use this if above fails, don't know if this might also contain mistake in Windows when it didn't find the _MemTables folder
      if (!fileAssigned) {
        fileAssigned = File.Exists(conn.Database);
      }
      if (!fileAssigned && (conn.State & ConnectionState.Open) != 0) {
        Microsoft.Win32.OpenFileDialog openDbFile = new Microsoft.Win32.OpenFileDialog {
          Title = Wizards.GetString("ODBC_DbGetFileTitle"),
          InitialDirectory = !String.IsNullOrEmpty(conn.Database) ? conn.Database : DefaultDataPath
        };

        Boolean foundFilter = InitSystemDsnFilesFilter(openDbFile);

        if (!foundFilter) {
          foundFilter = InitUserDsnFilesFilter(openDbFile);
        }

        if (foundFilter) {
          var showDlgResult = openDbFile.ShowDialog();
          // GetValueOrDefault is false for both null and false, so only a confirmed choice passes.
          if (showDlgResult.GetValueOrDefault() && showDlgResult.HasValue) {
            // Inform connection about a new database file/folder
            conn.ChangeDatabase(openDbFile.FileName);
            DBQ = openDbFile.FileName;
          }
        }
      }
    }

    /// <summary>
    /// Handles only IM006 as the first error. It prompts for the database file, trying user-DSN
    /// extensions before system ones, writes the choice into the connection's DBQ key and reopens,
    /// letting any new failure propagate. Every other ODBC error is rethrown; after a cancel, or
    /// when no filter is found, the connection stays closed.
    /// </summary>
    private void ProcessOpenConnectionException(OdbcConnection conn, OdbcException odbcEx) {
      if (odbcEx.Errors.Count > 0 && odbcEx.Errors[0].SQLState == "IM006") { // 'Driver's SetConnectAttr failed'
        // For Access database it could be either because of mdb or accdb file
        Microsoft.Win32.OpenFileDialog openDbFile = new Microsoft.Win32.OpenFileDialog {
          Title = Wizards.GetString("ODBC_DbGetFileTitle"),
          InitialDirectory = !String.IsNullOrEmpty(conn.Database) ? conn.Database : DefaultDataPath
        };

        Boolean foundFilter = InitUserDsnFilesFilter(openDbFile);

        if (!foundFilter) {
          foundFilter = InitSystemDsnFilesFilter(openDbFile);
        }

        if (foundFilter) {
          var showDlgResult = openDbFile.ShowDialog();
          if (showDlgResult.GetValueOrDefault() && showDlgResult.HasValue) {
            DBQ = openDbFile.FileName;
            OdbcConnectionStringBuilder s = new OdbcConnectionStringBuilder(conn.ConnectionString);
            // Add sets the DBQ key and replaces any earlier value, so the reopen points at the
            // chosen file.
            s.Add("DBQ", DBQ);
            conn.ConnectionString = s.ToString();
            conn.Open();
          }
        }
      } else
        throw odbcEx;
    }

    /// <summary>
    /// The machine-wide DSN list, whose values map each DSN name to its driver description.
    /// </summary>
    private Boolean InitSystemDsnFilesFilter(Microsoft.Win32.OpenFileDialog openDbFile) {
      var drvInfo = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ODBC\\ODBC.INI\\ODBC Data Sources");
      return InitDbFilesFilterAccordingToTheRegistryKey(drvInfo, openDbFile);
    }

    /// <summary>
    /// The same lookup in the current user's DSN list.
    /// </summary>
    private Boolean InitUserDsnFilesFilter(Microsoft.Win32.OpenFileDialog openDbFile) {
      var drvInfo = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\ODBC\\ODBC.INI\\ODBC Data Sources");
      return InitDbFilesFilterAccordingToTheRegistryKey(drvInfo, openDbFile);
    }

    /// <summary>
    /// Reads this connection's Name as a value under the key to get the driver description, then
    /// uses that driver's extensions as both display text and pattern. Example: "*.mdb;*.accdb"
    /// gives "*.mdb;*.accdb|*.mdb;*.accdb". Returns false when the key, the DSN entry or the
    /// extensions are absent; DriverInfos must already exist.
    /// </summary>
    private Boolean InitDbFilesFilterAccordingToTheRegistryKey(Microsoft.Win32.RegistryKey drvInfo, Microsoft.Win32.OpenFileDialog openDbFile) {
      if (drvInfo != null) {
        var val = drvInfo.GetValue(Name) as string;
        if (val != null) {
          if (DriverInfos.ContainsKey(val)) {
            openDbFile.Filter = DriverInfos[val] + "|" + DriverInfos[val];
            return true;
          }
        }
      }
      return false;
    }

    protected override void CollectFields(string tableName, List<DatabaseField> fields) {
      OdbcConnection conn = null;
      DataTable columnsTable = null;

      // Split prefix and localTableName
      string localTableName = tableName;
      string prefix = String.Empty;
      // Splits at the first dot into an owner prefix and a local name; no dot, or a dot at index
      // 0, leaves the name whole. Example: "dbo.Orders" matches owner dbo and table Orders, while
      // "Orders" matches that table under every owner.
      int ix = tableName.IndexOf('.');
      if (ix > 0) {
        prefix = tableName.Substring(0, ix);
        localTableName = tableName.Substring(ix + 1);
      }

      try {
        OdbcConnectionStringBuilder connStr = new OdbcConnectionStringBuilder();
        FormODBCConnectionString(connStr);
        conn = new OdbcConnection(connStr.ToString());
        conn.Open();
        // Requested without restrictions, so every column of every table is returned and matched
        // here row by row.
        columnsTable = conn.GetSchema("Columns");
        int ixColName = columnsTable.Columns.IndexOf("COLUMN_NAME");
        int ixColTable = columnsTable.Columns.IndexOf("TABLE_NAME");
        int ixColOwner = columnsTable.Columns.IndexOf("TABLE_SCHEM");
        int ixColSize = columnsTable.Columns.IndexOf("COLUMN_SIZE");
        if (ixColOwner == -1) {
          // The Microsoft ODBC Driver for Oracle names the owner column differently. So let's try
          // another name for the owner column.
          ixColOwner = columnsTable.Columns.IndexOf("TABLE_OWNER");
        }
        // Matching fields are appended in the driver's row order; the caller's list is extended,
        // not cleared.
        foreach (DataRow colRow in columnsTable.Rows) {
          String colName = colRow[ixColName].ToString();
          String colTable = colRow[ixColTable].ToString();
          String colOwner = colRow[ixColOwner].ToString();
          bool found = prefix.Length > 0 ? colOwner == prefix && colTable == localTableName : colTable == localTableName;
          if (found) {
            // A size is passed only when the driver reports a COLUMN_SIZE value.
            if (ixColSize >= 0 && !colRow.IsNull(ixColSize))
              fields.Add(new DatabaseField(colName, Int32.Parse(colRow[ixColSize].ToString())));
            else
              fields.Add(new DatabaseField(colName));
          }
        }
      } finally {
        if (columnsTable != null)
          columnsTable.Dispose();
        if (conn != null) {
          if ((conn.State & ConnectionState.Open) != 0)
            conn.Close();
          conn.Dispose();
        }
      }
    }

    /// <summary>
    /// A non-empty ConnectionString wins outright and replaces connStr's contents. Otherwise it
    /// uses FILEDSN when FileDSN is set, else DSN with Name, plus UID and PWD when non-empty and
    /// DBQ when set. Example: Name "Sales", UserID "u", empty Password and empty DBQ give
    /// DSN=Sales;UID=u. UserID and Password are read through Length, so they are expected to be
    /// non-null.
    /// </summary>
    private void FormODBCConnectionString(OdbcConnectionStringBuilder connStr) {
      if (String.IsNullOrEmpty(ConnectionString)) {
        if (String.IsNullOrEmpty(FileDSN)) {
          connStr.Add("DSN", Name);
        } else {
          connStr.Add("FILEDSN", FileDSN);
        }
        if (UserID.Length > 0) {
          connStr.Add("UID", UserID);
        }
        if (Password.Length > 0) {
          connStr.Add("PWD", Password);
        }
        if (!String.IsNullOrEmpty(DBQ)) {
          connStr.Add("DBQ", DBQ);
        }
      } else {
        connStr.ConnectionString = ConnectionString;
      }
    }
  }
}
