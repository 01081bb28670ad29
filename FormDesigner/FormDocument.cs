using System;

using FormDescriptorNameSpace;
using FormSerialization;

namespace FormDesigner
{
	/// <summary>
	/// A form document open in the designer: the form it describes, its file and its design view.
	/// </summary>
	public class FormDocument
	{
		FormDocumentDescriptor	formDescriptor;
		string					fileName;
		FormView				view;

		public FormDocument(string FileName)
		{
			fileName		= FileName;
			formDescriptor	= new FormSerializer().Load(FileName);
			view			= new FormView(this);
		}

		public FormDocumentDescriptor FormDescriptor
		{
			get { return formDescriptor; }
		}

		public FormView View
		{
			get { return view; }
		}

		public void Save()
		{
			new FormSerializer().Save(formDescriptor, fileName);
		}
	}
}
