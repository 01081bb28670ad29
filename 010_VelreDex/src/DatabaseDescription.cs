/*
 * Bindable data behind the database connection wizard. It holds the chosen connection type, the
 * connection name and the description, and raises change notifications so bound pages refresh. On
 * first use it loads the existing ODBC and OLE DB connections, which are used to pick a default
 * name and to reject duplicate names. A static factory maps each connection type to its subclass.
 * StoreConnection saves according to Technology. Helper methods test OLE DB and Oracle connection
 * strings by opening and then closing a connection.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using Microsoft.Win32;
using System.Windows;
using Dravenex.Windows;
using System.ComponentModel;

namespace VelreDex {
	public partial class DatabaseDescription: WizardData, IDisposable {
		/// <summary>
		/// Cache filled on first read of Connections; this class never clears it.
		/// </summary>
		protected DatabaseConnections		_connections	= null;
		protected DatabaseConnectionType	_connectionType	= DatabaseConnectionType.Access;
		protected string					_name			= String.Empty;
		protected string					_description	= String.Empty;
		protected GenericItemData<DatabaseConnectionType>[] _allConnectionTypes = null;

		public DatabaseDescription(DatabaseWizard wizard): base(wizard) {
            // Picks the first name of the form connN, starting at conn1, that no existing
            // connection uses; if conn1 and conn2 exist, the name becomes conn3. This comparison
            // is case-sensitive. Reading Connections here triggers the connection load.
            if(!wizard.PreloadWizard) {
                int id = 1;
                while(true) {
                    string sName = String.Format("conn{0}", id);
                    bool dup = false;
                    foreach(DatabaseConnection c in this.Connections) {
                        if(c.Name == sName) {
                            dup = true;
                            break;
                        }
                    }
                    if(!dup) {
                        Name = sName;
                        break;
                    }
                    id++;
                }
            }
		}

		#region Public properties
		public new DatabaseWizard Wizard { get { return (DatabaseWizard)base.Wizard; } }

		public DatabaseConnectionType ConnectionType { 
			get { return _connectionType; } 
			set { 
				if(value != _connectionType) {
					_connectionType = value;
					// Also announces the three derived properties below, because each is computed
					// from _connectionType.
					OnPropertyChanged("ConnectionType");
					OnPropertyChanged("ConnectionTypeIntro");
					OnPropertyChanged("IsNameEnabled");
					OnPropertyChanged("IsDescriptionEnabled");
				}
			}
		}

		public string Name { 
			get { return _name; } 
			set { 
				if(value != _name) {
					_name = value; 
					OnPropertyChanged("Name");
				}
			}
		}

		public string Description {
			get { return _description; }
			set { 
				if(value != _description) {
					_description = value; 
					OnPropertyChanged("Description");
				}
			}
		}

		public DatabaseConnections Connections {
			get {
				if(_connections == null) {
					// ODBC enumeration errors are shown in a message box and OLE DB errors are
					// ignored; either way the list keeps whatever was added before the failure.
					_connections = new DatabaseConnections();

					try {
						foreach(DatabaseConnection ds in DatabaseConnections.GetOdbcConnections()) {
							_connections.Add(ds);
						}
					}
					catch(Exception e) {
						MessageBox.Show(e.Message);
					}
					try {
						foreach(DatabaseConnection ds in DatabaseConnections.GetOleDbConnections()) {
							_connections.Add(ds);
						}
					}
					catch(Exception) {
					}
				}
				return _connections;
			}
		}

		public string ConnectionTypeIntro {
			get {
				// The resource key is built from the enum member name; for example Odbc gives
				// DB_ConnectionTypeIntro_Odbc.
				string sKey = "DB_ConnectionTypeIntro_" + Enum.GetName(typeof(DatabaseConnectionType), _connectionType);
				return Wizards.GetString(sKey);
			}
		}

        /// <summary>
        /// OLE DB by default; subclasses override this to change how StoreConnection saves.
        /// </summary>
        public virtual DatabaseConnectionTechnology Technology {
            get {
                return DatabaseConnectionTechnology.OleDB;
            }
        }

		public bool IsNameEnabled {
			get {
				// For ODBC the name comes from the ODBC administration dialog rather than from
				// user input, so name and description editing are turned off.
				return _connectionType != DatabaseConnectionType.Odbc;
			}
		}

		public bool IsDescriptionEnabled {
			get {
				return _connectionType != DatabaseConnectionType.Odbc;
			}
		}

		public GenericItemData<DatabaseConnectionType>[] AllConnectionTypes {
			get {
				if(_allConnectionTypes == null)
					CreateAllConnectionTypes();
				return _allConnectionTypes;
			}
		}
		#endregion

		/// <summary>
		/// Returns an empty string when the name is acceptable, or a localized message ending in a
		/// newline. The check is skipped for ODBC. The uniqueness test ignores case, so Conn1
		/// clashes with an existing conn1.
		/// </summary>
		public string ValidationConnectionName() {
			if(IsNameEnabled) {
				if(Name.Length == 0) {
					return Wizards.GetString("DB_MsgEnterConnectionName") + Environment.NewLine;
				}
				else {
					bool b = true;
					foreach(DatabaseConnection c in Connections) {
						if((c.Name.ToLower()) == Name.ToLower()) {
							b = false;
							break;
						}
					}
					if(!b) {
						return Wizards.GetString("DB_MsgEnterUniqueConnectionName") + Environment.NewLine;
					}
				}
			}
			return String.Empty;
		}

		public override void CopyFrom(WizardData data) {
			base.CopyFrom(data);
			DatabaseDescription desc = data as DatabaseDescription;
			if(desc != null) {
				// Assigns through the setters, so bound pages are notified about each copied
				// value.
				ConnectionType	= desc.ConnectionType;
				Name			= desc.Name;
				Description		= desc.Description;
			}
		}

		public static DatabaseDescription CreateFromConnectionType(DatabaseConnectionType connType, DatabaseWizard wizard) {
			switch(connType) {
				case DatabaseConnectionType.Text:		return new DatabaseDescriptionText(wizard); 
				case DatabaseConnectionType.Excel:		return new DatabaseDescriptionExcel(wizard);
				case DatabaseConnectionType.Access:		return new DatabaseDescriptionAccess(wizard);
				case DatabaseConnectionType.SqlServer:	return new DatabaseDescriptionSqlServer(wizard);
				case DatabaseConnectionType.Oracle:		return new DatabaseDescriptionOracle(wizard);
				case DatabaseConnectionType.Odbc:       return new DatabaseDescriptionOdbc(wizard);
				case DatabaseConnectionType.OleDb:      return new DatabaseDescriptionOleDb(wizard);
			}
			// Any type not listed falls back to the plain base description.
			return new DatabaseDescription(wizard);
		}

		#region Methods
		public void StoreConnection() {
            switch(Technology) {
                case DatabaseConnectionTechnology.OleDB:
                    try {
                            // CreateSubKey opens or creates the key under the current user, and it
                            // is disposed at once. Any exception from this step or from saving is
                            // shown in a message box.
                            using(RegistryKey rk = Registry.CurrentUser.CreateSubKey(DatabaseConnectionOleDb.RegistryKey)) {
                            }
                            StoreConnectionOleDb();
                        }
                        catch(Exception ex) {
                            MessageBox.Show(ex.Message);
                        }
                    break;
                case DatabaseConnectionTechnology.Odbc:
                    // Any other Technology value stores nothing.
                    StoreConnectionOdbc();
                    break;
            }
		}

		protected void CreateAllConnectionTypes() {
			// The array order is the order in which the types are offered in the list, each with a
			// localized label and an icon.
			_allConnectionTypes = new GenericItemData<DatabaseConnectionType>[] {
				new GenericItemData<DatabaseConnectionType>(Wizards.GetString("DB_ConnType_Access"),	    DatabaseConnectionType.Access,		Wizards.GetImage("IcoDbTypeAccess.png")),
                new GenericItemData<DatabaseConnectionType>(Wizards.GetString("DB_ConnType_SqlServer"), DatabaseConnectionType.SqlServer,   Wizards.GetImage("IcoDbTypeMsSQL.png")),
                new GenericItemData<DatabaseConnectionType>(Wizards.GetString("DB_ConnType_Odbc"),	    DatabaseConnectionType.Odbc,	    Wizards.GetImage("IcoDbTypeODBC.png")),
                new GenericItemData<DatabaseConnectionType>(Wizards.GetString("DB_ConnType_Excel"),	    DatabaseConnectionType.Excel,	    Wizards.GetImage("IcoDbTypeExcel.png")),
                new GenericItemData<DatabaseConnectionType>(Wizards.GetString("DB_ConnType_Text"),	    DatabaseConnectionType.Text,	    Wizards.GetImage("IcoDbTypeText.png")),
                new GenericItemData<DatabaseConnectionType>(Wizards.GetString("DB_ConnType_Oracle"),    DatabaseConnectionType.Oracle,		Wizards.GetImage("IcoDbTypeOracle.png")),
                new GenericItemData<DatabaseConnectionType>(Wizards.GetString("DB_ConnType_OleDb"),	    DatabaseConnectionType.OleDb,	    Wizards.GetImage("IcoDbTypeOLEDB.png")),
            };
		}

        /// <summary>
        /// Returns true only when Open succeeds and the state includes Open; on an exception it
        /// returns false and fills errorMessage. The connection is closed if open and disposed in
        /// every case.
        /// </summary>
        protected bool CheckOleDbConnection(string connectionString, out string errorMessage) {
            errorMessage = String.Empty;
            bool connected = false;
            OleDbConnection conn = new OleDbConnection();
            try {
                conn.ConnectionString = connectionString;
                conn.Open();
                if((conn.State & ConnectionState.Open) != 0) {
                    connected = true;
                }
            } catch(Exception ex) {
                errorMessage = GetOleDbCorrectErrorMessage(connectionString, ex);                
            } finally {
                if(conn != null) {
                    if((conn.State & ConnectionState.Open) != 0) {
                        conn.Close();
                    }
                    conn.Dispose();
                }
            }            
            return connected;
        }

        /// <summary>
        /// If the connection string cannot be parsed, the original exception text is returned. If
        /// it names the MSDASQL provider and the failure was an ArgumentException, a localized
        /// message about that provider is returned instead.
        /// </summary>
        private string GetOleDbCorrectErrorMessage(string connectionString, Exception ex){
            string result;
            OleDbConnectionStringBuilder builder;
            try {
                builder = new OleDbConnectionStringBuilder(connectionString);
            } catch(ArgumentException) {
                return ex.Message;
            }
            if(builder.Provider.Contains("MSDASQL") && ex is ArgumentException)
                result = Wizards.GetString("DB_ODBCPrividerNotSupported");            
            else 
                result = ex.Message;
            return result;
            
        }                

        /// <summary>
        /// Same open, check and close pattern as CheckOleDbConnection, but it reports the raw
        /// exception message.
        /// </summary>
        protected bool CheckOracleConnection(string connectionString, out string errorMessage) {
            errorMessage = string.Empty;
            bool connected = false;
            OracleConnection conn = new OracleConnection();
            try {
                conn.ConnectionString = connectionString;
                conn.Open();
                if((conn.State & ConnectionState.Open) != 0) {
                    connected = true;
                }
            }
            catch(Exception ex) {
                errorMessage = ex.Message;
            }
            finally {
                if((conn.State & ConnectionState.Open) != 0) {
                    conn.Close();
                }
                conn.Dispose();
            }
            return connected;
        }

		protected void StoreConnectionOleDb() {
			// Builds the connection string and saves it under the current Name.
			string sConnStr = CreateConnectionString(false);
            DatabaseConnectionOleDb.SaveConnection(Name, sConnStr);
		}

		protected void StoreConnectionOdbc() {
            // ODBC connection are defined in ODBC administration that already added required connection. 
            // We don't need to persist it extra.
        }

		/// <summary>
		/// Drops the icon references of the cached connection type entries; nothing happens if the
		/// list was never built.
		/// </summary>
		protected void ClearAllConnectionTypesCollectionImages() {
			if(_allConnectionTypes != null) {
				foreach(GenericItemData<DatabaseConnectionType> item in _allConnectionTypes) {
					if(item.Icon != null) {
						item.Icon = null;
					}
				}
			}
		}

		/// <summary>
		/// Virtual so subclasses can add their own cleanup.
		/// </summary>
		public virtual void Dispose() {
			ClearAllConnectionTypesCollectionImages();
		}
		#endregion
	}
}
