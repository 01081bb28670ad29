using System;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using LabelManager2;
using FormDataNameSpace;
using Image = System.Drawing.Image;
using Printer = LabelManager2.Printer;

namespace Plug
{
	/// <summary>
	/// Connection class.
	/// </summary>
	public class Connection:IConnection
	{
		/// <summary>
		/// Is raised when the connection with the application is closed.
		/// </summary>
		public delegate void ConnectionClosedHandler();

		/// <summary>
		/// Is raised when the connection with the application is closed.
		/// </summary>
		public event ConnectionClosedHandler ConnectionClosed;

		/// <summary>
		/// The IApplication pointer.
		/// </summary>
		public LabelManager2.Application CsApp = null;

		private Documents Docs = null;
		private Document EmptyDoc = null;
		private GCHandle GCHandle = new GCHandle();
		private static bool Entered = false;
		private Type ISecure;
		private object SecureObject;
		/// <summary>
		/// Component identifier ofFormDesigner
		/// </summary>
		private int IDFormDesigner = 8;
		/// <summary>
		/// Component identifier of FormViewer
		/// </summary>
		private int IDFormViewer = 16;
		private Size ScreenMonitorSize = Size.Empty;
		private string ActiveDocumentName = string.Empty;
		private int HORZSIZE = 4;
		private int VERTSIZE = 6;

		/// <summary>
		/// Connection constructor. This obtains the LabelManager application through the secure component.
		/// </summary>
		public Connection()
		{
			if(CsApp == null)
			{
				try
				{
					// The application object is obtained through the Secure.Application ProgID.
					// Any failure here, including a missing registration, is swallowed, and CsApp
					// stays null.
					ISecure = Type.GetTypeFromProgID("Secure.Application");
					if ((SecureObject == null) && (ISecure != null))
						SecureObject = Activator.CreateInstance(ISecure);
					int Key = 0;
					if (SecureObject != null)
					{
						Key = (int)ISecure.InvokeMember("Key", BindingFlags.GetProperty, null, SecureObject, null);
						// GetApplication receives both the raw key and the key masked with the
						// given constant, in that order.
						int MaskedKey = Key & 23210;
						CsApp = (LabelManager2.Application)ISecure.InvokeMember("GetApplication", BindingFlags.InvokeMethod, null, SecureObject, new object[] { Key, MaskedKey });
					}
				}
				catch
				{
				}
				if (CsApp != null)
				{
	                Docs = CsApp.Documents;
	                // A blank document named EmptyDocument is kept open for the life of the
	                // connection. Lookups with an empty path, and opens of files that don't exist,
	                // fall back to it by that name.
	                EmptyDoc = Docs.Add("EmptyDocument");
				}
			}
		}

		/// <summary>
		/// Connection constructor. This is used if the IApplication pointer is sent by the application.
		/// </summary>
		/// <param name="RunningCsApp"></param>
		public Connection(LabelManager2.Application RunningCsApp)
		{
			CsApp=RunningCsApp;
			if (CsApp != null)
			{
				Docs = CsApp.Documents;
				EmptyDoc = Docs.Add("EmptyDocument");
			}
		}

		private void CsApp_Close()
		{
			if(ConnectionClosed != null)
				ConnectionClosed();
		}

		/// <summary>
		/// Destructor. This calls Quit() for an application obtained by this instance to ensure that resources are freed.
		/// </summary>
		~Connection()
		{
			// The finalizer runs on the finalizer thread, and Quit swallows its exceptions there.
			if (SecureObject != null)
				Quit();
		}

		/// <summary>
		/// The LabelManager Application object.
		/// </summary>
		public object Application
		{
			get
			{
				return(CsApp);
			}
		}

		/// <summary>
		/// Returns the version of the ActiveX control
		/// </summary>
		private string Version
		{
			get
			{
				if(CsApp != null)
					return(CsApp.Version);
				return("0");
			}
		}//endget -- Version

		/// <summary>
		/// Returns the Active LabelManager Document object.
		/// </summary>
		private Document ActiveDoc
		{
			get
			{
				if(CsApp != null)
					return(CsApp.ActiveDocument);
				return(null);
			}
		}

		/// <summary>
		/// Change active document
		/// </summary>
		/// <param name="PathName"></param>
		public void SetActiveDocument(string PathName)
		{
			if (PathName != ActiveDocumentName)
			{
				// The document is opened so it becomes the active window, and only the local
				// reference is released. The name is remembered so that repeating the same path
				// does nothing.
				Document Doc = GetOpenDocument(PathName);
				if (Doc != null)
					Marshal.ReleaseComObject(Doc);
				ActiveDocumentName = PathName;
			}
		}

		/// <summary>
		/// Checks if there is a valid connection with the ActiveX control.
		/// </summary>
		/// <returns>True - yes, False - no</returns>
		public bool IsConnected()
		{
            return(CsApp!=null);
		}

		/// <summary>
		/// Returns if the Form Designer component is licensed.
		/// </summary>
		/// <returns>True - used component, False - not used component</returns>
		public bool IsLicenseFD()
		{
			return(IsActiveTool(IDFormDesigner));
		}

		/// <summary>
		/// Returns if the Form Viewer component is licensed.
		/// </summary>
		/// <returns>True - used component, False - not used component</returns>
		public bool IsLicenseFV()
		{
			return(IsActiveTool(IDFormViewer));
		}

		/// <summary>
		/// Returns if the Form Viewer and Generation component is onctive.
		/// </summary>
		/// <param name="ToolId">ID of the active tools</param>
		/// <returns></returns>
		private bool IsActiveTool(int ToolId)
		{
			bool Result = false;

			if (CsApp!=null) 
			{
				ProductInfos ProductInfo = CsApp.ProductInfos;
				if (ProductInfo != null)
				{
					try
					{
						int LicenseStatus = ProductInfo.LicenseStatus;
						int LicenseId = ProductInfo.LicenseID;
						// Status 2 grants the licence for every tool id. Status 3 consults the
						// per-tool check unless Version equals the given constant, in which case
						// Reference decides. Any other status, or an exception, yields false.
						switch (LicenseStatus)
						{
							case 2:
								Result = true;
								break;
							case 3:
								int Version = ProductInfo.Version;
								if (Version == -0x8000)
								{
									int Reference = ProductInfo.Reference;
									if (Reference == -0x8000)
									{
										Result = true;
									}
									else
									{
										Result = false;
									}
								}
								else
									Result = ProductInfo.IsActiveTool(ToolId);
								break;
						}
					}
					catch
					{
					}
					// ProductInfos is released even when reading it throws, because the catch
					// above swallows the exception.
					Marshal.ReleaseComObject(ProductInfo);
				}
			}
			return Result;
		}

		/// <summary>
		/// Get the LabelManager language.
		/// </summary>
		/// <returns></returns>
		public int GetLanguage()
		{
			if (CsApp!=null)
			{
				Options Option = CsApp.Options;
				int Result = (int)Option.Language;
				Marshal.ReleaseComObject(Option);
				return Result;
			}
			return 0;
		}

		/// <summary>
		/// Closes the the connection with the ActiveX control.
		/// </summary>
        public void Quit()
        {
            try
            {
                if (Docs != null)
                {
                    // Documents are closed without saving before the collection and the
                    // application are released. Clearing each field makes a second Quit call do
                    // nothing.
                    Docs.CloseAll(false);
                    Marshal.ReleaseComObject(Docs);
                    Docs = null;
                }
                if (EmptyDoc != null)
                {
                    Marshal.ReleaseComObject(EmptyDoc);
                    EmptyDoc = null;
                }
                if (CsApp != null)
                {
                    // Events are turned off before Quit, so no event from the application reaches
                    // this object while it shuts down.
                    CsApp.EnableEvents = false;
                    CsApp.Quit();
                    Marshal.ReleaseComObject(CsApp);
                    CsApp = null;
                }
            }
            catch (Exception exception)
            {
                string MessageString = exception.Message;
            }
        }

		/// <summary>
		/// Opens a your label document.
		/// </summary>
		/// <param name="PathName">The name (with the path) of the document</param>
		/// <returns>The name of the opened document</returns>
        public string OpenDocument(string PathName)
        {
            string DocumentName = null;

            try
            {
                if (Docs != null)
                {
                    Document Doc = null;
                    // A path that does not exist falls back to the shared blank document instead
                    // of failing. Errors are shown in a message box, except thread aborts.
                    if (File.Exists(PathName))
                    {
                        Doc = Docs.Open(PathName, true);
                    }
                    else
                    {
                        Doc = Docs.Item("EmptyDocument");
                    }
                    if (Doc != null)
                    {
                        DocumentName = Doc.Name;
                        Doc.ViewMode = enumViewMode.emPreview;
                        Doc.WindowState = enumWindowState.wsActiveWindow;
                        Marshal.ReleaseComObject(Doc);
                    }
                }
            }
            catch (Exception x)
            {
                if (!(x is System.Threading.ThreadAbortException))
                    MessageBox.Show(x.Message);
            }
            return (DocumentName);
        }

		/// <summary>
		/// Gets the Document object based on its name.
		/// </summary>
		/// <param name="PathName">The name of the opened document</param>
		/// <returns>The Document object or null if the document is not open</returns>
        private Document GetOpenDocument(string PathName)
        {
            try
            {
                if ((CsApp != null) && (Docs != null))
                {
                    if (File.Exists(PathName))
                    {
                        Document Doc = Docs.Open(PathName, true);
                        Doc.ViewMode = enumViewMode.emPreview;
                        Doc.WindowState = enumWindowState.wsActiveWindow;
                        return Doc;
                    }
                    else if ((PathName == null) || (PathName == string.Empty))
                    {
                        Document Doc = Docs.Item("EmptyDocument");
                        return Doc;
                    }
                }
            }
            catch (Exception x)
            {
                if (!(x is System.Threading.ThreadAbortException))
                    MessageBox.Show(x.Message);
            }
            return (null);
        }

		private void CloseActiveDocument()
		{
			Document Doc = ActiveDoc;
			if (Doc != null)
			{
				Doc.Close(false);
				Marshal.ReleaseComObject(Doc);
			}
		}

		/// <summary>
		/// Closes a document.
		/// </summary>
		public void CloseDocument(string Name)
		{
            if (CsApp != null)
            {
                // Docs is not checked here. The name must match an open document as the collection
                // reports it.
                Document Doc = Docs.Item(Name);
                if (Doc != null)
                {
                    Doc.Close(false);
                    Marshal.ReleaseComObject(Doc);
                }
            }
		}

		/// <summary>
		/// Closes all the open documents.
		/// </summary>
		public void CloseAllDocuments()
		{
            if (Docs != null)
            {
                Docs.CloseAll(false);
            }
		}

		/// <summary>
		/// Prints the active document.
		/// </summary>
		/// <param name="Parameters">User defined parameters</param>
		public void PrintActiveDocument(object[] Parameters)
		{
			Document Doc = ActiveDoc;
			if (Doc != null)
			{
				// Parameters must hold five ints followed by a string at indices 0 to 5. Otherwise
				// the casts throw before anything prints. A form feed follows every print job.
				Doc.PrintLabel((int)Parameters[0], (int)Parameters[1], (int)Parameters[2], (int)Parameters[3],
									(int)Parameters[4], (string)Parameters[5]);
				Doc.FormFeed();
				Marshal.ReleaseComObject(Doc);
			}
		}

		/// <summary>
		/// Prints a specified document.
		/// </summary>
		/// <param name="PathName">The path name of the document</param>
		/// <param name="Parameters">User defined parameters</param>
		public void PrintDocument(string PathName, object[] Parameters)
		{
			if (CsApp != null)
			{
				Document Doc = GetOpenDocument(PathName);
				if (Doc != null)
				{
					Doc.PrintLabel((int)Parameters[0], (int)Parameters[1], (int)Parameters[2], (int)Parameters[3],
										(int)Parameters[4], (string)Parameters[5]);
					Doc.FormFeed();
					Marshal.ReleaseComObject(Doc);
				}
			}
		}

		/// <summary>
		/// Get the dimensions of the label of the active document.
		/// </summary>
		/// <param name="DocPathName"></param>
		/// <returns></returns>
		public Size GetDocumentSize(string DocPathName)
		{
			Document Doc = GetOpenDocument(DocPathName);
			if (Doc != null)
			{
				Format DocFormat = Doc.Format;
				int w = DocFormat.LabelWidth;
				int h = DocFormat.LabelHeight;
				Marshal.ReleaseComObject(DocFormat);
				Marshal.ReleaseComObject(Doc);
				return new Size(w, h);
			}
			return Size.Empty;
		}

		/// <summary>
		/// Get the dimensions of the label of the active document.
		/// </summary>
		/// <param name="Doc"></param>
		/// <returns></returns>
		public Size GetDocumentSize(Document Doc)
		{
			if (Doc != null)
			{
				Format DocFormat = Doc.Format;
				int w = DocFormat.LabelWidth;
				int h = DocFormat.LabelHeight;
				Marshal.ReleaseComObject(DocFormat);
				return new Size(w, h);
			}
			return Size.Empty;
		}

		private void CopyImageFromDocumentToClipBoard()
		{
			Document Doc = ActiveDoc;
			if (Doc != null)
			{
				Doc.CopyToClipboard();
				Marshal.ReleaseComObject(Doc);
			}
		}

		private void CopyImageFromDocumentToClipBoardEx(int nPercent)
		{
			Document Doc = ActiveDoc;
			if (Doc != null)
			{
				Doc.CopyToClipboardEx(true, 0, 0, 0, (short)nPercent);
				Marshal.ReleaseComObject(Doc);
			}
		}

		private bool CopyImageFromDocumentToFile(string FileName, string Extension, short nPercent)
		{
			Document Doc = ActiveDoc;
			if (Doc != null)
			{
				Doc.CopyImageToFile(24, Extension, 0, nPercent, FileName);
				Marshal.ReleaseComObject(Doc);
			}
			else
				return (false);
			return (true);
		}

		/// <summary>
		/// Shows the LabelManager Application or Active documents mainframe window.
		/// </summary>
		/// <param name="Show">True - show window, False - hide window</param>
		public void ShowApp(bool Show)
		{
			if (CsApp!=null)
				CsApp.Visible = Show;
		}

		/// <summary>
		/// Shows a LabelManager Application dialogue.
		/// </summary>
		/// <param name="DialogType">enumDialogType. This method is this way and not enumDialogType because you might need this against an older type library.</param>
		/// <param name="Parent">Window handler to be used as parent. This is set if you use the same copy of the control for your application.</param>
		public void ShowDialog(object DialogType, IntPtr Parent)
		{
            ThreadInfo Info = new ThreadInfo();
            Info.Object0 = CsApp;
            Info.Object1 = DialogType;
            Info.Object2 = Parent;
            // The dialog runs on a worker thread while this thread keeps pumping messages every
            // 200 ms. The caller does not return until the dialog closes.
            Thread thr = new Thread(new ThreadStart(Info.ShowDialog));
            thr.Start();

            while (thr.IsAlive)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(200);
            }
		}

		/// <summary>
		/// Gets the Variables of the active document.
		/// </summary>
		/// <param name="Parameter">Boolean - (True - display in form variables, False - all variables).</param>
		/// <returns>The list of active document variables</returns>
        public VariableCollection GetActiveDocumentVariables(object Parameter)
        {
            VariableCollection VarCol = new VariableCollection();
            LabelManager2.Variable Var;

            Document Doc = ActiveDoc;
            if (Doc != null)
            {
                string DocName = Doc.Name;

                Variables Vars = Doc.Variables;
                // The collection is 1-based. Only database and keyboard variables are listed. When
                // Parameter is true, only those marked DisplayInForm are kept. Parameter must be a
                // boxed bool.
                for (int i = 1; i <= Vars.Count; i++)
                {
                    Var = Vars.Item(i);
                    if ((Var.DataSource == enumDataSource.edsDatabase) || (Var.DataSource == enumDataSource.edsKeyboard))
                    {
                        if ((!(bool)Parameter) || (((Free)Var).DisplayInForm))
                        {
                            FormDataNameSpace.Variable var = new FormDataNameSpace.Variable();
                            var.IsFormVariable = false;
                            var.Name = Var.Name;
                            var.Value = Var.Value;
                            VarCol.Add(var);
                        }
                    }
                    Marshal.ReleaseComObject(Var);
                }
                Marshal.ReleaseComObject(Vars);
                Marshal.ReleaseComObject(Doc);
            }
            return VarCol;
        }

        /// <summary>
        /// Gets the Variables of the specified document. If file doesn't exist, emptydocument will be used.
        /// </summary>
        /// <param name="PathName">The name of the document.</param>
        /// <param name="Parameter">Boolean - (True - display in form variables, False - all variables).</param>
        /// <returns>The list of active document variables</returns>
        public VariableCollection GetDocumentVariables(string PathName, object Parameter)
        {
            // Returns null rather than an empty collection when the document can't be obtained.
            Document Doc = GetOpenDocument(PathName);
            if (Doc != null)
            {
                VariableCollection VarCol = new VariableCollection();
                LabelManager2.Variable Var;

                string DocName = Doc.Name;

                Variables Vars = Doc.Variables;
                for (int i = 1; i <= Vars.Count; i++)
                {
                    Var = Vars.Item(i);
                    if ((Var.DataSource == enumDataSource.edsDatabase) || (Var.DataSource == enumDataSource.edsKeyboard))
                    {
                        // The cast to Free assumes every database or keyboard variable exposes
                        // DisplayInForm.
                        if ((!(bool)Parameter) || (((Free)Var).DisplayInForm))
                        {
                            FormDataNameSpace.Variable var = new FormDataNameSpace.Variable();
                            var.IsFormVariable = false;
                            var.Name = Var.Name;
                            var.Value = Var.Value;
                            VarCol.Add(var);
                        }
                    }
                    Marshal.ReleaseComObject(Var);
                }
                Marshal.ReleaseComObject(Vars);
                Marshal.ReleaseComObject(Doc);
                return VarCol;
            }
            return null;
        }

        /// <summary>
        /// Gets the value of the specified variables.
        /// </summary>
        /// <param name="VariableName">The variables name.</param>
        /// <returns>Variable's value</returns>
        public string GetVariableValue(string VariableName)
        {
            Document Doc = ActiveDoc;
            if (Doc != null)
            {
                LabelManager2.Variable Var;
                Variables Vars = Doc.Variables;
                // The collections and the document are released before the variable is used. Only
                // the variable reference itself is still needed.
                Var = Vars.Item(VariableName);
                Marshal.ReleaseComObject(Vars);
                Marshal.ReleaseComObject(Doc);
                if (Var != null)
                {
                    string Value = Var.Value;
                    Marshal.ReleaseComObject(Var);
                    return Value;
                }
                else
                    return null;
            }
            return null;
        }

        /// <summary>
        /// Sets the value of the specified variables.
        /// </summary>
        /// <param name="VariableName">The variables name.</param>
        /// <param name="Value">Variable's value</param>
        public void SetVariableValue(string VariableName, string Value)
        {
            Document Doc = ActiveDoc;
            if (Doc != null)
            {
                LabelManager2.Variable Var;
                Variables Vars = Doc.Variables;
                Var = Vars.Item(VariableName);
                Marshal.ReleaseComObject(Vars);
                Marshal.ReleaseComObject(Doc);
                if (Var != null)
                {
                    Var.Value = Value;
                    Marshal.ReleaseComObject(Var);
                }
            }
        }

        /// <summary>
        /// Checks if a variable is displayed in a form.
        /// </summary>
        /// <param name="VariableName">The name of the variable.</param>
        /// <returns>True - yes, False - no</returns>
        public bool IsVariableDisplayedInForm(string VariableName)
        {
            Document Doc = ActiveDoc;
            if (Doc != null)
            {
                Free Var;
                Variables Vars = Doc.Variables;
                FormVariables Forms = Vars.FormVariables;
                Var = Forms.Item(VariableName);
                Marshal.ReleaseComObject(Vars);
                Marshal.ReleaseComObject(Forms);
                Marshal.ReleaseComObject(Doc);
                if (Var != null)
                {
                    bool Display = Var.DisplayInForm;
                    Marshal.ReleaseComObject(Var);
                    return Display;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the default values of the specified variable.
        /// </summary>
        /// <param name="VariableName">The variables name.</param>
        /// <param name="Exclusive">You can use only the default values (True) or any other value you want (False)</param>
        /// <returns>The array of variables default values or null if the variable does not exist</returns>
        public string[] GetVariableDefaultValues(string VariableName, ref bool Exclusive)
        {
            string[] Values = null;
            // Exclusive is reset first, so it is false whenever the result is null. The result
            // stays null if the variable has no pick list.
            Exclusive = false;

            Document Doc = ActiveDoc;
            if (Doc != null)
            {
                Free Var;
                Variables Vars = Doc.Variables;
                FormVariables Forms = Vars.FormVariables;
                Var = Forms.Item(VariableName);
                Marshal.ReleaseComObject(Vars);
                Marshal.ReleaseComObject(Forms);
                Marshal.ReleaseComObject(Doc);
                if (Var != null)
                {
                    if (Var.PickListUse)
                    {
                        Exclusive = Var.ValueFromPickList;
                        PickList List = (PickList)Var.GetPickList();
                        int Size = List.GetSize();
                        Values = new string[Size];
                        for (int i = 0; i < Size; i++)
                            Values[i] = List.GetValue((short)(i + 1));
                        Marshal.ReleaseComObject(List);
                    }
                    Marshal.ReleaseComObject(Var);
                }
            }
            return Values;
        }

        /// <summary>
        /// Gets the input mask of the specified variable.
        /// </summary>
        /// <param name="VariableName">The variables name.</param>
        /// <returns>The variables' input mask or null if the variable does not exist</returns>
        public string GetVariableInputMask(string VariableName)
        {
            Document Doc = ActiveDoc;
            if (Doc != null)
            {
                Free Var;
                Variables Vars = Doc.Variables;
                FormVariables Forms = Vars.FormVariables;
                Var = Forms.Item(VariableName);
                Marshal.ReleaseComObject(Vars);
                Marshal.ReleaseComObject(Forms);
                Marshal.ReleaseComObject(Doc);
                if (Var != null)
                {
                    // The mask is copied to a managed string before the variable is released.
                    string InputMask = Var.InputMask.Clone().ToString();
                    Marshal.ReleaseComObject(Var);
                    return InputMask;
                }
            }
            return null;
        }

        /// <summary>
        /// Switch the print destination.
        /// </summary>
        /// <param name="PrinterName">The printer name.</param>
        /// <param name="PortName">The port name.</param>
        /// <param name="bDirectAccess">True - direct access</param>
        public bool SelectPrinter(string PrinterName, string PortName, bool bDirectAccess)
        {
            Document Doc = ActiveDoc;
            if (Doc != null)
            {
                Printer Prn = Doc.Printer;
                bool Success = Prn.SwitchTo(PrinterName, PortName, bDirectAccess);
                Marshal.ReleaseComObject(Prn);
                Marshal.ReleaseComObject(Doc);
                return Success;
            }
            return false;
        }

        /// <summary>
        /// Gets a list of all printers.
        /// </summary>
        /// <param name="KindOfPrinters">Kind of printers</param>
        /// <returns>Printer list</returns>
        public string[] GetPrinters(int KindOfPrinters)
        {
            PrinterSystem PrinterSys = CsApp.PrinterSystem();
            // The caller passes a zero-based kind, and adding 1 maps it onto the enumeration.
            // Printer names are 1-based in the Strings collection.
            Strings PrtName = PrinterSys.Printers((enumKindOfPrinters)(KindOfPrinters + 1));
            string[] Names = new string[PrtName.Count];
            for (int i = 0; i < PrtName.Count; i++)
            {
                Names[i] = PrtName.Item(i + 1);
            }
            Marshal.ReleaseComObject(PrinterSys);
            Marshal.ReleaseComObject(PrtName);
            return (Names);
        }

		/// <summary>
		/// Get the default documents folder.
		/// </summary>
		/// <returns></returns>
		public string GetDefaultDocumentFolder()
		{
			// Without the host there is no folder to give.
			if (CsApp == null)
				return null;
			string Folder = CsApp.DefaultFilePath;
			return Folder;
		}

		/// <summary>
		/// Get the filter for a document.
		/// </summary>
		/// <returns></returns>
		public string GetDocumentFilter()
		{
			System.Resources.ResourceManager RM = new System.Resources.ResourceManager("Plug.Resource", GetType().Assembly);
			string Result = RM.GetString("LabelFiles");
			Result += " (*.lab)|*.lab|";
			Result += "Universal Label Document (*.uld)|*.uld|";
			Result += RM.GetString("AllFiles");
			Result += " (*.*)|*.*";
			return (Result);
		}

		/// <summary>
		/// Returns the icon of the document.
		/// </summary>
		/// <returns></returns>
		public Icon GetDocumentIcon()
		{
			Assembly a = Assembly.GetExecutingAssembly();
			return new Icon(a.GetManifestResourceStream(GetType(), "Doc.ico"));
		}

		/// <summary>
		/// Get the default image folder.
		/// </summary>
		/// <returns></returns>
		public string GetDefaultImageFolder()
		{
			if (CsApp == null)
				return null;
			Options Option = CsApp.Options;
			string Folder = Option.DefaultImagePath;
			Marshal.ReleaseComObject(Option);
			return(Folder);
		}

		/// <summary>
		/// Get preview for a specified label. If the open option is true, the first label in the file will be used.
		/// </summary>
		/// <param name="PathName"></param>
		/// <returns>The preview image of the label or null if there is no such label</returns>
		public Image GetPreview(string PathName)
		{
			// Only the extension decides the path. Image files are loaded directly without the
			// label application, and unknown extensions return null.
			FileInfo fi = new FileInfo(PathName);
			switch (fi.Extension.ToLower())
			{
				case ".lab":
				case ".uld":
				case ".ufo":
				case ".lfe":
				case ".lbl":
					break;
				case ".bmp":
				case ".gif":
				case ".jpg":
				case ".pcx":
				case ".png":
					return Image.FromFile(PathName, true);
				default:
					return null;
			}

			// This uses the same before and after count check as GetDocumentPreview, so a document
			// the caller already had open stays open.
			if (Docs == null)
				return null;
			int nCount = Docs.Count;
			Document Doc = GetOpenDocument(PathName);
			if (Doc != null)
			{
				//Get screen surface size
				if (ScreenMonitorSize == Size.Empty && Environment.OSVersion.Platform != PlatformID.Win32NT)
					// Outside Windows there is no screen DC: the screen's size at 96 dpi, in hundredths of a millimetre.
					ScreenMonitorSize = new Size(Screen.PrimaryScreen.Bounds.Width * 2540 / 96, Screen.PrimaryScreen.Bounds.Height * 2540 / 96);
				if (ScreenMonitorSize == Size.Empty)
				{
					// The physical screen size is read once and cached. GetDeviceCaps returns
					// millimetres, and multiplying by 100 gives hundredths of a millimetre.
					IntPtr hDC = GetDC(IntPtr.Zero);

					ScreenMonitorSize = new Size(GetDeviceCaps(hDC, HORZSIZE) * 100, GetDeviceCaps(hDC, VERTSIZE) * 100);
					ReleaseDC(IntPtr.Zero, hDC);
				}

				//Select bitmap %
				Size RestrictionSize = new Size(130, 130);
				Size DocumentSize = GetDocumentSize(Doc);

				//Size on the screen
				double dWidth = (DocumentSize.Width * Screen.PrimaryScreen.Bounds.Width) / ScreenMonitorSize.Width;
				double dHeight = (DocumentSize.Height * Screen.PrimaryScreen.Bounds.Height) / ScreenMonitorSize.Height;

				//Percent
				double dPercentW = RestrictionSize.Width / dWidth;
				double dPercentH = RestrictionSize.Height / dHeight;

				//Percent
				double dPercent = 100 * Math.Min(dPercentW, dPercentH);

				//Minimum size
				double dMinWidth = 150;
				// If the shorter side would come out under 150 pixels, the zoom is multiplied by a
				// whole number. Example: 67.7 * 90 / 100 = 60.9, the ratio is (int)(150 / 60.9 +
				// 1) = 3, and the zoom becomes 203.1.
				if (dPercent * Math.Min(dWidth, dHeight) / 100 < dMinWidth)
				{
					int nRatio = (int)((dMinWidth / (dPercent * Math.Min(dWidth, dHeight) / 100)) + 1);
					dPercent = dPercent * nRatio;
				}

				//Between 50 and 400...
				if (dPercent > 400)
					dPercent = 400;
				else if (dPercent < 50)
					dPercent = 50;

				Image Pic = GetDocumentPreview(Doc, true, (int)dPercent);

				/* Close it again only if we actually opened it new from the disk */
				if (Docs.Count > nCount)
					Doc.Close(false);
				Marshal.ReleaseComObject(Doc);

				return Pic;
			}
			return null;
		}

		/// <summary>
		/// Load a LabelManager document.
		/// </summary>
		/// <param name="PathName">The file name of the document</param>
		/// <param name="bBorder">Border or not</param>
		/// <param name="Percent">Percentage</param>
		public Image GetDocumentPreview(string PathName, bool bBorder, int Percent)
		{			
			// Entered is static, so preview rendering is serialized across all Connection
			// instances. While another call is rendering, this one keeps pumping window messages
			// in 50 ms waits instead of blocking the UI thread.
			while (Entered)
			{
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(50);
			}

			Entered = true;
			Image Pic = null;
			try
			{
				// The document count is taken before opening. The next count comparison tells
				// whether this call added a document that it must close again, or reused one that
				// was already open.
				int nCount = Docs.Count;
				Document Doc = GetOpenDocument(PathName);
				if (Doc != null)
				{
					Pic = GetDocumentPreview(Doc, bBorder, Percent);
					/* Close it again only if we actually opened it new from the disk */
					if (Docs.Count > nCount)
						Doc.Close(false);
					Marshal.ReleaseComObject(Doc);
				}
			}
			catch (Exception e)
			{
                string l = e.Message;
			}
			finally
			{
				// This is reset in finally so that an exception can never leave later callers
				// spinning forever in the wait loop.
				Entered = false;
			}
			return Pic;
		}

		public Image GetDocumentPreview(Document Doc, bool bBorder, int Percent)
		{
			// Renders a preview of an already open document without opening or closing it. On
			// newer hosts it uses either the GetPreview byte array or the clipboard, depending on
			// the display driver's raster capabilities. Otherwise it falls back to writing a PNG
			// file. Returns null on any failure.
			Image Pic = null;
			if (Doc != null)
			{
                if ((Version.CompareTo("8") >= 0) && (Environment.OSVersion.Platform != PlatformID.Win32Windows) &&
                    ((Environment.OSVersion.Platform != PlatformID.Win32NT) || (Environment.OSVersion.Version.Major != 4)))
                {
                    try
                    {
                        int microsoftDeviceCapRascaps = 12;//get capabilities of display driver
                        // Outside Windows there is no screen DC: the preview then comes from GetPreview.
                        int nValue = 0x10;
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        {
                            IntPtr Handle = GetDC(IntPtr.Zero);
                            nValue = GetDeviceCaps(Handle, microsoftDeviceCapRascaps);
                            ReleaseDC(IntPtr.Zero, Handle);
                        }

                        if ((nValue >= 0x10) && (nValue != 0x0018))
                        {
                            // GetPreview is called late-bound through reflection, so this compiles
                            // against type libraries that lack the member. Only an array result is
                            // decoded as a bitmap; any other return value leaves Pic null.
                            object ReturnValue = Doc.GetType().InvokeMember("GetPreview", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public,
                                        null, Doc, new object[] { bBorder, true, Percent }, null);
                            if (ReturnValue is System.Array)
                            {
                                System.IO.MemoryStream mem = new System.IO.MemoryStream((System.Byte[])ReturnValue);
                                Pic = new Bitmap(mem);
                            }
                            return Pic;
                        }
                        else
                        {
                            // This path goes through the system clipboard, so it replaces whatever
                            // the user had copied. It only yields an image when bitmap data is
                            // present.
                            Doc.CopyToClipboardEx(bBorder, 0, 0, 0, (short)Percent);
                            IDataObject dataObject = Clipboard.GetDataObject();
                            if (dataObject.GetDataPresent(DataFormats.Bitmap))
                            {
                                Pic = (Image)dataObject.GetData(DataFormats.Bitmap);
                            }
                            return Pic;
                        }
                    }
                    catch (Exception e)
                    {
                        string l = e.Message;
                    }
                    return Pic;
                }
				//Old code
				try
				{
					// Every call shares one fixed file under CommonAppDataPath, so concurrent
					// previews overwrite each other's image. The stream is closed after loading so
					// the next call can rewrite the file.
					string File = System.Windows.Forms.Application.CommonAppDataPath + "\\Preview.png";
					Doc.CopyImageToFile(0, "png", 0, (short)Percent, File);
					if (System.IO.File.Exists(File))
					{
						System.IO.FileStream fs = new System.IO.FileStream(File, System.IO.FileMode.Open, System.IO.FileAccess.Read);
						using (Image Loaded = Image.FromStream(fs, true))
							Pic = new Bitmap(Loaded);
						fs.Close();
					}
				}
				catch(Exception x)
				{
					x.Message.ToString();
				}
			}
			return Pic;
		}

        /// <summary>
        /// Get preview for the active document.
        /// </summary>
        /// <param name="Percent"></param>
        /// <returns></returns>
        public Image GetActiveDocumentPreview(int Percent)
        {
            Image Pic = null;
            // Version is compared as a string against "8". Hosts at or above it use the clipboard,
            // and the rest use the shared PNG file.
            if (Version.CompareTo("8") >= 0)
            {
                CopyImageFromDocumentToClipBoardEx(Percent);
                IDataObject dataObject = Clipboard.GetDataObject();
                if (dataObject.GetDataPresent(DataFormats.Bitmap))
                {
                    Pic = (Image)dataObject.GetData(DataFormats.Bitmap);
                }
            }
            else
            {
                string File = System.Windows.Forms.Application.CommonAppDataPath + "\\Preview.png";
                bool OK = CopyImageFromDocumentToFile(File, "png", (short)Percent);
                if (OK && System.IO.File.Exists(File))
                {
                    using (Image Loaded = Image.FromFile(File, true))
                        Pic = new Bitmap(Loaded);
                }
            }
            return (Pic);
        }

		[DllImport("user32.dll")]
		public static extern int MsgWaitForMultipleObjects(int nCount, int pHandles, bool bWaitAll, int dwMilliseconds, int dwWakeMask);

		[DllImport("User32.dll", EntryPoint="GetDC")]
		public static extern IntPtr GetDC(IntPtr hWnd); 

		[DllImport("User32.dll", CharSet=CharSet.Auto, ExactSpelling=true, CallingConvention=CallingConvention.Winapi)]
		public static extern IntPtr ReleaseDC(IntPtr handle, IntPtr hDC); 

		[DllImport("Gdi32.dll", CharSet=CharSet.Auto, ExactSpelling=true, CallingConvention=CallingConvention.Winapi)] 
		public static extern int GetDeviceCaps( IntPtr hdc, int nIndex ); 
	}//endclass

    /// <summary>
    /// Used for thread that shows dialogs
    /// </summary>
    public class ThreadInfo
    {
        public object Object0;
        public object Object1;
        public object Object2;

        /// <summary>
        /// Show a LabelManager dialog
        /// </summary>
        public void ShowDialog()
        {
            if (Object0 != null)
            {
                Dialogs Dlgs = ((LabelManager2.Application)Object0).Dialogs;
                Dialog Dlg = Dlgs.Item((enumDialogType)Object1);
                Dlg.Show((IntPtr)Object2);
                Marshal.ReleaseComObject(Dlg);
                Marshal.ReleaseComObject(Dlgs);
            }
        }
    }
}
