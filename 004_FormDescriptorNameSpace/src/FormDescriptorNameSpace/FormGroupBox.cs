/*
 * A form-descriptor element for a group box whose caption carries its contents. Fixed contents go
 * both ways between the caption and the stored text. Variable contents are only shown and never
 * written back. Neither override calls the FormControl base.
 */
using System;
using System.Windows.Forms;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// A frame around other controls; its contents are its caption.
	/// </summary>
	public class FormGroupBox: FormControl
	{
		public FormGroupBox()
		{
		}

		public override void UpdateContentsWithControl(FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control )
		{
			if(Contents.Type == FormDataNameSpace.Contents.TypeContents.Fixed)
				((FormDataNameSpace.FixedContents)Contents.Value).Text=Control.Text;
		}

		public override void UpdateControlWithContents(FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control )
		{
			switch(Contents.Type)
			{
				case FormDataNameSpace.Contents.TypeContents.Fixed:
					Control.Text=((FormDataNameSpace.FixedContents)Contents.Value).Text;
					break;
				case FormDataNameSpace.Contents.TypeContents.Variable:
					string variableName=((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
					// In design mode the caption shows the variable name. Otherwise it shows the
					// variable's value, and an unknown variable leaves the caption unchanged.
					if(Form.RunMode == FormDocumentDescriptor.RunModes.Design)
						Control.Text=variableName;
					else if(Form.FormDatas.Variables[variableName] != null)
						Control.Text=Form.FormDatas.Variables[variableName].Value;
					break;
			}
		}
	}
}
