/*
 * Describes a text box on a designed form. It moves the control's text to and from the fixed
 * contents or a named variable, and in Design mode the variable name is shown in place of its
 * value. When the text is replaced, the caret position is saved and put back. An input mask is
 * passed to the control when the control's type supports one.
 */
using System;
using System.Windows.Forms;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// Summary description for FormTextBox.
	/// </summary>
	public class FormTextBox: FormControl
	{
		/// <summary>
		/// Only stored here and passed to a control of the extended text box type in
		/// UpdateControlWithFormControl.
		/// </summary>
		private string inputMask;
		public FormTextBox()
		{
		}

		[PropertyDescriptorNameSpace.PropertyOrderAttribute(70)]
		public string InputMask
		{
			get{return inputMask;}
			set{inputMask=value;}
		}

		/// <summary>
		/// Same direction and rules as the button: the fixed text is always updated, and the
		/// variable only in Execution mode and only if it exists.
		/// </summary>
		public override void UpdateContentsWithControl(FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control )
		{
			switch(Contents.Type)
			{
				case FormDataNameSpace.Contents.TypeContents.Fixed:
					((FormDataNameSpace.FixedContents)Contents.Value).Text=Control.Text;
					break;
				case FormDataNameSpace.Contents.TypeContents.Variable:
					if(Form.RunMode == FormDocumentDescriptor.RunModes.Execution)
					{
						string	variableName=((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
						FormDataNameSpace.Variable variable=Form.FormDatas.Variables[variableName];
						if(variable != null)
						{
							string value=Control.Text;
							variable.Value=value;
						}
					}
					break;
			}
		}

		
		public override void UpdateControlWithContents(FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control )
		{
			// Stays null if the variable is missing or if RunMode is neither Design nor Execution,
			// and null is then assigned as the control's text.
			string newText=null;
			
			switch(Contents.Type)
			{
				case FormDataNameSpace.Contents.TypeContents.Fixed:
					string	stringValue=((FormDataNameSpace.FixedContents)Contents.Value).Text;
					newText=stringValue;
					break;
				case FormDataNameSpace.Contents.TypeContents.Variable:
					if(Form.RunMode == FormDocumentDescriptor.RunModes.Design)
						newText=((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
					if(Form.RunMode == FormDocumentDescriptor.RunModes.Execution)
					{
						string	variableName=((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
						FormDataNameSpace.Variable variable=Form.FormDatas.Variables[variableName];
						if(variable != null)
						{
							string variableValue=variable.Value;
							newText=variableValue;
						}
					}
					break;
			}
			// Controls not derived from TextBoxBase are left unchanged.
			if(Control is System.Windows.Forms.TextBoxBase)
			{
				// Skipping identical text avoids resetting Text, which would move the caret while
				// the user types.
				if(((System.Windows.Forms.TextBoxBase)Control).Text != newText)
				{
					// The caret offset is saved because assigning Text can move it, and it is
					// restored only if it actually changed.
					int selectionStart=((System.Windows.Forms.TextBoxBase)Control).SelectionStart;
					Control.Text=newText;
					//Keep the cursor where it was inside the text
					if(selectionStart != -1 && ((System.Windows.Forms.TextBoxBase)Control).SelectionStart != selectionStart)
						((System.Windows.Forms.TextBoxBase)Control).SelectionStart=selectionStart;
				}
			}
		}

		/// <summary>
		/// Applies the base settings and then, only for the extended text box type, copies
		/// InputMask to the control.
		/// </summary>
		public override void UpdateControlWithFormControl(FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
		{
			base.UpdateControlWithFormControl (Form, Control);
			if(Control is Dravenex.Windows.Forms.TextBoxEx)
			{
				((Dravenex.Windows.Forms.TextBoxEx)Control).InputMask=InputMask;
			}
		}

	}
}
