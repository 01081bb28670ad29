/*
 * Holds the form's data settings: the attached label document, its variable list and a program,
 * plus a connection object and a FormSettings that all instances share. Update asks the
 * connection, by reflection, for a document filter and for the document's variables, then merges
 * those variables into the list. When the label path differs from the last one seen, document
 * variables are rebuilt and AttachedLabelChanged is raised. Otherwise only the values of variables
 * that already exist are refreshed.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using System.Drawing.Design;

using FormDataNameSpace;
using PropertyDescriptorNameSpace;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// Summary description for FormDatas.
	/// </summary>
	[TypeConverter(typeof(FormDatasConverter))]
	[DependenciesAttribute("Reference=Variable, Property=AttachedLabel, Update=Update",
						   "Reference=AttachedLabelDocument, Update=Update")]
	public class FormDatas
	{
		static protected object			connection;
		static protected FormSettings	formSettings;

		protected VariableCollection	variables	= null;
		protected FileSelect			attachedLabel	= null;
		protected Program				program			= null;

		FileSelect						oldAttachedLabel	= null;
		string							oldLabel			= null;

		/// <summary>
		/// At this point the static connection field still holds its default of null, so the
		/// settings are first loaded with no connection.
		/// </summary>
		static FormDatas()
		{
			formSettings = new FormSettings(connection);
			formSettings.Load();
		}

		public FormDatas()
		{
			variables		= new VariableCollection();
			AttachedLabel	= new FileSelect();
		}

		[XmlIgnore]
		[Browsable(false)]
		static public object Connection
		{
			get
			{
				return connection;
			}
			// Settings are loaded again with the new connection only when the earlier load found
			// no settings file.
			set
			{
				connection = value;
				if (!formSettings.SettingsFileFound)
				{
					formSettings.Connection = connection;
					formSettings.Load();
				}
			}
		}
		[XmlIgnore]
		[Browsable(false)]
		static public FormSettings FormSettings
		{
			get
			{
				return formSettings;
			}
			set
			{
				formSettings = value;
			}
		}

		[PropertyOrder(10)]
		[RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[DefaultValue(typeof(FileSelect), "Empty")]
		[Editor(typeof(AttachedLabelEditor), typeof(UITypeEditor))]
		public FileSelect AttachedLabel
		{
			get
			{
				return attachedLabel;
			}
			set
			{
				attachedLabel = value;
			}
		}
		[PropertyOrder(20)]
		public VariableCollection Variables
		{
			get
			{
				return variables;
			}
			set
			{
				variables = value;
			}
		}
		[XmlIgnore]
		[Browsable(false)]
		[PropertyOrder(30)]
		public Program Program
		{
			get
			{
				return program;
			}
			set
			{
				program = value;
			}
		}

		/// <summary>
		/// Does nothing until both a connection and an attached label exist. The connection object
		/// must provide methods named GetDocumentFilter and GetDocumentVariables, which are called
		/// by reflection.
		/// </summary>
		public void Update(FormDocumentDescriptor Form)
		{
			if (connection != null && attachedLabel != null)
			{
				// Update the filter
				Type		connectionType = connection.GetType();
				attachedLabel.FilterString = connectionType.GetMethod("GetDocumentFilter").Invoke(connection, null).ToString();
				attachedLabel.DefaultFolderName = "Label";

				// Update the variables list..
				string		path			= null;
				bool		documentChanged	= false;
				// On the first call oldAttachedLabel is null, so the document always counts as
				// changed. Later calls compare the current full path with the one saved last time.
				if (oldAttachedLabel != null)
				{
					documentChanged = attachedLabel.GetFullPathName(Form) != oldLabel;
				}
				else
					documentChanged = true;
				MethodInfo	mi				= connectionType.GetMethod("GetDocumentVariables");
				VariableCollection	docVar	= null;
				if (documentChanged)
				{
					// Loops backwards so that RemoveAt does not shift entries still to be visited.
					// Form variables and imported variables are kept.
					for (int i = variables.Count - 1;i >= 0;i--)
						if (!variables[i].IsFormVariable && !variables[i].IsImported)
							variables.RemoveAt(i);

					path		= attachedLabel.GetFullPathName(Form);
					MethodInfo	methodOpenDocument	= connectionType.GetMethod("OpenDocument");
					if (methodOpenDocument != null)
						methodOpenDocument.Invoke(connection, new object[1] {path});

					docVar		= (VariableCollection) mi.Invoke(connection, new object[2]{path, false});
					// Only names not already in the list are added, so kept form or imported
					// variables win over document variables of the same name.
					if (docVar != null)
						for (int i = 0;i < docVar.Count;i++)
							if (variables[docVar[i].Name] == null)
							{
								Variable	v	= new Variable();
								v.IsFormVariable = false;
								v.IsImported	= false;
								v.Name			= docVar[i].Name;
								v.DefaultValue	= v.Value	= docVar[i].Value;
								variables.Add(v);
							}

					Variables.FireChangedEvent();
					// Saves the current label so that the next Update can detect a change of
					// document.
					oldAttachedLabel = new FileSelect();
					oldAttachedLabel.IsVariable = attachedLabel.IsVariable;
					oldAttachedLabel.Value		= attachedLabel.Value;
					oldLabel = attachedLabel.GetFullPathName(Form);

					if (AttachedLabelChanged != null)
						AttachedLabelChanged();
				}
				else
				{
					// Same document as before: values are copied only onto variables that already
					// exist, and no variables are added or removed.
					path		= attachedLabel.GetFullPathName(Form);
					docVar		= (VariableCollection) mi.Invoke(connection, new object[2]{path, false});
					if (docVar != null)
						for (int i = 0;i < docVar.Count;i++)
							if (variables[docVar[i].Name] != null)
							{
								Variable	v	= variables[docVar[i].Name];
								if (v != null)
								{
									if (v.Value != docVar[i].Value)
										v.Value		 = docVar[i].Value;
								}
							}
				}
			}
		}

		public delegate		void	ChangeEventHandler();
		public event		ChangeEventHandler		AttachedLabelChanged;
	}
}
