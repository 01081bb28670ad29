/*
 * Ties one designed window to the control elements placed on it and to the Windows Forms form that
 * displays them at run time. The runtime forms are marked XmlIgnore, so only the window settings
 * and the element collection are serialized. CreateUIControls creates the preview form the first
 * time it is called and asks each element to build its control on that form.
 * UpdateWindowWithFormWindow then applies the window settings and each element's settings, so it
 * needs CreateUIControls to have run first.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.UI ;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// Description rï¿½sumï¿½e de FormWindowElement.
	/// </summary>
	[TypeConverter(typeof(PropertyDescriptorNameSpace.CustomExpandableObjectConverter))] 
	public class FormWindowElement
	{

		private FormWindow formWindow;

		private FormControlElementCollection formControlElements;

		[Browsable(false)]
        public FormControlElementCollection FormControlElements { get { return formControlElements; } set { formControlElements = value; } }
		[PropertyDescriptorNameSpace.PropertyOrderAttribute(10)]
		public FormWindow FormWindow{get{return formWindow;}set{formWindow=value;}}
		
	
		private System.Windows.Forms.Form winUIForm;
		/// <summary>
		/// Exposed for callers; nothing in this class assigns or reads it.
		/// </summary>
		private System.Web.UI.Control webUIForm;
		
		[XmlIgnore, Browsable(false)]
		public System.Windows.Forms.Form WinUIForm{get{return winUIForm;}set{winUIForm=value;}}
		[XmlIgnore, Browsable(false)]
		public System.Web.UI.Control WebUIForm{get{return webUIForm;}set{webUIForm=value;}}
        public FormWindowElement () {
			formControlElements = new FormControlElementCollection ();
			formWindow=new FormWindow();
		}


		public void CreateUIControls(FormDocumentDescriptor Form)
		{
			// The preview form is created only once and reused on later calls.
			if(winUIForm==null)
			{
				winUIForm=new FormPreview();

				// Reading Handle forces the native window to be created before any child controls
				// are added; the value itself is not used.
				IntPtr testIntPtr=WinUIForm.Handle;
			}

			// Runs on every call, including calls where the form already existed, so each element
			// is asked to create its control again.
			foreach (FormControlElement current in formControlElements)
				{
				current.CreateControlWithFormControl(Form, winUIForm);
			}
		}
		
		public void UpdateWindowWithFormWindow(FormDocumentDescriptor Form)
		{
			// The window settings are applied to winUIForm, which is null unless CreateUIControls
			// has already run.
			formWindow.UpdateWindowWithFormWindow(Form, this.winUIForm);
			foreach (FormControlElement current in FormControlElements) {
				current.UpdateControlWithFormControlElement(Form);
			}
		}
	}
}
