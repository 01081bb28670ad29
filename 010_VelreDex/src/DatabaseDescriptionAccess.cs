/*
 * Holds the settings for a Microsoft Access connection (file path, user name, password), validates
 * them for the wizard's bound fields, and turns them into an OLE DB connection string whose
 * provider is picked from the file extension. The properties raise change notifications that the
 * page bindings and validation rely on. BrowseAccessFile fills FilePath from a file dialog, and
 * TestConnection passes the built string to CheckOleDbConnection and shows failures in a message
 * box.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Text;
using Dravenex.Windows.Data;

namespace VelreDex
{
    public class DatabaseDescriptionAccess : DatabaseDescription, IDataValidation
    {
        /// <summary>
        /// Fields start as empty strings because GetError and CreateConnectionString read their
        /// Length.
        /// </summary>
        private string _filePath = string.Empty;
        private string _userName = string.Empty;
        private string _password = string.Empty;

        public DatabaseDescriptionAccess(DatabaseWizard wizard)
            : base(wizard)
        {
            _connectionType = DatabaseConnectionType.Access;
            
        }

        public string GetError(string columnName)
        {
            StringBuilder errors = new StringBuilder();

            // A null or empty column name asks for every field's errors at once, for a whole-page
            // check.
            bool bAllProps = string.IsNullOrEmpty(columnName);

            if (bAllProps || columnName == "Name")
                errors.Append(ValidationConnectionName());

            if (bAllProps || columnName == "FilePath")
            {
                if (FilePath.Length == 0)
                    errors.Append(Wizards.GetString("DB_MsgSelectFile") + Environment.NewLine);
                else
                {
                    // The FileInfo constructor throws on a malformed path, which is reported as an
                    // invalid name rather than as a missing file.
                    try
                    {
                        FileInfo info = new FileInfo(FilePath);
                        if (!info.Exists)
                            errors.Append(Wizards.GetString("DB_MsgFileNotFound") + Environment.NewLine);
                    }
                    catch (Exception)
                    {
                        errors.Append(Wizards.GetString("DB_MsgFileNameNotValid") + Environment.NewLine);

                    }
                }
            }
            // Trim drops the newline after the last message, and null rather than an empty string
            // means no errors. Example: a valid Name with an empty FilePath gives only the
            // select-file text.
            return errors.Length > 0 ? errors.ToString().Trim() : null;
        }


        public string GetWarning(string columnName)
        {
            return null;
        }


        
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                // Raising the notification only on a real change avoids redundant binding and
                // validation refreshes.
                if (value != _filePath)
                {
                    _filePath = value;
                    OnPropertyChanged("FilePath");  
                }
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                if (value != _userName)
                {
                    _userName = value;
                    OnPropertyChanged("UserName");
                }
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                if (value != _password)
                {
                    _password = value;
                    OnPropertyChanged("Password");
                }
            }
        }

        public override void CopyFrom(WizardData data)
        {
            base.CopyFrom(data);
            // Access-specific fields are copied only when the source is also an Access
            // description; going through the setters raises their change notifications.
            DatabaseDescriptionAccess dbData = data as DatabaseDescriptionAccess;
            if (dbData != null)
            {
                FilePath = dbData.FilePath;
                UserName = dbData.UserName;
                Password = dbData.Password;
            }
        }

        public override DatabaseConnectionType GetConnectionType()
        {
            return DatabaseConnectionType.Access;
        }

        /// <summary>
        /// bIgnoreCatalog has no effect here. An empty string comes back when the file does not
        /// exist, when its extension is neither .mdb nor .accdb, or when any step throws.
        /// </summary>
        public override string CreateConnectionString(bool bIgnoreCatalog)
        {
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();

            try
            {
                FileInfo info = new FileInfo(FilePath);
                if (info.Exists)
                {
                    // Lower-casing makes the match case-insensitive, so a file ending in .MDB
                    // still takes the Jet branch.
                    switch (info.Extension.ToLower())
                    {
                        case ".mdb":
                            {
                                builder.Add("Provider", "Microsoft.Jet.OLEDB.4.0");
                                builder.Add("Data Source", FilePath);
                                builder.Add("Persist Security Info", false);
                                // Only the .mdb branch passes a user ID; .accdb gets just the
                                // database password. Example: an .accdb file with password p
                                // yields the ACE provider, the path as data source and Jet
                                // OLEDB:Database Password=p.
                                if (UserName.Length > 0)
                                    builder.Add("User ID", UserName);
                                if (Password.Length > 0)
                                    builder.Add("Jet OLEDB:Database Password", Password);

                                return builder.ConnectionString;
                            }
                        case ".accdb":
                            {
                                builder.Add("Provider", "Microsoft.ACE.OLEDB.12.0");
                                builder.Add("Data Source", FilePath);
                                if (Password.Length > 0)
                                builder.Add("Jet OLEDB:Database Password", Password);
                                if (Password.Length == 0)
                                    builder.Add("Persist Security Info", false);
                                return builder.ConnectionString;
                            }
                    }
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        public void BrowseAccessFile()
        {
            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Title = Wizards.GetString("DB_TitleBrowseDatabaseFile");
            dlg.Filter = Wizards.GetString("DB_FileFilterAccess");
            dlg.FileName = FilePath;

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog(this.Wizard.Window.Window);
            // Only a confirmed selection replaces FilePath; cancelling keeps the previous path.
            if (result.Value)
                FilePath = dlg.FileName;
        }

        public bool TestConnection(bool bShowSuccess)
        {
            // bIgnoreCatalog false has no effect for Access, so this is the same string that is
            // stored.
            string strConnect = CreateConnectionString(false);
            string strMessage;
            bool bConnected = CheckOleDbConnection(strConnect, out strMessage);

            // Failures are always shown. Success is shown only when bShowSuccess is true, as the
            // page's test command passes, while the finish handler passes false.
            if (!bConnected)
            {
                System.Windows.MessageBox.Show(string.Format(Wizards.GetString("DB_MsgConnectionTestFailure"), strMessage), 
                    Wizards.GetString("DB_MsgCaption"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            else if (bShowSuccess)
            {
                System.Windows.MessageBox.Show(Wizards.GetString("DB_MsgConnectionTestSuccess"), 
                    Wizards.GetString("DB_MsgCaption"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
            return bConnected;
        }
    }
}
