using System;

namespace VelreDex {
	public partial class DatabaseDescription {
		/// <summary>
		/// The connection type this description stands for; each subclass gives its own.
		/// </summary>
		public virtual DatabaseConnectionType GetConnectionType() {
			return _connectionType;
		}

		/// <summary>
		/// The OLE DB connection string of the description; each subclass builds its own.
		/// </summary>
		public virtual string CreateConnectionString(bool bIgnoreCatalog) {
			return String.Empty;
		}
	}
}
