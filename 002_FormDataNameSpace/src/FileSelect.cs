/*
 * Holds a file or folder reference as a string in one of three forms: a literal path, a path led
 * by a default-folder name in angle brackets such as <Temp>\a.txt, or, when IsVariable is set, the
 * name of a form variable holding such a path. GetFullPathName expands the string into a full
 * path. It reads the form's variables through reflection on a FormDatas property, and the default
 * folders through the static FormSettings of the FormDescriptor assembly. Both lookups are cached
 * in fields after first use. DisplayedValue gives the shorter text shown to the user.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using PropertyDescriptorNameSpace;

namespace FormDataNameSpace
{
	[
		TypeConverter(typeof(FileSelectConverter)),
		DescriptionAttribute("File Selection"),
		Editor(typeof(FileSelectEditor), typeof(UITypeEditor))
	]
	public class FileSelect
	{
		#region Fields and Attributes

		#region Static fields
		static FileSelect empty;
		#endregion 

		#region Simple fields
		[XmlIgnore]
		public char charBeginDefaultFolder = '<';
		[XmlIgnore]
		public char charEndDefaultFolder   = '>';
		#endregion

		#region Name and Value fields
		public enum enumMode {File, Folder};
		enumMode mode;
		string   value;
		bool     isVariable;
		#endregion

		#region Simple fields
		string defaultFolderName;
		string filterString;
		FolderSettingsCollection defaultFolders;
		VariableCollection variables;
		#endregion

		#endregion

		#region Constructors

		static FileSelect()
		{
			empty   = new FileSelect();
		}

		public FileSelect()
		{
			mode = enumMode.File;
		}
		#endregion

		#region Public Properties

		public static FileSelect Empty
		{
			get { return FileSelect.empty; }
			set { FileSelect.empty = value; }
		}

		public enumMode Mode
		{
			get { return mode; }
			set 
			{ 
				mode = value; 
			}
		}

		[
		VariableName
		]
		public string Value
		{
			get {  return value; }
			set 
			{ 
				if(this.value != value)
				{
					this.value = value; 
				}
			}
		}

		[
		IsVariable()
		]
		public bool IsVariable
		{
			get { return isVariable; }
			set 
			{ 
				if(isVariable == value) return;
				isVariable = value; 
			}
		}
		#endregion

		#region Public Methodes
		/// <summary>
		/// Form must expose a FormDatas property whose value has a Variables property. The
		/// collection found on the first call is cached, so later calls return it even when given a
		/// different Form.
		/// </summary>
		public VariableCollection GetVariables(object Form)
		{
			if(variables == null)
			{
				System.Reflection.PropertyInfo formDatasInfo = Form.GetType().GetProperty("FormDatas");
				object formDatas =  formDatasInfo.GetValue(Form, null);
				variables =	(VariableCollection)formDatas.GetType().GetProperty("Variables").GetValue(formDatas, null);
			}
			return variables;
		}

		#endregion

		#region Public Special Properties
		[XmlIgnore, Browsable(false)]
		public FolderSettingsCollection DefaultFolders
		{
			get
			{
				if(defaultFolders == null)
				{
					// Loads the FormDescriptor assembly by name and reads FormSettings as a static
					// property (null target); the folder collection is then reused for the life of
					// this object.
					Assembly FormDescriptorAssembly = Assembly.Load("FormDescriptor");
					Type FormDatas = FormDescriptorAssembly.GetType("FormDescriptorNameSpace.FormDatas");

					// getting the form settings
					PropertyInfo FormSettingsInfo = FormDatas.GetProperty("FormSettings");
					FormSettings formSettings = (FormSettings)FormSettingsInfo.GetValue(null, null);
					defaultFolders =  formSettings.DefaultFolders;

				}
				return defaultFolders;
			}
		}

		[Browsable(false)]
		public string DefaultFolderName
		{
			get { return defaultFolderName; }
			set 
			{ 
				if(value == null)
				{
					defaultFolderName = value; 
					return;
				}

				int c1 = value.IndexOf(charBeginDefaultFolder);
				int c2 = value.IndexOf(charEndDefaultFolder);
				// Keeps only the text between the first markers: "<Temp>\a.txt" gives c1 0 and c2
				// 5, storing "Temp". For "<>", c1 is 0, which is not below Length-2 (0), so the
				// whole string is stored. Text without both markers is stored unchanged.
				if(c1 != -1 && c2 != -1 && c1 < value.Length -2 && c1 < c2 )
					defaultFolderName = value.Substring(c1+1, c2-c1-1); 
				else
					defaultFolderName = value;
			}
		}
		[XmlIgnore, Browsable(false)]
		public string DefaultFolderPath
		{
			get
			{
				FolderSettings folder = DefaultFolders[defaultFolderName];
				if(folder != null)
					return folder.Path; 
				return null;
			}

		}
		[XmlIgnore, Browsable(false)]
		public string DefaultFolderDescription
		{
			get
			{
				FolderSettings folder = DefaultFolders[defaultFolderName];
				return folder.Description; 
			}

		}

		[XmlIgnore, Browsable(false)]
		public string FilterString
		{
			get { return filterString; }
			set { filterString = value; }
		}
		#endregion

		#region Special Methodes

		public bool UseDefaultFolders(string PathValue)
		{
			bool ret = false;
			if(PathValue != null)
			{
				int c1 = PathValue.IndexOf(charBeginDefaultFolder);
				int c2 = PathValue.IndexOf(charEndDefaultFolder);
				// Only the first '<' and first '>' count, and '>' must come after '<': "<Temp>x"
				// is true, "a>b<c" is false, null is false.
				if(c1 != -1 && c2 != -1 && c2 > c1)
					ret = true;


			}
			return ret;

		}
		[XmlIgnore, Browsable(false)]
		public string DisplayedValue
		{
			get
			{
				string ret =  string.Empty;
				if(isVariable)
					ret = this.value;
				else
				{
					// For "<Temp>\a.txt" the text after '>' is shown, "\a.txt"; for "<Temp>" alone
					// nothing follows, so the stored DefaultFolderName is shown instead.
					if(UseDefaultFolders(this.value))
					{
						int c2 = this.value.IndexOf(charEndDefaultFolder);
						if( value.Length > c2 + 1)
							ret = this.value.Substring(c2+1);
						else
							ret = DefaultFolderName;
					}
					else
						ret = this.value;
				}

				return ret;
			}
		}
		public string GetFullPathName(object Form)
		{
			string ret = null;
			if(isVariable)
			{
				VariableCollection Variables = GetVariables(Form);
				if(Variables != null)
				{
					// Here this.value is a variable name; null is returned when the collection or
					// variable is not found. A variable holding "<Temp>\a.txt", with Temp's path
					// "C:\tmp", yields "C:\tmp\a.txt", because the path and the remainder are
					// joined with no separator added.
					Variable variable = Variables[this.value];
					if(variable != null)
					{
						string value = variable.Value;
						if(UseDefaultFolders(value))
						{
							int c1 = value.IndexOf(charBeginDefaultFolder);
							int c2 = value.IndexOf(charEndDefaultFolder);
							string nameShort =  value.Substring(c1+1,c2-c1-1) ;
							string pathFolder =   DefaultFolders[nameShort].Path ; 
							ret = pathFolder;
							if( value.Length > c2 + 1)
								ret += value.Substring(c2+1);
						}
						else
						{
							// A variable value with no backslash is treated as a bare file name
							// and appended to the folder named by DefaultFolderName.
							if(value.IndexOf('\\') == -1)
								ret = DefaultFolderPath + value;
							else
								ret = value;
						}
					}
				}


			}
			else
			{
				if(UseDefaultFolders(this.value))
				{
					int c2 = this.value.IndexOf(charEndDefaultFolder);
					// The folder comes from DefaultFolderName, not from the bracketed name in
					// Value: "<Temp>x" with DefaultFolderName Work gives Work's path plus "x".
					ret = DefaultFolderPath;
					if( value.Length > c2 + 1)
						ret += value.Substring(c2+1);
				}
				else
					ret = value;
	
			}
			return	 ret;
		}

		#endregion

	}
}
