/*
 * Describes a list box on a designed form whose items come from a ListDatas source. A selection is
 * stored in fixed contents or in a named variable as the item's full value, which
 * Datas.TypedDatas.GetFullItemValue derives from the displayed text. Restoring a selection accepts
 * either that full value or the displayed text. UpdateControlWithDatas refreshes the source and
 * rebuilds the item list, so it has to run before any selection can be restored.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// Description résumée de FormListBox.
	/// </summary>
	/// 
	[PropertyDescriptorNameSpace.DependenciesAttribute("Reference=Variable, Property=Datas, Update=UpdateDatas")]
	public class FormListBox: FormControl
	{
		private FormDataNameSpace.ListDatas datas;
		public FormListBox()
		{
			// Set through the property, so Datas is never null after construction unless it is
			// reassigned later.
			Datas=new FormDataNameSpace.ListDatas();
		}
		
		[PropertyDescriptorNameSpace.PropertyOrderAttribute(70)]
		public FormDataNameSpace.ListDatas Datas
		{
			get{return datas;}
			set{datas=value;}
		}

		public override void UpdateContentsWithControl(FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control )
		{
			// The base handling runs first, and the selected item then determines what is stored.
			base.UpdateContentsWithControl (Form, Contents, Control);
			if(Control is ListBox)
			{
				ListBox ctrl=(ListBox)Control;
				// With no selection nothing is written, and the contents keep whatever value they
				// held before.
				if(ctrl.SelectedItem != null)
				{
					string strValue=((ListBox)Control).SelectedItem.ToString();
					switch(Contents.Type)
					{
						case FormDataNameSpace.Contents.TypeContents.Fixed:
							// The displayed item text is converted to its full value before
							// storing, so the stored value and the displayed text can differ.
							strValue=Datas.TypedDatas.GetFullItemValue(Form, strValue);
							((FormDataNameSpace.FixedContents)Contents.Value).Text=strValue;
							break;
						case FormDataNameSpace.Contents.TypeContents.Variable:
							string	variableName=((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
							strValue=Datas.TypedDatas.GetFullItemValue(Form, strValue);
							FormDataNameSpace.Variable variable=Form.FormDatas.Variables[variableName];
							if(variable != null)
							{
								variable.Value=strValue;
							}
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// Finds the stored value and selects every list item whose full value or displayed text
		/// equals it.
		/// </summary>
		public override void UpdateControlWithContents(FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control )
		{
			base.UpdateControlWithContents(Form, Contents, Control);
			string strValue=null;
			switch(Contents.Type)
			{
				case FormDataNameSpace.Contents.TypeContents.Fixed:
					strValue=((FormDataNameSpace.FixedContents)Contents.Value).Text;
					break;
				case FormDataNameSpace.Contents.TypeContents.Variable:
					string	variableName=((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
					FormDataNameSpace.Variable variable=Form.FormDatas.Variables[variableName];
					if(variable != null)
					{
						string tmp=variable.Value;
						strValue=tmp;
					}
					break;
			}
			
			// A null or empty value leaves the current selection untouched; this includes the case
			// where the named variable is missing.
			if(strValue!=null && strValue!=string.Empty)
			{
				// Assumes a ListBox; any other control type throws here when a value is present.
				ListBox ctrl=(ListBox)Control;
				for(int i=0;i<ctrl.Items.Count;i++)
				{
					object item=ctrl.Items[i];
					// Compares against both forms of the item so that values stored either way can
					// be restored. Every matching item is assigned in turn rather than stopping at
					// the first.
					if((strValue == Datas.TypedDatas.GetFullItemValue(Form, item.ToString()) || (strValue == item.ToString())))
					{
						if(ctrl.SelectedItem != item)
						{
							// A ListBox whose SelectionMode is None throws if a selection is set,
							// so such lists are skipped.
							if(ctrl.SelectionMode != SelectionMode.None)
								ctrl.SelectedItem=item;
						}
					}
				}
			}
		}

		public override void UpdateControlWithFormControl(FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
		{
			base.UpdateControlWithFormControl (Form, Control);
		}
		
		/// <summary>
		/// Refreshes Datas from the form and then rebuilds Items from the refreshed internal items.
		/// </summary>
		public override void UpdateControlWithDatas(FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
		{
			base.UpdateControlWithDatas (Form, Control);
			this.datas.Update(Form);
			// The rebuild is skipped when the list is already bound to that exact item array
			// through DataSource.
			if(((ListBox)Control).DataSource != datas.TypedDatas.InternalItems)
			{
				((ListBox)Control).Items.Clear();
				// When the source has no items the list is left empty.
				if(datas.TypedDatas.InternalItems != null)
					((ListBox)Control).Items.AddRange(datas.TypedDatas.InternalItems);
			}
		}

		public override void UpdateWebControlWithFormControl(System.Web.UI.WebControls.WebControl WebControl)
		{
			base.UpdateWebControlWithFormControl (WebControl);
		}
	}
}
