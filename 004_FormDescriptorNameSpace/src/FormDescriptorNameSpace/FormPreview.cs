using System;
using System.Windows.Forms;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// The window of a form; its controls are added by the control elements.
	/// </summary>
	public class FormPreview: System.Windows.Forms.Form
	{
		public FormPreview()
		{
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			ShowInTaskbar = true;
		}
	}
}
