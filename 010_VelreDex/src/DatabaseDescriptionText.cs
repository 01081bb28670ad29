/*
 * Describes a folder of text files as a database for the wizard. It keeps folder, header, format,
 * delimiter and code-page settings, and builds a Jet OLE DB text connection string over that
 * folder. Each .txt file is treated as a table, with its settings mirrored to a schema.ini in the
 * same folder. CollectTextFiles scans the .txt files and the schema.ini sections into TextFile
 * objects, and selecting one swaps Columns to that file's list. GeneratePreview first rewrites
 * schema.ini from every TextFile, then reads up to ten rows through OLE DB, and ModifyPreviewStyle
 * turns them into a DataTable plus matching GridView columns. TextFile and Column parse and write
 * their own schema.ini entries.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using VelreDex;

using System.Windows.Forms;

using Dravenex;
using Dravenex.Data;
using Dravenex.Numbers;
using Dravenex.Numbers.Standard;
using Dravenex.Utilities;
using Dravenex.Windows;
using Dravenex.Windows.Data;

using LabelManager2;



namespace VelreDex
{
	/// <summary>
	/// The wizard UI asks GetError for each bound property through IDataValidation. Nested TextFile
	/// and Column objects keep a reference back to this instance.
	/// </summary>
	public class DatabaseDescriptionText : DatabaseDescription, IDataValidation
	{
		public string DataFilesFolder
		{
			get { return _dataFilesFolder; }
			set
			{
				if (value != _dataFilesFolder)
				{
					_dataFilesFolder = value;
					OnPropertyChanged("DataFilesFolder");
				}
			}
		}
		public bool UseSchema
		{
			get { return _useSchema; }
			set
			{
				// Turning the schema off while the format is Delimited forces TabDelimited, and
				// the FileFormat setter then clears the custom delimiter.
				if (value != UseSchema)
				{
					_useSchema = value;
					OnPropertyChanged("UseSchema");
					if (_useSchema == false && FileFormat == FileFormats.Delimited)
					{
						FileFormat = FileFormats.TabDelimited;
					}
				}
			}
		}
		public bool HasHeader
		{
			get { return _hasHeader; }
			set
			{
				if (value != _hasHeader)
				{
					_hasHeader = value;
					OnPropertyChanged("HasHeader");
				}
			}
		}
		public FileFormats FileFormat
		{
			get { return _fileFormat; }
			set
			{
				if (value != _fileFormat)
				{
					_fileFormat = value;
					OnPropertyChanged("FileFormat");
					// IsCustomDelimiter is derived from the format, so its change notice has to be
					// raised here.
					OnPropertyChanged("IsCustomDelimiter");
					// Delimited falls back to ";" when no delimiter is set. Any other format
					// clears the delimiter, and that change regenerates the preview through the
					// Delimiter setter.
					if (_fileFormat == FileFormats.Delimited)
					{
						if (string.IsNullOrEmpty(Delimiter))
						{
							Delimiter = ";";
						}
					}
					else
					{
						Delimiter = string.Empty;
					}
				}
			}
		}
		public string Delimiter
		{
			get { return _delimiter; }
			set
			{
				if (value != _delimiter)
				{
					_delimiter = value;
					// Every delimiter change regenerates the preview, which also rewrites
					// schema.ini from the current TextFiles.
					GeneratePreview();
					OnPropertyChanged("Delimiter");
				}
			}
		}
		public CodePages CodePage
		{
			get { return _codePage; }
			set
			{
				if (value != _codePage)
				{
					_codePage = value;
					OnPropertyChanged("CodePage");
				}
			}
		}
		public GridView PreviewStyle
		{
			get { return _previewStyle; }
			set
			{
				if (_previewStyle != value)
				{
					_previewStyle = value;
					OnPropertyChanged("PreviewStyle");
				}
			}
		}
		public List<TextFile> TextFiles
		{
			get { return _textFiles; }
			set
			{
				if (value != _textFiles)
				{
					_textFiles = value;
					OnPropertyChanged("TextFiles");
				}
			}
		}
		public ObservableCollection<Column> Columns
		{
			get { return _columns; }
			set
			{
				if (value != _columns)
				{
					_columns = value;
					OnPropertyChanged("Columns");
					// Replacing the list moves the selection to its first column. A null or empty
					// list leaves no column selected.
					if (value == null)
					{
						CurrentColumn = null;
					}
					else
					{
						CurrentColumn = value.Count > 0 ? value[0] : null;
					}
				}
			}
		}

		public TextFile CurrentTextFile
		{
			get { return _currentTextFile; }
			set
			{
				if (value != _currentTextFile)
				{
					_currentTextFile = value;
					// The preview is generated for the newly selected file before Columns switches
					// to that file's list. Selecting null clears both.
					GeneratePreview();
					OnPropertyChanged("CurrentTextFile");
					Columns = value != null ? value.Columns : null;
				}
			}
		}
		public Column CurrentColumn
		{
			get { return _currentColumn; }
			set
			{
				if (value != _currentColumn)
				{
					_currentColumn = value;
					OnPropertyChanged("CurrentColumn");
					// Columns is re-announced so that bindings which depend on the selected column
					// refresh too.
					OnPropertyChanged("Columns");
				}
			}
		}
		public string[][] DataPreview
		{
			get { return _dataPreview; }
			set
			{
				if (value != _dataPreview)
				{
					_dataPreview = value;
					// DataTable and PreviewStyle are rebuilt from the new rows before DataPreview
					// itself is announced.
					ModifyPreviewStyle();
					OnPropertyChanged("DataPreview");
				}
			}
		}
		public DataTable DataTable
		{
			get { return _dataTable; }
			set
			{
				if (_dataTable != value)
				{
					_dataTable = value;
					OnPropertyChanged("DataTable");
				}
			}
		}

		public bool IsCustomDelimiter
		{
			get { return _fileFormat == FileFormats.Delimited; }
		}
		/// <summary>
		/// Built on first access and shared by every instance. The labels come from the Wizards
		/// string resources.
		/// </summary>
		public static GenericItemData<FileFormats>[] AllFileFormats
		{
			get
			{
				if (_allFileFormats == null)
				{
					_allFileFormats = new GenericItemData<FileFormats>[]
					{
                        new GenericItemData<FileFormats>(Wizards.GetString("DB_FormatTabDelimited"), FileFormats.TabDelimited),
						new GenericItemData<FileFormats>(Wizards.GetString("DB_FormatDelimited"), FileFormats.Delimited),
						new GenericItemData<FileFormats>(Wizards.GetString("DB_FormatFixedWidth"), FileFormats.FixedWidth),
					};
				}
				return _allFileFormats;
			}
		}
		public static GenericItemData<CodePages>[] AllCodePages
		{
			get
			{
				if (_allCodePages == null)
				{
					_allCodePages = new GenericItemData<CodePages>[]
					{
						new GenericItemData<CodePages>(Wizards.GetString("DB_CP_ANSI"), CodePages.ANSI),
						new GenericItemData<CodePages>(Wizards.GetString("DB_CP_OEM"), CodePages.OEM),
					};
				}
				return _allCodePages;
			}
		}
		public static GenericItemData<DataTypes>[] AllDataTypes
		{
			get
			{
				if (_allDataTypes == null)
				{
					_allDataTypes = new GenericItemData<DataTypes>[]
					{
						new GenericItemData<DataTypes>(Wizards.GetString("DB_Data_Bit"), DataTypes.Bit),
						new GenericItemData<DataTypes>(Wizards.GetString("DB_Data_Byte"), DataTypes.Byte),
						new GenericItemData<DataTypes>(Wizards.GetString("DB_Data_Short"), DataTypes.Short),
						new GenericItemData<DataTypes>(Wizards.GetString("DB_Data_Long"), DataTypes.Long),
						new GenericItemData<DataTypes>(Wizards.GetString("DB_Data_Currency"), DataTypes.Currency),
						new GenericItemData<DataTypes>(Wizards.GetString("DB_Data_Single"), DataTypes.Single),
						new GenericItemData<DataTypes>(Wizards.GetString("DB_Data_Double"), DataTypes.Double),
						new GenericItemData<DataTypes>(Wizards.GetString("DB_Data_DateTime"), DataTypes.DateTime),
						new GenericItemData<DataTypes>(Wizards.GetString("DB_Data_Text"), DataTypes.Text),
						new GenericItemData<DataTypes>(Wizards.GetString("DB_Data_Memo"), DataTypes.Memo),
					};
				}
				return _allDataTypes;
			}
		}

		/// <summary>
		/// Limits for column width editing: 1 to 1000, default 20, small step 1, big step 10, plain
		/// integer format.
		/// </summary>
		public static Int32NumericValueDescriptor WidthDescriptor
		{
			get
			{
				if (_widthDescriptor == null)
				{
					_widthDescriptor = new Int32NumericValueDescriptor();
					_widthDescriptor.Minimum = 1;
					_widthDescriptor.Maximum = 1000;
					_widthDescriptor.Default = 20;
					_widthDescriptor.StepSmall = 1;
					_widthDescriptor.StepBig = 10;
					_widthDescriptor.Format = "D";
					_widthDescriptor.NumberStyles = NumberStyles.Integer;
				}
				return _widthDescriptor;
			}
		}

		private bool _useSchema;
		private bool _hasHeader;

		private TextFile _currentTextFile;
		private Column _currentColumn;

		/// <summary>
		/// The constructor replaces this default with the application's DefaultDataPath when the
		/// options object is available.
		/// </summary>
		private string _dataFilesFolder = "c:\\CS";
		private FileFormats _fileFormat = FileFormats.Delimited;
		private string _delimiter = ";";
		private CodePages _codePage = CodePages.ANSI;
		private List<TextFile> _textFiles = new List<TextFile>();
		private ObservableCollection<Column> _columns = new ObservableCollection<Column>();
		/// <summary>
		/// Folder scanned by the last CollectTextFiles call. While it equals _dataFilesFolder, the
		/// scan is skipped.
		/// </summary>
		private string _cachedFolder;

		private string[][] _dataPreview;
		private DataTable _dataTable;
		private GridView _previewStyle;

		/// <summary>
		/// Number of data rows read for the preview; the header row is not counted.
		/// </summary>
		private const int maxPreviewRecords = 10;

		private static GenericItemData<FileFormats>[] _allFileFormats;
		private static GenericItemData<CodePages>[] _allCodePages;
		private static GenericItemData<DataTypes>[] _allDataTypes;
		private static Int32NumericValueDescriptor _widthDescriptor;

		public DatabaseDescriptionText( DatabaseWizard wizard )
			: base( wizard )
		{
			_connectionType = DatabaseConnectionType.Text;
			// Options is a COM object, so it is released as soon as the data path has been read.
			LabelManager2.Options opts = Wizard.Application.Options;
			if (opts != null)
			{
				DataFilesFolder = opts.DefaultDataPath;
				Marshal.ReleaseComObject(opts);
			}
		}

		public override DatabaseConnectionType GetConnectionType()
		{
			return DatabaseConnectionType.Text;
		}
		public override string CreateConnectionString( bool bIgnoreCatalog )
		{
			// Data Source is the folder itself, so each text file in it acts as a table. For
			// example, HasHeader true with FixedWidth yields Extended Properties
			// "text;HDR=Yes;FMT=Fixed". Both TabDelimited and Delimited produce FMT=Delimited,
			// because the actual separator comes from the Format entry in schema.ini.
			OleDbConnectionStringBuilder str = new OleDbConnectionStringBuilder();
			str.Add("Provider", "Microsoft.Jet.OLEDB.4.0");
			str.Add("Data Source", _dataFilesFolder);
			StringBuilder ext = new StringBuilder();
			ext.Append(@"text;");
			ext.Append(_hasHeader ? @"HDR=Yes;" : @"HDR=No;");
			ext.Append(_fileFormat == FileFormats.FixedWidth ? @"FMT=Fixed" : @"FMT=Delimited");
			str.Add("Extended Properties", ext.ToString());

			return str.ConnectionString;
		}

		/// <summary>
		/// The dialog opens at the current folder, and cancelling leaves DataFilesFolder unchanged.
		/// </summary>
		public void BrowseTextFileFolder()
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.Description = Wizards.GetString("DB_CaptionFolderDlg");
			dlg.SelectedPath = DataFilesFolder;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				DataFilesFolder = dlg.SelectedPath;
			}
		}
		/// <summary>
		/// Builds the connection string and checks it through the base class. A failure is always
		/// shown together with the provider's error text; success is shown only when bShowSuccess
		/// is true. Returns whether the connection worked.
		/// </summary>
		public bool TestConnection( bool bShowSuccess )
		{
			string csConnectionStr = CreateConnectionString(false);
			string error;
			bool valid = CheckOleDbConnection(csConnectionStr, out error);
			if (!valid)
			{
				System.Windows.MessageBox.Show(
						string.Format(Wizards.GetString("DB_MsgConnectionTestFailure"), error),
						Wizards.GetString("DB_MsgCaption"),
						MessageBoxButton.OK,
						MessageBoxImage.Error);
			}
			else if (bShowSuccess)
			{
				System.Windows.MessageBox.Show(
						Wizards.GetString("DB_MsgConnectionTestSuccess"),
						Wizards.GetString("DB_MsgCaption"),
						MessageBoxButton.OK,
						MessageBoxImage.Information);
			}
			return valid;
		}

		/// <summary>
		/// Rebuilds TextFiles only when the folder differs from the last scanned one.
		/// </summary>
		public void CollectTextFiles()
		{
			if (_dataFilesFolder != _cachedFolder)
			{
				List<TextFile> list = new List<TextFile>();
				try
				{
					DirectoryInfo folder = new DirectoryInfo(_dataFilesFolder);
					if (folder.Exists)
					{
						// The keys are lower-cased file names, so schema.ini section names match
						// the files on disk regardless of case.
						Dictionary<string, TextFile> nextToList = new Dictionary<string, TextFile>();

						FileInfo[] files = folder.GetFiles("*.txt");
						TextFile tf;
						foreach (FileInfo info in files)
						{
							// Each found file starts with the owner-level settings. It is hooked
							// to TextFile_PropertyChanged so that edits to the selected file
							// re-read its columns.
							tf = new TextFile(this);
							tf.FileName = info.Name;
							tf.HasHeader = HasHeader;
							tf.FileFormat = FileFormat;
							tf.Delimiter = Delimiter;
							tf.CodePage = CodePage;
							tf.PropertyChanged += new PropertyChangedEventHandler(TextFile_PropertyChanged);
							list.Add(tf);
							nextToList[tf.FileName.ToLower()] = tf;
						}

						// A section that matches a found file updates that file. A section without
						// a matching .txt file is added as a new TextFile, and it does not get the
						// PropertyChanged handler.
						string schFilePath = SchemaFilePath;
						string[] sections = Win32.GetIniSections(schFilePath);
						TextFile tf2;
						foreach (string s in sections)
						{
							if (nextToList.ContainsKey(s.ToLower()))
							{
								tf2 = nextToList[s.ToLower()];
							}
							else
							{
								tf2 = new TextFile(this);
								tf2.FileName = s;
								list.Add(tf2);
								tf2 = list[list.Count - 1];
							}
							// The owner defaults are applied again, then ReadFromSchemaFile
							// overrides them with whatever keys the section holds.
							tf2.HasHeader = HasHeader;
							tf2.FileFormat = FileFormat;
							tf2.Delimiter = Delimiter;
							tf2.CodePage = CodePage;
							tf2.ReadFromSchemaFile(schFilePath);
						}
					}
					else
					{
						// When the folder is missing, an error is shown with the folder path as
						// the caption, and the list stays empty.
						System.Windows.MessageBox.Show(
								Wizards.GetString("DB_MsgFolderError"),
								_dataFilesFolder,
								MessageBoxButton.OK,
								MessageBoxImage.Error);
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					// Runs even after a swallowed exception, so whatever was collected so far is
					// published. Selecting the first file triggers a preview.
					TextFiles = list;
					CurrentTextFile = list.Count > 0 ? list[0] : null;
				}
				// The folder is recorded even when the scan failed, so it is not rescanned until
				// the folder changes.
				_cachedFolder = _dataFilesFolder;
			}
		}
		/// <summary>
		/// Asks the provider for the selected file's columns: the query with WHERE 0=1 returns no
		/// rows, but the reader's schema table still lists every column. Each schema row becomes a
		/// Column with its position as ordinal, the provider's name and ColumnSize as width; the
		/// type stays at its Text default.
		/// </summary>
		public void CollectColumns()
		{
			//  SELECT* FROM test2.txt WHERE 0=1; returns the table schema information
			if (CurrentTextFile != null)
			{
				ObservableCollection<Column> columns = new ObservableCollection<Column>();
				OleDbConnection conn = null;
				OleDbCommand cmdText = null;
				OleDbDataReader drText = null;
				DataTable schemaCSV = null;
				try
				{
					string connStr = CreateConnectionString(true);
					conn = new OleDbConnection(connStr);
					conn.Open();
					string queryColumns = @"SELECT * FROM " + QuoteTableName(CurrentTextFile.FileName) + " WHERE 0=1;";
					cmdText = new OleDbCommand(queryColumns, conn);
					drText = cmdText.ExecuteReader();

					//  use the DataReader.GetSchemaTable() method to return a DataTable	
					schemaCSV = drText.GetSchemaTable();

					//  each row of the schema table describes one column:
					//  ColumnName	DataType.Name	ColumnSize	AllowDBNull
					foreach (DataRow dr in schemaCSV.Rows)
					{
						Column col = new Column(this);
						col.Ordinal = columns.Count;
						col.Name = dr["ColumnName"].ToString();
						col.Width = (int)dr["ColumnSize"];

						columns.Add(col);
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					if (schemaCSV != null)
					{
						schemaCSV.Dispose();
					}
					if (drText != null)
					{
						drText.Dispose();
					}
					if (cmdText != null)
					{
						cmdText.Dispose();
					}
					if (conn != null && (conn.State & ConnectionState.Open) != 0)
					{
						conn.Close();
					}
					// Assigned in finally, so a failed query leaves the file with an empty column
					// list and nothing selected.
					CurrentTextFile.Columns = columns;
					Columns = columns;
					CurrentColumn = columns.Count > 0 ? columns[0] : null;
				}
			}
			else
			{
				// With no selected file, only the column selection is cleared.
				CurrentColumn = null;
			}
		}

		/// <summary>
		/// Deletes schema.ini and writes one section per TextFile, in list order. An exception
		/// stops the writing at that point and is ignored.
		/// </summary>
		public void WriteSchemaFile()
		{
			try
			{
				string schFilePath = SchemaFilePath;
				File.Delete(schFilePath);
				foreach (TextFile tf in TextFiles)
				{
					tf.WriteToSchemaFile(schFilePath);
				}
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Advances defaultNameIndex past names already taken. For example, with columns F1 and F2
		/// and index 1: F1 matches, so the index becomes 2 and the search restarts; F2 matches, so
		/// it becomes 3; nothing matches F3, so the search stops at 3.
		/// </summary>
		protected void CheckIfTheNameIsFree()
		{
			foreach (Column col in CurrentTextFile.Columns)
			{
				if (col.Name == "F" + defaultNameIndex.ToString())
				{
					defaultNameIndex++;
					CheckIfTheNameIsFree();
					break;
				}
			}
		}
		/// <summary>
		/// Shared by all instances and only ever increases, so generated names keep counting upward
		/// across files.
		/// </summary>
		static int defaultNameIndex = 1;
		public void AddColumn()
		{
			CheckIfTheNameIsFree();
			// New columns are Text with width 255 and take the next ordinal after the existing
			// ones.
			Column col = new Column(Columns.Count, "F" + defaultNameIndex.ToString(), DataTypes.Text, 255);
			defaultNameIndex++;
			CurrentTextFile.Columns.Add(col);
			// Selects the column just appended.
			CurrentColumn = CurrentTextFile.Columns[Columns.Count - 1];
			GeneratePreview();
		}
		public void RemoveColumn()
		{
			// Removes the first column whose name equals the selected one, then selects the first
			// remaining column. The break is required because removing from the collection inside
			// foreach would make the enumerator throw on its next step.
			foreach (Column col in CurrentTextFile.Columns)
			{
				if (col.Name == CurrentColumn.Name)
				{
					CurrentColumn = null;
					CurrentTextFile.Columns.Remove(col);
					CurrentColumn = CurrentTextFile.Columns.Count > 0 ? CurrentTextFile.Columns[0] : null;
					break;
				}
			}
			GeneratePreview();
		}

		/// <summary>
		/// schema.ini is rewritten first so that the provider reads the current settings. Row 0 of
		/// the result holds the column names and at most ten data rows follow, with DBNull shown as
		/// an empty string. Any exception is ignored and DataPreview keeps its previous value.
		/// </summary>
		public void GeneratePreview()
		{
			try
			{
				WriteSchemaFile();
				string connStr = CreateConnectionString(true);
				// With no selected file, the table name becomes "[]".
				string selectQuery = @"SELECT * FROM " + QuoteTableName(CurrentTextFile != null ? CurrentTextFile.FileName : null) + ";";

				OleDbConnection conn = null;
				OleDbCommand cmdText = null;
				OleDbDataReader drText = null;
				DataTable schemaCSV = null;
				try
				{

					conn = new OleDbConnection(connStr);
					conn.Open();
					cmdText = new OleDbCommand(selectQuery, conn);
					drText = cmdText.ExecuteReader();

					//  use the DataReader.GetSchemaTable() method to return a DataTable	
					schemaCSV = drText.GetSchemaTable();

					List<string[]> records = new List<string[]>();

					string[] fields = new string[schemaCSV.Rows.Count];
					for (int i = 0; i < schemaCSV.Rows.Count; ++i)
					{
						DataRow dr = schemaCSV.Rows[i];
						fields[i] = dr["ColumnName"].ToString();
					}
					records.Add(fields);

					// Stops at ten rows or at the end of the data. A 25-row file therefore gives
					// 11 entries including the header.
					for (int recordNb = 0; recordNb < maxPreviewRecords && drText.Read(); ++recordNb)
					{
						fields = new string[drText.FieldCount];
						for (int i = 0; i < drText.FieldCount; ++i)
						{
							object obj = drText.GetValue(i);
							string value = string.Empty;
							if (obj != DBNull.Value)
							{
								value = obj.ToString();
							}
							fields[i] = value;
						}

						records.Add(fields);
					}

					DataPreview = records.ToArray();
				}
				finally
				{
					if (schemaCSV != null)
					{
						schemaCSV.Dispose();
					}
					if (drText != null)
					{
						drText.Close();
					}
					if (cmdText != null)
					{
						cmdText.Dispose();
					}
					if (conn != null && (conn.State & ConnectionState.Open) != 0)
					{
						conn.Close();
					}
				}
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Brackets the name and doubles any closing bracket, so "a]b.txt" becomes "[a]]b.txt]".
		/// Null becomes "[]".
		/// </summary>
		private static string QuoteTableName( string name )
		{
			return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
		}
		private string SchemaFilePath
		{
			get { return Path.Combine(_dataFilesFolder, "schema.ini"); }
		}
		/// <summary>
		/// Only changes to the selected file's HasHeader, FileFormat or Delimiter re-read the
		/// columns. CodePage changes and changes to other files do not.
		/// </summary>
		private void TextFile_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			if (sender == CurrentTextFile)
			{
				switch (e.PropertyName)
				{
				case "HasHeader":
				case "FileFormat":
				case "Delimiter":
					CollectColumns();
					break;
				}
			}
		}

		/// <summary>
		/// A null or empty name checks every property; otherwise only the named one is checked.
		/// Each message ends with a newline, and the combined text is trimmed. Returns null when
		/// nothing is wrong.
		/// </summary>
		public string GetError( string columnName )
		{
			StringBuilder error = new StringBuilder();
			bool defaultCheck = string.IsNullOrEmpty(columnName);
			if (defaultCheck || columnName == "Name")
			{
				error.Append(ValidationConnectionName());
			}
			if (defaultCheck || columnName == "DataFilesFolder")
			{
				if (DataFilesFolder.Length == 0)
				{
					error.Append(Wizards.GetString("DB_MsgSelectDirectory") + Environment.NewLine);
				}
				else
				{
					try
					{
						DirectoryInfo folder = new DirectoryInfo(DataFilesFolder);
						if (!folder.Exists)
						{
							error.Append(Wizards.GetString("DB_MsgDirectoryNotFound") + Environment.NewLine);
						}
						else
						{
							FileInfo[] files = folder.GetFiles(@"*.txt");
							if (files.Length == 0)
							{
								error.Append(Wizards.GetString("DB_MsgNoTxtFiles") + Environment.NewLine);
							}
						}
					}
					catch (Exception)
					{
						// An exception from the directory APIs, such as one for an ill-formed
						// path, is reported as an invalid folder name.
						error.Append(Wizards.GetString("DB_MsgDirectoryNameNotValid") + Environment.NewLine);
					}
				}
			}

			if (defaultCheck || columnName == "Delimiter")
			{
				if (FileFormat == FileFormats.Delimited && Delimiter.Length == 0)
				{
					error.Append(Wizards.GetString("DB_Enter_Delimiter") + Environment.NewLine);
				}
			}
			return error.Length > 0 ? error.ToString().Trim() : null;
		}
		/// <summary>
		/// No warnings are produced, here or in TextFile.
		/// </summary>
		public string GetWarning( string columnName )
		{
			return null;
		}

		/// <summary>
		/// Row 0 of DataPreview supplies the column names of a new all-string DataTable, and the
		/// remaining rows become its data rows. GeneratePreview always adds that header row, so
		/// index 0 exists whenever the preview is non-null.
		/// </summary>
		protected void ModifyPreviewStyle()
		{
			if (_dataPreview != null)
			{
				GridView newPreviewStyle = new GridView();
				int columnCount = DataPreview[0].Length;

				DataTable newTable = new DataTable();
				for (int i = 0; i < columnCount; ++i)
				{
					DataColumn col = new DataColumn(DataPreview[0].GetValue(i) as string);
					col.DataType = typeof(string);
					newTable.Columns.Add(col);
				}
				for (int i = 1; i < DataPreview.Length; ++i)
				{
					DataRow row = newTable.NewRow();
					for (int j = 0; j < columnCount; ++j)
					{
						string columnName = DataPreview[0].GetValue(j) as string;
						// Values under a header that is not a string are not copied.
						if (columnName != null)
						{
							row[columnName] = DataPreview[i].GetValue(j);
						}
					}
					newTable.Rows.Add(row);
				}

				for (int i = 0; i < columnCount; ++i)
				{
					GridViewColumn col = new GridViewColumn();
					col.Header = DataPreview[0].GetValue(i);
					// The binding path is the column name, so each GridView column shows the
					// DataTable field of the same name.
					col.DisplayMemberBinding = new System.Windows.Data.Binding(DataPreview[0].GetValue(i) as string);
					newPreviewStyle.Columns.Add(col);
				}

				DataTable = newTable;
				PreviewStyle = newPreviewStyle;
			}
		}

		/// <summary>
		/// Settings for one text file, mirroring one section of schema.ini. Keys it does not
		/// recognise are kept in _extraEntries and written back unchanged.
		/// </summary>
		public class TextFile : BindableObject, IDataValidation
		{
			public bool FirstRowDoesNotContainHeader
			{
				get { return !HasHeader; }
			}
			public DatabaseDescriptionText Owner
			{
				get { return _owner; }
			}
			/// <summary>
			/// Same delimiter rule as the owner's GetError, applied to this file's own settings.
			/// </summary>
			public string GetError( string columnName )
			{
				StringBuilder error = new StringBuilder();
				bool defaultCheck = string.IsNullOrEmpty(columnName);
				if (defaultCheck || columnName == "Delimiter")
				{
					if (FileFormat == FileFormats.Delimited && Delimiter.Length == 0)
					{
						error.Append(Wizards.GetString("DB_Enter_Delimiter") + Environment.NewLine);
					}
				}
				return error.Length > 0 ? error.ToString().Trim() : null;
			}
			public string GetWarning( string columnName )
			{
				return null;
			}
			public string FileName
			{
				get { return _fileName; }
				set
				{
					if (value != _fileName)
					{
						_fileName = value;
						OnPropertyChanged("FileName");
					}
				}
			}
			public bool HasHeader
			{
				get { return _hasHeader; }
				set
				{
					if (value != _hasHeader)
					{
						_hasHeader = value;
						OnPropertyChanged("HasHeader");
						// FirstRowDoesNotContainHeader is derived from HasHeader, so both change
						// notices are raised.
						OnPropertyChanged("FirstRowDoesNotContainHeader");
					}
				}
			}
			public FileFormats FileFormat
			{
				get { return _fileFormat; }
				set
				{
					if (value != _fileFormat)
					{
						_fileFormat = value;
						OnPropertyChanged("FileFormat");
						OnPropertyChanged("IsCustomDelimiter");

						// Same delimiter defaulting as the owner's setter. These notices reach
						// TextFile_PropertyChanged, which re-reads the columns when this file is
						// the selected one.
						if (_fileFormat == FileFormats.Delimited)
						{
							if (string.IsNullOrEmpty(Delimiter))
							{
								Delimiter = ";";
							}
						}
						else
						{
							Delimiter = string.Empty;
						}
					}
				}
			}
			public string Delimiter
			{
				get { return _delimiter; }
				set
				{
					if (value != _delimiter)
					{
						_delimiter = value;
						OnPropertyChanged("Delimiter");
					}
				}
			}
			public CodePages CodePage
			{
				get { return _codePage; }
				set
				{
					if (value != _codePage)
					{
						_codePage = value;
						OnPropertyChanged("CodePage");
					}
				}
			}
			public ObservableCollection<Column> Columns
			{
				get { return _columns; }
				set
				{
					if (value != _columns)
					{
						_columns = value;
						OnPropertyChanged("Columns");
					}
				}
			}
			public bool IsCustomDelimiter
			{
				get { return _fileFormat == FileFormats.Delimited; }
			}
			public override string ToString()
			{
				return FileName;
			}

			private string _fileName = string.Empty;
			private bool _hasHeader;
			private FileFormats _fileFormat = FileFormats.Delimited;
			private string _delimiter = ";";
			private CodePages _codePage = CodePages.ANSI;
			private ObservableCollection<Column> _columns = new ObservableCollection<Column>();
			/// <summary>
			/// Schema.ini keys of this section that are neither the three known settings nor ColN
			/// definitions, stored with their trimmed values.
			/// </summary>
			private Dictionary<string, string> _extraEntries = new Dictionary<string, string>();
			private DatabaseDescriptionText _owner;

			public TextFile( DatabaseDescriptionText owner )
			{
				_owner = owner;
			}
			/// <summary>
			/// Each of the three known keys is read with its current value as the default, so a
			/// missing key keeps the current setting. Every other entry that looks like ColN adds a
			/// Column with ordinal N-1 (Col3 gives 2), appended to the existing list; everything
			/// else is stored as an extra entry.
			/// </summary>
			public void ReadFromSchemaFile( string schFilePath )
			{
				HasHeaderStr = Win32.GetIniString(schFilePath, FileName, @"ColNameHeader", HasHeaderStr);
				FileFormatStr = Win32.GetIniString(schFilePath, FileName, @"Format", FileFormatStr);
				CodePageStr = Win32.GetIniString(schFilePath, FileName, @"CharacterSet", CodePageStr);

				string[] entries = Win32.GetIniEntries(schFilePath, FileName);
				string lowercaseEntry;
				string entryValue;
				int ordinal;
				Column col;
				foreach (string e in entries)
				{
					lowercaseEntry = e.ToLower();
					switch (lowercaseEntry)
					{
					case "colnameheader":
					case "format":
					case "characterset":
						continue;
					}
					// Leading and trailing spaces, tabs and NUL characters are stripped from the
					// value.
					entryValue = Win32.GetIniString(schFilePath, FileName, e, string.Empty).Trim(" \t\0".ToCharArray());
					bool isColumn = false;
					if (lowercaseEntry.StartsWith(@"col") &&
							lowercaseEntry.Length > 3 &&
							char.IsDigit(lowercaseEntry[3]))
					{
						// If the number does not parse, as with "col1x", the exception is ignored
						// and the entry is kept as an extra entry instead.
						try
						{
							ordinal = int.Parse(lowercaseEntry.Substring(3));
							col = new Column(Owner);
							col.Ordinal = ordinal - 1;
							col.ReadFromSchemaFile(schFilePath, FileName, e);
							Columns.Add(col);
							isColumn = true;
						}
						catch (Exception)
						{
						}
					}
					if (!isColumn)
					{
						_extraEntries[e] = entryValue;
					}
				}
			}

			/// <summary>
			/// Writes the three settings, then a ColN entry per column, then the extra entries. A
			/// Width is written for each column only when the file has no header row.
			/// </summary>
			public void WriteToSchemaFile( string schFilePath )
			{
				Win32.WriteIniString(schFilePath, FileName, "ColNameHeader", HasHeaderStr);
				Win32.WriteIniString(schFilePath, FileName, "Format", FileFormatStr);
				Win32.WriteIniString(schFilePath, FileName, "CharacterSet", CodePageStr);
				foreach (var col in Columns)
				{
					col.WriteToSchemaFile(schFilePath, FileName, !HasHeader);
				}
				foreach (string lhs in _extraEntries.Keys)
				{
					Win32.WriteIniString(schFilePath, FileName, lhs, _extraEntries[lhs]);
				}
			}
			/// <summary>
			/// Written as "True" or "False". A value that bool.Parse rejects leaves HasHeader
			/// unchanged.
			/// </summary>
			private string HasHeaderStr
			{
				get { return HasHeader.ToString(); }
				set
				{
					try
					{
						HasHeader = bool.Parse(value);
					}
					catch (Exception)
					{
					}
				}
			}
			private string FileFormatStr
			{
				get
				{
					switch (FileFormat)
					{
					case FileFormats.Delimited:
						// For example, Delimited with "|" is written as "Delimited(|)".
						return @"Delimited(" + Delimiter + ")";
					case FileFormats.FixedWidth:
						return @"FixedLength";
					default:
						return @"TabDelimited";
					}
				}
				set
				{
					string lower = value.ToLower();
					int paren1, paren2;
					// The delimiter is cut from the original value so its case is kept.
					// "Delimited(" without a closing parenthesis gives ",". Setting FileFormat
					// first may briefly set ";", which is then overwritten.
					if (lower.StartsWith("delimited("))
					{
						FileFormat = FileFormats.Delimited;
						paren1 = lower.IndexOf('(');
						paren2 = lower.IndexOf(')');
						if (paren2 > paren1)
						{
							Delimiter = value.Substring(paren1 + 1, paren2 - paren1 - 1);
						}
						else
						{
							Delimiter = ",";
						}
						return;
					}
					// "FixedLength" in any case maps to FixedWidth; any other text maps to
					// TabDelimited.
					switch (lower)
					{
					case "fixedlength":
						FileFormat = FileFormats.FixedWidth;
						break;
					default:
						FileFormat = FileFormats.TabDelimited;
						break;
					}
				}
			}
			/// <summary>
			/// "OEM" in any case maps to OEM; any other text, including an empty one, maps to ANSI.
			/// </summary>
			private string CodePageStr
			{
				get
				{
					switch (CodePage)
					{
					case CodePages.ANSI:
						return @"ANSI";
					case CodePages.OEM:
						return @"OEM";
					}
					return @"ANSI";
				}
				set
				{
					string lower = value.ToLower();
					switch (lower)
					{
					case "oem":
						CodePage = CodePages.OEM;
						break;
					default:
						CodePage = CodePages.ANSI;
						break;
					}
				}
			}
		}
		/// <summary>
		/// One column definition, stored as a ColN entry in schema.ini. CompareTo orders columns by
		/// Ordinal.
		/// </summary>
		public class Column : BindableObject, IComparable
		{
			public bool WidthTextBoxEnabled
			{
				// The width is editable only when the owner has no header row, the type is Text
				// and the selected file is fixed width. This reads Owner and its CurrentTextFile,
				// so both must be set.
				get { return !Owner.HasHeader && Type == DataTypes.Text && Owner.CurrentTextFile.FileFormat == FileFormats.FixedWidth; }
			}
			public bool FirstRowDoesNotContainHeader
			{
				get { return !Owner.CurrentTextFile.HasHeader; }
			}
			public DatabaseDescriptionText Owner
			{
				get { return _owner; }
			}
			public int Ordinal
			{
				get { return _ordinal; }
				set
				{
					if (value != _ordinal)
					{
						_ordinal = value;
						OnPropertyChanged("Ordinal");
					}
				}
			}
			public string Name
			{
				get { return _name; }
				set
				{
					if (value != _name)
					{
						_name = value;
						OnPropertyChanged("Name");
					}
				}
			}
			public DataTypes Type
			{
				get { return _type; }
				set
				{
					if (value != _type)
					{
						_type = value;
						OnPropertyChanged("Type");
						// WidthTextBoxEnabled depends on Type, so its notice is raised too.
						OnPropertyChanged("WidthTextBoxEnabled");
					}
				}
			}
			public int Width
			{
				get { return _width; }
				set
				{
					if (value != _width)
					{
						_width = value;
						OnPropertyChanged("Width");
					}
				}
			}
			private int _ordinal;
			private string _name;
			private DataTypes _type;
			private int _width;
			private DatabaseDescriptionText _owner;

			public Column( DatabaseDescriptionText owner )
			{
				// Defaults are width 255, type Text and an empty name.
				SetDefaultData();
				_owner = owner;
			}
			public Column( int ordinal, string name, DataTypes type, int width )
			{
				// Fields are set directly, so no change notices are raised and no owner is stored.
				_ordinal = ordinal;
				_name = name;
				_type = type;
				_width = width;
			}
			private void SetDefaultData()
			{
				_width = 255;
				_type = DataTypes.Text;
				_name = string.Empty;
			}
			public override string ToString()
			{
				return Name;
			}

			#region IComparable Members

			public int CompareTo( object obj )
			{
				Column col = obj as Column;
				if (Ordinal > col.Ordinal)
				{
					return 1;
				}
				else if (Ordinal < col.Ordinal)
				{
					return -1;
				}
				return 0;
			}

			#endregion

			/// <summary>
			/// Parses a definition such as "\"Amount\" Currency Width 12". A missing entry defaults
			/// to "F&lt;ordinal+1&gt;" Text. The quoted name is taken and removed; the rest is
			/// lower-cased and split on spaces and tabs into at most three parts. Here that gives
			/// currency, width and 12, so Type becomes Currency, width is skipped and Width becomes
			/// 12.
			/// </summary>
			public void ReadFromSchemaFile( string schFilePath, string textFileName, string entry )
			{
				string defaultColDef = string.Format(@"""F{0}"" Text", Ordinal + 1);
				string colDef = Win32.GetIniString(schFilePath, textFileName, entry, defaultColDef).Trim(" \t\0".ToCharArray());
				int quote1 = colDef.IndexOf('"');
				int quote2 = -1;
				if (quote1 >= 0)
				{
					quote2 = colDef.IndexOf('"', quote1 + 1);
				}
				if (quote1 >= 0 && quote2 > quote1)
				{
					Name = colDef.Substring(quote1 + 1, quote2 - quote1 - 1);
					colDef = colDef.Remove(quote1, quote2 - quote1 + 1);
				}

				// With the three-part limit, any longer tail stays joined in the third part, fails
				// to parse as a width and is ignored.
				string[] attributes = colDef.ToLower().Split(" \t".ToCharArray(), 3, StringSplitOptions.RemoveEmptyEntries);
				foreach (string s in attributes)
				{
					switch (s)
					{
					case "width":
						continue;
					case "bit":
						Type = DataTypes.Bit;
						break;
					case "byte":
						Type = DataTypes.Byte;
						break;
					case "short":
						Type = DataTypes.Short;
						break;
					case "long":
						Type = DataTypes.Long;
						break;
					case "single":
						Type = DataTypes.Single;
						break;
					case "double":
						Type = DataTypes.Double;
						break;
					case "datetime":
						Type = DataTypes.DateTime;
						break;
					case "text":
						Type = DataTypes.Text;
						break;
					case "currency":
						Type = DataTypes.Currency;
						break;
					case "memo":
						Type = DataTypes.Memo;
						break;
					default:
						try
						{
							Width = int.Parse(s);
						}
						catch (Exception)
						{
						}
						break;
					}
				}
			}

			public void WriteToSchemaFile( string schFilePath, string textFileName, bool bSetWidth )
			{
				// Ordinals start at 0 but schema.ini keys start at 1, matching the subtraction in
				// TextFile.ReadFromSchemaFile. For example, ordinal 0, name Id, type Long and
				// width 10 writes Col1="Id" Long Width 10.
				string entryName = string.Format(@"Col{0}", Ordinal + 1);
				StringBuilder colDef = new StringBuilder();
				colDef.Append(@"""");
				colDef.Append(Name);
				colDef.Append(@""" ");
				colDef.Append(TypeStr);
				if (bSetWidth)
				{
					colDef.Append(@" Width ");
					colDef.Append(WidthStr);
				}

				Win32.WriteIniString(schFilePath, textFileName, entryName, colDef.ToString());
			}
			/// <summary>
			/// Each DataTypes value maps to its schema.ini keyword. Unknown values map to Text in
			/// both directions.
			/// </summary>
			private string TypeStr
			{
				get
				{
					switch (Type)
					{
					case DataTypes.Bit:
						return "Bit";
					case DataTypes.Byte:
						return "Byte";
					case DataTypes.Short:
						return "Short";
					case DataTypes.Long:
						return "Long";
					case DataTypes.Currency:
						return "Currency";
					case DataTypes.Single:
						return "Single";
					case DataTypes.Double:
						return "Double";
					case DataTypes.DateTime:
						return "DateTime";
					case DataTypes.Text:
						return "Text";
					case DataTypes.Memo:
						return "Memo";
					}
					return "Text";
				}
				set
				{
					switch (value.ToLower())
					{
					case @"bit":
						Type = DataTypes.Bit;
						break;
					case @"byte":
						Type = DataTypes.Byte;
						break;
					case @"short":
						Type = DataTypes.Short;
						break;
					case @"long":
						Type = DataTypes.Long;
						break;
					case @"currency":
						Type = DataTypes.Currency;
						break;
					case @"single":
						Type = DataTypes.Single;
						break;
					case @"double":
						Type = DataTypes.Double;
						break;
					case @"datetime":
						Type = DataTypes.DateTime;
						break;
					case @"text":
						Type = DataTypes.Text;
						break;
					case @"memo":
						Type = DataTypes.Memo;
						break;
					default:
						Type = DataTypes.Text;
						break;
					}
				}
			}
			/// <summary>
			/// Text that int.Parse rejects leaves Width unchanged.
			/// </summary>
			private string WidthStr
			{
				get { return Width.ToString(); }
				set
				{
					try
					{
						Width = int.Parse(value);
					}
					catch (Exception)
					{
					}
				}
			}
		}

		public enum FileFormats
		{
			Delimited = 1,	// ";"
			FixedWidth = 2,
			TabDelimited = 3
		}
		public enum CodePages
		{
			ANSI = 1,
			OEM = 2
		}
		public enum DataTypes
		{
			Bit = 1,
			Byte,
			Short,
			Long,
			Currency,
			Single,
			Double,
			DateTime,
			Text,
			Memo
		}
	}
}
