using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using LabelManager2;
using FormGenerator;
using FormDataNameSpace;
using FormDescriptorNameSpace;

namespace Plug
{
	public class FormPlugin
	{
		/// <summary>
		/// The label software connection; it may be shared with the caller through the constructor
		/// or the property.
		/// </summary>
		private Connection connection;

		private LabelManager2.Application CsApp;
		public FormPlugin()
		{
			// Constructor WITHOUT existing connection
			connection = new Connection();
			CsApp = connection.CsApp;
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			components = new System.ComponentModel.Container();
		}

		public FormPlugin(Connection ExistingConnection)
		{
			// Constructor with existing connection
			connection = ExistingConnection;
			CsApp = connection.CsApp;
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			components = new System.ComponentModel.Container();
		}

		private System.ComponentModel.IContainer components;

		public Connection Connection
		{
			get
			{
				return connection;
			}

			set
			{
				connection = value;
			}

		}
		/// <summary>
		/// Ends the label software session held by the current connection, which may be one passed
		/// in by the caller.
		/// </summary>
		public void CloseConnection()
		{
			this.Connection.Quit();
		}

		/// <summary>
		/// Action.Name picks the action; names outside the handled cases do nothing.
		/// </summary>
		public void PerformAction(FormGenerator.FormGenerator FormGenerator,FormExecutionContext FEC,FormDocumentDescriptor Form,FormDataNameSpace.Action Action)
		{
			switch (Action.Name)
			{
				case "Print" :
				{
					try
					{
						// Holds the copy counts passed to PrintDocument as its first four print
						// arguments; a slot with no parameter or an unparsable value stays 0. More
						// than four parameters overflow the array and end the whole print in the
						// message box.
						int[] copies = new int[4];
						string Value;
						// First the Printed Label of secondary forms
						FEC.MoveFirstPrintedLabel();
						do
						{
							// Get the copies
							for (int nCount=0; nCount<Action.Parameters.Count; nCount++)
							{
								Value = Action.Parameters[nCount].GetCurrentValue(Form);
								if ((Value == null)||(Value==String.Empty))
									Value = Action.Parameters[nCount].DefaultValue;
								try
								{
									// A negative count is clamped to 0, while a non-numeric value
									// is ignored and keeps whatever the slot held for the previous
									// label in this loop.
									copies[nCount] = Convert.ToInt32(Value);
									if (copies[nCount]<0)
										copies[nCount]=0;
								}
								catch (System.Exception)
								{
								}
							}
							// Printall
							if ((Form !=null)&&(Form.FormDatas != null)&&
								(Form.FormDatas.AttachedLabel != null))
							{
								// Each printed label of the secondary forms prints its attached
								// label with the same copy counts, followed by the literal
								// arguments 1 and an empty string.
								this.connection.PrintDocument (Form.FormDatas.AttachedLabel.GetFullPathName (Form),new object[]{copies[0],copies[1],copies[2],copies[3],1,""});
							}
						}
						while (FEC.MoveNextPrintedLabel());
					}
					catch (Exception ex)
					{
						// Any failure stops the remaining labels; the finally block still moves
						// back to the master form so later actions see the first printed label.
						MessageBox.Show (ex.Message);
					}
					finally
					{
						// Move to the master form
						FEC.MoveFirstPrintedLabel();
					}
					break;
				}
				case "ShowCodesoft" :
				{
					string StrValue = Action.Parameters[0].GetCurrentValue (Form);

					// Only a case-insensitive "True" shows the label software; any other value,
					// including null, hides it.
					bool fShow = (String.Compare (StrValue,"True",true)==0);
					connection.ShowApp (fShow);
					break;
				}
				case "ShowPrintDialog" :
				{
					connection.ShowDialog (enumDialogType.dtPRINT_DIALOG,Form.FormWindowElement.WinUIForm.Handle);
					break;
				}
				case "ShowSelectPrinterDialog" :
				{
					connection.ShowDialog (enumDialogType.dtSELECT_PRINTER_DIALOG,Form.FormWindowElement.WinUIForm.Handle);
					break;
				}
				case "ShowSetupPrinterDialog" :
				{
					connection.ShowDialog (enumDialogType.dtSETUP_PRINTER_DIALOG,Form.FormWindowElement.WinUIForm.Handle);
					break;
				}
				case "ShowSetupPageDialog" :
				{
					connection.ShowDialog (enumDialogType.dtSETUP_PAGE_DIALOG,Form.FormWindowElement.WinUIForm.Handle);
					break;
				}
				case "ShowDocumentPropertyDialog" :
				{
					connection.ShowDialog (enumDialogType.dtDOCUMENT_PROPERTY_DIALOG,Form.FormWindowElement.WinUIForm.Handle);
					break;
				}
				case "ShowFormDialog" :
				{
					connection.ShowDialog (enumDialogType.dtFORM_DIALOG,Form.FormWindowElement.WinUIForm.Handle);
					break;
				}
				case "ShowOptionDialog" :
				{
					connection.ShowDialog (enumDialogType.dtOPTION_DIALOG,Form.FormWindowElement.WinUIForm.Handle);
					break;
				}
				case "SelectPrinter" :
				{
					string PrinterInfo = Action.Parameters[0].GetCurrentValue (Form);
					if (PrinterInfo != null)
					{
						// The value is split at the first comma, so "Name,Port" gives the name
						// before it and everything after it as the port, even if it holds more
						// commas.
						int nPos = PrinterInfo.IndexOf (",");
						// Must have at least a ',' in the middle
						if (nPos != -1)
						{
							string PrinterName = PrinterInfo.Substring (0,nPos);
							string PrinterPort = PrinterInfo.Substring (nPos+1);
							connection.SelectPrinter (PrinterName,PrinterPort,false);
						}
					}
					break;
				}
				case "ExecuteVBScript" :
				{
					// Launch the script and optionally wait until it has finished
					System.Diagnostics.Process SProc = new Process();
					string PathName = Action.Parameters[0].GetCurrentValue (Form);
					if (File.Exists (PathName))
					{
						SProc.StartInfo.FileName = PathName;
						// Without the wait flag the process is started and left running on its
						// own.
						SProc.Start();
						string Value = Action.Parameters[1].GetCurrentValue (Form);
						if (String.Compare (Value,"True",true)==0)
						{
							// Wait for the execution of the process
							Form.FormWindowElement.WinUIForm.Cursor = Cursors.WaitCursor;
							// Blocks the UI thread until the script exits, so the form stays
							// unresponsive behind the wait cursor.
							SProc.WaitForExit();						
							Form.FormWindowElement.WinUIForm.Cursor = Cursors.Arrow;
						}
					}
					break;
				}
				case "LoadForm" :
				{
					// Get the form name
					string FormName = Action.Parameters[0].GetCurrentValue (Form);
					// Compute the complete pathname
					FileSelect FS = new FileSelect();
					FS.DefaultFolderName = Action.Parameters[0].ExtraDatas;
					FS.Value = FormName;
					// Compute the complete pathname
					string PathName = FS.GetFullPathName (Form);
					if (File.Exists (PathName))
					{
						// A "True" second parameter means no waiting form is wanted, so the
						// current form is kept open instead of being closed.
						bool fShowTimerForm = true;
						// We need to check wether we need to show a waiting form
						// If Action.Parameters.Count could be 1,2 or 3
						if (Action.Parameters.Count >= 2)
						{
							string Value = Action.Parameters[1].GetCurrentValue (Form);
							if (String.Compare (Value,"True",true)==0)
								fShowTimerForm = false;
						}
						// Check if we need to save the variable list
						bool fSaveValues = false;
						if (Action.Parameters.Count >= 3)
						{
							string Value = Action.Parameters[2].GetCurrentValue (Form);
							if (String.Compare (Value,"True",true)==0)
								fSaveValues = true;
						}
						// The variables are taken before the current form may close, so they can
						// still be copied into the new form.
						VariableCollection lst = Form.FormDatas.Variables;
						// In any case, do not destroy the container if we have close event
						FormGenerator.DisposeWhenQuitting = false;
						// Close the current form if we need to show the user a new form
						if (fShowTimerForm)
							FEC.CloseForm();
						// Disposal is turned back on only after the current form is closed, so
						// only that close leaves the container intact.
						FormGenerator.DisposeWhenQuitting = true;
						// Execute the new form
						FormExecutionContext FEC2 = FormGenerator.Execute(PathName);
						if (fSaveValues)
						{
							// Duplicate the variables
							FEC2.SetFormVariablesValues (lst);
						}
					}
					break;
				}
			}
		}
	}

	// The identifier of the action
	public enum ActionID
	{
		ShowDocumentPropertyDialog,
		ShowFormDialog,
		ShowOptionDialog,
		ShowPrintDialog,
		ShowSelectPrinterDialog,
		ShowSetupPrinterDialog,
		ShowSetupPageDialog,
		Print,
		SelectPrinter,
		ShowCodeSoft,
		ChangeForm,
		ExecuteVBScript,
	};
}
