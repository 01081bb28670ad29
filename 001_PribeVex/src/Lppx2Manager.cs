/*
 * Gets hold of the host's COM Application object through a "Secure.Application" COM object,
 * reusing a running one when one is registered and creating one otherwise. ConnectToLppx2 runs
 * lazily from GetApplication, GetActiveDocument and SwitchPrinter. It does nothing once an
 * application is held, and after one failure it never tries again. bDeleteCsApp records that the
 * Secure object was created here, which decides whether QuitLppx2 quits the host or only shows it.
 * The remaining methods read the user-entry variables of a document and switch its printer.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;

namespace PribeVex
{
	public class Lppx2Manager
	{

		/// <summary>
		/// Set by ConnectToLppx2 or SetApplication; while it is non-null, no connection is
		/// attempted.
		/// </summary>
		private LabelManager2.Application m_CsApp;
        /// <summary>
        /// True only when this class created the Secure object, and so owns the host that object
        /// gave.
        /// </summary>
        private bool bDeleteCsApp;
        private bool bUnableToLoad = false; // We will only try to load LPPX once

        private Type ISecure;
        private object SecureObject = null;

		public Lppx2Manager()
		{
		}

		~Lppx2Manager()
		{
		}

		private void ConnectToLppx2()
		{
			if (m_CsApp != null)
				return;

            if (bUnableToLoad)
                return; // We aren't going to try again

            Dravenex.Windows.Forms.ResMgr lppxResources =
                new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource", GetType().Assembly);

            // GetActiveObject can throw an exception, so we call it on its own
            try
				{
				// Throws when no running instance is registered; the catch turns that into null so
				// that creation is tried below.
				SecureObject = Marshal.GetActiveObject( "Secure.Application" );
				}
            catch
				{
                SecureObject = null;
				}

			// And if Label has shut down but the Secure object is still activated we will get null
            try
                {
                // Null when the ProgID is not registered, which leads to the failure branch.
                ISecure = Type.GetTypeFromProgID("Secure.Application");

                if (SecureObject == null && ISecure != null)
				{
                    SecureObject = Activator.CreateInstance(ISecure);        
                    bDeleteCsApp = true;
				}

                int nKey = 0;
                if (SecureObject != null)
					{
                    // Key is read as a late-bound property, and the sub-key is the key masked with
                    // a constant; both go to GetApplication in that order.
                    nKey = (int)ISecure.InvokeMember("Key", BindingFlags.GetProperty, null, SecureObject, null);

                    int nSubKey = nKey & 23210;		// Not a very secure sub-key system
                    // The extra parameter for GetApplication exists for security reasons ONLY
                    // and is NOT to be construed as a customer option.
                    object[] args = { nKey, nSubKey };

                    // GetApplication searches the running objects for the COM object
                    m_CsApp = (LabelManager2.Application)ISecure.InvokeMember("GetApplication", BindingFlags.InvokeMethod, null, SecureObject, args);
                    }
                else
                    {
                    bUnableToLoad = true; // And we will never try again
                    }
                }

            catch
                {
                bUnableToLoad = true; // And we will never try again
                }

            // On success with a newly created host, the most recent file is opened, or a new
            // document is added when there is none, and the COM wrappers used are released at
            // once.
            if (!bUnableToLoad)
                {
                if (bDeleteCsApp && m_CsApp != null)
				    {
				    // The following code deletes the initial untitled Label
				    LabelManager2.RecentFile RF = m_CsApp.RecentFiles.Item(1);
				    LabelManager2.Documents docs = m_CsApp.Documents;
				    if (RF != null)
						{
						docs.Open(RF.Name, false);
						}
				    else
						{
						docs.Add("");
                        }
                    Marshal.ReleaseComObject(docs);
                    if (RF != null)
                        {
                        Marshal.ReleaseComObject(RF);
                        }
                    }
                }
            else
                { // Display error message
                // Because a failure sets bUnableToLoad and later calls return early, this message
                // appears at most once per instance.
                string strMessage = lppxResources.GetString("UnableToLoadCODESOFT");
                System.Windows.Forms.MessageBox.Show(null, strMessage, lppxResources.GetString("Title"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error); 
                }

            // The Secure object is released after every attempt that obtained one; only the
            // application reference is kept.
            if (SecureObject != null)
            { 
                Marshal.ReleaseComObject(SecureObject);
            }
		}

        /// <summary>
        /// A host created here has all its documents closed with CloseAll(false) and is then quit
        /// and released, and m_CsApp is cleared so that a later GetApplication connects again. A
        /// host obtained any other way is only made visible and kept.
        /// </summary>
        public void QuitLppx2()
        {
            if (m_CsApp != null)
            {
                if (bDeleteCsApp)
                {
                    bDeleteCsApp = false;
                    LabelManager2.Documents docs = m_CsApp.Documents;
                    docs.CloseAll(false);
                    Marshal.ReleaseComObject(docs);
                    m_CsApp.Quit();
                    Marshal.ReleaseComObject(m_CsApp);
                    m_CsApp = null;
                }
                else
                    // If AtlLabel was not opened by the plug-in, then we show it to the user.
                    m_CsApp.Visible = true;
            }
        }

		/// <summary>
		/// Releases the reference without quitting the host, and leaves bDeleteCsApp as it was.
		/// </summary>
		public void ReleaseApplication()
		{
			if(m_CsApp != null)
				{
				Marshal.ReleaseComObject(m_CsApp);
                m_CsApp = null;
				}
		}

        public LabelManager2.Application GetApplication()
        {
            ConnectToLppx2();

            return m_CsApp;
        }

        public void SetApplication(LabelManager2.Application CsApp)
        {
            m_CsApp = CsApp;
        }

        /// <summary>
        /// When connecting fails, m_CsApp is null here; SwitchPrinter checks m_CsApp before calling
        /// this.
        /// </summary>
        public LabelManager2.Document GetActiveDocument()
        {
            ConnectToLppx2();

            return m_CsApp.ActiveDocument;
        }


        #region Utilities
        
        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool IsUserAllowed()
        {
            bool bAllowed = true;

            return bAllowed;
        }

        /// <summary>
        /// Returns the Other variables, the Prompt variables, or both joined into a new two-column
        /// object array with the Other rows first. It returns null when the document is null or
        /// both lists are empty. Example: 2 Other and 3 Prompt rows give a 5 by 2 array whose first
        /// Prompt row is at index 2.
        /// </summary>
        public Array GetVariablesArray(LabelManager2.Document ActiveDoc)
        {
            Array VarUserEntry = null;

            if (ActiveDoc != null)
            {
                Array VarArray = (Array)ActiveDoc.ReadVariables(LabelManager2.enumDataSource.lppxOtherVariable);
                // lppxOtherVariable is safe, since it contains Other variables and its default value is "lppxPrompt"
                int nVarOtherCount = VarArray.GetLength(0);
                if (nVarOtherCount > 0)
                    VarUserEntry = VarArray;

                Array VarPrompts = (Array)ActiveDoc.ReadVariables(LabelManager2.enumDataSource.lppxPromptVariable);
                int nVarPromptCount = VarPrompts.GetLength(0);
                if (nVarPromptCount > 0)
                {
                    if (nVarOtherCount == 0)
                        VarUserEntry = VarPrompts;
                    else
                    {
                        // Need to join two arrays, choose right setting of both variables
                        VarUserEntry = new object[nVarOtherCount + nVarPromptCount, 2];

                        for (int i = 0; i < nVarOtherCount; i++)
                        {
                            VarUserEntry.SetValue((string)VarArray.GetValue(i, 0), i, 0);
                            VarUserEntry.SetValue((string)VarArray.GetValue(i, 1), i, 1);
                        }
                        for (int i = 0; i < nVarPromptCount; i++)
                        {
                            VarUserEntry.SetValue((string)VarPrompts.GetValue(i, 0), i + nVarOtherCount, 0);
                            VarUserEntry.SetValue((string)VarPrompts.GetValue(i, 1), i + nVarOtherCount, 1);
                        }
                    }
                }
            }

            return VarUserEntry;
        }

        /// <summary>
        /// Returns true when the active document already uses PrinterName or was switched to it,
        /// and false when there is no host, no active document or no matching printer.
        /// </summary>
        public bool SwitchPrinter(string PrinterName)
        {
            bool bSwitched = false;

                ConnectToLppx2();

                LabelManager2.Document ActiveDoc = (m_CsApp != null) ? GetActiveDocument() : null;

                if (ActiveDoc != null)
                {
                    LabelManager2.PrinterSystem PrinterSys = m_CsApp.PrinterSystem();

                    LabelManager2.Strings Printers = (LabelManager2.Strings)PrinterSys.Printers(LabelManager2.enumKindOfPrinters.lppxAllPrinters);

                    LabelManager2.Printer LppxPrinter = ActiveDoc.Printer;

                    string OldPrinterName = LppxPrinter.Name;
                    if (OldPrinterName != PrinterName)
                    {
                        short nItems = Printers.Count;
                        string strItemText = "";

                        // The printer list is 1-based, and each entry is split at its last comma
                        // into name and device. A device starting with -> marks a network printer
                        // and loses that prefix. Example: "Office,->PORT1" gives name Office,
                        // device PORT1 and network true.
                        for (short ii = 1; ii <= nItems; ii++)
                        {
                            if (bSwitched == true)
                                break;

                            strItemText = Printers.Item(ii);
                            int Index = strItemText.LastIndexOf(',');
                            if (Index != -1)
                            {
                                String ItemName;
                                ItemName = strItemText.Substring(0, Index);
                                if (ItemName == PrinterName)
                                {
                                    bool bNetwork = false;
                                    String Device = strItemText.Substring(Index + 1);
                                    if (Device.StartsWith("->"))
                                    {
                                        Device = Device.Substring(2);
                                        bNetwork = true;
                                    }
                                    LppxPrinter.SwitchTo(PrinterName, Device, bNetwork);
                                    bSwitched = true;
                                }
                            }
                        }

                        if (!bSwitched)
                        {
                            Dravenex.Windows.Forms.ResMgr lppxResources =
                                 new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource", GetType().Assembly);
                            System.Windows.Forms.MessageBox.Show(null, lppxResources.GetString("NoActivePrinter"), PrinterName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning); 
                        }
                    }
                    else
                    {
                        bSwitched = true;
                    }

                    // These COM objects are released only on this branch, after the switch.
                    Marshal.ReleaseComObject(ActiveDoc);
                    Marshal.ReleaseComObject(LppxPrinter);
                    Marshal.ReleaseComObject(PrinterSys);             
                    Marshal.ReleaseComObject(Printers);
                }

            return bSwitched;
        }
        #endregion
	}
}
