using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Globalization;
using Dravenex.Windows.Forms;
using FormDataNameSpace;

namespace PropertyDescriptorNameSpace
{
	public class ContentsConverter : CustomExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false;
		}


		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
          
				if(value is Contents)
				{
					// Only a FormControlElement instance gets a label. Every other case falls
					// through to an empty string.
					if(context.Instance.GetType().Name == "FormControlElement")
					{
						PropertyInfo pType = context.Instance.GetType().GetProperty("FormControl");
						if(pType != null)
						{
							object pFormControl = pType.GetValue(context.Instance, null);//FormControl object

							//Property FormControl
							pType = pFormControl.GetType().GetProperty("Type");
							if(pType != null)
							{
								object Type = pType.GetValue(pFormControl, null);//Type var value
								string TextKey = null;
								// A control type not listed leaves TextKey null, and the resource
								// lookup is then given null.
								switch(Type.ToString())
								{
									case "Label":
										TextKey = "TextLabel";
										break;
									case "LinkLabel":
										TextKey = "TextLinkLabel";
										break;
									case "Button":
										TextKey = "TextButton";
										break;
									case "TextBox":
										TextKey = "TextTextBox";
										break;
									case "CheckBox":
										TextKey = "CheckStateCheckBox";
										break;
									case "GroupBox":
										TextKey = "TextGroupBox";
										break;
									case "ListBox":
										TextKey = "SelectionListBox";
										break;
									case "ComboBox":
										TextKey = "SelectionComboBox";
										break;
									case "DataGrid":
										TextKey = "SelectionDataGrid";
										break;
									case "DataBaseControl":
										TextKey = "SelectionDatabaseGrid";
										break;
								}
								string str = FormDataNameSpace.SharedDatas.Resources.GetString(TextKey);
								// For example, a resource text "Text" is shown as "( Text )".
								return "( " + str + " )";
							}
						}
					}
				}
			}
			return string.Empty;
		}
	}

	public class ContentsTypeConverter : CustomTypeConverter
	{
		//-------------------------------
		//    Constructor
		//-------------------------------
		static TypeConverter.StandardValuesCollection ContentsType;

		/// <summary>
		/// Each new instance refills the shared static list in the current resource language.
		/// </summary>
		public ContentsTypeConverter() : base()
		{
			string[] StrContentsType = new string[2];
			StrContentsType[0] = FormDataNameSpace.SharedDatas.Resources.GetString("FixedContents");
			StrContentsType[1] = FormDataNameSpace.SharedDatas.Resources.GetString("VariableContents");
			// The position in this list is the TypeContents value: index 0 is Fixed and index 1 is
			// Variable. ConvertFrom and ConvertTo both depend on it.
			ContentsType = new TypeConverter.StandardValuesCollection(StrContentsType);
		}

		//-------------------------------
		//    Methods
		//-------------------------------
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return ContentsType;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
		{
			if (t == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, t);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			if (value is string)
			{
				for(int i=0; i<ContentsType.Count; i++)
				{
					// Compared as strings: the grid hands back the chosen entry's text.
					if((string)ContentsType[i] == (string)value)
						return (Contents.TypeContents) i;
				}
			}
			// If no standard value matches, fall back to fixed contents.
			return Contents.TypeContents.Fixed;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is Contents.TypeContents)
			{
				return ContentsType[(int) value];
			}
			else
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
	
	public class ContentsValueConverter : CustomTypeConverter
	{

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// The variable list is offered only when the content is a variable. It is not
			// exclusive, so a name can still be typed.
			if(((Contents)context.Instance).Type == Contents.TypeContents.Variable)
				return true;
			else
				return false;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{

			ArrayList arrayList = new ArrayList();
			foreach(Variable var in FormDataNameSpace.SharedDatas.FormDesignedVariables)
			{
				arrayList.Add(var.Name);
			}
			TypeConverter.StandardValuesCollection vals = new TypeConverter.StandardValuesCollection(arrayList);
			return vals;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
		{
			if (t == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, t);
		}


		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			if (value is string)
			{
				// The content's current type decides which value object the typed text becomes.
				if(((Contents)context.Instance).Type == Contents.TypeContents.Fixed)
				{
					FixedContents FixedContents = new FixedContents();
					FixedContents.Text = (string) value;
					return FixedContents;
				}
				if(((Contents)context.Instance).Type == Contents.TypeContents.Variable)
				{
					VariableContents VariableContents = new VariableContents();
					VariableContents.VariableName = (string) value;
					return VariableContents;
				}
			}
			return base.ConvertFrom(context, info, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is FixedContents)
			{
				return ((FixedContents) value).Text;
			}
			else if (value is VariableContents)
			{
				return ((VariableContents) value).VariableName;
			}
			else
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
	
	public class ContentsValueEditor : UITypeEditor
	{

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				if(((Contents)context.Instance).Type == Contents.TypeContents.Variable)
					return UITypeEditorEditStyle.DropDown;
				else
					return UITypeEditorEditStyle.None;
			}
			else
			{
				return UITypeEditorEditStyle.None;
			}
		}
  
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Opens a list of the designed form's variables, preselecting the current name when
			// the content is a variable.
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			ListBoxExVariables listBoxExVariables = new ListBoxExVariables(FormDataNameSpace.SharedDatas.FormDesignedVariables);
			string selectVar;
			if(((Contents)context.Instance).Type == Contents.TypeContents.Variable)
			{
				selectVar = ((VariableContents)((Contents)context.Instance).Value).VariableName;
				listBoxExVariables.Select(selectVar);
			}
			// The list is at least as wide as the grid cell, so the drop-down lines up with it.
			Rectangle CellRectangle = EditorService.GetCellRectangle(editorService);
			listBoxExVariables.MinWidth = CellRectangle.Width;
			Console.WriteLine(CellRectangle.Width);
			editorService.DropDownControl(listBoxExVariables);
			string SelectedItem;
			VariableContents VariableContents = new VariableContents();
			if(listBoxExVariables.SelectedItem != null)
			{
				if(listBoxExVariables.SelectedItem is Dravenex.Windows.Forms.ListBoxItem)
					SelectedItem = ((Dravenex.Windows.Forms.ListBoxItem)listBoxExVariables.SelectedItem).Text;
				else
					SelectedItem = listBoxExVariables.SelectedItem.ToString();

				// A new VariableContents is returned; for fixed content its name stays unset.
				if(((Contents)context.Instance).Type == Contents.TypeContents.Variable)
				{
					VariableContents.VariableName = SelectedItem;
				}
			}
			else
			{
				// With no selection the value stays as it was.
				return value;
			}

			return VariableContents;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}
	}
}
