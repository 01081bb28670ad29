/*
 * Description for ODBC connections. It fixes both the connection type and Technology to ODBC, so
 * StoreConnection saves nothing, and it takes the connection name from the system ODBC
 * administration dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Data.OleDb;

namespace VelreDex {
    public class DatabaseDescriptionOdbc: DatabaseDescription {

		public DatabaseDescriptionOdbc(DatabaseWizard wizard): base(wizard) {
			_connectionType = DatabaseConnectionType.Odbc;
		}

        public override DatabaseConnectionTechnology Technology {
            get {
                return DatabaseConnectionTechnology.Odbc;
            }
        }

        public override DatabaseConnectionType GetConnectionType() {
			return DatabaseConnectionType.Odbc;
		}

        /// <summary>
        /// Opens the ODBC administration dialog owned by the wizard window. A non-empty returned
        /// name becomes the connection name; it is assigned to the field directly, so no change
        /// notification is raised.
        /// </summary>
        public bool EditOdbcConnectionString() {
            var odbcName = DatabaseConnectionOdbc.OpenOdbcAdministration(this.Wizard.Window.Window);
            bool isODBCSelected = !string.IsNullOrEmpty(odbcName);
            if (isODBCSelected)
                _name = odbcName;
            
            return isODBCSelected;
        }

        /// <summary>
        /// Gathers the current ODBC connections and returns the first whose name is not in the
        /// cached Connections list, or an empty string if there is none. Here isNew is set when the
        /// name already exists in the cache.
        /// </summary>
        protected string FindNewConnection() {
            var oldConnections = Connections;
            var actualConnections = new DatabaseConnections();
            DatabaseConnectionOdbc.CollectConnections(actualConnections);
            string newName = string.Empty;
            foreach (DatabaseConnection conn in actualConnections) {
                var isNew = false;
                foreach (DatabaseConnection oldConn in oldConnections) {
                    if (oldConn.Name == conn.Name) {
                        isNew = true;
                        break;
                    }
                }
                if (!isNew) {
                    newName = conn.Name;
                    break;
                }
            }
            
            return newName;
        }
	}
}
