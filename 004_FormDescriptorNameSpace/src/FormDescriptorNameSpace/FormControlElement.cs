using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

using FormDataNameSpace;
using PropertyDescriptorNameSpace;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// One control of a form: its name, its description (FormControl), its contents, and at run
	/// time the WinForms control built from them.
	/// </summary>
	[TypeConverter(typeof(FormControlElementConverter))]
	[Dependencies("Reference=Variable, Property=Contents, Update=UpdateContents")]
	public class FormControlElement
	{
		private string name;
		private FormControl formControl;
		private Contents contents;
		private Control control;

		public FormControlElement()
		{
			contents = new Contents();
		}

		[PropertyOrder(10)]
		[TypeConverter(typeof(FormControlElementNameConverter))]
		public string Name
		{
			get{ return name; }
			set{ name = value; }
		}

		[PropertyOrder(20)]
		public FormControl FormControl
		{
			get{ return formControl; }
			set{ formControl = value; }
		}

		[PropertyOrder(30)]
		[CustomBrowsable(true)]
		public Contents Contents
		{
			get{ return contents; }
			set{ contents = value; }
		}

		/// <summary>
		/// The live control; not saved, and not walked by the dependency scan.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		public Control Control
		{
			get{ return control; }
			set{ control = value; }
		}

		/// <summary>
		/// Creates the control of the element's kind and adds it, hidden, to the window; the update
		/// that follows shows it.
		/// </summary>
		public void CreateControlWithFormControl(FormDocumentDescriptor Form, Form Window)
		{
			if(control == null)
			{
				switch(formControl.Type)
				{
					case ControlType.Label:			control = new Label(); break;
					case ControlType.LinkLabel:		control = new LinkLabel(); break;
					case ControlType.Button:		control = new Button(); break;
					case ControlType.TextBox:		control = new Dravenex.Windows.Forms.TextBoxEx(); break;
					case ControlType.CheckBox:		control = new CheckBox(); break;
					case ControlType.GroupBox:		control = new GroupBox(); break;
					case ControlType.PictureBox:
					case ControlType.PreviewBox:	control = new PictureBox(); break;
					case ControlType.DataGrid:		control = new DataGrid(); break;
					case ControlType.ListBox:		control = new ListBox(); break;
					case ControlType.ComboBox:		control = new ComboBox(); break;
					case ControlType.DataBaseControl:	control = new Dravenex.Database.Forms.DataBaseControl(); break;
					default:
						throw new NotSupportedException("Control type " + formControl.Type);
				}
				control.Name = name;
				control.Visible = false;
			}
			if(Window != null && !Window.Controls.Contains(control))
				Window.Controls.Add(control);
		}

		/// <summary>
		/// Brings the control in line with the element: layout and colours, then its data (the
		/// grid's columns are built after its styles are reset), then its contents.
		/// </summary>
		public void UpdateControlWithFormControlElement(FormDocumentDescriptor Form)
		{
			formControl.UpdateControlWithFormControl(Form, control);
			formControl.UpdateControlWithDatas(Form, control);
			formControl.UpdateControlWithContents(Form, contents, control);
		}
	}
}
