/*
 * A form-descriptor element for a drop-down list. It maps a WinForms ComboBox to a Contents value,
 * which holds either fixed text or the name of a form variable. UpdateControlWithDatas refreshes
 * Datas for the form and refills the items. UpdateContentsWithControl writes the selected item's
 * full value into the contents. UpdateControlWithContents reads that value back and selects the
 * matching item. DropDownList style means only listed items can be chosen. Each override calls the
 * FormControl base first.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// A drop-down list: its items come from Datas, its selection is its contents.
	/// </summary>
	[PropertyDescriptorNameSpace.DependenciesAttribute("Reference=Variable, Property=Datas, Update=UpdateDatas")]
	public class FormComboBox: FormControl
	{
		private FormDataNameSpace.ListDatas datas;
		/// <summary>
		/// Starts with an empty list, so Datas is not null on a new element.
		/// </summary>
		public FormComboBox()
		{
			Datas=new FormDataNameSpace.ListDatas();
		}

		[PropertyDescriptorNameSpace.PropertyOrderAttribute(70)]
		public FormDataNameSpace.ListDatas Datas
		{
			get{return datas;}
			set{datas=value;}
		}

		/// <summary>
		/// Stores the item's full value, as GetFullItemValue computes it, rather than its display
		/// text. With no selection the contents stay as they were. An unknown variable name changes
		/// nothing, and other content types are ignored.
		/// </summary>
		public override void UpdateContentsWithControl(FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control )
		{
			base.UpdateContentsWithControl (Form, Contents, Control);
			ComboBox ctrl=(ComboBox)Control;
			if(ctrl.SelectedItem == null)
				return;
			string strValue=Datas.TypedDatas.GetFullItemValue(Form, ctrl.SelectedItem.ToString());
			switch(Contents.Type)
			{
				case FormDataNameSpace.Contents.TypeContents.Fixed:
					((FormDataNameSpace.FixedContents)Contents.Value).Text=strValue;
					break;
				case FormDataNameSpace.Contents.TypeContents.Variable:
					FormDataNameSpace.Variable variable=Form.FormDatas.Variables[((FormDataNameSpace.VariableContents)Contents.Value).VariableName];
					if(variable != null)
						variable.Value=strValue;
					break;
			}
		}

		public override void UpdateControlWithContents(FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control )
		{
			base.UpdateControlWithContents(Form, Contents, Control);
			// Stays null for other content types or for a variable the form does not have.
			string strValue=null;
			switch(Contents.Type)
			{
				case FormDataNameSpace.Contents.TypeContents.Fixed:
					strValue=((FormDataNameSpace.FixedContents)Contents.Value).Text;
					break;
				case FormDataNameSpace.Contents.TypeContents.Variable:
					FormDataNameSpace.Variable variable=Form.FormDatas.Variables[((FormDataNameSpace.VariableContents)Contents.Value).VariableName];
					if(variable != null)
						strValue=variable.Value;
					break;
			}
			// As in the list box, a null or empty value leaves the selection unchanged.
			if(strValue!=null && strValue!=string.Empty)
			{
				ComboBox ctrl=(ComboBox)Control;
				foreach(object item in ctrl.Items)
					if(strValue == Datas.TypedDatas.GetFullItemValue(Form, item.ToString()) || strValue == item.ToString())
					{
						// Assigning only on a difference keeps the same item from being selected
						// again.
						if(ctrl.SelectedItem != item)
							ctrl.SelectedItem=item;
						break;
					}
			}
		}

		public override void UpdateControlWithFormControl(FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
		{
			base.UpdateControlWithFormControl (Form, Control);
			((ComboBox)Control).DropDownStyle=ComboBoxStyle.DropDownList;
		}

		/// <summary>
		/// The items are cleared before the refill, so repeated updates do not add duplicates. A
		/// null item list leaves the box empty.
		/// </summary>
		public override void UpdateControlWithDatas(FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
		{
			base.UpdateControlWithDatas (Form, Control);
			this.datas.Update(Form);
			((ComboBox)Control).Items.Clear();
			if(datas.TypedDatas.InternalItems != null)
				((ComboBox)Control).Items.AddRange(datas.TypedDatas.InternalItems);
		}
	}
}
