/*
 * Describes a push-button on a designed form and keeps three things in sync: the button's stored
 * contents, the form's named variables, and a live Windows Forms button. Fixed contents hold the
 * button text directly. Variable contents name an entry in Form.FormDatas.Variables. That variable
 * is read or written only in Execution mode, and in Design mode the control shows the variable
 * name instead. UpdateControlWithFormControl then pushes the alignment and image settings onto the
 * control after the base class has applied the shared settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;


namespace FormDescriptorNameSpace
{
	/// <summary>
	/// Summary description for FormButton.
	/// </summary>
	[PropertyDescriptorNameSpace.DependenciesAttribute("Reference=Variable, Property=FormImage, Update=UpdateFormControl")]
	public class FormButton: FormControl
	{
		/// <summary>
		/// Created in the constructor and read without a null check in
		/// UpdateControlWithFormControl, so assigning null through FormImage makes that method
		/// throw.
		/// </summary>
		private FormDataNameSpace.FormImage formImage;
		private ContentAlignment textAlignment;

		/// <summary>
		/// Holds the button's action list; it starts as an empty collection and this class only
		/// stores it.
		/// </summary>
		private FormDataNameSpace.ActionCollection actions;

		public FormButton()
		{
			formImage=new FormDataNameSpace.FormImage();
			textAlignment=ContentAlignment.MiddleCenter;
			actions=new FormDataNameSpace.ActionCollection();
		}

		[DefaultValue(typeof(FormDataNameSpace.FormImage),"Empty")]
		[PropertyDescriptorNameSpace.PropertyOrderAttribute(55)]
		public FormDataNameSpace.FormImage FormImage
		{
			get{return this.formImage;}
			set{this.formImage=value;}
		}
		
		[PropertyDescriptorNameSpace.PropertyOrderAttribute(80)]
		public ContentAlignment TextAlignment
		{
			get{return this.textAlignment;}
			set{this.textAlignment=value;}
		}
		
		[PropertyDescriptorNameSpace.PropertyOrderAttribute(90)]
		public FormDataNameSpace.ActionCollection Actions
		{
			get{return this.actions;}
			set{this.actions=value;}
		}


		/// <summary>
		/// Copies what the user sees on the control back into the contents, either into the fixed
		/// text or into the named variable.
		/// </summary>
		public override void UpdateContentsWithControl(FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control )
		{
			switch(Contents.Type)
			{
				case FormDataNameSpace.Contents.TypeContents.Fixed:
					((FormDataNameSpace.FixedContents)Contents.Value).Text=Control.Text;
					break;
				case FormDataNameSpace.Contents.TypeContents.Variable:
					// In Design mode the variable is left alone, so text shown while designing
					// (the variable name) never overwrites a real value.
					if(Form.RunMode == FormDocumentDescriptor.RunModes.Execution)
					{
						string	variableName=((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
						// If no variable has that name the lookup yields null and nothing is
						// written.
						FormDataNameSpace.Variable variable=Form.FormDatas.Variables[variableName];
						if(variable != null)
						{
							variable.Value=Control.Text;
						}
					}
					break;
			}
		}
		
		/// <summary>
		/// Reverse of UpdateContentsWithControl: sets Control.Text from the fixed text or from the
		/// variable, depending on RunMode.
		/// </summary>
		public override void UpdateControlWithContents(FormDocumentDescriptor Form, FormDataNameSpace.Contents Contents, System.Windows.Forms.Control Control )
		{
			switch(Contents.Type)
			{
				case FormDataNameSpace.Contents.TypeContents.Fixed:
					Control.Text=((FormDataNameSpace.FixedContents)Contents.Value).Text;
					break;
				case FormDataNameSpace.Contents.TypeContents.Variable:
					// While designing, the variable's name is shown as a placeholder so the author
					// can see which variable the button is bound to.
					if(Form.RunMode == FormDocumentDescriptor.RunModes.Design)
						Control.Text=((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
					if(Form.RunMode == FormDocumentDescriptor.RunModes.Execution)
					{
						string	variableName=((FormDataNameSpace.VariableContents)Contents.Value).VariableName;
						FormDataNameSpace.Variable variable=Form.FormDatas.Variables[variableName];
						if(variable != null)
						{
							Control.Text=variable.Value;
						}
					}
					break;
			}
		}

		public override void UpdateControlWithFormControl(FormDocumentDescriptor Form, System.Windows.Forms.Control Control)
		{
			// The base settings are applied first, then the button-specific ones. The cast
			// requires Control to be a ButtonBase, and any other control type throws
			// InvalidCastException.
			base.UpdateControlWithFormControl (Form, Control);
			((System.Windows.Forms.ButtonBase)Control).TextAlign=this.textAlignment;
			((System.Windows.Forms.ButtonBase)Control).ImageAlign=this.formImage.Alignment;
			// The image is requested at the control's current client size and with its back
			// colour, so this must run after the base call has sized the control.
			System.Drawing.Image image=FormImage.GetStretchImage(Form, Control.ClientSize.Width, Control.ClientSize.Height, Control.BackColor);
			((System.Windows.Forms.ButtonBase)Control).Image=image;
		}
	}
}
