using System;
using System.Windows.Forms;
using System.Drawing;
using LabelManager2;
using FormDataNameSpace;
using Image = System.Drawing.Image;

namespace Plug
{
	/// <summary>
	/// Wraps the label software so the forms side can print, show dialogs and read variables
	/// without using its COM objects directly.
	/// </summary>
	public interface IConnection
	{
		#region Methods
		
		/// <summary>
		/// Exposes the underlying label software object; its type is left as object so callers are
		/// not tied to the interop types.
		/// </summary>
		object Application
		{ get; }

			
		// Quit the plugin
		void Quit();

		// Open a document
		string OpenDocument (string PathName);

		// Close a document
		void CloseDocument (string Name);

		// Close all documents
		void CloseAllDocuments();

		// Print a document
		void PrintActiveDocument (object[] Parameters);

		/// <summary>
		/// Prints the named document with the same parameter array shape that PrintActiveDocument
		/// takes.
		/// </summary>
		void PrintDocument (string DocumentName,object[] Parameters);
			
		// Get the default document folder
		string GetDefaultDocumentFolder();

		// Get the extension of Codesoft Document
		string GetDocumentFilter();

		// Get the icon of Codesoft Document
		Icon GetDocumentIcon();

		// Get the default image folder
		string GetDefaultImageFolder();

		// show a Codesoft dialog box
		void ShowDialog (object DialogType, IntPtr Parent);

		// Get the list of variables of the active document
		VariableCollection GetActiveDocumentVariables(object Parameter);
		// Get the list of variables of a given document
		VariableCollection GetDocumentVariables(String PathName,object Parameter);

		// Get the current active variable
		string GetVariableValue (string VariableName);

		// Set the current active variable
		void SetVariableValue (string VariableName,string Value);

		// Get the default values of a variable (active variable)
		string[] GetVariableDefaultValues (string VariableName,ref bool Exclusive);

		// Get a preview of a document
		Image GetPreview (string PathName);

		// Get a preview of a document
		Image GetDocumentPreview (string PathName,bool bBorder,int Percent);
		/// <summary>
		/// Percent gives the preview scale of the active document, while GetDocumentPreview takes a
		/// path and can draw a border.
		/// </summary>
		Image GetActiveDocumentPreview (int Percent);

		#endregion
	}
}
