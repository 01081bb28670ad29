using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using FormDataNameSpace;

namespace PropertyDescriptorNameSpace
{
	//--------------------------------
	//    Expandable objects: their sub-properties are edited, the row itself shows no text
	//--------------------------------
	public class TableDatasConverter : CellConverter {}
	public class TypeOfTableDatasConverter : CellConverter {}
	public class DataBaseTableViewConverter : CellConverter {}
	public class ListDatasConverter : CellConverter {}
	public class TypeOfListDatasConverter : CellConverter {}
	public class ColumnItemConverter : CellConverter {}

	/// <summary>
	/// Shows the variable content's kind of cell only when the item holds a variable, as
	/// TypeOfTableDatas.ColumnsAutoWidth does for the column width.
	/// </summary>
	public class InputColumnItemConverter : ColumnItemConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (value is InputColumnItem)
			{
				bool isVariable = ((InputColumnItem)value).Contents.Type == Contents.TypeContents.Variable;
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(InputColumnItem));
				foreach (string name in new string[] {"TypeOfCell", "Cell"})
					((CustomBrowsableAttribute)props[name].Attributes[typeof(CustomBrowsableAttribute)]).IsBrowsable = isVariable;
			}
			return base.GetProperties(context, value, attributes);
		}
	}

	/// <summary>
	/// Expandable, the row showing one property of the value: the name of a column or variable,
	/// the description of an action, the value of a parameter.
	/// </summary>
	public class PropertyTextConverter : CustomExpandableObjectConverter
	{
		string property;

		public PropertyTextConverter(string Property)
		{
			property = Property;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null && value.GetType().GetProperty(property) != null)
				return value.GetType().GetProperty(property).GetValue(value, null);
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	public class ColumnConverter : PropertyTextConverter { public ColumnConverter() : base("Name") {} }
	public class VariableConverter : PropertyTextConverter { public VariableConverter() : base("Name") {} }
	public class ActionConverter : PropertyTextConverter { public ActionConverter() : base("Description") {} }
	public class ParameterConverter : PropertyTextConverter { public ParameterConverter() : base("Value") {} }

	//--------------------------------
	//    Collections and arrays: a summary text
	//--------------------------------
	public class ActionsArrayConverter : CollectionConverter {}
	public class ColumnCollectionConverter : CollectionConverter {}
	public class VariableCollectionConverter : CollectionConverter {}
	public class ItemArrayConverter : ArrayConverter {}

	/// <summary>
	/// Lists each parameter as a sub-property named by its description.
	/// </summary>
	public class ParametersArrayConverter : CollectionConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection props = new PropertyDescriptorCollection(null);
			if (value is ParameterCollection)
				foreach (Parameter parameter in (ParameterCollection)value)
					props.Add(new ParameterPropertyDescriptor(parameter));
			return props;
		}

		class ParameterPropertyDescriptor : SimplePropertyDescriptor
		{
			Parameter parameter;

			public ParameterPropertyDescriptor(Parameter parameter) : base(typeof(ParameterCollection), parameter.Name, typeof(Parameter))
			{
				this.parameter = parameter;
			}

			public override string DisplayName
			{
				get { return (parameter.Description != null) ? parameter.Description : parameter.Name; }
			}

			public override bool IsReadOnly
			{
				get { return true; }
			}

			public override object GetValue(object component)
			{
				return parameter;
			}

			public override void SetValue(object component, object value)
			{
			}
		}
	}

	//--------------------------------
	//    Read-only texts
	//--------------------------------
	public class ParameterNameConverter : CustomTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false;
		}
	}

	public class ParameterDescriptionConverter : ParameterNameConverter {}

	public class DbConnectionConverter : ParameterNameConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is DataBaseConnection)
				return (((DataBaseConnection)value).Name != null) ? ((DataBaseConnection)value).Name : ((DataBaseConnection)value).ConnectionString;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// A literal path is shown without its default folder; a variable name is shown in brackets.
	/// </summary>
	public class FileSelectConverter : ParameterNameConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is FileSelect)
				return ((FileSelect)value).IsVariable ? "[" + ((FileSelect)value).Value + "]" : ((FileSelect)value).DisplayedValue;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	//--------------------------------
	//    Values with choices
	//--------------------------------
	public class ColumnAutoWidthConverter : BooleanConverter {}

	/// <summary>
	/// An enum shown through the resource text of each member name, the name itself when the
	/// resource has none.
	/// </summary>
	public class LocalizedEnumConverter : EnumConverter
	{
		public LocalizedEnumConverter(Type type) : base(type)
		{
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
			{
				string text = (SharedDatas.Resources != null) ? SharedDatas.Resources.GetString(value.ToString()) : null;
				return (text != null) ? text : value.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				foreach (object member in Enum.GetValues(EnumType))
					if (ConvertToString(context, culture, member) == (string)value)
						return member;
			return base.ConvertFrom(context, culture, value);
		}
	}

	public class ColumnAutoWidthModeConverter : LocalizedEnumConverter
	{
		public ColumnAutoWidthModeConverter() : base(typeof(DataBaseTableView.ColumnAutoWidthMode)) {}
	}

	public class DatasTypeConverter : LocalizedEnumConverter
	{
		public DatasTypeConverter() : base(typeof(ListDatas.TypeLtDatas)) {}
	}

	/// <summary>
	/// Offers the kinds of table that TableDatas.Type builds; Database is the grid of
	/// FormDataBaseControl and is not chosen here.
	/// </summary>
	public class TypeDatasConverter : LocalizedEnumConverter
	{
		public TypeDatasConverter() : base(typeof(TableDatas.TypeDatas)) {}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(new object[] {TableDatas.TypeDatas.TextItems, TableDatas.TypeDatas.LabelVariables});
		}
	}

	/// <summary>
	/// Lists a name for each variable of the designed form; a Bool value offers True and False.
	/// </summary>
	public class ParameterValueConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			Parameter parameter = (context != null) ? context.Instance as Parameter : null;
			return parameter != null && (parameter.Type == Parameter.ParameterType.Variable || parameter.TypeOfValue == Parameter.ValueType.Bool);
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ArrayList values = new ArrayList();
			if (((Parameter)context.Instance).Type == Parameter.ParameterType.Fixed)
				values.AddRange(new string[] {"True", "False"});
			else if (SharedDatas.FormDesignedVariables != null)
				foreach (Variable variable in SharedDatas.FormDesignedVariables)
					values.Add(variable.Name);
			return new StandardValuesCollection(values);
		}
	}

	/// <summary>
	/// Keeps a column name unique in its collection: a name already taken by another column
	/// leaves the old name.
	/// </summary>
	public class ColumnNameConverter : StringConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			Column column = (context != null) ? context.Instance as Column : null;
			if (value is string && column != null && column.OwnerColumnCollection != null)
			{
				Column other = column.OwnerColumnCollection[(string)value];
				if (other != null && other != column)
					return column.Name;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	//--------------------------------
	//    Editors
	//--------------------------------
	/// <summary>
	/// Drop-down list of texts; returns the index chosen, or -1.
	/// </summary>
	public class DropDownListEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		protected static int DropDownList(IServiceProvider provider, IList texts, string selected)
		{
			IWindowsFormsEditorService wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			ListBox list = new ListBox();
			list.BorderStyle = System.Windows.Forms.BorderStyle.None;
			foreach (object text in texts)
				list.Items.Add(text);
			list.SelectedItem = selected;
			list.Height = list.ItemHeight * (Math.Min(texts.Count, 12) + 1);
			list.Click += delegate { wfes.CloseDropDown(); };
			wfes.DropDownControl(list);
			return list.SelectedIndex;
		}
	}

	public class TypeDatasEditor : DropDownListEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			TypeConverter converter = new TypeDatasConverter();
			ICollection values = converter.GetStandardValues(context);
			ArrayList types = new ArrayList(values);
			ArrayList texts = new ArrayList();
			foreach (object type in types)
				texts.Add(converter.ConvertToString(type));
			int index = DropDownList(provider, texts, converter.ConvertToString(value));
			return (index >= 0) ? types[index] : value;
		}
	}

	/// <summary>
	/// Drop-down of the tables of the edited object's database connection.
	/// </summary>
	public class TableDbEditor : DropDownListEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			string[] tables = null;
			if (context.Instance is DataBaseListDatas)
				tables = ((DataBaseListDatas)context.Instance).GetDbTablesName();
			if (context.Instance is DataBaseTableDatas)
				tables = ((DataBaseTableDatas)context.Instance).GetDbTablesName();
			if (tables == null)
				return value;
			int index = DropDownList(provider, tables, (string)value);
			return (index >= 0) ? tables[index] : value;
		}
	}

	/// <summary>
	/// The available actions under their categories; choosing one names the edited action and
	/// gives it that action's default parameters.
	/// </summary>
	public class ActionDescriptionEditor : DropDownListEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			FormDataNameSpace.Action action = context.Instance as FormDataNameSpace.Action;
			if (action == null || SharedDatas.AvailableActions == null)
				return value;
			IWindowsFormsEditorService wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			Dravenex.Windows.Forms.ListBoxEx list = new Dravenex.Windows.Forms.ListBoxEx();
			list.DropDownMode = true;
			list.FitHeightToItems = true;
			list.FitWidthToItems = true;
			ArrayList categories = new ArrayList();
			foreach (FormDataNameSpace.Action available in SharedDatas.AvailableActions)
				if (!categories.Contains(available.Category))
					categories.Add(available.Category);
			foreach (string category in categories)
			{
				Dravenex.Windows.Forms.ListBoxItem item = new Dravenex.Windows.Forms.ListBoxItem();
				item.Text = category;
				item.IsCategory = true;
				item.IsSelectionable = false;
				list.Items.Add(item);
				foreach (FormDataNameSpace.Action available in SharedDatas.AvailableActions)
					if (available.Category == category)
					{
						item = new Dravenex.Windows.Forms.ListBoxItem();
						item.Text = available.Description;
						list.Items.Add(item);
					}
			}
			list.Select((string)value);
			wfes.DropDownControl(list);
			if (list.SelectedItem != null)
				foreach (FormDataNameSpace.Action available in SharedDatas.AvailableActions)
					if (available.Description == list.SelectedItem.ToString() && available.Name != action.Name)
					{
						action.Name = available.Name;
						action.CreateDefaultParameters();
						return available.Description;
					}
			return value;
		}
	}

	/// <summary>
	/// Drop-down of the designed form's variables, as in ContentsValueEditor; returns the name
	/// chosen.
	/// </summary>
	public class VariableEditor : DropDownListEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			ListBoxExVariables list = new ListBoxExVariables(SharedDatas.FormDesignedVariables);
			if (value != null)
				list.Select(value.ToString());
			list.MinWidth = EditorService.GetCellRectangle(wfes).Width;
			wfes.DropDownControl(list);
			return (list.SelectedItem != null) ? list.SelectedItem.ToString() : value;
		}
	}

	/// <summary>
	/// A variable parameter picks a variable; a FileName parameter picks a file, kept relative to
	/// the default folder named by its ExtraDatas.
	/// </summary>
	public class ParameterValueEditor : VariableEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			Parameter parameter = (context != null) ? context.Instance as Parameter : null;
			if (parameter != null && (parameter.Type == Parameter.ParameterType.Variable || parameter.TypeOfValue == Parameter.ValueType.FileName))
				return UITypeEditorEditStyle.DropDown;
			return UITypeEditorEditStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Parameter parameter = (Parameter)context.Instance;
			if (parameter.Type == Parameter.ParameterType.Variable)
				return base.EditValue(context, provider, value);
			FileSelect fileSelect = new FileSelect();
			fileSelect.DefaultFolderName = parameter.ExtraDatas;
			fileSelect.Value = (string)value;
			fileSelect.FilterString = ((SharedDatas.Resources != null) ? SharedDatas.Resources.GetString("AllFiles") : "AllFiles") + " (*.*)|*.*";
			fileSelect = FileSelectEditor.EditFileSelect(provider, fileSelect);
			return (fileSelect != null) ? fileSelect.Value : value;
		}
	}

	/// <summary>
	/// Drop-down FileSelectionControl, as FormImageFileEditor, for any file or folder selection.
	/// </summary>
	public class FileSelectEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (!(value is FileSelect))
				return value;
			FileSelect fileSelect = EditFileSelect(provider, (FileSelect)value);
			return (fileSelect != null) ? fileSelect : value;
		}

		/// <summary>
		/// Null when the user cancels.
		/// </summary>
		public static FileSelect EditFileSelect(IServiceProvider provider, FileSelect value)
		{
			IWindowsFormsEditorService wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			FileSelectionControl control = new FileSelectionControl(SharedDatas.FormDesignedVariables);
			control.BackColor = SystemColors.Control;
			control.InitFileSelect = value;
			control.ShowPreview = false;
			new EditorService(wfes).DropDownControl(control);
			if (control.ControlResult != DialogResult.OK)
				return null;
			FormImageFileEditor.SetDefaultFolderValue(control.FileSelection);
			return control.FileSelection;
		}
	}

	/// <summary>
	/// Collection editor whose new items take the type of the edited collection's own typed
	/// indexer, e.g. TextColumnItem for a TextColumnItemCollection held as a ColumnItemCollection.
	/// </summary>
	public class InheritedCollectionEditor : CollectionEditor
	{
		Type itemType;

		public InheritedCollectionEditor(Type type) : base(type)
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			itemType = null;
			if (value != null)
				foreach (PropertyInfo pi in value.GetType().GetProperties())
					if (pi.Name == "Item")
					{
						itemType = pi.PropertyType;
						break;
					}
			return base.EditValue(context, provider, value);
		}

		protected override object CreateInstance(Type ItemType)
		{
			return base.CreateInstance((itemType != null) ? itemType : ItemType);
		}
	}

	public class InheritedColumnCollectionEditor : InheritedCollectionEditor
	{
		public InheritedColumnCollectionEditor(Type type) : base(type)
		{
		}
	}

	/// <summary>
	/// Parameters are given by the action; they are edited in place, never added or removed.
	/// </summary>
	public class ParameterCollectionEditor : UITypeEditor {}

	/// <summary>
	/// Edits the form variables in a VariableCollectionControl shown as a dialog. OK rebuilds the
	/// collection in place.
	/// </summary>
	public class VariableCollectionEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (!(value is VariableCollection))
				return value;
			VariableCollectionControl control = new VariableCollectionControl((VariableCollection)value, SharedDatas.Connection);
			Form dialog = new Form();
			dialog.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			dialog.StartPosition = FormStartPosition.CenterParent;
			dialog.ShowInTaskbar = false;
			dialog.Text = (SharedDatas.Resources != null) ? SharedDatas.Resources.GetString("FormVariables") : "FormVariables";
			dialog.ClientSize = control.Size;
			control.Dock = DockStyle.Fill;
			dialog.Controls.Add(control);
			IWindowsFormsEditorService wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (wfes != null)
				wfes.ShowDialog(dialog);
			else
				dialog.ShowDialog();
			if (control.ControlResult == DialogResult.OK)
				((VariableCollection)value).FireChangedEvent();
			return value;
		}
	}

	/// <summary>
	/// Connection string of a database, typed in a small dialog.
	/// </summary>
	public class DbConnectionEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			DataBaseConnection connection = (value is DataBaseConnection) ? (DataBaseConnection)value : new DataBaseConnection();
			Form dialog = new Form();
			TextBox text = new TextBox();
			Button ok = new Button();
			dialog.Text = "ConnectionString";
			dialog.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			dialog.StartPosition = FormStartPosition.CenterParent;
			dialog.ClientSize = new Size(400, 60);
			text.SetBounds(8, 8, 384, 20);
			text.Text = connection.ConnectionString;
			ok.SetBounds(312, 32, 80, 24);
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			dialog.AcceptButton = ok;
			dialog.Controls.AddRange(new Control[] {text, ok});
			if (dialog.ShowDialog() != DialogResult.OK || text.Text == connection.ConnectionString)
				return value;
			DataBaseConnection newConnection = new DataBaseConnection();
			newConnection.Name = connection.Name;
			newConnection.ConnectionString = text.Text;
			return newConnection;
		}
	}

	//--------------------------------
	//    DropDownForm
	//--------------------------------
	/// <summary>
	/// Borderless window under a grid cell that holds the control of an EditorService drop-down.
	/// It hides, never closes, so the service can show it again; leaving it or Esc ends the edit,
	/// except while the hosted control shows a dialog of its own (IsShowingDlg).
	/// </summary>
	public class DropDownForm : Form
	{
		EditorService editorService;
		Control component;

		public DropDownForm(EditorService EditorService)
		{
			editorService = EditorService;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			KeyPreview = true;
		}

		public Control Component
		{
			get { return component; }
			set
			{
				if (component != null)
					Controls.Remove(component);
				component = value;
				if (component != null)
				{
					component.Dock = DockStyle.Fill;
					Controls.Add(component);
				}
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			PropertyInfo pi = (component != null) ? component.GetType().GetProperty("IsShowingDlg") : null;
			if (pi == null || !(bool)pi.GetValue(component, null))
				editorService.CloseDropDown();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Escape)
				editorService.CloseDropDown();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			e.Cancel = true;
			editorService.CloseDropDown();
		}
	}
}
