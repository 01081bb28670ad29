/*
 * Describes a check box on a designed form. It reuses the button's image and alignment handling
 * and maps the Checked boolean to a configurable pair of strings. Checking the box stores
 * StatesValues.Checked in the fixed text or in the named variable, and unchecking stores
 * StatesValues.UnChecked. Reading works the other way by comparing strings exactly. The label is
 * kept in its own text field, which is copied to and from the control alongside the base settings.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// Summary description for FormCheckBox.
	/// </summary>
	/// 
	public class FormCheckBox: FormButton
	{
		private string text;

		/// <summary>
		/// Holds the two strings that stand for the checked and unchecked states; they default to
		/// "True" and "False" in StatesValues.
		/// </summary>
		private StatesValues statesValues;

		public FormCheckBox():base()
		{
			// The base constructor runs first and sets MiddleCenter; this replaces it so check box
			// labels sit left-aligned by default.
			TextAlignment=ContentAlignment.MiddleLeft;
			statesValues=new StatesValues();
		}
		
		
		[PropertyDescriptorNameSpace.PropertyOrderAttribute(75)]
		public string Text
		{
			get{return text;}
			set{text=value;}
		}

		[TypeConverter(typeof(PropertyDescriptorNameSpace.StatesValuesConverter))]
		[PropertyDescriptorNameSpace.PropertyOrderAttribute(85)]
		public StatesValues StatesValues
		{
			get{return statesValues;}
			set{statesValues=value;}
		}
		/// <summary>
		/// Unlike the button, this writes the variable whatever the RunMode is, and it only acts
		/// when the control really is a CheckBox.
		/// </summary>
		public override void UpdateContentsWithControl(FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control )
		{
			if(Contents.Type == FormDataNameSpace.Contents.TypeContents.Fixed)
			{
				// With any other control type the contents are left unchanged.
				if(Control is System.Windows.Forms.CheckBox)
				{
					bool checkedValue=((System.Windows.Forms.CheckBox)Control).Checked;
					if(checkedValue)
						((FormDataNameSpace.FixedContents)Contents.Value).Text=StatesValues.Checked;
					else
						((FormDataNameSpace.FixedContents)Contents.Value).Text=StatesValues.UnChecked;
				}
			}
			if(Contents.Type == FormDataNameSpace.Contents.TypeContents.Variable)
			{
				string	variableName=((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
				if(Control is System.Windows.Forms.CheckBox)
				{
					bool checkedValue=((System.Windows.Forms.CheckBox)Control).Checked;
					string checkState;
					if(checkedValue)
						checkState=StatesValues.Checked;
					else
						checkState=StatesValues.UnChecked;
					FormDataNameSpace.Variable variable=Form.FormDatas.Variables[variableName];
					if(variable != null)
					{
						variable.Value=checkState;
					}

				}
			}
		}

		
		public override void UpdateControlWithContents(FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control )
		{
			if(Control is System.Windows.Forms.CheckBox)
			{
				switch(Contents.Type)
				{
					case FormDataNameSpace.Contents.TypeContents.Fixed:
						((System.Windows.Forms.CheckBox)Control).Checked=(((FormDataNameSpace.FixedContents)Contents.Value).Text==StatesValues.Checked);
						break;
					case FormDataNameSpace.Contents.TypeContents.Variable:
						string	variableName=((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
						if(Form.FormDatas.Variables[variableName] != null)
						{
							// A variable value that matches neither string, such as "maybe" with
							// the defaults, leaves the box in its current state.
							if(Form.FormDatas.Variables[variableName].Value==StatesValues.Checked)
								((System.Windows.Forms.CheckBox)Control).Checked=true;
							else
								if(Form.FormDatas.Variables[variableName].Value==StatesValues.UnChecked)
									((System.Windows.Forms.CheckBox)Control).Checked=false;
						}
						break;
				}	
			}
		}
		/// <summary>
		/// After the base copy, the control's Text becomes this descriptor's label.
		/// </summary>
		public override void UpdateFormControlWithControl(FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
		{
			base.UpdateFormControlWithControl (Form, Control);
			this.text=Control.Text;
		}
		/// <summary>
		/// Sets the control's label after the base settings so the base cannot overwrite it.
		/// </summary>
		public override void UpdateControlWithFormControl(FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
		{
			base.UpdateControlWithFormControl (Form, Control);
			Control.Text=this.Text;
		}
	}
	/// <summary>
	/// A plain holder for the two state strings; FormCheckBox compares control state against them
	/// in both directions.
	/// </summary>
	public class StatesValues
	{
		private string cheked;
		private string uncheked;
		public StatesValues()
		{
			cheked="True";
			uncheked="False";
		}

		public string Checked
		{get{return cheked;}set{cheked=value;}}
		public string UnChecked
		{get{return uncheked;}set{uncheked=value;}}
	}
}
