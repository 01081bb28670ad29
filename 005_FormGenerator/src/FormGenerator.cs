using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Data;

using FormDescriptorNameSpace;

namespace FormGenerator
{
	[System.Runtime.InteropServices.ProgId("FenritorFormGenerator.Application")]
	[System.Runtime.InteropServices.Guid("01A4DB13-3D52-4e9b-B1E5-58D702D2F35B")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class FormGenerator 
	{
		Form Parent;
		FormExecutionContextCollection FormExecutionContexts;



		Type typeFormPlugin;
		Type typeConnection;
		object FormPlugin;
		object Connection;
		MethodInfo methCloseConnection; 
		bool closeConnectionWhenQuitting;
		bool disposeWhenQuitting;
		int OpenForms;


		public delegate void ExitHandler();
		
		public event ExitHandler Exit;
		
        	bool bIsInFormDesigner = false;

        	public FormGenerator()
		{
			InitGenerator();
		}

		public FormGenerator(Form MdiParent)
		{
			Parent = MdiParent;
			InitGenerator();
		}

		void InitGenerator()
		{
			FormExecutionContexts = new FormExecutionContextCollection();
	
			closeConnectionWhenQuitting = true;
			disposeWhenQuitting = true;
			
			// The plug-in assembly must be loadable by the name "Plug" and expose these types; a
			// missing type leaves a null that fails later when used.
			Assembly PlugAssembly = Assembly.Load("Plug");
			typeFormPlugin = PlugAssembly.GetType("Plug.FormPlugin");				
			typeConnection = PlugAssembly.GetType("Plug.Connection");				
			methCloseConnection = typeFormPlugin.GetMethod("CloseConnection");
		}

		public object GetConnection()
		{
			return Connection;
		}
		public bool CloseConnectionWhenQuitting
		{
			get {return closeConnectionWhenQuitting;}
			set {closeConnectionWhenQuitting = value;}
		}

		public bool DisposeWhenQuitting
		{
			get {return disposeWhenQuitting;}
			set {disposeWhenQuitting = value;}
		}

		public FormExecutionContext Execute(string sPathName)
		{
			if (FormPlugin == null)
				FormPlugin = Activator.CreateInstance(typeFormPlugin);

			// The connection is read on every call, so the latest one from the plug-in replaces
			// any earlier one, both here and in the shared FormDatas slot.
			Connection = TypeDescriptor.GetProperties(typeFormPlugin)["Connection"].GetValue(FormPlugin);
			FormDescriptorNameSpace.FormDatas.Connection = Connection;

			FormSerialization.FormSerializer Serializer = new FormSerialization.FormSerializer();
			

			FormDocumentDescriptor FormToRun = Serializer.Load(sPathName); 
			FormToRun.RunMode = FormDocumentDescriptor.RunModes.Execution;

			FormToRun.Mode = FormDocumentDescriptor.Modes.Windows;

			CreateUIControls(FormToRun);

			FormExecutionContext NewFormExecutionContext = new FormExecutionContext(FormToRun, this, 
				typeFormPlugin, typeConnection, FormPlugin, Connection);
			// Every opened form routes its Closing event to Dispose, which runs the quit logic
			// once the last open form closes; it is hooked after the context's own Closing
			// handler, so the form's OnUnload actions run before the connection closes.
			FormToRun.FormWindowElement.WinUIForm.Closing += new System.ComponentModel.CancelEventHandler(WinUIForm_Closing);
			FormExecutionContexts.Add(NewFormExecutionContext);

			return NewFormExecutionContext;
		}
		
		/// <summary>
		/// Uses the given connection; the plug-in is built with it only the first time, so later
		/// calls keep the first plug-in instance.
		/// </summary>
		public FormExecutionContext Execute(string sPathName, object Connection)
		{
			this.Connection = Connection;
			FormDescriptorNameSpace.FormDatas.Connection = Connection;

			if (FormPlugin == null && typeFormPlugin != null)
				FormPlugin = Activator.CreateInstance(typeFormPlugin, new object[]{Connection});


			FormSerialization.FormSerializer Serializer = new FormSerialization.FormSerializer();
			FormDocumentDescriptor FormToRun = null; 
			try
			{
				// A load failure is reported to the user and the method returns null instead of
				// throwing.
				FormToRun = Serializer.Load(sPathName); 
			}
			catch (Exception)
			{
				MessageBox.Show("Unable to open document: " + sPathName, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		
			if (FormToRun != null)
			{
				FormToRun.RunMode = FormDocumentDescriptor.RunModes.Execution;

				FormToRun.Mode = FormDocumentDescriptor.Modes.Windows;

				CreateUIControls(FormToRun);
			
 				FormExecutionContext NewFormExecutionContext 
					= new FormExecutionContext(FormToRun, this, typeFormPlugin, typeConnection, FormPlugin, Connection);
				FormToRun.FormWindowElement.WinUIForm.Closing += new System.ComponentModel.CancelEventHandler(WinUIForm_Closing);
				FormExecutionContexts.Add(NewFormExecutionContext);
				return NewFormExecutionContext;
			} 
			else 
				return null;

			
		}

		public FormExecutionContext Execute(FormDocumentDescriptor Form, object Connection, System.Drawing.Point StartLocation)
		{
			this.Connection = Connection;
			FormDescriptorNameSpace.FormDatas.Connection = Connection;
			// Marks the generator as running from the designer, which stops Dispose from closing
			// the shared connection.
			bIsInFormDesigner = true;

			if (FormPlugin == null && typeFormPlugin != null)
				FormPlugin = Activator.CreateInstance(typeFormPlugin, new object[]{Connection});

			Form.RunMode = FormDocumentDescriptor.RunModes.Execution;
			CreateUIControls(Form);
			// Manual start position is needed for the given Location to take effect.
			Form.FormWindowElement.WinUIForm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			Form.FormWindowElement.WinUIForm.Location = StartLocation;
			Form.FormWindowElement.WinUIForm.Activate();
			FormExecutionContext NewFormExecutionContext 
				= new FormExecutionContext(Form, this, typeFormPlugin, typeConnection, FormPlugin, Connection);
			Form.FormWindowElement.WinUIForm.Closing += new System.ComponentModel.CancelEventHandler(WinUIForm_Closing);
			FormExecutionContexts.Add(NewFormExecutionContext);
			return NewFormExecutionContext;			
		}
		
		/// <summary>
		/// Builds the form's window and controls. The parent is used only when it is an MDI
		/// container, else the form opens as a top-level window; the window has its parent before
		/// its controls are made, since under Mono a window given one afterwards stacks them in
		/// reverse (a group box over the controls in it). The form counts as open until its Closing.
		/// </summary>
		void CreateUIControls(FormDocumentDescriptor Form)
		{
			if (Parent != null && Parent.IsMdiContainer)
			{
				Form.FormWindowElement.WinUIForm = new FormPreview();
				Form.FormWindowElement.WinUIForm.MdiParent = Parent;
			}
			Form.CreateUIControls();
			OpenForms++;
		}

		/// <summary>
		/// Always closes and removes the first entry until the list is empty, so the loop ends even
		/// if closing adds nothing back.
		/// </summary>
		public void CloseAllForm()
		{
			while (FormExecutionContexts.Count > 0)
			{
				FormExecutionContext o = FormExecutionContexts[0];
				o.CloseForm();
				FormExecutionContexts.RemoveAt(0);
			}
		}

		/// <summary>
		/// Runs on each form's Closing; once no other form of this generator is open, the
		/// connection is closed only outside the designer and when both quit flags are set, then
		/// Exit is raised.
		/// </summary>
		void Dispose()
		{
			if (--OpenForms == 0 && disposeWhenQuitting)
			{
				if (closeConnectionWhenQuitting) 
				{
					if (!bIsInFormDesigner)
					{
						// The shared connection is cleared before closing so forms stop using it.
						FormDescriptorNameSpace.FormDatas.Connection = null;
						methCloseConnection.Invoke(FormPlugin, null);
					}
				}
				if (Exit != null) Exit();
			}
		}

		private void WinUIForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Dispose();
		}
	}
}
