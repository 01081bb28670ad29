/*
 * Shows a database grid beside a label application reached through LabelManager2 COM objects, and
 * prints one or more labels per checked record. Each row of the bound copy carries an added
 * IconTextValue column: iValue holds the row's quantity and iImage its state (0 unchecked, 1
 * checked, 2 printing, 3 done, 4 error). The constructor fills the document and printer lists from
 * the application and adds check, uncheck, refresh, print and cancel buttons to the grid toolbar.
 * Print starts BatchPrint on a worker thread, which reaches the UI through Invoke and, row by row,
 * picks document and printer, writes matching column values into label variables and prints.
 * Serialize and Deserialize move the settings panel state to and from a FormPrintSettings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Threading ;

using Dravenex.Windows.Forms;

namespace PribeVex
{
	/// <summary>
	/// COM objects read from CsApp are mostly released with Marshal.ReleaseComObject right after
	/// use, and many handlers fetch CsApp again from m_Lppx2Manager rather than trusting an earlier
	/// value.
	/// </summary>
	public class CtrlBatchPrint : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Chooses how SetRecords marks rows. AllRecords checks every row in the view,
        /// SelectedRecords checks only rows that already hold a quantity, and SelectionRecords
        /// parses a record list such as "1-3;7".
        /// </summary>
        public enum PrintMode { AllRecords, SelectedRecords, SelectionRecords } ;
        /// <summary>
        /// Names the settings combos whose text FindField looks up as a column of the grid table.
        /// </summary>
        public enum Field { LabelName, PrinterName, SerialQty, LabelCpy, PageCpy }

		/// <summary>
		/// Worker thread running BatchPrint; Print creates it and CancelPrint aborts it.
		/// </summary>
		private System.Threading.Thread thBatchPrint ;
		private System.Windows.Forms.ImageList imageList;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Last mouse-down on the grid. GridDbTable_CurrentCellChanged pushes row values to the
		/// label only when this was a left-button press, and does nothing while it is still null
		/// before any click.
		/// </summary>
		private MouseEventArgs mouseEvent;

		/// <summary>
		/// Source of the database and table. UpdateView copies its DataTable, and RefreshDatabase
		/// rebinds the control to its database and table name.
		/// </summary>
		private DBHandler m_DBHandler ;

		private PreferencesSettings m_preferencesSettings ;
		/// <summary>
		/// Supplies the application object, the variable array of a document and printer switching;
		/// the finalizer asks it to quit the application.
		/// </summary>
		private Lppx2Manager m_Lppx2Manager ;
		/// <summary>
		/// Cached application object, reassigned by most handlers. It can be null, so those
		/// handlers check it before use.
		/// </summary>
		private LabelManager2.Application CsApp;

		private System.Windows.Forms.ToolBarButton tbTLButtonCheck;
		private System.Windows.Forms.ToolBarButton tbTLButtonUnCheck;
		private System.Windows.Forms.ToolBarButton tbTLButtonSeparator;
		private System.Windows.Forms.ToolBarButton tbTLButtonRefresh;
		private System.Windows.Forms.ToolBarButton tbTLButtonPrint;
		private System.Windows.Forms.ToolBarButton tbTLButtonCancelPrint;
		/// <summary>
		/// Mode last passed to SetRecords.
		/// </summary>
		private PrintMode uPrintMode ;
		private bool IsBatchMode ;
		/// <summary>
		/// True from the start of BatchPrint until its end or until CancelPrint; read and written
		/// through IsPrinting.
		/// </summary>
		private bool isPrinting = false ;
		/// <summary>
		/// Document name last chosen in cbDocuments. BatchPrint opens it when no label-name column
		/// is used and the application has no active document.
		/// </summary>
		string m_DocumentName = "" ;
		/// <summary>
		/// Label size read from the active document's format in UpdatePreview. AdjustPreviewSize
		/// uses the ratio, and the 500 by 500 start keeps that ratio at 1 until a document has been
		/// read.
		/// </summary>
		int m_LabelHeight = 500 ;
		int m_LabelWidth = 500 ;
		/// <summary>
		/// Filter and connection string of the table last bound by UpdateView.
		/// </summary>
		private string LastFilter ;
		private string LastConnectionString ;
		/// <summary>
		/// Entry last chosen in cbPrinters, in the list's "name,device" form. BatchPrint cuts it at
		/// the last comma to get the name it switches to.
		/// </summary>
		private string CurrentFullPrinterName ;
		/// <summary>
		/// Localized text of the extra entry LoadPrintList appends to the printer list. Picking
		/// that entry sets UseDefaultPrinter instead of switching printers.
		/// </summary>
		private string TranslatedDefaultPrinterName ;
		/// <summary>
		/// When true, BatchPrint keeps the document's own printer for every row instead of
		/// switching to a list entry.
		/// </summary>
		private bool UseDefaultPrinter ;
		/// <summary>
		/// Set only by Deserialize. When true, EndPrinting clears the state and quantity of every
		/// row after a batch.
		/// </summary>
		private bool UnSelectRecordsAfterPrinting ;
		/// <summary>
		/// Column AddPrintColumn adds to the copied table. ckDatabaseEdition_CheckedChanged always
		/// leaves it editable so quantities can be typed.
		/// </summary>
		const string PrintColumnName = "BoolForPrint" ;
		/// <summary>
		/// Splitter positions from Deserialize. CtrlBatchPrint_Load applies them only when above
		/// zero, so the start value -1 keeps the designer layout.
		/// </summary>
		int InitialSlpitGridPosition = -1 ;
		int InitialSlpitPreviewPosition = -1 ;

		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button bnPreview;
		private System.Windows.Forms.Button bnDesigner;
		private System.Windows.Forms.Panel panelGrid;
		private Dravenex.Database.Forms.DataBaseControl DatabaseControl;
		private System.Windows.Forms.Splitter splitterGrid;
		private System.Windows.Forms.Panel panelSettingAndPreview;
		private System.Windows.Forms.Panel panelPreviewLabel;
		private System.Windows.Forms.PictureBox pbPreviewLabel;
		private System.Windows.Forms.Splitter splitterPreview;
		private System.Windows.Forms.Panel panelSettings;
		private System.Windows.Forms.Button bnOptions;
		private System.Windows.Forms.Label blbDocuments;
		private System.Windows.Forms.CheckBox ckMergeDatabase;
		private System.Windows.Forms.CheckBox ckUpdateVariables;
		private System.Windows.Forms.CheckBox ckPrintDlgBetweenRecord;
		private System.Windows.Forms.GroupBox gbQuantity;
		private System.Windows.Forms.ComboBox cbSerialQty;
		private System.Windows.Forms.GroupBox gbLabelName;
		private System.Windows.Forms.GroupBox gbPrinter;
		private System.Windows.Forms.RadioButton roPrinterField;
		private System.Windows.Forms.RadioButton roPrinter;
		private System.Windows.Forms.ComboBox cbPrinterName;
		private System.Windows.Forms.ComboBox cbPrinters;
		private System.Windows.Forms.ToolBar toolBarPrinters;
		private System.Windows.Forms.ToolBarButton tbnAddPrinter;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton tbnPrinterSettings;
		private System.Windows.Forms.RadioButton roNameField;
		private System.Windows.Forms.RadioButton roFile;
		private System.Windows.Forms.ToolBar toolBarDocuments;
		private System.Windows.Forms.ToolBarButton tbnNew;
		private System.Windows.Forms.ToolBarButton toolBtbnSep1;
		private System.Windows.Forms.ToolBarButton tbnOpen;
		private System.Windows.Forms.ToolBarButton tbnClose;
		private System.Windows.Forms.ToolBarButton tbnPageSetup;
		private System.Windows.Forms.ComboBox cbDocuments;
		private System.Windows.Forms.ComboBox cbLabelName;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ComboBox cbPageCpy;
		private System.Windows.Forms.ComboBox cbLabelCpy;
		private System.Windows.Forms.Label stSerialQty;
		private System.Windows.Forms.Label stLabelCpy;
		private System.Windows.Forms.Label stPageCpy;
		private System.Windows.Forms.CheckBox ckDatabaseEdition;
		private System.Windows.Forms.ComboBox cbQuantity;
		private System.Windows.Forms.Label stQuantity;
		private System.Windows.Forms.Label labelSettings;
		private System.Windows.Forms.Label labelPreview;

		/// <summary>
		/// Links the control to the handler, preferences and label manager, fills the document and
		/// printer lists, extends the grid toolbar and binds the first table copy. The lists are
		/// loaded before their Refresh calls, because those select the active document and printer
		/// among the loaded entries.
		/// </summary>
		public CtrlBatchPrint(DBHandler DBHandler, PreferencesSettings preferencesSettings, Lppx2Manager lppx2Manager)
		{
			InitializeComponent();

            // Localized strings for the tooltips and for the default-printer entry.
            ResMgr ResManager = new ResMgr("DaldaNix.Resource", this.GetType().Assembly);
			m_DBHandler = DBHandler ;
			m_preferencesSettings = preferencesSettings;
			m_Lppx2Manager = lppx2Manager;
			TranslatedDefaultPrinterName = ResManager.GetString("Default") ;

			DatabaseControl.ShowDbSelectionControls = false ;
			DatabaseControl.AllowNewTableRow = false ;

			LoadDocumentsList() ;
			RefreshActiveDocument() ;

			LoadPrintList() ;
			RefreshActivePrinter() ;

			DatabaseControl.GridDbTable.MouseDown += new MouseEventHandler(GridDbTable_MouseDown);
			DatabaseControl.GridDbTable.CurrentCellChanged += new EventHandler(this.GridDbTable_CurrentCellChanged);
			// Drops the grid's own context menu and filter buttons, leaving the buttons added
			// below as the grid's actions.
			DatabaseControl.GridDbTable.ContextMenu = null ;
			DatabaseControl.RemoveFilterButtons() ;

			// Appends five images. The buttons below index them from the end of the list, Count -
			// 5 to Count - 1, so their indexes hold whatever the list held before. Example: a list
			// of 10 images grows to 15, and the check button takes index 10, the first image
			// appended.
			ImageList il = DatabaseControl.tbTableLookup.ImageList ;
			il.Images.Add(imageList1.Images[1]) ;
			il.Images.Add(imageList1.Images[0]) ;
			il.Images.Add(imageList1.Images[5]) ;
			il.Images.Add(imageList1.Images[2]) ;
			il.Images.Add(imageList1.Images[6]) ;

			tbTLButtonCheck = new ToolBarButton();
			tbTLButtonCheck.ImageIndex = il.Images.Count - 5 ;
			tbTLButtonCheck.Text = "";
			tbTLButtonCheck.ToolTipText = ResManager.GetString("CheckRecords");

			tbTLButtonUnCheck = new ToolBarButton();
			tbTLButtonUnCheck.ImageIndex = il.Images.Count - 4 ;
			tbTLButtonUnCheck.Text = "";
			tbTLButtonUnCheck.ToolTipText = ResManager.GetString("UnCheckRecords");

			tbTLButtonSeparator = new ToolBarButton();
			tbTLButtonSeparator.Style = ToolBarButtonStyle.Separator;

			tbTLButtonRefresh = new ToolBarButton();
			tbTLButtonRefresh.ImageIndex = il.Images.Count - 3 ;
			tbTLButtonRefresh.Text = "";
			tbTLButtonRefresh.ToolTipText = ResManager.GetString("RefreshDatabase");

			tbTLButtonPrint = new ToolBarButton();
			tbTLButtonPrint.ImageIndex = il.Images.Count - 2 ;
			tbTLButtonPrint.Text = "";
			tbTLButtonPrint.ToolTipText = ResManager.GetString("PrintRecords");

			tbTLButtonCancelPrint = new ToolBarButton();
			tbTLButtonCancelPrint.ImageIndex = il.Images.Count - 1 ;
			tbTLButtonCancelPrint.Text = "";
			tbTLButtonCancelPrint.ToolTipText = ResManager.GetString("CancelPrint");
			// Cancel stays disabled until BeginPrinting enables it for a running batch.
			tbTLButtonCancelPrint.Enabled = false ;

			// The same separator object is added three times, between the check, refresh and print
			// groups.
			DatabaseControl.tbTableLookup.Buttons.AddRange(new ToolBarButton[]
							   {tbTLButtonSeparator,
								tbTLButtonCheck,
								tbTLButtonUnCheck,
								tbTLButtonSeparator,
								tbTLButtonRefresh,
								tbTLButtonSeparator,
								tbTLButtonPrint,
								tbTLButtonCancelPrint});

			DatabaseControl.tbTableLookup.Left = 230 ;
			DatabaseControl.tbTableLookup.Width = 240 ;

			DatabaseControl.tbTableLookup.ButtonClick += new ToolBarButtonClickEventHandler(GridToolBar_ButtonClick);
			// Puts the database control back into panelGrid, filling it, then UpdateView binds the
			// first copy of the handler's table.
			AddDatabaseControl(DatabaseControl) ;
			UpdateView() ;
		}

		/// <summary>
		/// Runs when the collector finalizes the control and tells the label manager to quit the
		/// application.
		/// </summary>
		~CtrlBatchPrint()
		{
			m_Lppx2Manager.QuitLppx2() ;
		}

		/// <summary>
		/// Applies the saved splitter positions, shows each toggle button flat while its panel or
		/// the application window is visible, adds tooltips that repeat the check box captions,
		/// then limits the batch options to what the application allows.
		/// </summary>
		private void CtrlBatchPrint_Load(object sender, System.EventArgs e)
		{
			if (InitialSlpitGridPosition > 0)
			{
				splitterGrid.SplitPosition = InitialSlpitGridPosition ;
			}
			if (InitialSlpitPreviewPosition > 0)
			{
				splitterPreview.SplitPosition = InitialSlpitPreviewPosition ;
			}
			if (panelSettings.Visible)
				bnOptions.FlatStyle = FlatStyle.Flat ;
			else
				bnOptions.FlatStyle = FlatStyle.Standard ;
			if (panelPreviewLabel.Visible)
				bnPreview.FlatStyle = FlatStyle.Flat ;
			else
				bnPreview.FlatStyle = FlatStyle.Standard ;
			if ((CsApp != null) && (CsApp.Visible))
				bnDesigner.FlatStyle = FlatStyle.Flat ;
			else
				bnDesigner.FlatStyle = FlatStyle.Standard ;

			ToolTip toolTip = new ToolTip();
            toolTip.AutoPopDelay = 3000;
            toolTip.InitialDelay = 1000;
            toolTip.ReshowDelay = 500;
            toolTip.ShowAlways = true;
			toolTip.SetToolTip(this.ckPrintDlgBetweenRecord, this.ckPrintDlgBetweenRecord.Text);
			toolTip.SetToolTip(this.ckUpdateVariables, this.ckUpdateVariables.Text);
			toolTip.SetToolTip(this.ckMergeDatabase, this.ckMergeDatabase.Text);
			toolTip.SetToolTip(this.ckDatabaseEdition, this.ckDatabaseEdition.Text);

			UpdateBatchControls() ;
		}

		/// <summary>
		/// Decides from the application's version and program code whether the full batch options
		/// are offered. When they are not, it hides them and forces plain settings: label from the
		/// chosen file, printer from the list, quantity mode 0, counts of 1, variables updated, and
		/// no dialog, merge or editing.
		/// </summary>
		private void UpdateBatchControls()
		{
			bool Enabled = false ;
			CsApp = m_Lppx2Manager.GetApplication();
			if (CsApp != null)
			{
				// These start values never decide the outcome: any exception while reading the
				// properties turns the options off in the catch.
				int SerializationVersion = 900 ;
				int ProgramCode = 1;
				try
				{
					ProgramCode = CsApp.ProgramCode ;
					SerializationVersion = CsApp.SerializationVersion ;
					// From a serialization version of 1000 upward, the product restriction flag
					// decides. Below it, only program codes 1, 2 and 3 enable the options.
					// Example: version 900 with code 2 enables them, and version 900 with code 4
					// does not.
					if (SerializationVersion >= 1000)
					{
						Enabled = !ProductInfos.HasRestriction(VelreDex.FlagsProducts.Flags._NO_DB_MANAGER_BATCH_PRINTING);
					}
					else if ((ProgramCode == 1) || (ProgramCode == 2) || (ProgramCode == 3))
					{
						Enabled = true ;
					}
				}
				catch
				{
					Enabled = false ;
				}
			}
			if (!Enabled)
			{
				roFile.Checked = true ;
				roNameField.Visible = false ;
				cbLabelName.Visible = false ;
				roPrinter.Checked = true ;
				roPrinterField.Visible = false ;
				cbPrinterName.Visible = false ;
				gbQuantity.Visible = false ;
				// Index 0 makes the row quantity multiply the serial count in BatchPrint.
				cbQuantity.SelectedIndex = 0 ;
				cbSerialQty.Text = "1" ;
				cbLabelCpy.Text = "1" ;
				cbPageCpy.Text = "1" ;
				ckPrintDlgBetweenRecord.Visible = false ;
				ckPrintDlgBetweenRecord.Checked = false;
				ckUpdateVariables.Visible = false;
				// Variables stay on, so each printed label still takes its record's values while
				// the options are hidden.
				ckUpdateVariables.Checked = true ;
				ckMergeDatabase.Visible = false;
				ckMergeDatabase.Checked = false;
				ckDatabaseEdition.Visible = false;
				ckDatabaseEdition.Checked = false ;
			}
		}

		/// <summary>
		/// Rebinds the grid from the handler's table after a table change.
		/// </summary>
		void OnTableChange(object sender, System.EventArgs e)
		{
			UpdateView() ;
		}

		/// <summary>
		/// Switches enabling between the document toolbar and list and the label-name column combo.
		/// </summary>
		private void roFile_CheckedChanged(object sender, System.EventArgs e)
		{
     		UpdateDocumentSelectionControls() ;
		}

		/// <summary>
		/// Switches enabling between the printer list and the printer-name column combo.
		/// </summary>
		private void roPrinter_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdatePrinterSelectionControls() ;
		}

		/// <summary>
		/// Toggles the settings panel. The outer panel is made visible before the inner panel
		/// opens, and UpdateCtrlView then redoes the docking and hides the outer panel again once
		/// both inner panels are hidden.
		/// </summary>
		private void bnOptions_Click(object sender, System.EventArgs e)
		{
			if (!panelSettings.Visible)
				panelSettingAndPreview.Visible = true ;
			panelSettings.Visible = !panelSettings.Visible ;
			if (panelSettings.Visible)
				bnOptions.FlatStyle = FlatStyle.Flat ;
			else
				bnOptions.FlatStyle = FlatStyle.Standard ;
			UpdateCtrlView() ;
		}

		/// <summary>
		/// Same toggle for the preview panel. A flat button means the panel is shown.
		/// </summary>
		private void bnPreview_Click(object sender, System.EventArgs e)
		{
			if (!panelPreviewLabel.Visible)
				panelSettingAndPreview.Visible = true ;
			panelPreviewLabel.Visible = !panelPreviewLabel.Visible ;
			if (panelPreviewLabel.Visible)
				bnPreview.FlatStyle = FlatStyle.Flat ;
			else
				bnPreview.FlatStyle = FlatStyle.Standard ;
			UpdateCtrlView() ;
		}

		/// <summary>
		/// Shows or hides the label application's own window. The button stays flat while that
		/// window is visible.
		/// </summary>
		private void bnDesigner_Click(object sender, System.EventArgs e)
		{
			CsApp = m_Lppx2Manager.GetApplication() ;
			if (CsApp != null)
			{
				CsApp.Visible = !CsApp.Visible ;
			}
			if ((CsApp != null) && (CsApp.Visible))
				bnDesigner.FlatStyle = FlatStyle.Flat ;
			else
				bnDesigner.FlatStyle = FlatStyle.Standard ;
		}

		/// <summary>
		/// Handles New, Open, Close and Page Setup against the application's documents, then
		/// reloads the document list so the combo matches the documents the application holds.
		/// </summary>
		private void toolBarDocuments_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
            ResMgr ResManager = new ResMgr("DaldaNix.Resource", this.GetType().Assembly);

			if (tbnNew == e.Button)
			{
				// The wizard gets the grid's bound copy, including the added print column.
				DataTable dt = DatabaseControl.DataTable ;
				LabelCreationWizardDlg Wizard = new LabelCreationWizardDlg(dt, m_Lppx2Manager) ;
				Wizard.Size = new Size(480, 380) ;
				Wizard.ShowDialog(this) ;
				LoadDocumentsList() ;
				RefreshActiveDocument() ;
				RefreshActivePrinter() ;
				UpdatePreview();
			}
			else if (tbnOpen == e.Button)
			{
				OpenFileDialog fd = new OpenFileDialog();
				// Fallback filter, used when no application or document collection is available;
				// otherwise the application's default extension replaces it below.
				fd.Filter = "Label files (*.lab)|*.lab|All files (*.*)|*.*";
				CsApp = m_Lppx2Manager.GetApplication() ;
				if (CsApp != null)
				{
					LabelManager2.Documents cDocs = CsApp.Documents ;
					if (cDocs != null)
					{
						string Ext = cDocs.DefaultExt ;
						// DefaultExt may carry a leading dot, which is dropped so the pattern is
						// not built with two dots. Example: ".lab" becomes "lab", giving "*.lab".
						if (Ext[0] == '.')
							Ext = Ext.Substring(1) ;
						fd.Filter = "Label files (*." + Ext +")|*." + Ext + "|All files (*.*)|*.*";
						Marshal.ReleaseComObject(cDocs);
					}
				}
				fd.FilterIndex = 1;
				fd.RestoreDirectory = true ;
				if (fd.ShowDialog() == DialogResult.OK)
				{
					string FilePath = fd.FileName ;
					if (CsApp != null)
					{
						if (FilePath.Length > 0)
						{
							LabelManager2.Documents cDocs = CsApp.Documents;
							LabelManager2.Document cDoc = cDocs.Open(FilePath, false) ; // Open in the LPPX2.exe application
							if (cDoc != null)
							{
								Marshal.ReleaseComObject(cDoc);
							}
							Marshal.ReleaseComObject(cDocs);
							// ActiveDocument is read after the open and activated.
							// RefreshActiveDocument then selects its name in the reloaded combo.
							LabelManager2.Document doc = CsApp.ActiveDocument;
							if (doc != null)
							{
								doc.Activate();
								LoadDocumentsList() ;
								RefreshActiveDocument() ;
								RefreshActivePrinter() ;
								Marshal.ReleaseComObject(doc);doc = null ;
							}
						}
					}
				}
			}
			else if (tbnClose == e.Button)
			{
				// Close acts on the document named in the combo, not on the application's active
				// document.
				m_DocumentName = (string)cbDocuments.SelectedItem ;
				LabelManager2.Documents cDocs = CsApp.Documents;
				LabelManager2.Document doc = cDocs.Item(m_DocumentName) ;
				Marshal.ReleaseComObject(cDocs);
				if (doc != null)
				{
					bool bSave = false;
					// A modified document asks first: Yes closes with saving, No closes without
					// saving, and Cancel returns with the document left open.
					if (doc.IsModified) 
					{
						DialogResult Result = MessageBox.Show(this, ResManager.GetString("SaveDocQuestion"), ResManager.GetString("Title"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					    if (Result == DialogResult.Yes)
					    {
						    bSave = true ;
					    }
						if (Result == DialogResult.Cancel)
						{
							return ;
						}
					}
					doc.Close(bSave);
					LoadDocumentsList() ;
					RefreshActiveDocument() ;
					Marshal.ReleaseComObject(doc);
				}
				else
				{
					// The combo named a document the application no longer has, so both lists are
					// reloaded to match.
					MessageBox.Show(this, ResManager.GetString("NoActiveDoc"), ResManager.GetString("Title"), MessageBoxButtons.OK, MessageBoxIcon.Question);
					LoadDocumentsList() ;
					RefreshActiveDocument() ;
				}
			}
			else if (tbnPageSetup == e.Button)
			{
				CsApp = m_Lppx2Manager.GetApplication() ;
				if (CsApp != null)
				{
					LabelManager2.Document doc = CsApp.ActiveDocument ;
					if (doc != null)
					{
						LabelManager2.Dialogs cDialogs = CsApp.Dialogs;
						LabelManager2.Dialog cPageSetup = cDialogs.Item(LabelManager2.enumDialogType.LppDialogPageSetup);
						// Only a return of 1 from the dialog redraws the preview with the new page
						// setup.
						short Button = cPageSetup.Show(this.Handle);
						if (Button == 1)
							UpdatePreview() ;
						Marshal.ReleaseComObject(cDialogs);
						Marshal.ReleaseComObject(cPageSetup);
						Marshal.ReleaseComObject(doc);
					}
					else
					{
						MessageBox.Show(this, ResManager.GetString("NoActiveDoc"), ResManager.GetString("Title"), MessageBoxButtons.OK, MessageBoxIcon.Question);
						LoadDocumentsList() ;
						RefreshActiveDocument() ;
					}
				}
			}
		}

		/// <summary>
		/// Add Printer shows the application's print setup dialog, which needs an active document,
		/// and reloads the printer list on a return of 1. Printer Settings shows the driver setup
		/// dialog, which needs no document.
		/// </summary>
		private void toolBarPrinters_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
            ResMgr ResManager = new ResMgr("DaldaNix.Resource", this.GetType().Assembly);
			if (tbnAddPrinter == e.Button)
			{
				CsApp = m_Lppx2Manager.GetApplication();
				if (CsApp != null)
				{
					LabelManager2.Document doc = CsApp.ActiveDocument;
					if (doc != null)
					{
						LabelManager2.Dialogs cDialogs = CsApp.Dialogs;
						LabelManager2.Dialog cPrintSetup = cDialogs.Item(LabelManager2.enumDialogType.LppDialogPrintSetup);
						short Button = cPrintSetup.Show(this.Handle);
						if (Button == 1)
						{
							LoadPrintList() ;
							RefreshActivePrinter();
						}
						Marshal.ReleaseComObject(cDialogs);
						Marshal.ReleaseComObject(cPrintSetup);
					}
					else
					{
						MessageBox.Show(this, ResManager.GetString("NoActiveDoc"), ResManager.GetString("Title"), MessageBoxButtons.OK, MessageBoxIcon.Question);
					}
				}
			}
			else if (tbnPrinterSettings == e.Button)
			{
				CsApp = m_Lppx2Manager.GetApplication();
				if (CsApp != null)
				{
					LabelManager2.Dialogs cDialogs = CsApp.Dialogs;
					LabelManager2.Dialog cDriverSetup = cDialogs.Item(LabelManager2.enumDialogType.LppDialogDriverSetup);
					cDriverSetup.Show(this.Handle);
					Marshal.ReleaseComObject(cDialogs);
					Marshal.ReleaseComObject(cDriverSetup);
				}
			}
		}

		/// <summary>
		/// Activates the chosen document in the application, so preview, variables and printing use
		/// it, then redraws the preview. m_DocumentName keeps the choice for BatchPrint.
		/// </summary>
		private void cbDocuments_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CsApp = m_Lppx2Manager.GetApplication() ;
			if (CsApp != null)
			{
				m_DocumentName = (string)cbDocuments.SelectedItem ;
                LabelManager2.Documents cDocs = CsApp.Documents;
                if (cDocs != null)
				{
					LabelManager2.Document cDoc = cDocs.Item(m_DocumentName);
					if (cDoc != null)
					{
						cDoc.Activate();
						Marshal.ReleaseComObject(cDoc);
					}
					Marshal.ReleaseComObject(cDocs);
				}
			}
			UpdatePreview() ;
		}

		/// <summary>
		/// Records the chosen entry. The default entry only sets UseDefaultPrinter. Any other entry
		/// switches the active document's printer, but only when it differs from the application's
		/// active printer name.
		/// </summary>
		private void cbPrinters_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cbPrinters.Items.Count > 0)
			{
				CsApp = m_Lppx2Manager.GetApplication();
				if (CsApp != null)
				{
		            LabelManager2.Document cDoc = null;
					CurrentFullPrinterName = (string)cbPrinters.SelectedItem ;
					if (TranslatedDefaultPrinterName == CurrentFullPrinterName)
					{
						UseDefaultPrinter = true ;
					}
					else
					{
						UseDefaultPrinter = false ;
						if (CsApp.ActivePrinterName != CurrentFullPrinterName)
						{
							cDoc = CsApp.ActiveDocument ;
							if (cDoc != null)
							{
								// Entries read "name,device", split at the last comma so commas
								// inside the name survive, and a device starting with "->" is
								// switched as a network one. Example: "A,B,->PORT2" gives printer
								// "A,B", device "PORT2", network true.
								int iSep = CurrentFullPrinterName.LastIndexOf(',') ;
								if (iSep != -1)
								{
									bool bNetwork = false ;
									string printerName = CurrentFullPrinterName.Substring(0, iSep) ;
									string device = CurrentFullPrinterName.Substring(iSep + 1) ;
									if (device.StartsWith("->"))
									{
										bNetwork = true ;
										device = device.Substring(2) ;
									}
									cDoc.Printer.SwitchTo(printerName, device, bNetwork) ;
								}
								Marshal.ReleaseComObject(cDoc) ;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Dispatches the five added grid toolbar buttons. The grid is then invalidated so state
		/// icons changed in the rows repaint.
		/// </summary>
		private void GridToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if (tbTLButtonCheck == e.Button)
				CheckUnCheckSelected(true) ;
			else if (tbTLButtonUnCheck == e.Button)
				CheckUnCheckSelected(false) ;
			else if (tbTLButtonRefresh == e.Button)
				RefreshDatabase();
			else if (tbTLButtonPrint == e.Button)
				Print();
			else if (tbTLButtonCancelPrint == e.Button)
				CancelPrint();
			DatabaseControl.GridDbTable.Invalidate() ;
		}

		#region MouseDown
		/// <summary>
		/// Keeps the event so GridDbTable_CurrentCellChanged can check which button was last
		/// pressed.
		/// </summary>
		private void GridDbTable_MouseDown(object sender, MouseEventArgs e)
		{
			mouseEvent = e;
		}

		/// <summary>
		/// Makes every data column of every table style read-only or editable with the check box.
		/// The print column always stays editable so quantities can still be typed.
		/// </summary>
		private void ckDatabaseEdition_CheckedChanged(object sender, System.EventArgs e)
		{
			foreach(DataGridTableStyle dgts in DatabaseControl.GridDbTable.TableStyles)
			{
				foreach(DataGridColumnStyle dgcs in dgts.GridColumnStyles)
				{
					if (dgcs.MappingName != PrintColumnName)
					{
						dgcs.ReadOnly = !ckDatabaseEdition.Checked ;
					}
					else
					{
						dgcs.ReadOnly = false ;
					}
				}
			}
			
		}

		/// <summary>
		/// When both the preference and the update check box allow it, copies the clicked row into
		/// the label's variables and redraws the preview, so the preview follows the selected
		/// record.
		/// </summary>
		private void GridDbTable_CurrentCellChanged(object sender, System.EventArgs e)
		{
			if (m_preferencesSettings.UpdateViewWhenRecordChange)
			{
				if (ckUpdateVariables.Checked)
				{
					int iRow = DatabaseControl.GridDbTable.CurrentRowIndex;
					if (((iRow != -1) && (mouseEvent != null) && (mouseEvent.Button==MouseButtons.Left)))
					{
						LabelManager2.Document doc = null ;
						// The row is read through DefaultView, so iRow is a position in the sorted
						// and filtered rows the grid shows.
						DataRowView dvRow = DatabaseControl.DataTable.DefaultView[iRow] ;
						int iLabelNameField = FindField(Field.LabelName);
						LabelManager2.Documents cDocs = CsApp.Documents ;
						// With a label-name column, the row's value names the document to open.
						// Otherwise the active document is used, or the one named in cbDocuments
						// when none is active.
						if (iLabelNameField != -1)
						{
							string LabelName = dvRow[iLabelNameField].ToString() ;
							if (cDocs != null)
							{
								doc = cDocs.Open(LabelName, false) ;
							}
						}
						else
						{
							doc = CsApp.ActiveDocument ;
							if ((doc==null) && (cDocs != null))
							{
								doc = cDocs.Open(cbDocuments.Text, false) ;
							}
						}
						Marshal.ReleaseComObject(cDocs) ;
						if (doc != null)
						{
							int i, iCount;
							string FieldName, FieldValue;
							int iCol;
							Array aVariables = m_Lppx2Manager.GetVariablesArray(doc) ;
							if (aVariables != null)
							{
								// aVariables is two-dimensional: column 0 holds variable names and
								// column 1 their values. Only variables named like a table column
								// get the row's value; the others keep theirs.
								for (iCount=aVariables.GetLength(0), i=0; i<iCount; i++)
								{
									FieldName = (string)aVariables.GetValue(i, 0);
									iCol = DatabaseControl.DataTable.Columns.IndexOf(FieldName);
									if (iCol != -1)
									{
										FieldValue = dvRow[iCol].ToString() ;
										// Boolean cells are written as "1" or "0", not as the
										// words ToString would give.
										if ((dvRow[iCol].GetType() == typeof(System.Boolean)))
										{
											bool Checked = (bool)dvRow[iCol] ;
											if (Checked)
												FieldValue = "1" ;
											else
												FieldValue = "0" ;
										}
										aVariables.SetValue(FieldValue, i, 1);
									}
								}
								doc.WriteVariables(aVariables);
							}
							UpdatePreview() ;
						}
						else
						{
                            ResMgr ResManager = new ResMgr("DaldaNix.Resource", this.GetType().Assembly);
							MessageBox.Show(this, ResManager.GetString("NoActiveDoc"), ResManager.GetString("Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Reloads the documents each time the list drops down, so it reflects documents opened or
		/// closed in the application window meanwhile.
		/// </summary>
		private void cbDocuments_DropDown(object sender, System.EventArgs e)
		{
			LoadDocumentsList() ;
			RefreshActiveDocument() ;
		}

		/// <summary>
		/// Reloads installed printers each time the list drops down, then reselects the current
		/// one.
		/// </summary>
		private void cbPrinters_DropDown(object sender, System.EventArgs e)
		{
			LoadPrintList() ;
			RefreshActivePrinter();
		}

		/// <summary>
		/// Disposes the designer components only; quitting the application is left to the
		/// finalizer.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Designer layout. Most properties are read from the localized resources, and the handlers
		/// for the check boxes, combos, toolbars, preview panel and Load are wired here.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CtrlBatchPrint));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelButtons = new System.Windows.Forms.Panel();
            this.bnDesigner = new System.Windows.Forms.Button();
            this.bnPreview = new System.Windows.Forms.Button();
            this.bnOptions = new System.Windows.Forms.Button();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.DatabaseControl = new Dravenex.Database.Forms.DataBaseControl();
            this.splitterGrid = new System.Windows.Forms.Splitter();
            this.panelSettingAndPreview = new System.Windows.Forms.Panel();
            this.panelSettings = new System.Windows.Forms.Panel();
            this.labelSettings = new System.Windows.Forms.Label();
            this.ckDatabaseEdition = new System.Windows.Forms.CheckBox();
            this.blbDocuments = new System.Windows.Forms.Label();
            this.ckMergeDatabase = new System.Windows.Forms.CheckBox();
            this.ckUpdateVariables = new System.Windows.Forms.CheckBox();
            this.ckPrintDlgBetweenRecord = new System.Windows.Forms.CheckBox();
            this.gbQuantity = new System.Windows.Forms.GroupBox();
            this.cbQuantity = new System.Windows.Forms.ComboBox();
            this.stQuantity = new System.Windows.Forms.Label();
            this.stLabelCpy = new System.Windows.Forms.Label();
            this.cbLabelCpy = new System.Windows.Forms.ComboBox();
            this.cbPageCpy = new System.Windows.Forms.ComboBox();
            this.cbSerialQty = new System.Windows.Forms.ComboBox();
            this.stSerialQty = new System.Windows.Forms.Label();
            this.stPageCpy = new System.Windows.Forms.Label();
            this.gbLabelName = new System.Windows.Forms.GroupBox();
            this.cbDocuments = new System.Windows.Forms.ComboBox();
            this.toolBarDocuments = new System.Windows.Forms.ToolBar();
            this.tbnNew = new System.Windows.Forms.ToolBarButton();
            this.toolBtbnSep1 = new System.Windows.Forms.ToolBarButton();
            this.tbnOpen = new System.Windows.Forms.ToolBarButton();
            this.tbnClose = new System.Windows.Forms.ToolBarButton();
            this.tbnPageSetup = new System.Windows.Forms.ToolBarButton();
            this.roFile = new System.Windows.Forms.RadioButton();
            this.roNameField = new System.Windows.Forms.RadioButton();
            this.cbLabelName = new System.Windows.Forms.ComboBox();
            this.gbPrinter = new System.Windows.Forms.GroupBox();
            this.roPrinterField = new System.Windows.Forms.RadioButton();
            this.roPrinter = new System.Windows.Forms.RadioButton();
            this.cbPrinterName = new System.Windows.Forms.ComboBox();
            this.cbPrinters = new System.Windows.Forms.ComboBox();
            this.toolBarPrinters = new System.Windows.Forms.ToolBar();
            this.tbnAddPrinter = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.tbnPrinterSettings = new System.Windows.Forms.ToolBarButton();
            this.splitterPreview = new System.Windows.Forms.Splitter();
            this.panelPreviewLabel = new System.Windows.Forms.Panel();
            this.labelPreview = new System.Windows.Forms.Label();
            this.pbPreviewLabel = new System.Windows.Forms.PictureBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelButtons.SuspendLayout();
            this.panelGrid.SuspendLayout();
            this.panelSettingAndPreview.SuspendLayout();
            this.panelSettings.SuspendLayout();
            this.gbQuantity.SuspendLayout();
            this.gbLabelName.SuspendLayout();
            this.gbPrinter.SuspendLayout();
            this.panelPreviewLabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList.ImageSize")));
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelButtons
            // 
            this.panelButtons.AccessibleDescription = resources.GetString("panelButtons.AccessibleDescription");
            this.panelButtons.AccessibleName = resources.GetString("panelButtons.AccessibleName");
            this.panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelButtons.Anchor")));
            this.panelButtons.AutoScroll = ((bool)(resources.GetObject("panelButtons.AutoScroll")));
            this.panelButtons.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelButtons.AutoScrollMargin")));
            this.panelButtons.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelButtons.AutoScrollMinSize")));
            this.panelButtons.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelButtons.BackgroundImage")));
            this.panelButtons.Controls.Add(this.bnDesigner);
            this.panelButtons.Controls.Add(this.bnPreview);
            this.panelButtons.Controls.Add(this.bnOptions);
            this.panelButtons.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelButtons.Dock")));
            this.panelButtons.Enabled = ((bool)(resources.GetObject("panelButtons.Enabled")));
            this.panelButtons.Font = ((System.Drawing.Font)(resources.GetObject("panelButtons.Font")));
            this.panelButtons.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelButtons.ImeMode")));
            this.panelButtons.Location = ((System.Drawing.Point)(resources.GetObject("panelButtons.Location")));
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelButtons.RightToLeft")));
            this.panelButtons.Size = ((System.Drawing.Size)(resources.GetObject("panelButtons.Size")));
            this.panelButtons.TabIndex = ((int)(resources.GetObject("panelButtons.TabIndex")));
            this.panelButtons.Text = resources.GetString("panelButtons.Text");
            this.panelButtons.Visible = ((bool)(resources.GetObject("panelButtons.Visible")));
            // 
            // bnDesigner
            // 
            this.bnDesigner.AccessibleDescription = resources.GetString("bnDesigner.AccessibleDescription");
            this.bnDesigner.AccessibleName = resources.GetString("bnDesigner.AccessibleName");
            this.bnDesigner.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnDesigner.Anchor")));
            this.bnDesigner.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnDesigner.BackgroundImage")));
            this.bnDesigner.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnDesigner.Dock")));
            this.bnDesigner.Enabled = ((bool)(resources.GetObject("bnDesigner.Enabled")));
            this.bnDesigner.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnDesigner.FlatStyle")));
            this.bnDesigner.Font = ((System.Drawing.Font)(resources.GetObject("bnDesigner.Font")));
            this.bnDesigner.Image = ((System.Drawing.Image)(resources.GetObject("bnDesigner.Image")));
            this.bnDesigner.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDesigner.ImageAlign")));
            this.bnDesigner.ImageIndex = ((int)(resources.GetObject("bnDesigner.ImageIndex")));
            this.bnDesigner.ImageList = this.imageList;
            this.bnDesigner.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnDesigner.ImeMode")));
            this.bnDesigner.Location = ((System.Drawing.Point)(resources.GetObject("bnDesigner.Location")));
            this.bnDesigner.Name = "bnDesigner";
            this.bnDesigner.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnDesigner.RightToLeft")));
            this.bnDesigner.Size = ((System.Drawing.Size)(resources.GetObject("bnDesigner.Size")));
            this.bnDesigner.TabIndex = ((int)(resources.GetObject("bnDesigner.TabIndex")));
            this.bnDesigner.Text = resources.GetString("bnDesigner.Text");
            this.bnDesigner.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDesigner.TextAlign")));
            this.bnDesigner.Visible = ((bool)(resources.GetObject("bnDesigner.Visible")));
            this.bnDesigner.Click += new System.EventHandler(this.bnDesigner_Click);
            // 
            // bnPreview
            // 
            this.bnPreview.AccessibleDescription = resources.GetString("bnPreview.AccessibleDescription");
            this.bnPreview.AccessibleName = resources.GetString("bnPreview.AccessibleName");
            this.bnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnPreview.Anchor")));
            this.bnPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnPreview.BackgroundImage")));
            this.bnPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnPreview.Dock")));
            this.bnPreview.Enabled = ((bool)(resources.GetObject("bnPreview.Enabled")));
            this.bnPreview.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnPreview.FlatStyle")));
            this.bnPreview.Font = ((System.Drawing.Font)(resources.GetObject("bnPreview.Font")));
            this.bnPreview.Image = ((System.Drawing.Image)(resources.GetObject("bnPreview.Image")));
            this.bnPreview.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnPreview.ImageAlign")));
            this.bnPreview.ImageIndex = ((int)(resources.GetObject("bnPreview.ImageIndex")));
            this.bnPreview.ImageList = this.imageList;
            this.bnPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnPreview.ImeMode")));
            this.bnPreview.Location = ((System.Drawing.Point)(resources.GetObject("bnPreview.Location")));
            this.bnPreview.Name = "bnPreview";
            this.bnPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnPreview.RightToLeft")));
            this.bnPreview.Size = ((System.Drawing.Size)(resources.GetObject("bnPreview.Size")));
            this.bnPreview.TabIndex = ((int)(resources.GetObject("bnPreview.TabIndex")));
            this.bnPreview.Text = resources.GetString("bnPreview.Text");
            this.bnPreview.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnPreview.TextAlign")));
            this.bnPreview.Visible = ((bool)(resources.GetObject("bnPreview.Visible")));
            this.bnPreview.Click += new System.EventHandler(this.bnPreview_Click);
            // 
            // bnOptions
            // 
            this.bnOptions.AccessibleDescription = resources.GetString("bnOptions.AccessibleDescription");
            this.bnOptions.AccessibleName = resources.GetString("bnOptions.AccessibleName");
            this.bnOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnOptions.Anchor")));
            this.bnOptions.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnOptions.BackgroundImage")));
            this.bnOptions.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnOptions.Dock")));
            this.bnOptions.Enabled = ((bool)(resources.GetObject("bnOptions.Enabled")));
            this.bnOptions.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnOptions.FlatStyle")));
            this.bnOptions.Font = ((System.Drawing.Font)(resources.GetObject("bnOptions.Font")));
            this.bnOptions.Image = ((System.Drawing.Image)(resources.GetObject("bnOptions.Image")));
            this.bnOptions.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnOptions.ImageAlign")));
            this.bnOptions.ImageIndex = ((int)(resources.GetObject("bnOptions.ImageIndex")));
            this.bnOptions.ImageList = this.imageList;
            this.bnOptions.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnOptions.ImeMode")));
            this.bnOptions.Location = ((System.Drawing.Point)(resources.GetObject("bnOptions.Location")));
            this.bnOptions.Name = "bnOptions";
            this.bnOptions.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnOptions.RightToLeft")));
            this.bnOptions.Size = ((System.Drawing.Size)(resources.GetObject("bnOptions.Size")));
            this.bnOptions.TabIndex = ((int)(resources.GetObject("bnOptions.TabIndex")));
            this.bnOptions.Text = resources.GetString("bnOptions.Text");
            this.bnOptions.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnOptions.TextAlign")));
            this.bnOptions.Visible = ((bool)(resources.GetObject("bnOptions.Visible")));
            this.bnOptions.Click += new System.EventHandler(this.bnOptions_Click);
            // 
            // panelGrid
            // 
            this.panelGrid.AccessibleDescription = resources.GetString("panelGrid.AccessibleDescription");
            this.panelGrid.AccessibleName = resources.GetString("panelGrid.AccessibleName");
            this.panelGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelGrid.Anchor")));
            this.panelGrid.AutoScroll = ((bool)(resources.GetObject("panelGrid.AutoScroll")));
            this.panelGrid.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelGrid.AutoScrollMargin")));
            this.panelGrid.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelGrid.AutoScrollMinSize")));
            this.panelGrid.BackColor = System.Drawing.SystemColors.Control;
            this.panelGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGrid.BackgroundImage")));
            this.panelGrid.Controls.Add(this.DatabaseControl);
            this.panelGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelGrid.Dock")));
            this.panelGrid.Enabled = ((bool)(resources.GetObject("panelGrid.Enabled")));
            this.panelGrid.Font = ((System.Drawing.Font)(resources.GetObject("panelGrid.Font")));
            this.panelGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelGrid.ImeMode")));
            this.panelGrid.Location = ((System.Drawing.Point)(resources.GetObject("panelGrid.Location")));
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelGrid.RightToLeft")));
            this.panelGrid.Size = ((System.Drawing.Size)(resources.GetObject("panelGrid.Size")));
            this.panelGrid.TabIndex = ((int)(resources.GetObject("panelGrid.TabIndex")));
            this.panelGrid.Text = resources.GetString("panelGrid.Text");
            this.panelGrid.Visible = ((bool)(resources.GetObject("panelGrid.Visible")));
            // 
            // DatabaseControl
            // 
            this.DatabaseControl.AccessibleDescription = resources.GetString("DatabaseControl.AccessibleDescription");
            this.DatabaseControl.AccessibleName = resources.GetString("DatabaseControl.AccessibleName");
            this.DatabaseControl.AllowDeleteTableRow = true;
            this.DatabaseControl.AllowEditTable = true;
            this.DatabaseControl.AllowNewTableRow = true;
            this.DatabaseControl.AlternateColor = System.Drawing.Color.Empty;
            this.DatabaseControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("DatabaseControl.Anchor")));
            this.DatabaseControl.AutoScroll = ((bool)(resources.GetObject("DatabaseControl.AutoScroll")));
            this.DatabaseControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("DatabaseControl.AutoScrollMargin")));
            this.DatabaseControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("DatabaseControl.AutoScrollMinSize")));
            this.DatabaseControl.BackgroundColor = System.Drawing.Color.Empty;
            this.DatabaseControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("DatabaseControl.BackgroundImage")));
            this.DatabaseControl.DataBase = null;
            this.DatabaseControl.DataTable = null;
            this.DatabaseControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("DatabaseControl.Dock")));
            this.DatabaseControl.Enabled = ((bool)(resources.GetObject("DatabaseControl.Enabled")));
            this.DatabaseControl.Font = ((System.Drawing.Font)(resources.GetObject("DatabaseControl.Font")));
            this.DatabaseControl.GridColor = System.Drawing.Color.Empty;
            this.DatabaseControl.HighLightColor = System.Drawing.Color.Empty;
            this.DatabaseControl.HighLightColorText = System.Drawing.Color.Empty;
            this.DatabaseControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("DatabaseControl.ImeMode")));
            this.DatabaseControl.IsEditing = false;
            this.DatabaseControl.IsModified = false;
            this.DatabaseControl.Location = ((System.Drawing.Point)(resources.GetObject("DatabaseControl.Location")));
            this.DatabaseControl.Mode = Dravenex.Database.Forms.DataBaseControl.EnumMode.SELECT;
            this.DatabaseControl.Name = "DatabaseControl";
            this.DatabaseControl.Query = null;
            this.DatabaseControl.QueryControl = null;
            this.DatabaseControl.QueryDialogBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.DatabaseControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("DatabaseControl.RightToLeft")));
            this.DatabaseControl.ShowBorders = true;
            this.DatabaseControl.ShowContextMenuChangesManagement = true;
            this.DatabaseControl.ShowDbSelectionControls = false;
            this.DatabaseControl.ShowFilterButtons = false;
            this.DatabaseControl.ShowGrid = false;
            this.DatabaseControl.ShowHeaderBorders = true;
            this.DatabaseControl.ShowMargins = true;
            this.DatabaseControl.ShowTableLookupControls = true;
            this.DatabaseControl.Size = ((System.Drawing.Size)(resources.GetObject("DatabaseControl.Size")));
            this.DatabaseControl.TabIndex = ((int)(resources.GetObject("DatabaseControl.TabIndex")));
            this.DatabaseControl.Table = null;
            this.DatabaseControl.Visible = ((bool)(resources.GetObject("DatabaseControl.Visible")));
            // 
            // splitterGrid
            // 
            this.splitterGrid.AccessibleDescription = resources.GetString("splitterGrid.AccessibleDescription");
            this.splitterGrid.AccessibleName = resources.GetString("splitterGrid.AccessibleName");
            this.splitterGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitterGrid.Anchor")));
            this.splitterGrid.BackColor = System.Drawing.Color.WhiteSmoke;
            this.splitterGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitterGrid.BackgroundImage")));
            this.splitterGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitterGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitterGrid.Dock")));
            this.splitterGrid.Enabled = ((bool)(resources.GetObject("splitterGrid.Enabled")));
            this.splitterGrid.Font = ((System.Drawing.Font)(resources.GetObject("splitterGrid.Font")));
            this.splitterGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitterGrid.ImeMode")));
            this.splitterGrid.Location = ((System.Drawing.Point)(resources.GetObject("splitterGrid.Location")));
            this.splitterGrid.MinExtra = ((int)(resources.GetObject("splitterGrid.MinExtra")));
            this.splitterGrid.MinSize = ((int)(resources.GetObject("splitterGrid.MinSize")));
            this.splitterGrid.Name = "splitterGrid";
            this.splitterGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitterGrid.RightToLeft")));
            this.splitterGrid.Size = ((System.Drawing.Size)(resources.GetObject("splitterGrid.Size")));
            this.splitterGrid.TabIndex = ((int)(resources.GetObject("splitterGrid.TabIndex")));
            this.splitterGrid.TabStop = false;
            this.splitterGrid.Visible = ((bool)(resources.GetObject("splitterGrid.Visible")));
            // 
            // panelSettingAndPreview
            // 
            this.panelSettingAndPreview.AccessibleDescription = resources.GetString("panelSettingAndPreview.AccessibleDescription");
            this.panelSettingAndPreview.AccessibleName = resources.GetString("panelSettingAndPreview.AccessibleName");
            this.panelSettingAndPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelSettingAndPreview.Anchor")));
            this.panelSettingAndPreview.AutoScroll = ((bool)(resources.GetObject("panelSettingAndPreview.AutoScroll")));
            this.panelSettingAndPreview.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelSettingAndPreview.AutoScrollMargin")));
            this.panelSettingAndPreview.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelSettingAndPreview.AutoScrollMinSize")));
            this.panelSettingAndPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelSettingAndPreview.BackgroundImage")));
            this.panelSettingAndPreview.Controls.Add(this.panelSettings);
            this.panelSettingAndPreview.Controls.Add(this.splitterPreview);
            this.panelSettingAndPreview.Controls.Add(this.panelPreviewLabel);
            this.panelSettingAndPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelSettingAndPreview.Dock")));
            this.panelSettingAndPreview.Enabled = ((bool)(resources.GetObject("panelSettingAndPreview.Enabled")));
            this.panelSettingAndPreview.Font = ((System.Drawing.Font)(resources.GetObject("panelSettingAndPreview.Font")));
            this.panelSettingAndPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelSettingAndPreview.ImeMode")));
            this.panelSettingAndPreview.Location = ((System.Drawing.Point)(resources.GetObject("panelSettingAndPreview.Location")));
            this.panelSettingAndPreview.Name = "panelSettingAndPreview";
            this.panelSettingAndPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelSettingAndPreview.RightToLeft")));
            this.panelSettingAndPreview.Size = ((System.Drawing.Size)(resources.GetObject("panelSettingAndPreview.Size")));
            this.panelSettingAndPreview.TabIndex = ((int)(resources.GetObject("panelSettingAndPreview.TabIndex")));
            this.panelSettingAndPreview.Text = resources.GetString("panelSettingAndPreview.Text");
            this.panelSettingAndPreview.Visible = ((bool)(resources.GetObject("panelSettingAndPreview.Visible")));
            // 
            // panelSettings
            // 
            this.panelSettings.AccessibleDescription = resources.GetString("panelSettings.AccessibleDescription");
            this.panelSettings.AccessibleName = resources.GetString("panelSettings.AccessibleName");
            this.panelSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelSettings.Anchor")));
            this.panelSettings.AutoScroll = ((bool)(resources.GetObject("panelSettings.AutoScroll")));
            this.panelSettings.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelSettings.AutoScrollMargin")));
            this.panelSettings.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelSettings.AutoScrollMinSize")));
            this.panelSettings.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelSettings.BackgroundImage")));
            this.panelSettings.Controls.Add(this.labelSettings);
            this.panelSettings.Controls.Add(this.ckDatabaseEdition);
            this.panelSettings.Controls.Add(this.blbDocuments);
            this.panelSettings.Controls.Add(this.ckMergeDatabase);
            this.panelSettings.Controls.Add(this.ckUpdateVariables);
            this.panelSettings.Controls.Add(this.ckPrintDlgBetweenRecord);
            this.panelSettings.Controls.Add(this.gbQuantity);
            this.panelSettings.Controls.Add(this.gbLabelName);
            this.panelSettings.Controls.Add(this.gbPrinter);
            this.panelSettings.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelSettings.Dock")));
            this.panelSettings.Enabled = ((bool)(resources.GetObject("panelSettings.Enabled")));
            this.panelSettings.Font = ((System.Drawing.Font)(resources.GetObject("panelSettings.Font")));
            this.panelSettings.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelSettings.ImeMode")));
            this.panelSettings.Location = ((System.Drawing.Point)(resources.GetObject("panelSettings.Location")));
            this.panelSettings.Name = "panelSettings";
            this.panelSettings.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelSettings.RightToLeft")));
            this.panelSettings.Size = ((System.Drawing.Size)(resources.GetObject("panelSettings.Size")));
            this.panelSettings.TabIndex = ((int)(resources.GetObject("panelSettings.TabIndex")));
            this.panelSettings.Text = resources.GetString("panelSettings.Text");
            this.panelSettings.Visible = ((bool)(resources.GetObject("panelSettings.Visible")));
            // 
            // labelSettings
            // 
            this.labelSettings.AccessibleDescription = resources.GetString("labelSettings.AccessibleDescription");
            this.labelSettings.AccessibleName = resources.GetString("labelSettings.AccessibleName");
            this.labelSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelSettings.Anchor")));
            this.labelSettings.AutoSize = ((bool)(resources.GetObject("labelSettings.AutoSize")));
            this.labelSettings.BackColor = System.Drawing.SystemColors.Highlight;
            this.labelSettings.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelSettings.Dock")));
            this.labelSettings.Enabled = ((bool)(resources.GetObject("labelSettings.Enabled")));
            this.labelSettings.Font = ((System.Drawing.Font)(resources.GetObject("labelSettings.Font")));
            this.labelSettings.ForeColor = System.Drawing.Color.White;
            this.labelSettings.Image = ((System.Drawing.Image)(resources.GetObject("labelSettings.Image")));
            this.labelSettings.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSettings.ImageAlign")));
            this.labelSettings.ImageIndex = ((int)(resources.GetObject("labelSettings.ImageIndex")));
            this.labelSettings.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelSettings.ImeMode")));
            this.labelSettings.Location = ((System.Drawing.Point)(resources.GetObject("labelSettings.Location")));
            this.labelSettings.Name = "labelSettings";
            this.labelSettings.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelSettings.RightToLeft")));
            this.labelSettings.Size = ((System.Drawing.Size)(resources.GetObject("labelSettings.Size")));
            this.labelSettings.TabIndex = ((int)(resources.GetObject("labelSettings.TabIndex")));
            this.labelSettings.Text = resources.GetString("labelSettings.Text");
            this.labelSettings.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSettings.TextAlign")));
            this.labelSettings.Visible = ((bool)(resources.GetObject("labelSettings.Visible")));
            // 
            // ckDatabaseEdition
            // 
            this.ckDatabaseEdition.AccessibleDescription = resources.GetString("ckDatabaseEdition.AccessibleDescription");
            this.ckDatabaseEdition.AccessibleName = resources.GetString("ckDatabaseEdition.AccessibleName");
            this.ckDatabaseEdition.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ckDatabaseEdition.Anchor")));
            this.ckDatabaseEdition.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ckDatabaseEdition.Appearance")));
            this.ckDatabaseEdition.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ckDatabaseEdition.BackgroundImage")));
            this.ckDatabaseEdition.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckDatabaseEdition.CheckAlign")));
            this.ckDatabaseEdition.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ckDatabaseEdition.Dock")));
            this.ckDatabaseEdition.Enabled = ((bool)(resources.GetObject("ckDatabaseEdition.Enabled")));
            this.ckDatabaseEdition.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ckDatabaseEdition.FlatStyle")));
            this.ckDatabaseEdition.Font = ((System.Drawing.Font)(resources.GetObject("ckDatabaseEdition.Font")));
            this.ckDatabaseEdition.Image = ((System.Drawing.Image)(resources.GetObject("ckDatabaseEdition.Image")));
            this.ckDatabaseEdition.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckDatabaseEdition.ImageAlign")));
            this.ckDatabaseEdition.ImageIndex = ((int)(resources.GetObject("ckDatabaseEdition.ImageIndex")));
            this.ckDatabaseEdition.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ckDatabaseEdition.ImeMode")));
            this.ckDatabaseEdition.Location = ((System.Drawing.Point)(resources.GetObject("ckDatabaseEdition.Location")));
            this.ckDatabaseEdition.Name = "ckDatabaseEdition";
            this.ckDatabaseEdition.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ckDatabaseEdition.RightToLeft")));
            this.ckDatabaseEdition.Size = ((System.Drawing.Size)(resources.GetObject("ckDatabaseEdition.Size")));
            this.ckDatabaseEdition.TabIndex = ((int)(resources.GetObject("ckDatabaseEdition.TabIndex")));
            this.ckDatabaseEdition.Text = resources.GetString("ckDatabaseEdition.Text");
            this.ckDatabaseEdition.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckDatabaseEdition.TextAlign")));
            this.ckDatabaseEdition.Visible = ((bool)(resources.GetObject("ckDatabaseEdition.Visible")));
            this.ckDatabaseEdition.CheckedChanged += new System.EventHandler(this.ckDatabaseEdition_CheckedChanged);
            // 
            // blbDocuments
            // 
            this.blbDocuments.AccessibleDescription = resources.GetString("blbDocuments.AccessibleDescription");
            this.blbDocuments.AccessibleName = resources.GetString("blbDocuments.AccessibleName");
            this.blbDocuments.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("blbDocuments.Anchor")));
            this.blbDocuments.AutoSize = ((bool)(resources.GetObject("blbDocuments.AutoSize")));
            this.blbDocuments.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("blbDocuments.Dock")));
            this.blbDocuments.Enabled = ((bool)(resources.GetObject("blbDocuments.Enabled")));
            this.blbDocuments.Font = ((System.Drawing.Font)(resources.GetObject("blbDocuments.Font")));
            this.blbDocuments.Image = ((System.Drawing.Image)(resources.GetObject("blbDocuments.Image")));
            this.blbDocuments.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("blbDocuments.ImageAlign")));
            this.blbDocuments.ImageIndex = ((int)(resources.GetObject("blbDocuments.ImageIndex")));
            this.blbDocuments.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("blbDocuments.ImeMode")));
            this.blbDocuments.Location = ((System.Drawing.Point)(resources.GetObject("blbDocuments.Location")));
            this.blbDocuments.Name = "blbDocuments";
            this.blbDocuments.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("blbDocuments.RightToLeft")));
            this.blbDocuments.Size = ((System.Drawing.Size)(resources.GetObject("blbDocuments.Size")));
            this.blbDocuments.TabIndex = ((int)(resources.GetObject("blbDocuments.TabIndex")));
            this.blbDocuments.Text = resources.GetString("blbDocuments.Text");
            this.blbDocuments.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("blbDocuments.TextAlign")));
            this.blbDocuments.Visible = ((bool)(resources.GetObject("blbDocuments.Visible")));
            // 
            // ckMergeDatabase
            // 
            this.ckMergeDatabase.AccessibleDescription = resources.GetString("ckMergeDatabase.AccessibleDescription");
            this.ckMergeDatabase.AccessibleName = resources.GetString("ckMergeDatabase.AccessibleName");
            this.ckMergeDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ckMergeDatabase.Anchor")));
            this.ckMergeDatabase.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ckMergeDatabase.Appearance")));
            this.ckMergeDatabase.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ckMergeDatabase.BackgroundImage")));
            this.ckMergeDatabase.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckMergeDatabase.CheckAlign")));
            this.ckMergeDatabase.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ckMergeDatabase.Dock")));
            this.ckMergeDatabase.Enabled = ((bool)(resources.GetObject("ckMergeDatabase.Enabled")));
            this.ckMergeDatabase.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ckMergeDatabase.FlatStyle")));
            this.ckMergeDatabase.Font = ((System.Drawing.Font)(resources.GetObject("ckMergeDatabase.Font")));
            this.ckMergeDatabase.Image = ((System.Drawing.Image)(resources.GetObject("ckMergeDatabase.Image")));
            this.ckMergeDatabase.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckMergeDatabase.ImageAlign")));
            this.ckMergeDatabase.ImageIndex = ((int)(resources.GetObject("ckMergeDatabase.ImageIndex")));
            this.ckMergeDatabase.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ckMergeDatabase.ImeMode")));
            this.ckMergeDatabase.Location = ((System.Drawing.Point)(resources.GetObject("ckMergeDatabase.Location")));
            this.ckMergeDatabase.Name = "ckMergeDatabase";
            this.ckMergeDatabase.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ckMergeDatabase.RightToLeft")));
            this.ckMergeDatabase.Size = ((System.Drawing.Size)(resources.GetObject("ckMergeDatabase.Size")));
            this.ckMergeDatabase.TabIndex = ((int)(resources.GetObject("ckMergeDatabase.TabIndex")));
            this.ckMergeDatabase.Text = resources.GetString("ckMergeDatabase.Text");
            this.ckMergeDatabase.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckMergeDatabase.TextAlign")));
            this.ckMergeDatabase.Visible = ((bool)(resources.GetObject("ckMergeDatabase.Visible")));
            this.ckMergeDatabase.CheckedChanged += new System.EventHandler(this.ckMergeDatabase_CheckedChanged);
            // 
            // ckUpdateVariables
            // 
            this.ckUpdateVariables.AccessibleDescription = resources.GetString("ckUpdateVariables.AccessibleDescription");
            this.ckUpdateVariables.AccessibleName = resources.GetString("ckUpdateVariables.AccessibleName");
            this.ckUpdateVariables.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ckUpdateVariables.Anchor")));
            this.ckUpdateVariables.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ckUpdateVariables.Appearance")));
            this.ckUpdateVariables.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ckUpdateVariables.BackgroundImage")));
            this.ckUpdateVariables.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckUpdateVariables.CheckAlign")));
            this.ckUpdateVariables.Checked = true;
            this.ckUpdateVariables.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckUpdateVariables.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ckUpdateVariables.Dock")));
            this.ckUpdateVariables.Enabled = ((bool)(resources.GetObject("ckUpdateVariables.Enabled")));
            this.ckUpdateVariables.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ckUpdateVariables.FlatStyle")));
            this.ckUpdateVariables.Font = ((System.Drawing.Font)(resources.GetObject("ckUpdateVariables.Font")));
            this.ckUpdateVariables.Image = ((System.Drawing.Image)(resources.GetObject("ckUpdateVariables.Image")));
            this.ckUpdateVariables.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckUpdateVariables.ImageAlign")));
            this.ckUpdateVariables.ImageIndex = ((int)(resources.GetObject("ckUpdateVariables.ImageIndex")));
            this.ckUpdateVariables.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ckUpdateVariables.ImeMode")));
            this.ckUpdateVariables.Location = ((System.Drawing.Point)(resources.GetObject("ckUpdateVariables.Location")));
            this.ckUpdateVariables.Name = "ckUpdateVariables";
            this.ckUpdateVariables.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ckUpdateVariables.RightToLeft")));
            this.ckUpdateVariables.Size = ((System.Drawing.Size)(resources.GetObject("ckUpdateVariables.Size")));
            this.ckUpdateVariables.TabIndex = ((int)(resources.GetObject("ckUpdateVariables.TabIndex")));
            this.ckUpdateVariables.Text = resources.GetString("ckUpdateVariables.Text");
            this.ckUpdateVariables.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckUpdateVariables.TextAlign")));
            this.ckUpdateVariables.Visible = ((bool)(resources.GetObject("ckUpdateVariables.Visible")));
            // 
            // ckPrintDlgBetweenRecord
            // 
            this.ckPrintDlgBetweenRecord.AccessibleDescription = resources.GetString("ckPrintDlgBetweenRecord.AccessibleDescription");
            this.ckPrintDlgBetweenRecord.AccessibleName = resources.GetString("ckPrintDlgBetweenRecord.AccessibleName");
            this.ckPrintDlgBetweenRecord.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ckPrintDlgBetweenRecord.Anchor")));
            this.ckPrintDlgBetweenRecord.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ckPrintDlgBetweenRecord.Appearance")));
            this.ckPrintDlgBetweenRecord.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ckPrintDlgBetweenRecord.BackgroundImage")));
            this.ckPrintDlgBetweenRecord.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckPrintDlgBetweenRecord.CheckAlign")));
            this.ckPrintDlgBetweenRecord.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ckPrintDlgBetweenRecord.Dock")));
            this.ckPrintDlgBetweenRecord.Enabled = ((bool)(resources.GetObject("ckPrintDlgBetweenRecord.Enabled")));
            this.ckPrintDlgBetweenRecord.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ckPrintDlgBetweenRecord.FlatStyle")));
            this.ckPrintDlgBetweenRecord.Font = ((System.Drawing.Font)(resources.GetObject("ckPrintDlgBetweenRecord.Font")));
            this.ckPrintDlgBetweenRecord.Image = ((System.Drawing.Image)(resources.GetObject("ckPrintDlgBetweenRecord.Image")));
            this.ckPrintDlgBetweenRecord.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckPrintDlgBetweenRecord.ImageAlign")));
            this.ckPrintDlgBetweenRecord.ImageIndex = ((int)(resources.GetObject("ckPrintDlgBetweenRecord.ImageIndex")));
            this.ckPrintDlgBetweenRecord.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ckPrintDlgBetweenRecord.ImeMode")));
            this.ckPrintDlgBetweenRecord.Location = ((System.Drawing.Point)(resources.GetObject("ckPrintDlgBetweenRecord.Location")));
            this.ckPrintDlgBetweenRecord.Name = "ckPrintDlgBetweenRecord";
            this.ckPrintDlgBetweenRecord.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ckPrintDlgBetweenRecord.RightToLeft")));
            this.ckPrintDlgBetweenRecord.Size = ((System.Drawing.Size)(resources.GetObject("ckPrintDlgBetweenRecord.Size")));
            this.ckPrintDlgBetweenRecord.TabIndex = ((int)(resources.GetObject("ckPrintDlgBetweenRecord.TabIndex")));
            this.ckPrintDlgBetweenRecord.Text = resources.GetString("ckPrintDlgBetweenRecord.Text");
            this.ckPrintDlgBetweenRecord.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckPrintDlgBetweenRecord.TextAlign")));
            this.ckPrintDlgBetweenRecord.Visible = ((bool)(resources.GetObject("ckPrintDlgBetweenRecord.Visible")));
            this.ckPrintDlgBetweenRecord.CheckedChanged += new System.EventHandler(this.ckPrintDlgBetweenRecord_CheckedChanged);
            // 
            // gbQuantity
            // 
            this.gbQuantity.AccessibleDescription = resources.GetString("gbQuantity.AccessibleDescription");
            this.gbQuantity.AccessibleName = resources.GetString("gbQuantity.AccessibleName");
            this.gbQuantity.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gbQuantity.Anchor")));
            this.gbQuantity.BackColor = System.Drawing.SystemColors.Control;
            this.gbQuantity.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gbQuantity.BackgroundImage")));
            this.gbQuantity.Controls.Add(this.cbQuantity);
            this.gbQuantity.Controls.Add(this.stQuantity);
            this.gbQuantity.Controls.Add(this.stLabelCpy);
            this.gbQuantity.Controls.Add(this.cbLabelCpy);
            this.gbQuantity.Controls.Add(this.cbPageCpy);
            this.gbQuantity.Controls.Add(this.cbSerialQty);
            this.gbQuantity.Controls.Add(this.stSerialQty);
            this.gbQuantity.Controls.Add(this.stPageCpy);
            this.gbQuantity.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gbQuantity.Dock")));
            this.gbQuantity.Enabled = ((bool)(resources.GetObject("gbQuantity.Enabled")));
            this.gbQuantity.Font = ((System.Drawing.Font)(resources.GetObject("gbQuantity.Font")));
            this.gbQuantity.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gbQuantity.ImeMode")));
            this.gbQuantity.Location = ((System.Drawing.Point)(resources.GetObject("gbQuantity.Location")));
            this.gbQuantity.Name = "gbQuantity";
            this.gbQuantity.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gbQuantity.RightToLeft")));
            this.gbQuantity.Size = ((System.Drawing.Size)(resources.GetObject("gbQuantity.Size")));
            this.gbQuantity.TabIndex = ((int)(resources.GetObject("gbQuantity.TabIndex")));
            this.gbQuantity.TabStop = false;
            this.gbQuantity.Text = resources.GetString("gbQuantity.Text");
            this.gbQuantity.Visible = ((bool)(resources.GetObject("gbQuantity.Visible")));
            // 
            // cbQuantity
            // 
            this.cbQuantity.AccessibleDescription = resources.GetString("cbQuantity.AccessibleDescription");
            this.cbQuantity.AccessibleName = resources.GetString("cbQuantity.AccessibleName");
            this.cbQuantity.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbQuantity.Anchor")));
            this.cbQuantity.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbQuantity.BackgroundImage")));
            this.cbQuantity.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbQuantity.Dock")));
            this.cbQuantity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbQuantity.Enabled = ((bool)(resources.GetObject("cbQuantity.Enabled")));
            this.cbQuantity.Font = ((System.Drawing.Font)(resources.GetObject("cbQuantity.Font")));
            this.cbQuantity.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbQuantity.ImeMode")));
            this.cbQuantity.IntegralHeight = ((bool)(resources.GetObject("cbQuantity.IntegralHeight")));
            this.cbQuantity.ItemHeight = ((int)(resources.GetObject("cbQuantity.ItemHeight")));
            this.cbQuantity.Items.AddRange(new object[] {
                                                            resources.GetString("cbQuantity.Items"),
                                                            resources.GetString("cbQuantity.Items1"),
                                                            resources.GetString("cbQuantity.Items2")});
            this.cbQuantity.Location = ((System.Drawing.Point)(resources.GetObject("cbQuantity.Location")));
            this.cbQuantity.MaxDropDownItems = ((int)(resources.GetObject("cbQuantity.MaxDropDownItems")));
            this.cbQuantity.MaxLength = ((int)(resources.GetObject("cbQuantity.MaxLength")));
            this.cbQuantity.Name = "cbQuantity";
            this.cbQuantity.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbQuantity.RightToLeft")));
            this.cbQuantity.Size = ((System.Drawing.Size)(resources.GetObject("cbQuantity.Size")));
            this.cbQuantity.TabIndex = ((int)(resources.GetObject("cbQuantity.TabIndex")));
            this.cbQuantity.Text = resources.GetString("cbQuantity.Text");
            this.cbQuantity.Visible = ((bool)(resources.GetObject("cbQuantity.Visible")));
            // 
            // stQuantity
            // 
            this.stQuantity.AccessibleDescription = resources.GetString("stQuantity.AccessibleDescription");
            this.stQuantity.AccessibleName = resources.GetString("stQuantity.AccessibleName");
            this.stQuantity.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stQuantity.Anchor")));
            this.stQuantity.AutoSize = ((bool)(resources.GetObject("stQuantity.AutoSize")));
            this.stQuantity.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stQuantity.Dock")));
            this.stQuantity.Enabled = ((bool)(resources.GetObject("stQuantity.Enabled")));
            this.stQuantity.Font = ((System.Drawing.Font)(resources.GetObject("stQuantity.Font")));
            this.stQuantity.Image = ((System.Drawing.Image)(resources.GetObject("stQuantity.Image")));
            this.stQuantity.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("stQuantity.ImageAlign")));
            this.stQuantity.ImageIndex = ((int)(resources.GetObject("stQuantity.ImageIndex")));
            this.stQuantity.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stQuantity.ImeMode")));
            this.stQuantity.Location = ((System.Drawing.Point)(resources.GetObject("stQuantity.Location")));
            this.stQuantity.Name = "stQuantity";
            this.stQuantity.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stQuantity.RightToLeft")));
            this.stQuantity.Size = ((System.Drawing.Size)(resources.GetObject("stQuantity.Size")));
            this.stQuantity.TabIndex = ((int)(resources.GetObject("stQuantity.TabIndex")));
            this.stQuantity.Text = resources.GetString("stQuantity.Text");
            this.stQuantity.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("stQuantity.TextAlign")));
            this.stQuantity.Visible = ((bool)(resources.GetObject("stQuantity.Visible")));
            // 
            // stLabelCpy
            // 
            this.stLabelCpy.AccessibleDescription = resources.GetString("stLabelCpy.AccessibleDescription");
            this.stLabelCpy.AccessibleName = resources.GetString("stLabelCpy.AccessibleName");
            this.stLabelCpy.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stLabelCpy.Anchor")));
            this.stLabelCpy.AutoSize = ((bool)(resources.GetObject("stLabelCpy.AutoSize")));
            this.stLabelCpy.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stLabelCpy.Dock")));
            this.stLabelCpy.Enabled = ((bool)(resources.GetObject("stLabelCpy.Enabled")));
            this.stLabelCpy.Font = ((System.Drawing.Font)(resources.GetObject("stLabelCpy.Font")));
            this.stLabelCpy.Image = ((System.Drawing.Image)(resources.GetObject("stLabelCpy.Image")));
            this.stLabelCpy.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("stLabelCpy.ImageAlign")));
            this.stLabelCpy.ImageIndex = ((int)(resources.GetObject("stLabelCpy.ImageIndex")));
            this.stLabelCpy.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stLabelCpy.ImeMode")));
            this.stLabelCpy.Location = ((System.Drawing.Point)(resources.GetObject("stLabelCpy.Location")));
            this.stLabelCpy.Name = "stLabelCpy";
            this.stLabelCpy.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stLabelCpy.RightToLeft")));
            this.stLabelCpy.Size = ((System.Drawing.Size)(resources.GetObject("stLabelCpy.Size")));
            this.stLabelCpy.TabIndex = ((int)(resources.GetObject("stLabelCpy.TabIndex")));
            this.stLabelCpy.Text = resources.GetString("stLabelCpy.Text");
            this.stLabelCpy.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("stLabelCpy.TextAlign")));
            this.stLabelCpy.Visible = ((bool)(resources.GetObject("stLabelCpy.Visible")));
            // 
            // cbLabelCpy
            // 
            this.cbLabelCpy.AccessibleDescription = resources.GetString("cbLabelCpy.AccessibleDescription");
            this.cbLabelCpy.AccessibleName = resources.GetString("cbLabelCpy.AccessibleName");
            this.cbLabelCpy.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbLabelCpy.Anchor")));
            this.cbLabelCpy.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbLabelCpy.BackgroundImage")));
            this.cbLabelCpy.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbLabelCpy.Dock")));
            this.cbLabelCpy.Enabled = ((bool)(resources.GetObject("cbLabelCpy.Enabled")));
            this.cbLabelCpy.Font = ((System.Drawing.Font)(resources.GetObject("cbLabelCpy.Font")));
            this.cbLabelCpy.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbLabelCpy.ImeMode")));
            this.cbLabelCpy.IntegralHeight = ((bool)(resources.GetObject("cbLabelCpy.IntegralHeight")));
            this.cbLabelCpy.ItemHeight = ((int)(resources.GetObject("cbLabelCpy.ItemHeight")));
            this.cbLabelCpy.Location = ((System.Drawing.Point)(resources.GetObject("cbLabelCpy.Location")));
            this.cbLabelCpy.MaxDropDownItems = ((int)(resources.GetObject("cbLabelCpy.MaxDropDownItems")));
            this.cbLabelCpy.MaxLength = ((int)(resources.GetObject("cbLabelCpy.MaxLength")));
            this.cbLabelCpy.Name = "cbLabelCpy";
            this.cbLabelCpy.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbLabelCpy.RightToLeft")));
            this.cbLabelCpy.Size = ((System.Drawing.Size)(resources.GetObject("cbLabelCpy.Size")));
            this.cbLabelCpy.TabIndex = ((int)(resources.GetObject("cbLabelCpy.TabIndex")));
            this.cbLabelCpy.Text = resources.GetString("cbLabelCpy.Text");
            this.cbLabelCpy.Visible = ((bool)(resources.GetObject("cbLabelCpy.Visible")));
            // 
            // cbPageCpy
            // 
            this.cbPageCpy.AccessibleDescription = resources.GetString("cbPageCpy.AccessibleDescription");
            this.cbPageCpy.AccessibleName = resources.GetString("cbPageCpy.AccessibleName");
            this.cbPageCpy.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbPageCpy.Anchor")));
            this.cbPageCpy.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbPageCpy.BackgroundImage")));
            this.cbPageCpy.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbPageCpy.Dock")));
            this.cbPageCpy.Enabled = ((bool)(resources.GetObject("cbPageCpy.Enabled")));
            this.cbPageCpy.Font = ((System.Drawing.Font)(resources.GetObject("cbPageCpy.Font")));
            this.cbPageCpy.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbPageCpy.ImeMode")));
            this.cbPageCpy.IntegralHeight = ((bool)(resources.GetObject("cbPageCpy.IntegralHeight")));
            this.cbPageCpy.ItemHeight = ((int)(resources.GetObject("cbPageCpy.ItemHeight")));
            this.cbPageCpy.Location = ((System.Drawing.Point)(resources.GetObject("cbPageCpy.Location")));
            this.cbPageCpy.MaxDropDownItems = ((int)(resources.GetObject("cbPageCpy.MaxDropDownItems")));
            this.cbPageCpy.MaxLength = ((int)(resources.GetObject("cbPageCpy.MaxLength")));
            this.cbPageCpy.Name = "cbPageCpy";
            this.cbPageCpy.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbPageCpy.RightToLeft")));
            this.cbPageCpy.Size = ((System.Drawing.Size)(resources.GetObject("cbPageCpy.Size")));
            this.cbPageCpy.TabIndex = ((int)(resources.GetObject("cbPageCpy.TabIndex")));
            this.cbPageCpy.Text = resources.GetString("cbPageCpy.Text");
            this.cbPageCpy.Visible = ((bool)(resources.GetObject("cbPageCpy.Visible")));
            // 
            // cbSerialQty
            // 
            this.cbSerialQty.AccessibleDescription = resources.GetString("cbSerialQty.AccessibleDescription");
            this.cbSerialQty.AccessibleName = resources.GetString("cbSerialQty.AccessibleName");
            this.cbSerialQty.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbSerialQty.Anchor")));
            this.cbSerialQty.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbSerialQty.BackgroundImage")));
            this.cbSerialQty.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbSerialQty.Dock")));
            this.cbSerialQty.Enabled = ((bool)(resources.GetObject("cbSerialQty.Enabled")));
            this.cbSerialQty.Font = ((System.Drawing.Font)(resources.GetObject("cbSerialQty.Font")));
            this.cbSerialQty.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbSerialQty.ImeMode")));
            this.cbSerialQty.IntegralHeight = ((bool)(resources.GetObject("cbSerialQty.IntegralHeight")));
            this.cbSerialQty.ItemHeight = ((int)(resources.GetObject("cbSerialQty.ItemHeight")));
            this.cbSerialQty.Location = ((System.Drawing.Point)(resources.GetObject("cbSerialQty.Location")));
            this.cbSerialQty.MaxDropDownItems = ((int)(resources.GetObject("cbSerialQty.MaxDropDownItems")));
            this.cbSerialQty.MaxLength = ((int)(resources.GetObject("cbSerialQty.MaxLength")));
            this.cbSerialQty.Name = "cbSerialQty";
            this.cbSerialQty.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbSerialQty.RightToLeft")));
            this.cbSerialQty.Size = ((System.Drawing.Size)(resources.GetObject("cbSerialQty.Size")));
            this.cbSerialQty.TabIndex = ((int)(resources.GetObject("cbSerialQty.TabIndex")));
            this.cbSerialQty.Text = resources.GetString("cbSerialQty.Text");
            this.cbSerialQty.Visible = ((bool)(resources.GetObject("cbSerialQty.Visible")));
            // 
            // stSerialQty
            // 
            this.stSerialQty.AccessibleDescription = resources.GetString("stSerialQty.AccessibleDescription");
            this.stSerialQty.AccessibleName = resources.GetString("stSerialQty.AccessibleName");
            this.stSerialQty.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stSerialQty.Anchor")));
            this.stSerialQty.AutoSize = ((bool)(resources.GetObject("stSerialQty.AutoSize")));
            this.stSerialQty.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stSerialQty.Dock")));
            this.stSerialQty.Enabled = ((bool)(resources.GetObject("stSerialQty.Enabled")));
            this.stSerialQty.Font = ((System.Drawing.Font)(resources.GetObject("stSerialQty.Font")));
            this.stSerialQty.Image = ((System.Drawing.Image)(resources.GetObject("stSerialQty.Image")));
            this.stSerialQty.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("stSerialQty.ImageAlign")));
            this.stSerialQty.ImageIndex = ((int)(resources.GetObject("stSerialQty.ImageIndex")));
            this.stSerialQty.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stSerialQty.ImeMode")));
            this.stSerialQty.Location = ((System.Drawing.Point)(resources.GetObject("stSerialQty.Location")));
            this.stSerialQty.Name = "stSerialQty";
            this.stSerialQty.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stSerialQty.RightToLeft")));
            this.stSerialQty.Size = ((System.Drawing.Size)(resources.GetObject("stSerialQty.Size")));
            this.stSerialQty.TabIndex = ((int)(resources.GetObject("stSerialQty.TabIndex")));
            this.stSerialQty.Text = resources.GetString("stSerialQty.Text");
            this.stSerialQty.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("stSerialQty.TextAlign")));
            this.stSerialQty.Visible = ((bool)(resources.GetObject("stSerialQty.Visible")));
            // 
            // stPageCpy
            // 
            this.stPageCpy.AccessibleDescription = resources.GetString("stPageCpy.AccessibleDescription");
            this.stPageCpy.AccessibleName = resources.GetString("stPageCpy.AccessibleName");
            this.stPageCpy.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stPageCpy.Anchor")));
            this.stPageCpy.AutoSize = ((bool)(resources.GetObject("stPageCpy.AutoSize")));
            this.stPageCpy.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stPageCpy.Dock")));
            this.stPageCpy.Enabled = ((bool)(resources.GetObject("stPageCpy.Enabled")));
            this.stPageCpy.Font = ((System.Drawing.Font)(resources.GetObject("stPageCpy.Font")));
            this.stPageCpy.Image = ((System.Drawing.Image)(resources.GetObject("stPageCpy.Image")));
            this.stPageCpy.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("stPageCpy.ImageAlign")));
            this.stPageCpy.ImageIndex = ((int)(resources.GetObject("stPageCpy.ImageIndex")));
            this.stPageCpy.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stPageCpy.ImeMode")));
            this.stPageCpy.Location = ((System.Drawing.Point)(resources.GetObject("stPageCpy.Location")));
            this.stPageCpy.Name = "stPageCpy";
            this.stPageCpy.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stPageCpy.RightToLeft")));
            this.stPageCpy.Size = ((System.Drawing.Size)(resources.GetObject("stPageCpy.Size")));
            this.stPageCpy.TabIndex = ((int)(resources.GetObject("stPageCpy.TabIndex")));
            this.stPageCpy.Text = resources.GetString("stPageCpy.Text");
            this.stPageCpy.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("stPageCpy.TextAlign")));
            this.stPageCpy.Visible = ((bool)(resources.GetObject("stPageCpy.Visible")));
            // 
            // gbLabelName
            // 
            this.gbLabelName.AccessibleDescription = resources.GetString("gbLabelName.AccessibleDescription");
            this.gbLabelName.AccessibleName = resources.GetString("gbLabelName.AccessibleName");
            this.gbLabelName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gbLabelName.Anchor")));
            this.gbLabelName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gbLabelName.BackgroundImage")));
            this.gbLabelName.Controls.Add(this.cbDocuments);
            this.gbLabelName.Controls.Add(this.toolBarDocuments);
            this.gbLabelName.Controls.Add(this.roFile);
            this.gbLabelName.Controls.Add(this.roNameField);
            this.gbLabelName.Controls.Add(this.cbLabelName);
            this.gbLabelName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gbLabelName.Dock")));
            this.gbLabelName.Enabled = ((bool)(resources.GetObject("gbLabelName.Enabled")));
            this.gbLabelName.Font = ((System.Drawing.Font)(resources.GetObject("gbLabelName.Font")));
            this.gbLabelName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gbLabelName.ImeMode")));
            this.gbLabelName.Location = ((System.Drawing.Point)(resources.GetObject("gbLabelName.Location")));
            this.gbLabelName.Name = "gbLabelName";
            this.gbLabelName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gbLabelName.RightToLeft")));
            this.gbLabelName.Size = ((System.Drawing.Size)(resources.GetObject("gbLabelName.Size")));
            this.gbLabelName.TabIndex = ((int)(resources.GetObject("gbLabelName.TabIndex")));
            this.gbLabelName.TabStop = false;
            this.gbLabelName.Text = resources.GetString("gbLabelName.Text");
            this.gbLabelName.Visible = ((bool)(resources.GetObject("gbLabelName.Visible")));
            // 
            // cbDocuments
            // 
            this.cbDocuments.AccessibleDescription = resources.GetString("cbDocuments.AccessibleDescription");
            this.cbDocuments.AccessibleName = resources.GetString("cbDocuments.AccessibleName");
            this.cbDocuments.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbDocuments.Anchor")));
            this.cbDocuments.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbDocuments.BackgroundImage")));
            this.cbDocuments.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbDocuments.Dock")));
            this.cbDocuments.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDocuments.Enabled = ((bool)(resources.GetObject("cbDocuments.Enabled")));
            this.cbDocuments.Font = ((System.Drawing.Font)(resources.GetObject("cbDocuments.Font")));
            this.cbDocuments.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbDocuments.ImeMode")));
            this.cbDocuments.IntegralHeight = ((bool)(resources.GetObject("cbDocuments.IntegralHeight")));
            this.cbDocuments.ItemHeight = ((int)(resources.GetObject("cbDocuments.ItemHeight")));
            this.cbDocuments.Location = ((System.Drawing.Point)(resources.GetObject("cbDocuments.Location")));
            this.cbDocuments.MaxDropDownItems = ((int)(resources.GetObject("cbDocuments.MaxDropDownItems")));
            this.cbDocuments.MaxLength = ((int)(resources.GetObject("cbDocuments.MaxLength")));
            this.cbDocuments.Name = "cbDocuments";
            this.cbDocuments.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbDocuments.RightToLeft")));
            this.cbDocuments.Size = ((System.Drawing.Size)(resources.GetObject("cbDocuments.Size")));
            this.cbDocuments.Sorted = true;
            this.cbDocuments.TabIndex = ((int)(resources.GetObject("cbDocuments.TabIndex")));
            this.cbDocuments.Text = resources.GetString("cbDocuments.Text");
            this.cbDocuments.Visible = ((bool)(resources.GetObject("cbDocuments.Visible")));
            this.cbDocuments.DropDown += new System.EventHandler(this.cbDocuments_DropDown);
            this.cbDocuments.SelectedIndexChanged += new System.EventHandler(this.cbDocuments_SelectedIndexChanged);
            // 
            // toolBarDocuments
            // 
            this.toolBarDocuments.AccessibleDescription = resources.GetString("toolBarDocuments.AccessibleDescription");
            this.toolBarDocuments.AccessibleName = resources.GetString("toolBarDocuments.AccessibleName");
            this.toolBarDocuments.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarDocuments.Anchor")));
            this.toolBarDocuments.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBarDocuments.Appearance")));
            this.toolBarDocuments.AutoSize = ((bool)(resources.GetObject("toolBarDocuments.AutoSize")));
            this.toolBarDocuments.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarDocuments.BackgroundImage")));
            this.toolBarDocuments.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                                 this.tbnNew,
                                                                                                 this.toolBtbnSep1,
                                                                                                 this.tbnOpen,
                                                                                                 this.tbnClose,
                                                                                                 this.tbnPageSetup});
            this.toolBarDocuments.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBarDocuments.ButtonSize")));
            this.toolBarDocuments.Divider = false;
            this.toolBarDocuments.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarDocuments.Dock")));
            this.toolBarDocuments.DropDownArrows = ((bool)(resources.GetObject("toolBarDocuments.DropDownArrows")));
            this.toolBarDocuments.Enabled = ((bool)(resources.GetObject("toolBarDocuments.Enabled")));
            this.toolBarDocuments.Font = ((System.Drawing.Font)(resources.GetObject("toolBarDocuments.Font")));
            this.toolBarDocuments.ImageList = this.imageList;
            this.toolBarDocuments.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarDocuments.ImeMode")));
            this.toolBarDocuments.Location = ((System.Drawing.Point)(resources.GetObject("toolBarDocuments.Location")));
            this.toolBarDocuments.Name = "toolBarDocuments";
            this.toolBarDocuments.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarDocuments.RightToLeft")));
            this.toolBarDocuments.ShowToolTips = ((bool)(resources.GetObject("toolBarDocuments.ShowToolTips")));
            this.toolBarDocuments.Size = ((System.Drawing.Size)(resources.GetObject("toolBarDocuments.Size")));
            this.toolBarDocuments.TabIndex = ((int)(resources.GetObject("toolBarDocuments.TabIndex")));
            this.toolBarDocuments.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBarDocuments.TextAlign")));
            this.toolBarDocuments.Visible = ((bool)(resources.GetObject("toolBarDocuments.Visible")));
            this.toolBarDocuments.Wrappable = ((bool)(resources.GetObject("toolBarDocuments.Wrappable")));
            this.toolBarDocuments.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarDocuments_ButtonClick);
            // 
            // tbnNew
            // 
            this.tbnNew.Enabled = ((bool)(resources.GetObject("tbnNew.Enabled")));
            this.tbnNew.ImageIndex = ((int)(resources.GetObject("tbnNew.ImageIndex")));
            this.tbnNew.Text = resources.GetString("tbnNew.Text");
            this.tbnNew.ToolTipText = resources.GetString("tbnNew.ToolTipText");
            this.tbnNew.Visible = ((bool)(resources.GetObject("tbnNew.Visible")));
            // 
            // toolBtbnSep1
            // 
            this.toolBtbnSep1.Enabled = ((bool)(resources.GetObject("toolBtbnSep1.Enabled")));
            this.toolBtbnSep1.ImageIndex = ((int)(resources.GetObject("toolBtbnSep1.ImageIndex")));
            this.toolBtbnSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.toolBtbnSep1.Text = resources.GetString("toolBtbnSep1.Text");
            this.toolBtbnSep1.ToolTipText = resources.GetString("toolBtbnSep1.ToolTipText");
            this.toolBtbnSep1.Visible = ((bool)(resources.GetObject("toolBtbnSep1.Visible")));
            // 
            // tbnOpen
            // 
            this.tbnOpen.Enabled = ((bool)(resources.GetObject("tbnOpen.Enabled")));
            this.tbnOpen.ImageIndex = ((int)(resources.GetObject("tbnOpen.ImageIndex")));
            this.tbnOpen.Text = resources.GetString("tbnOpen.Text");
            this.tbnOpen.ToolTipText = resources.GetString("tbnOpen.ToolTipText");
            this.tbnOpen.Visible = ((bool)(resources.GetObject("tbnOpen.Visible")));
            // 
            // tbnClose
            // 
            this.tbnClose.Enabled = ((bool)(resources.GetObject("tbnClose.Enabled")));
            this.tbnClose.ImageIndex = ((int)(resources.GetObject("tbnClose.ImageIndex")));
            this.tbnClose.Text = resources.GetString("tbnClose.Text");
            this.tbnClose.ToolTipText = resources.GetString("tbnClose.ToolTipText");
            this.tbnClose.Visible = ((bool)(resources.GetObject("tbnClose.Visible")));
            // 
            // tbnPageSetup
            // 
            this.tbnPageSetup.Enabled = ((bool)(resources.GetObject("tbnPageSetup.Enabled")));
            this.tbnPageSetup.ImageIndex = ((int)(resources.GetObject("tbnPageSetup.ImageIndex")));
            this.tbnPageSetup.Text = resources.GetString("tbnPageSetup.Text");
            this.tbnPageSetup.ToolTipText = resources.GetString("tbnPageSetup.ToolTipText");
            this.tbnPageSetup.Visible = ((bool)(resources.GetObject("tbnPageSetup.Visible")));
            // 
            // roFile
            // 
            this.roFile.AccessibleDescription = resources.GetString("roFile.AccessibleDescription");
            this.roFile.AccessibleName = resources.GetString("roFile.AccessibleName");
            this.roFile.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("roFile.Anchor")));
            this.roFile.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("roFile.Appearance")));
            this.roFile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("roFile.BackgroundImage")));
            this.roFile.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roFile.CheckAlign")));
            this.roFile.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("roFile.Dock")));
            this.roFile.Enabled = ((bool)(resources.GetObject("roFile.Enabled")));
            this.roFile.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("roFile.FlatStyle")));
            this.roFile.Font = ((System.Drawing.Font)(resources.GetObject("roFile.Font")));
            this.roFile.Image = ((System.Drawing.Image)(resources.GetObject("roFile.Image")));
            this.roFile.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roFile.ImageAlign")));
            this.roFile.ImageIndex = ((int)(resources.GetObject("roFile.ImageIndex")));
            this.roFile.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("roFile.ImeMode")));
            this.roFile.Location = ((System.Drawing.Point)(resources.GetObject("roFile.Location")));
            this.roFile.Name = "roFile";
            this.roFile.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("roFile.RightToLeft")));
            this.roFile.Size = ((System.Drawing.Size)(resources.GetObject("roFile.Size")));
            this.roFile.TabIndex = ((int)(resources.GetObject("roFile.TabIndex")));
            this.roFile.Text = resources.GetString("roFile.Text");
            this.roFile.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roFile.TextAlign")));
            this.roFile.Visible = ((bool)(resources.GetObject("roFile.Visible")));
            this.roFile.CheckedChanged += new System.EventHandler(this.roFile_CheckedChanged);
            // 
            // roNameField
            // 
            this.roNameField.AccessibleDescription = resources.GetString("roNameField.AccessibleDescription");
            this.roNameField.AccessibleName = resources.GetString("roNameField.AccessibleName");
            this.roNameField.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("roNameField.Anchor")));
            this.roNameField.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("roNameField.Appearance")));
            this.roNameField.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("roNameField.BackgroundImage")));
            this.roNameField.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roNameField.CheckAlign")));
            this.roNameField.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("roNameField.Dock")));
            this.roNameField.Enabled = ((bool)(resources.GetObject("roNameField.Enabled")));
            this.roNameField.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("roNameField.FlatStyle")));
            this.roNameField.Font = ((System.Drawing.Font)(resources.GetObject("roNameField.Font")));
            this.roNameField.Image = ((System.Drawing.Image)(resources.GetObject("roNameField.Image")));
            this.roNameField.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roNameField.ImageAlign")));
            this.roNameField.ImageIndex = ((int)(resources.GetObject("roNameField.ImageIndex")));
            this.roNameField.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("roNameField.ImeMode")));
            this.roNameField.Location = ((System.Drawing.Point)(resources.GetObject("roNameField.Location")));
            this.roNameField.Name = "roNameField";
            this.roNameField.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("roNameField.RightToLeft")));
            this.roNameField.Size = ((System.Drawing.Size)(resources.GetObject("roNameField.Size")));
            this.roNameField.TabIndex = ((int)(resources.GetObject("roNameField.TabIndex")));
            this.roNameField.Text = resources.GetString("roNameField.Text");
            this.roNameField.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roNameField.TextAlign")));
            this.roNameField.Visible = ((bool)(resources.GetObject("roNameField.Visible")));
            // 
            // cbLabelName
            // 
            this.cbLabelName.AccessibleDescription = resources.GetString("cbLabelName.AccessibleDescription");
            this.cbLabelName.AccessibleName = resources.GetString("cbLabelName.AccessibleName");
            this.cbLabelName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbLabelName.Anchor")));
            this.cbLabelName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbLabelName.BackgroundImage")));
            this.cbLabelName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbLabelName.Dock")));
            this.cbLabelName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLabelName.Enabled = ((bool)(resources.GetObject("cbLabelName.Enabled")));
            this.cbLabelName.Font = ((System.Drawing.Font)(resources.GetObject("cbLabelName.Font")));
            this.cbLabelName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbLabelName.ImeMode")));
            this.cbLabelName.IntegralHeight = ((bool)(resources.GetObject("cbLabelName.IntegralHeight")));
            this.cbLabelName.ItemHeight = ((int)(resources.GetObject("cbLabelName.ItemHeight")));
            this.cbLabelName.Location = ((System.Drawing.Point)(resources.GetObject("cbLabelName.Location")));
            this.cbLabelName.MaxDropDownItems = ((int)(resources.GetObject("cbLabelName.MaxDropDownItems")));
            this.cbLabelName.MaxLength = ((int)(resources.GetObject("cbLabelName.MaxLength")));
            this.cbLabelName.Name = "cbLabelName";
            this.cbLabelName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbLabelName.RightToLeft")));
            this.cbLabelName.Size = ((System.Drawing.Size)(resources.GetObject("cbLabelName.Size")));
            this.cbLabelName.TabIndex = ((int)(resources.GetObject("cbLabelName.TabIndex")));
            this.cbLabelName.Text = resources.GetString("cbLabelName.Text");
            this.cbLabelName.Visible = ((bool)(resources.GetObject("cbLabelName.Visible")));
            // 
            // gbPrinter
            // 
            this.gbPrinter.AccessibleDescription = resources.GetString("gbPrinter.AccessibleDescription");
            this.gbPrinter.AccessibleName = resources.GetString("gbPrinter.AccessibleName");
            this.gbPrinter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gbPrinter.Anchor")));
            this.gbPrinter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gbPrinter.BackgroundImage")));
            this.gbPrinter.Controls.Add(this.roPrinterField);
            this.gbPrinter.Controls.Add(this.roPrinter);
            this.gbPrinter.Controls.Add(this.cbPrinterName);
            this.gbPrinter.Controls.Add(this.cbPrinters);
            this.gbPrinter.Controls.Add(this.toolBarPrinters);
            this.gbPrinter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gbPrinter.Dock")));
            this.gbPrinter.Enabled = ((bool)(resources.GetObject("gbPrinter.Enabled")));
            this.gbPrinter.Font = ((System.Drawing.Font)(resources.GetObject("gbPrinter.Font")));
            this.gbPrinter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gbPrinter.ImeMode")));
            this.gbPrinter.Location = ((System.Drawing.Point)(resources.GetObject("gbPrinter.Location")));
            this.gbPrinter.Name = "gbPrinter";
            this.gbPrinter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gbPrinter.RightToLeft")));
            this.gbPrinter.Size = ((System.Drawing.Size)(resources.GetObject("gbPrinter.Size")));
            this.gbPrinter.TabIndex = ((int)(resources.GetObject("gbPrinter.TabIndex")));
            this.gbPrinter.TabStop = false;
            this.gbPrinter.Text = resources.GetString("gbPrinter.Text");
            this.gbPrinter.Visible = ((bool)(resources.GetObject("gbPrinter.Visible")));
            // 
            // roPrinterField
            // 
            this.roPrinterField.AccessibleDescription = resources.GetString("roPrinterField.AccessibleDescription");
            this.roPrinterField.AccessibleName = resources.GetString("roPrinterField.AccessibleName");
            this.roPrinterField.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("roPrinterField.Anchor")));
            this.roPrinterField.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("roPrinterField.Appearance")));
            this.roPrinterField.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("roPrinterField.BackgroundImage")));
            this.roPrinterField.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roPrinterField.CheckAlign")));
            this.roPrinterField.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("roPrinterField.Dock")));
            this.roPrinterField.Enabled = ((bool)(resources.GetObject("roPrinterField.Enabled")));
            this.roPrinterField.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("roPrinterField.FlatStyle")));
            this.roPrinterField.Font = ((System.Drawing.Font)(resources.GetObject("roPrinterField.Font")));
            this.roPrinterField.Image = ((System.Drawing.Image)(resources.GetObject("roPrinterField.Image")));
            this.roPrinterField.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roPrinterField.ImageAlign")));
            this.roPrinterField.ImageIndex = ((int)(resources.GetObject("roPrinterField.ImageIndex")));
            this.roPrinterField.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("roPrinterField.ImeMode")));
            this.roPrinterField.Location = ((System.Drawing.Point)(resources.GetObject("roPrinterField.Location")));
            this.roPrinterField.Name = "roPrinterField";
            this.roPrinterField.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("roPrinterField.RightToLeft")));
            this.roPrinterField.Size = ((System.Drawing.Size)(resources.GetObject("roPrinterField.Size")));
            this.roPrinterField.TabIndex = ((int)(resources.GetObject("roPrinterField.TabIndex")));
            this.roPrinterField.Text = resources.GetString("roPrinterField.Text");
            this.roPrinterField.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roPrinterField.TextAlign")));
            this.roPrinterField.Visible = ((bool)(resources.GetObject("roPrinterField.Visible")));
            // 
            // roPrinter
            // 
            this.roPrinter.AccessibleDescription = resources.GetString("roPrinter.AccessibleDescription");
            this.roPrinter.AccessibleName = resources.GetString("roPrinter.AccessibleName");
            this.roPrinter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("roPrinter.Anchor")));
            this.roPrinter.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("roPrinter.Appearance")));
            this.roPrinter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("roPrinter.BackgroundImage")));
            this.roPrinter.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roPrinter.CheckAlign")));
            this.roPrinter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("roPrinter.Dock")));
            this.roPrinter.Enabled = ((bool)(resources.GetObject("roPrinter.Enabled")));
            this.roPrinter.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("roPrinter.FlatStyle")));
            this.roPrinter.Font = ((System.Drawing.Font)(resources.GetObject("roPrinter.Font")));
            this.roPrinter.Image = ((System.Drawing.Image)(resources.GetObject("roPrinter.Image")));
            this.roPrinter.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roPrinter.ImageAlign")));
            this.roPrinter.ImageIndex = ((int)(resources.GetObject("roPrinter.ImageIndex")));
            this.roPrinter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("roPrinter.ImeMode")));
            this.roPrinter.Location = ((System.Drawing.Point)(resources.GetObject("roPrinter.Location")));
            this.roPrinter.Name = "roPrinter";
            this.roPrinter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("roPrinter.RightToLeft")));
            this.roPrinter.Size = ((System.Drawing.Size)(resources.GetObject("roPrinter.Size")));
            this.roPrinter.TabIndex = ((int)(resources.GetObject("roPrinter.TabIndex")));
            this.roPrinter.Text = resources.GetString("roPrinter.Text");
            this.roPrinter.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roPrinter.TextAlign")));
            this.roPrinter.Visible = ((bool)(resources.GetObject("roPrinter.Visible")));
            this.roPrinter.CheckedChanged += new System.EventHandler(this.roPrinter_CheckedChanged);
            // 
            // cbPrinterName
            // 
            this.cbPrinterName.AccessibleDescription = resources.GetString("cbPrinterName.AccessibleDescription");
            this.cbPrinterName.AccessibleName = resources.GetString("cbPrinterName.AccessibleName");
            this.cbPrinterName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbPrinterName.Anchor")));
            this.cbPrinterName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbPrinterName.BackgroundImage")));
            this.cbPrinterName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbPrinterName.Dock")));
            this.cbPrinterName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrinterName.Enabled = ((bool)(resources.GetObject("cbPrinterName.Enabled")));
            this.cbPrinterName.Font = ((System.Drawing.Font)(resources.GetObject("cbPrinterName.Font")));
            this.cbPrinterName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbPrinterName.ImeMode")));
            this.cbPrinterName.IntegralHeight = ((bool)(resources.GetObject("cbPrinterName.IntegralHeight")));
            this.cbPrinterName.ItemHeight = ((int)(resources.GetObject("cbPrinterName.ItemHeight")));
            this.cbPrinterName.Location = ((System.Drawing.Point)(resources.GetObject("cbPrinterName.Location")));
            this.cbPrinterName.MaxDropDownItems = ((int)(resources.GetObject("cbPrinterName.MaxDropDownItems")));
            this.cbPrinterName.MaxLength = ((int)(resources.GetObject("cbPrinterName.MaxLength")));
            this.cbPrinterName.Name = "cbPrinterName";
            this.cbPrinterName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbPrinterName.RightToLeft")));
            this.cbPrinterName.Size = ((System.Drawing.Size)(resources.GetObject("cbPrinterName.Size")));
            this.cbPrinterName.TabIndex = ((int)(resources.GetObject("cbPrinterName.TabIndex")));
            this.cbPrinterName.Text = resources.GetString("cbPrinterName.Text");
            this.cbPrinterName.Visible = ((bool)(resources.GetObject("cbPrinterName.Visible")));
            // 
            // cbPrinters
            // 
            this.cbPrinters.AccessibleDescription = resources.GetString("cbPrinters.AccessibleDescription");
            this.cbPrinters.AccessibleName = resources.GetString("cbPrinters.AccessibleName");
            this.cbPrinters.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbPrinters.Anchor")));
            this.cbPrinters.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbPrinters.BackgroundImage")));
            this.cbPrinters.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbPrinters.Dock")));
            this.cbPrinters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrinters.Enabled = ((bool)(resources.GetObject("cbPrinters.Enabled")));
            this.cbPrinters.Font = ((System.Drawing.Font)(resources.GetObject("cbPrinters.Font")));
            this.cbPrinters.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbPrinters.ImeMode")));
            this.cbPrinters.IntegralHeight = ((bool)(resources.GetObject("cbPrinters.IntegralHeight")));
            this.cbPrinters.ItemHeight = ((int)(resources.GetObject("cbPrinters.ItemHeight")));
            this.cbPrinters.Location = ((System.Drawing.Point)(resources.GetObject("cbPrinters.Location")));
            this.cbPrinters.MaxDropDownItems = ((int)(resources.GetObject("cbPrinters.MaxDropDownItems")));
            this.cbPrinters.MaxLength = ((int)(resources.GetObject("cbPrinters.MaxLength")));
            this.cbPrinters.Name = "cbPrinters";
            this.cbPrinters.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbPrinters.RightToLeft")));
            this.cbPrinters.Size = ((System.Drawing.Size)(resources.GetObject("cbPrinters.Size")));
            this.cbPrinters.Sorted = true;
            this.cbPrinters.TabIndex = ((int)(resources.GetObject("cbPrinters.TabIndex")));
            this.cbPrinters.Text = resources.GetString("cbPrinters.Text");
            this.cbPrinters.Visible = ((bool)(resources.GetObject("cbPrinters.Visible")));
            this.cbPrinters.DropDown += new System.EventHandler(this.cbPrinters_DropDown);
            this.cbPrinters.SelectedIndexChanged += new System.EventHandler(this.cbPrinters_SelectedIndexChanged);
            // 
            // toolBarPrinters
            // 
            this.toolBarPrinters.AccessibleDescription = resources.GetString("toolBarPrinters.AccessibleDescription");
            this.toolBarPrinters.AccessibleName = resources.GetString("toolBarPrinters.AccessibleName");
            this.toolBarPrinters.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarPrinters.Anchor")));
            this.toolBarPrinters.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBarPrinters.Appearance")));
            this.toolBarPrinters.AutoSize = ((bool)(resources.GetObject("toolBarPrinters.AutoSize")));
            this.toolBarPrinters.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarPrinters.BackgroundImage")));
            this.toolBarPrinters.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                               this.tbnAddPrinter,
                                                                                               this.toolBarButton1,
                                                                                               this.tbnPrinterSettings});
            this.toolBarPrinters.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBarPrinters.ButtonSize")));
            this.toolBarPrinters.Divider = false;
            this.toolBarPrinters.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarPrinters.Dock")));
            this.toolBarPrinters.DropDownArrows = ((bool)(resources.GetObject("toolBarPrinters.DropDownArrows")));
            this.toolBarPrinters.Enabled = ((bool)(resources.GetObject("toolBarPrinters.Enabled")));
            this.toolBarPrinters.Font = ((System.Drawing.Font)(resources.GetObject("toolBarPrinters.Font")));
            this.toolBarPrinters.ImageList = this.imageList;
            this.toolBarPrinters.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarPrinters.ImeMode")));
            this.toolBarPrinters.Location = ((System.Drawing.Point)(resources.GetObject("toolBarPrinters.Location")));
            this.toolBarPrinters.Name = "toolBarPrinters";
            this.toolBarPrinters.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarPrinters.RightToLeft")));
            this.toolBarPrinters.ShowToolTips = ((bool)(resources.GetObject("toolBarPrinters.ShowToolTips")));
            this.toolBarPrinters.Size = ((System.Drawing.Size)(resources.GetObject("toolBarPrinters.Size")));
            this.toolBarPrinters.TabIndex = ((int)(resources.GetObject("toolBarPrinters.TabIndex")));
            this.toolBarPrinters.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBarPrinters.TextAlign")));
            this.toolBarPrinters.Visible = ((bool)(resources.GetObject("toolBarPrinters.Visible")));
            this.toolBarPrinters.Wrappable = ((bool)(resources.GetObject("toolBarPrinters.Wrappable")));
            this.toolBarPrinters.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarPrinters_ButtonClick);
            // 
            // tbnAddPrinter
            // 
            this.tbnAddPrinter.Enabled = ((bool)(resources.GetObject("tbnAddPrinter.Enabled")));
            this.tbnAddPrinter.ImageIndex = ((int)(resources.GetObject("tbnAddPrinter.ImageIndex")));
            this.tbnAddPrinter.Text = resources.GetString("tbnAddPrinter.Text");
            this.tbnAddPrinter.ToolTipText = resources.GetString("tbnAddPrinter.ToolTipText");
            this.tbnAddPrinter.Visible = ((bool)(resources.GetObject("tbnAddPrinter.Visible")));
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Enabled = ((bool)(resources.GetObject("toolBarButton1.Enabled")));
            this.toolBarButton1.ImageIndex = ((int)(resources.GetObject("toolBarButton1.ImageIndex")));
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.toolBarButton1.Text = resources.GetString("toolBarButton1.Text");
            this.toolBarButton1.ToolTipText = resources.GetString("toolBarButton1.ToolTipText");
            this.toolBarButton1.Visible = ((bool)(resources.GetObject("toolBarButton1.Visible")));
            // 
            // tbnPrinterSettings
            // 
            this.tbnPrinterSettings.Enabled = ((bool)(resources.GetObject("tbnPrinterSettings.Enabled")));
            this.tbnPrinterSettings.ImageIndex = ((int)(resources.GetObject("tbnPrinterSettings.ImageIndex")));
            this.tbnPrinterSettings.Text = resources.GetString("tbnPrinterSettings.Text");
            this.tbnPrinterSettings.ToolTipText = resources.GetString("tbnPrinterSettings.ToolTipText");
            this.tbnPrinterSettings.Visible = ((bool)(resources.GetObject("tbnPrinterSettings.Visible")));
            // 
            // splitterPreview
            // 
            this.splitterPreview.AccessibleDescription = resources.GetString("splitterPreview.AccessibleDescription");
            this.splitterPreview.AccessibleName = resources.GetString("splitterPreview.AccessibleName");
            this.splitterPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitterPreview.Anchor")));
            this.splitterPreview.BackColor = System.Drawing.Color.WhiteSmoke;
            this.splitterPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitterPreview.BackgroundImage")));
            this.splitterPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitterPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitterPreview.Dock")));
            this.splitterPreview.Enabled = ((bool)(resources.GetObject("splitterPreview.Enabled")));
            this.splitterPreview.Font = ((System.Drawing.Font)(resources.GetObject("splitterPreview.Font")));
            this.splitterPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitterPreview.ImeMode")));
            this.splitterPreview.Location = ((System.Drawing.Point)(resources.GetObject("splitterPreview.Location")));
            this.splitterPreview.MinExtra = ((int)(resources.GetObject("splitterPreview.MinExtra")));
            this.splitterPreview.MinSize = ((int)(resources.GetObject("splitterPreview.MinSize")));
            this.splitterPreview.Name = "splitterPreview";
            this.splitterPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitterPreview.RightToLeft")));
            this.splitterPreview.Size = ((System.Drawing.Size)(resources.GetObject("splitterPreview.Size")));
            this.splitterPreview.TabIndex = ((int)(resources.GetObject("splitterPreview.TabIndex")));
            this.splitterPreview.TabStop = false;
            this.splitterPreview.Visible = ((bool)(resources.GetObject("splitterPreview.Visible")));
            // 
            // panelPreviewLabel
            // 
            this.panelPreviewLabel.AccessibleDescription = resources.GetString("panelPreviewLabel.AccessibleDescription");
            this.panelPreviewLabel.AccessibleName = resources.GetString("panelPreviewLabel.AccessibleName");
            this.panelPreviewLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelPreviewLabel.Anchor")));
            this.panelPreviewLabel.AutoScroll = ((bool)(resources.GetObject("panelPreviewLabel.AutoScroll")));
            this.panelPreviewLabel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelPreviewLabel.AutoScrollMargin")));
            this.panelPreviewLabel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelPreviewLabel.AutoScrollMinSize")));
            this.panelPreviewLabel.BackColor = System.Drawing.SystemColors.Control;
            this.panelPreviewLabel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPreviewLabel.BackgroundImage")));
            this.panelPreviewLabel.Controls.Add(this.labelPreview);
            this.panelPreviewLabel.Controls.Add(this.pbPreviewLabel);
            this.panelPreviewLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelPreviewLabel.Dock")));
            this.panelPreviewLabel.Enabled = ((bool)(resources.GetObject("panelPreviewLabel.Enabled")));
            this.panelPreviewLabel.Font = ((System.Drawing.Font)(resources.GetObject("panelPreviewLabel.Font")));
            this.panelPreviewLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelPreviewLabel.ImeMode")));
            this.panelPreviewLabel.Location = ((System.Drawing.Point)(resources.GetObject("panelPreviewLabel.Location")));
            this.panelPreviewLabel.Name = "panelPreviewLabel";
            this.panelPreviewLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelPreviewLabel.RightToLeft")));
            this.panelPreviewLabel.Size = ((System.Drawing.Size)(resources.GetObject("panelPreviewLabel.Size")));
            this.panelPreviewLabel.TabIndex = ((int)(resources.GetObject("panelPreviewLabel.TabIndex")));
            this.panelPreviewLabel.Text = resources.GetString("panelPreviewLabel.Text");
            this.panelPreviewLabel.Visible = ((bool)(resources.GetObject("panelPreviewLabel.Visible")));
            this.panelPreviewLabel.SizeChanged += new System.EventHandler(this.panelPreviewLabel_SizeChanged);
            // 
            // labelPreview
            // 
            this.labelPreview.AccessibleDescription = resources.GetString("labelPreview.AccessibleDescription");
            this.labelPreview.AccessibleName = resources.GetString("labelPreview.AccessibleName");
            this.labelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelPreview.Anchor")));
            this.labelPreview.AutoSize = ((bool)(resources.GetObject("labelPreview.AutoSize")));
            this.labelPreview.BackColor = System.Drawing.SystemColors.Highlight;
            this.labelPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelPreview.Dock")));
            this.labelPreview.Enabled = ((bool)(resources.GetObject("labelPreview.Enabled")));
            this.labelPreview.Font = ((System.Drawing.Font)(resources.GetObject("labelPreview.Font")));
            this.labelPreview.ForeColor = System.Drawing.Color.White;
            this.labelPreview.Image = ((System.Drawing.Image)(resources.GetObject("labelPreview.Image")));
            this.labelPreview.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelPreview.ImageAlign")));
            this.labelPreview.ImageIndex = ((int)(resources.GetObject("labelPreview.ImageIndex")));
            this.labelPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelPreview.ImeMode")));
            this.labelPreview.Location = ((System.Drawing.Point)(resources.GetObject("labelPreview.Location")));
            this.labelPreview.Name = "labelPreview";
            this.labelPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelPreview.RightToLeft")));
            this.labelPreview.Size = ((System.Drawing.Size)(resources.GetObject("labelPreview.Size")));
            this.labelPreview.TabIndex = ((int)(resources.GetObject("labelPreview.TabIndex")));
            this.labelPreview.Text = resources.GetString("labelPreview.Text");
            this.labelPreview.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelPreview.TextAlign")));
            this.labelPreview.Visible = ((bool)(resources.GetObject("labelPreview.Visible")));
            // 
            // pbPreviewLabel
            // 
            this.pbPreviewLabel.AccessibleDescription = resources.GetString("pbPreviewLabel.AccessibleDescription");
            this.pbPreviewLabel.AccessibleName = resources.GetString("pbPreviewLabel.AccessibleName");
            this.pbPreviewLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pbPreviewLabel.Anchor")));
            this.pbPreviewLabel.BackColor = System.Drawing.SystemColors.Control;
            this.pbPreviewLabel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbPreviewLabel.BackgroundImage")));
            this.pbPreviewLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pbPreviewLabel.Dock")));
            this.pbPreviewLabel.Enabled = ((bool)(resources.GetObject("pbPreviewLabel.Enabled")));
            this.pbPreviewLabel.Font = ((System.Drawing.Font)(resources.GetObject("pbPreviewLabel.Font")));
            this.pbPreviewLabel.Image = ((System.Drawing.Image)(resources.GetObject("pbPreviewLabel.Image")));
            this.pbPreviewLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pbPreviewLabel.ImeMode")));
            this.pbPreviewLabel.Location = ((System.Drawing.Point)(resources.GetObject("pbPreviewLabel.Location")));
            this.pbPreviewLabel.Name = "pbPreviewLabel";
            this.pbPreviewLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pbPreviewLabel.RightToLeft")));
            this.pbPreviewLabel.Size = ((System.Drawing.Size)(resources.GetObject("pbPreviewLabel.Size")));
            this.pbPreviewLabel.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pbPreviewLabel.SizeMode")));
            this.pbPreviewLabel.TabIndex = ((int)(resources.GetObject("pbPreviewLabel.TabIndex")));
            this.pbPreviewLabel.TabStop = false;
            this.pbPreviewLabel.Text = resources.GetString("pbPreviewLabel.Text");
            this.pbPreviewLabel.Visible = ((bool)(resources.GetObject("pbPreviewLabel.Visible")));
            this.pbPreviewLabel.Paint += new System.Windows.Forms.PaintEventHandler(this.pbPreviewLabel_Paint);
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList1.ImageSize")));
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // CtrlBatchPrint
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.panelSettingAndPreview);
            this.Controls.Add(this.splitterGrid);
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.panelButtons);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "CtrlBatchPrint";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Load += new System.EventHandler(this.CtrlBatchPrint_Load);
            this.panelButtons.ResumeLayout(false);
            this.panelGrid.ResumeLayout(false);
            this.panelSettingAndPreview.ResumeLayout(false);
            this.panelSettings.ResumeLayout(false);
            this.gbQuantity.ResumeLayout(false);
            this.gbLabelName.ResumeLayout(false);
            this.gbPrinter.ResumeLayout(false);
            this.panelPreviewLabel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	
		/// <summary>
		/// Delegate types passed to Invoke, so BatchPrint on its worker thread can run UI methods
		/// on the control's thread.
		/// </summary>
		private delegate void delegateVoid() ;
		private delegate void delegateSetLabelPreviewText(string Text) ;
		/// <summary>
		/// Invoke target that sets the preview caption.
		/// </summary>
		public void SetLabelPreviewText(string Text)
		{
			labelPreview.Text = Text ;
		}
		private delegate void delegateSetPreviewImage(Image image);
		/// <summary>
		/// Invoke target that replaces the preview image.
		/// </summary>
		public void SetPreviewImage(Image image)
		{
			pbPreviewLabel.Image = image ;
		}

		/// <summary>
		/// Redraws the preview from the active document: reads its label size, frees the old image,
		/// fits the picture box to the label's ratio and loads a new preview bitmap. With no active
		/// document it shows the no-label caption and clears the image. It does nothing while the
		/// control is hidden.
		/// </summary>
		private void UpdatePreview()
		{
			delegateSetLabelPreviewText SetLabelPreviewText = new delegateSetLabelPreviewText(this.SetLabelPreviewText);
			delegateSetPreviewImage SetPreviewImage = new delegateSetPreviewImage(this.SetPreviewImage);
			delegateVoid ReleaseImage = new delegateVoid(this.ReleaseImage);
			delegateVoid AdjustPreviewSize = new delegateVoid(this.AdjustPreviewSize);
			if (!this.Visible)
				return ;
			CsApp = m_Lppx2Manager.GetApplication();
			if (CsApp != null)
			{
				LabelManager2.Document doc = CsApp.ActiveDocument ;
                ResMgr ResManager = new ResMgr("DaldaNix.Resource", this.GetType().Assembly);
				if (doc != null)
				{
					labelPreview.Text = ResManager.GetString("Preview") + " : " + doc.Name ;
					LabelManager2.Format format = doc.Format ;
					if (format != null)
					{
						m_LabelHeight = format.LabelHeight ;
						m_LabelWidth = format.LabelWidth ;
						Marshal.ReleaseComObject(format);
					}
					// Tag "Releasing" stops the paint handler from drawing the no-preview
					// placeholder while the image is briefly null; it is reset once the old image
					// is gone.
					pbPreviewLabel.Tag = "Releasing" ;
					// UpdatePreview also runs from BatchPrint's thread, so ReleaseImage and
					// AdjustPreviewSize are invoked on the control's thread when required.
					if (pbPreviewLabel.InvokeRequired)
						this.Invoke(ReleaseImage);
					else
						ReleaseImage();
					pbPreviewLabel.Tag = "" ;
					if (pbPreviewLabel.InvokeRequired)
						this.Invoke(AdjustPreviewSize);
					else
						AdjustPreviewSize() ;
					// The preview comes back as a byte array of an encoded image, which the Bitmap
					// constructor decodes from a MemoryStream.
					object GetImg = doc.GetPreview(true, true, 400);
					if (GetImg != null)
					{
						using(MemoryStream ms = new MemoryStream((byte[])GetImg))
						{
							pbPreviewLabel.Image = new Bitmap(ms);
							// DoEvents lets pending messages, including the repaint with the new
							// image, run before the method continues.
							System.Windows.Forms.Application.DoEvents() ;
						}
					}
					Marshal.ReleaseComObject(doc);doc = null ;
				}
				else
				{
					if (labelPreview.InvokeRequired)
					{
						string Txt = ResManager.GetString("Preview") + " : " + ResManager.GetString("NoLabel") ;
						this.Invoke(SetLabelPreviewText, new object[]{Txt});
					}
					else
						labelPreview.Text = ResManager.GetString("Preview") + " : " + ResManager.GetString("NoLabel") ;
					if (pbPreviewLabel.InvokeRequired)
						this.Invoke(ReleaseImage);
					else
						ReleaseImage();
				}
			}
		}

		
		/// <summary>
		/// Detaches the image before disposing it, so the picture box never holds a disposed image.
		/// </summary>
		public void ReleaseImage()
		{
			Image old =  pbPreviewLabel.Image ;
			pbPreviewLabel.Image = null ;
			if (old != null)
				old.Dispose();
		}

		/// <summary>
		/// Fits the picture box to the label's width-to-height ratio within the preview panel,
		/// below the caption and inside a 4-pixel margin on each side. A panel relatively narrower
		/// than the label keeps the width and scales the height, centred vertically; otherwise it
		/// keeps the height and scales the width, centred horizontally.
		/// </summary>
		public void AdjustPreviewSize()
		{
			const int LeftTopSize = 4 ;
			System.Drawing.Size size;
				size = new Size(panelPreviewLabel.Width - 2*LeftTopSize, panelPreviewLabel.Size.Height - labelPreview.Height);
			float rlabel;
			float rcontrol;
				rlabel = (float)m_LabelWidth / (float)m_LabelHeight;
				rcontrol = (float)(panelPreviewLabel.Size.Width - 2*LeftTopSize) / (float)(panelPreviewLabel.Size.Height - labelPreview.Height);
			// Example: label 500 by 250 (ratio 2), panel 408 by 300 with a 20-pixel caption. size
			// starts at 400 by 280 and rcontrol is about 1.43, below 2, so height becomes
			// 250*408/500 = 204, Left is 4 and Top is (300-204)/2 = 48.
			if (rcontrol < rlabel)
			{
				size.Height = m_LabelHeight * panelPreviewLabel.Size.Width / m_LabelWidth ;
				pbPreviewLabel.Left = LeftTopSize ;
				pbPreviewLabel.Top = (panelPreviewLabel.Size.Height-size.Height)/2;
			}
			else
			{
				size.Width = m_LabelWidth * panelPreviewLabel.Size.Height / m_LabelHeight;
				pbPreviewLabel.Left = (panelPreviewLabel.Size.Width-size.Width)/2;
				pbPreviewLabel.Top = labelPreview.Height ;
			}
			pbPreviewLabel.Size = size ;
		}

		/// <summary>
		/// Keeps the picture box fitted whenever the preview panel is resized.
		/// </summary>
		private void panelPreviewLabel_SizeChanged(object sender, System.EventArgs e)
		{
			AdjustPreviewSize();
		}

		/// <summary>
		/// Copies the settings controls and the panel layout into PrintSettings. Column combos
		/// store their selected item. The three count combos store their text, since FindField
		/// reads that text as a column name and BatchPrint as a number.
		/// </summary>
		public void Serialize(ref FormPrintSettings PrintSettings)
		{
			PrintSettings.LabelName = (string)cbLabelName.SelectedItem ;
			PrintSettings.IsLabelFromField = roNameField.Checked;
			PrintSettings.PrinterName = (string)cbPrinterName.SelectedItem ;
			PrintSettings.IsPrinterFromField = roPrinterField.Checked;
			PrintSettings.UseDefaultPrinter = UseDefaultPrinter ;
			PrintSettings.Quantity = cbQuantity.Text ;
			PrintSettings.SerialQty = cbSerialQty.Text;
			PrintSettings.LabelCpy = cbLabelCpy.Text;
			PrintSettings.PageCpy = cbPageCpy.Text;
			PrintSettings.IsPrintDlgBetweenRecord = this.ckPrintDlgBetweenRecord.Checked;
			PrintSettings.IsUpdateVariables = this.ckUpdateVariables.Checked;
			PrintSettings.IsMergeDatabase = this.ckMergeDatabase.Checked;
			PrintSettings.IsDatabaseEdition = this.ckDatabaseEdition.Checked;
			PrintSettings.DisplaySettings = this.panelSettings.Visible;
			PrintSettings.DisplayPreview = this.panelPreviewLabel.Visible;
			PrintSettings.splitGridPosition = this.splitterGrid.SplitPosition ;
			PrintSettings.splitPreviewPosition = this.splitterPreview.SplitPosition ;
		}

		/// <summary>
		/// Restores settings written by Serialize. The radio buttons are set before the
		/// Update*SelectionControls calls so the enabled states match them. The splitter positions
		/// are only stored here, for CtrlBatchPrint_Load to apply.
		/// </summary>
		public void Deserialize(FormPrintSettings PrintSettings)
		{
			int iItem ;
			// A saved column missing from the current table leaves the current selection
			// unchanged.
			iItem = cbLabelName.FindStringExact(PrintSettings.LabelName);
			if (iItem != -1)
				cbLabelName.SelectedIndex = iItem ;
			if (PrintSettings.IsLabelFromField)
				roNameField.Checked = true ;
			else
				roFile.Checked = true ;
			UpdateDocumentSelectionControls() ;
			iItem = cbPrinterName.FindStringExact(PrintSettings.PrinterName);
			if (iItem != -1)
				cbPrinterName.SelectedIndex = iItem ;
			if (PrintSettings.IsPrinterFromField)
				roPrinterField.Checked = true;
			else
				roPrinter.Checked = true ;
			// With the default printer saved, RefreshActivePrinter selects the default entry in
			// the printer list.
			UseDefaultPrinter = PrintSettings.UseDefaultPrinter;
			if (UseDefaultPrinter)
			{
				RefreshActivePrinter() ;
			}
			UpdatePrinterSelectionControls() ;
			cbQuantity.Text = PrintSettings.Quantity ;
			// A saved text that is none of the items (the default, or another language) picks the
			// first, so that the row quantity still multiplies a count.
			if (cbQuantity.SelectedIndex == -1)
				cbQuantity.SelectedIndex = 0 ;
			// Each may hold a number or a column name; FindField and BatchPrint decide which one
			// applies.
			cbSerialQty.Text= PrintSettings.SerialQty;
			cbLabelCpy.Text= PrintSettings.LabelCpy;
			cbPageCpy.Text= PrintSettings.PageCpy;
			this.ckPrintDlgBetweenRecord.Checked = PrintSettings.IsPrintDlgBetweenRecord;
			this.ckUpdateVariables.Checked= PrintSettings.IsUpdateVariables;
			this.ckMergeDatabase.Checked= PrintSettings.IsMergeDatabase;
			this.ckDatabaseEdition.Checked = PrintSettings.IsDatabaseEdition;
			this.panelSettings.Visible = PrintSettings.DisplaySettings;
			this.panelPreviewLabel.Visible = PrintSettings.DisplayPreview;
			this.InitialSlpitGridPosition = PrintSettings.splitGridPosition ;
			this.InitialSlpitPreviewPosition = PrintSettings.splitPreviewPosition ;
			UnSelectRecordsAfterPrinting = PrintSettings.UnSelectRecordsAfterPrinting ;
			UpdateCtrlView() ;
		}

		/// <summary>
		/// Sets the state images before a batch, since BatchPrint prints only rows whose image is
		/// 1. AllRecords and SelectedRecords keep the quantities in iValue, and SelectionRecords
		/// resets them to 1 for listed rows and 0 for the rest.
		/// </summary>
		public void SetRecords(PrintMode uPrintMode, string sSelectionRecords)
		{
			this.uPrintMode = uPrintMode;
			switch (this.uPrintMode)
			{
				case (PrintMode.AllRecords):
					foreach(DataRowView dvRow in DatabaseControl.DataTable.DefaultView)
					{
						// Rows without a quantity get 1, so every row prints at least once.
						if(((IconTextValue)dvRow[PrintColumnName]).iValue>0)
							((IconTextValue)dvRow[PrintColumnName]).iImage = 1 ; // check it;
						else
						{
							((IconTextValue)dvRow[PrintColumnName]).iValue = 1 ; // check it;
							((IconTextValue)dvRow[PrintColumnName]).iImage = 1 ; // check it;
						}
					}
					break;
				case (PrintMode.SelectedRecords):
					foreach(DataRowView dvRow in DatabaseControl.DataTable.DefaultView)
					{
						// Rows with a quantity are checked and the others unchecked; no quantity
						// changes.
						if(((IconTextValue)dvRow[PrintColumnName]).iValue>0)
							((IconTextValue)dvRow[PrintColumnName]).iImage = 1 ; // check it;
						else
							((IconTextValue)dvRow[PrintColumnName]).iImage = 0 ; // don't check it;
					}
					break;
				case (PrintMode.SelectionRecords):
					string sString;
					int p1, p2;
					int iRow,j , k, l, m, n, iRowCount=DatabaseControl.DataTable.DefaultView.Count ;

					// An empty list returns before the unchecking loop, leaving all current marks
					// in place.
					if (sSelectionRecords == String.Empty)
						return ;
					// Uncheck all 
					foreach(DataRowView dvRow in DatabaseControl.DataTable.DefaultView)
					{
						((IconTextValue)dvRow[PrintColumnName]).iValue = 0  ;
						((IconTextValue)dvRow[PrintColumnName]).iImage = 0  ;
					}
					// Check the specified records
					sSelectionRecords = FilterRecordString(sSelectionRecords);
					// The cleaned list is split at ';' into items, each a single record number or
					// a range "a-b", counted from 1 over the grid's view. Example: "2-4;7" checks
					// view rows 1, 2, 3 and 6, counted from 0.
					p1=0;
					p2=0;
					do
					{
						p2 = sSelectionRecords.IndexOf(";", p1);
						if (p2 == -1)
						{
							sString = sSelectionRecords.Substring(p1, sSelectionRecords.Length - p1);
						}
						else
						{
							sString = sSelectionRecords.Substring(p1, p2-p1) ;
						}
						j = sString.IndexOf("-", 0);
						if (j != -1)
						{
							// Items that do not parse end in the empty catch and are skipped; the
							// loop moves on to the next item.
							try
							{
								// A reversed range is swapped, so "5-3" checks records 3 to 5. A 0
								// at either end skips the range, and numbers past the row count
								// are passed over.
								k = Convert.ToInt32(sString.Substring(0,j), 10);
								l = Convert.ToInt32(sString.Substring(j+1,sString.Length-j-1), 10);
								if ((k>0) && (l>0))
								{
									if (k>l)
									{
										m=l ; l=k ;k=m ;
									}
									for (n=k; n<=l; n++)
									{
										if (n<=iRowCount)
										{
											DataRowView dvRow = DatabaseControl.DataTable.DefaultView[n-1];
											((IconTextValue)dvRow[PrintColumnName]).iValue = 1  ;
											((IconTextValue)dvRow[PrintColumnName]).iImage = 1  ;
										}
									}
								}
							}
							catch(Exception)
							{
							}
						}
						else
						{
							try
							{
								// A single number above the row count is skipped; an unusable one,
								// such as 0, ends in the catch and is ignored.
								iRow = Convert.ToInt32(sString, 10)-1;
								if (iRow<iRowCount)
								{
									DataRowView dvRow = DatabaseControl.DataTable.DefaultView[iRow];
									((IconTextValue)dvRow[PrintColumnName]).iValue = 1  ;
									((IconTextValue)dvRow[PrintColumnName]).iImage = 1  ;
								}
							}
							catch(Exception)
							{
							}
						}
						if (p2 != -1)
						{
							p1 = p2+1 ;
						}
					}while(p2 !=-1);
					break;
				default:
					// Trace.Assert flags a mode this switch does not handle.
					Trace.Assert(false);
					break;
			}
		}

		/// <summary>
		/// Keeps digits, and ';' or '-' only when a digit comes right before, so spaces, letters
		/// and repeated separators drop out; a trailing separator is then cut. Example: " 1
		/// -3;;x5;" becomes "1-3;5;" and then "1-3;5".
		/// </summary>
		private string FilterRecordString(string recordString)
		{
			string str = "" ;
			bool Ok = false ;
			int i, n ;
			char c ;

			n = recordString.Length ;
			for (i=0; i<n; i++)
			{
				c = recordString[i] ;
				if ((c >= '0') && (c <= '9'))
				{
					str += recordString[i] ;
					Ok = true ;
				}
				else if (Ok && (c == ';'))
				{
					Ok = false ;
					str += recordString[i] ;
				}
				else if (Ok && (c == '-'))
				{
					Ok = false ;
					str += recordString[i] ;
				}
			}
			n = str.Length ;
			// Because separators need a digit before them, at most one trailing separator can
			// remain. Example: "7;" becomes "7" and "5-" becomes "5".
			if ((n>0) && (str[n-1] == ';'))
			{
				str = str.Substring(0, n-1) ;
			}
			n = str.Length ;
			if ((n>0) && (str[n-1] == '-'))
			{
				str = str.Substring(0, n-1) ;
			}

			return str ;
		}

		private delegate int delegateFindField(Field uField);
		/// <summary>
		/// Returns the grid table's column index named by the combo for uField, or -1 when that
		/// combo is disabled, empty or names no column. A count combo holding a number such as "3"
		/// usually finds no column, and BatchPrint then parses the text as the count instead.
		/// </summary>
		public int FindField(Field uField)
		{
			DataTable dtTableToPrint = this.DatabaseControl.DataTable;
			int iField = -1;
			switch (uField)
			{
				case (Field.LabelName):
					if (cbLabelName.Enabled && (cbLabelName.Text != String.Empty))
					{
						iField = dtTableToPrint.Columns.IndexOf(cbLabelName.Text);
					}
					break;
				case (Field.PrinterName):
					if (cbPrinterName.Enabled && (cbPrinterName.Text != String.Empty))
					{
						iField = dtTableToPrint.Columns.IndexOf(cbPrinterName.Text);
					}
					break;
				case (Field.SerialQty):
					if (cbSerialQty.Enabled && (cbSerialQty.Text != String.Empty))
					{
						iField = dtTableToPrint.Columns.IndexOf(cbSerialQty.Text);
					}
					break;
				case (Field.LabelCpy):
					if (cbLabelCpy	.Enabled && (cbLabelCpy.Text != String.Empty))
					{
						iField = dtTableToPrint.Columns.IndexOf(cbLabelCpy.Text);
					}
					break;
				case (Field.PageCpy):
					if (cbPageCpy.Enabled && (cbPageCpy.Text != String.Empty))
					{
						iField = dtTableToPrint.Columns.IndexOf(cbPageCpy.Text);
					}
					break;
			}

			return iField;
		}

		private delegate void delegateBeginPrinting();
		/// <summary>
		/// Swaps Print for Cancel on the grid toolbar; BatchPrint calls it through Invoke.
		/// </summary>
		public void BeginPrinting()
		{
			tbTLButtonPrint.Enabled = false;
			tbTLButtonCancelPrint.Enabled = true;
		}

		private delegate void delegateEndPrinting();
		/// <summary>
		/// Restores the toolbar buttons. When UnSelectRecordsAfterPrinting is set, it clears the
		/// state and quantity of every row, failed rows included.
		/// </summary>
		public void EndPrinting()
		{
			tbTLButtonPrint.Enabled = true;
			tbTLButtonCancelPrint.Enabled = false;
			if (UnSelectRecordsAfterPrinting)
			{
				DataTable dtTableToPrint = (DataTable)DatabaseControl.GridDbTable.DataSource;
				if(dtTableToPrint!=null)
				{
					int iCount=dtTableToPrint.DefaultView.Count;
					for(int i=0;i<iCount;i++)
					{
						DataRowView dvRowToPrint = DatabaseControl.DataTable.DefaultView[i];
						((IconTextValue)dvRowToPrint[PrintColumnName]).iImage = 0 ;
						((IconTextValue)dvRowToPrint[PrintColumnName]).iValue = 0 ;
					}
				}
			}
		}

		private delegate void delegateShowMessage(string Message, string Title);
		/// <summary>
		/// Message and Title are resource keys, looked up here, not display text.
		/// </summary>
		public void ShowMessage(string Message, string Title)
		{
            ResMgr ResManager = new ResMgr("DaldaNix.Resource", this.GetType().Assembly);
			MessageBox.Show(this, ResManager.GetString(Message), ResManager.GetString(Title), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Runs on the worker thread from Print. Each row whose state image is 1 is set to 2, and
		/// its document is opened when a label-name column is used, form-feeding the previous one.
		/// Its printer then comes from a column, the default or the list, and matching column
		/// values go into the label's variables. The row prints or merges with counts multiplied by
		/// its quantity, ending at 3 on success or 4 on failure. The last document is form-fed and
		/// released, and EndPrinting restores the toolbar.
		/// </summary>
		public void BatchPrint()
		{
			IsPrinting = true ;
			System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false ;
			delegateShowMessage ShowMessage = new delegateShowMessage(this.ShowMessage);
			delegateBeginPrinting BeginPrinting = new delegateBeginPrinting(this.BeginPrinting);
			this.Invoke(BeginPrinting);

			LabelManager2.Document doc = null;
			string FullPrinterName = "" ;
			DataTable dtTableToPrint = DatabaseControl.DataTable;
			CsApp=m_Lppx2Manager.GetApplication();

			// The merge option is set on the application before any row is printed.
			if (ckMergeDatabase.Checked && (CsApp != null))
			{
				LabelManager2.Options options = CsApp.Options ;
				if (options != null)
				{
					options.OpenMergeDatabase = true ;
					Marshal.ReleaseComObject(options);
				}
			}

			if (CsApp != null)
			{
				LabelManager2.Documents docs = CsApp.Documents ;
				delegateFindField FindField = new delegateFindField(this.FindField);
				// FindField reads combo state, so the five lookups run on the UI thread through
				// Invoke, once for the whole batch.
				int iLabelName = (int)this.Invoke(FindField, new object[]{Field.LabelName});
				int iPrinterName = (int)this.Invoke(FindField, new object[]{Field.PrinterName});
				int iSerialQty = (int)this.Invoke(FindField, new object[]{Field.SerialQty});
				int iLabelCpy = (int)this.Invoke(FindField, new object[]{Field.LabelCpy});
				int iPageCpy = (int)this.Invoke(FindField, new object[]{Field.PageCpy});

				// Without a label-name column, one document serves every row: the active one, or
				// m_DocumentName opened when none is active.
				if (iLabelName == -1)
				{
					if (doc != null)
					{
						Marshal.ReleaseComObject(doc);doc = null ;
					}
					doc = CsApp.ActiveDocument ;
					if ((doc == null) && (docs != null))
					{
						doc = docs.Open(m_DocumentName, false);
					}
				}
				foreach(DataRowView dvRowToPrint in dtTableToPrint.DefaultView)
				{
					// Only rows in state 1 print. Rows left at 3 or 4 from an earlier run are
					// skipped until they are checked again.
					if(((IconTextValue)dvRowToPrint[PrintColumnName]).iImage==1)
					{
						((IconTextValue)dvRowToPrint[PrintColumnName]).iImage = 2 ; // set printing state
						if (iLabelName != (-1))
						{
							string lastDocName = "" ;
							string sValue = dvRowToPrint[iLabelName].ToString();;
							if (doc != null)
							{
								lastDocName = doc.Name ;
							}
							// Consecutive rows naming the same document reuse it when its Name
							// equals the row value; a change form-feeds the old job first.
							// Example: rows A, A, B open A once and B once.
							if (lastDocName != sValue)
							{
								if (doc != null)
								{
									doc.FormFeed(); //flush the job data to the print
									Marshal.ReleaseComObject(doc);doc = null ;
								}
								if (docs != null)
								{
									doc = docs.Open(sValue, false);
								}
							}
						}
						if (doc != null)
						{
							// A printer-name column switches printers only when the row's value
							// differs from the document's printer, with a form feed first. A
							// failed switch leaves FullPrinterName empty, and the row then fails
							// below.
							if (iPrinterName != -1)
							{
								LabelManager2.Printer printer = doc.Printer ;
								string documentPrinterName = printer.Name ;
								Marshal.ReleaseComObject(printer);
								string sValue = dvRowToPrint[iPrinterName].ToString();
								if (sValue != documentPrinterName)
								{
									doc.FormFeed();//flush the job data to the print
									if (m_Lppx2Manager.SwitchPrinter(sValue))
									{
										FullPrinterName = sValue ;
									}
									else
									{
										FullPrinterName = "" ;
									}
								}
								else
								{
									FullPrinterName = sValue ;
								}
							}
							else
							{
								if (this.UseDefaultPrinter)
								{
									// The default-printer case keeps the document's own printer
									// and only reads its full name.
									FullPrinterName = doc.Printer.FullName ;
								}
								else
								{
									// CurrentFullPrinterName stays null until an entry is picked
									// in cbPrinters; with none, FullPrinterName is empty and the
									// row fails with the no-printer message.
									if (CurrentFullPrinterName != null)
									{
										string PrinterName = CurrentFullPrinterName ;
										int p = PrinterName.LastIndexOf(',');
										if (p != -1)
											PrinterName = PrinterName.Substring(0, p) ;
										if (m_Lppx2Manager.SwitchPrinter(PrinterName))
										{
											FullPrinterName = PrinterName ;
										}
										else
										{
											FullPrinterName = "" ;
										}
									}
									else
									{
										FullPrinterName = "" ;
									}
								}
							}
							// An empty FullPrinterName means no printer could be set. The row is
							// then marked 4, a message is shown, and the other settings are not
							// applied to it.
							if(FullPrinterName != "")
							{
								if (ckUpdateVariables.Checked) 
								{
									// get label variables
									Array aVariables = m_Lppx2Manager.GetVariablesArray(doc);
									int iVarNumber = 0 ;
									if (aVariables != null)
										iVarNumber = aVariables.GetLength(0);
									for (int i = 0; i < iVarNumber; i++)
									{ 
										String FieldName = (string)aVariables.GetValue(i, 0);

										int iField = dtTableToPrint.Columns.IndexOf(FieldName);
										if (iField != -1)
										{
											String sValue = dvRowToPrint[iField].ToString() ;
											// Boolean cells are written as "1" or "0", the same as
											// in GridDbTable_CurrentCellChanged.
											if((dvRowToPrint[iField].GetType() == System.Type.GetType("System.Boolean")))
											{
												bool bChecked = (bool)dvRowToPrint[iField] ;
												if (bChecked)
													sValue = "1";
												else
													sValue = "0" ;
											}
											aVariables.SetValue(sValue, i, 1);
										}
									} // for (int i = 0; i < iVarNumber; i++)
									//Write the variables to the document
									doc.WriteVariables(aVariables);
								}  // if (ckUpdateVariables.Checked) 
								// With the dialog option, the application's dialog is shown
								// instead of printing directly, and the row is marked 3 without
								// checking any result.
								if (ckPrintDlgBetweenRecord.Checked)
								{
									if (CsApp != null)
									{
										LabelManager2.Dialogs cDialogs = CsApp.Dialogs;
										LabelManager2.Dialog cPrintLastPage = cDialogs.Item(LabelManager2.enumDialogType.LppDialogPrintLastPage);
										cPrintLastPage.Show(this.Handle);
										Marshal.ReleaseComObject(cDialogs);
										Marshal.ReleaseComObject(cPrintLastPage);
										((IconTextValue)dvRowToPrint[PrintColumnName]).iImage = 3 ; // set end printing state
									}
								}
								else
								{
									// Each of the three counts comes from its column when
									// FindField found one, else from its combo text, and falls
									// back to 1 when the text is empty or not an integer. Example:
									// serial combo "abc" with no such column gives 1.
									int iLabelQty = 1;
									if (iSerialQty != -1)
									{
										String sSerialQty = dvRowToPrint[iSerialQty].ToString();
										if(sSerialQty!=String.Empty)
											try
											{
												iLabelQty = int.Parse(sSerialQty);
											}
											catch (Exception)
											{
												iLabelQty = 1;
											}
									}
									else if (cbSerialQty.Text != String.Empty)
									{
										try
										{
											iLabelQty = int.Parse(cbSerialQty.Text);
										}
										catch (Exception)
										{
											iLabelQty = 1;
										}
									}
									int iPrinterQty = 1;
									if (iLabelCpy != -1)
									{
										string sPrinterQty = dvRowToPrint[iLabelCpy].ToString();
										if(sPrinterQty!=String.Empty)
											try
											{
												iPrinterQty = int.Parse(sPrinterQty);
											}
											catch (Exception)
											{
												iPrinterQty = 1;
											}
									}
									else if (cbLabelCpy.Text != String.Empty)
									{
										try
										{
											iPrinterQty = int.Parse(cbLabelCpy.Text);
										}
										catch (Exception)
										{
											iPrinterQty = 1;
										}
									}
									int nCopies = 1;
									if (iPageCpy != -1)
									{
										string NumberOfCopies = dvRowToPrint[iPageCpy].ToString();
										if (NumberOfCopies != String.Empty)
											try
											{
												nCopies = int.Parse(NumberOfCopies);
											}
											catch (Exception)
											{
												nCopies = 1;
											}
									}
									else if (cbPageCpy.Text != String.Empty)
									{
										try
										{
											nCopies = int.Parse(cbPageCpy.Text);
										}
										catch (Exception)
										{
											nCopies = 1;
										}
									}
									// The row quantity multiplies one count chosen by cbQuantity's
									// index: 0 iLabelQty, 1 iPrinterQty, 2 nCopies. Example: a
									// quantity of 3 and an iLabelQty of 2 at index 0 print with 6.
									if (cbQuantity.SelectedIndex == 0)
										iLabelQty *= ((IconTextValue)dvRowToPrint[PrintColumnName]).iValue ;
									else if (cbQuantity.SelectedIndex == 1)
										iPrinterQty *= ((IconTextValue)dvRowToPrint[PrintColumnName]).iValue ;
									else if (cbQuantity.SelectedIndex == 2)
									{
										nCopies *= ((IconTextValue)dvRowToPrint[PrintColumnName]).iValue ;
									}
									{
										int iResult = 0 ;
										// Merge and PrintLabel get the same counts. A result of 0
										// marks the row 4, and any other result marks it 3.
										if (ckMergeDatabase.Checked)
										{
											iResult = doc.Merge(iLabelQty, iPrinterQty, 1, nCopies, 1, "");
										}
										else
										{
											iResult = doc.PrintLabel(iLabelQty, iPrinterQty, 1, nCopies, 0, "");
										}
										if (iResult == 0)
										{
											((IconTextValue)dvRowToPrint[PrintColumnName]).iImage = 4 ; // set error printing state
										}
										else
										{
											((IconTextValue)dvRowToPrint[PrintColumnName]).iImage = 3 ; // set OK printing state
										}
									}
								}
								// When the preferences ask for it, the preview and grid repaint
								// after each row, so state icons change while the batch runs.
								if (m_preferencesSettings.UpdateViewWhenPrinting)
								{
									UpdatePreview();
									delegateVoid Refresh = new delegateVoid(this.Refresh);
									this.Invoke(Refresh);
								}
							} // if (FullPrinterName != "")
							else
							{
								this.Invoke(ShowMessage, new object[]{"NoActivePrinter","Title"});
								((IconTextValue)dvRowToPrint[PrintColumnName]).iImage = 4 ; // set error printing state
								UpdatePreview();
								delegateVoid Refresh = new delegateVoid(this.Refresh);
								this.Invoke(Refresh);
							}
						} // if (doc != null)
						else
						{
							this.Invoke(ShowMessage, new object[]{"NoActiveDoc","Title"});
							((IconTextValue)dvRowToPrint[PrintColumnName]).iImage = 4 ; // set error printing state
							UpdatePreview();
							delegateVoid Refresh = new delegateVoid(this.Refresh);
							this.Invoke(Refresh);
						}
					} // if(((IconTextValue)dvRowToPrint[PrintColumnName]).iImage==1)
				}
				// Form-feeds and releases the last document so its pending job is sent. The
				// EndPrinting block below runs even when no application was available.
				if (doc != null)
				{
					doc.FormFeed();//flush the job data to the print
					Marshal.ReleaseComObject(doc);
					doc = null ;
				}
				if (docs != null)
					Marshal.ReleaseComObject(docs);
			}
			{
				delegateEndPrinting EndPrinting = new delegateEndPrinting(this.EndPrinting);
				this.Invoke(EndPrinting);
				IsPrinting = false ;
			}
		}

		/// <summary>
		/// True while a batch runs; BatchPrint and CancelPrint set it.
		/// </summary>
		public bool IsPrinting 
		{
			get { return(isPrinting) ; }
			set { isPrinting = value ; }
		}

		/// <summary>
		/// Label from a file enables the document toolbar and list; label from a column enables
		/// only the column combo. FindField checks Enabled, so the label-name column applies only
		/// in the second case.
		/// </summary>
		private void UpdateDocumentSelectionControls()
		{
			if (roFile.Checked)
			{
				toolBarDocuments.Enabled = true ;
				tbnNew.Enabled = true ;
				tbnOpen.Enabled = true ;
				tbnClose.Enabled = true ;
				tbnPageSetup.Enabled = true ;
				cbDocuments.Enabled = true ;
				cbLabelName.Enabled = false ;
			}
			else
			{
				toolBarDocuments.Enabled = false ;
				tbnNew.Enabled = false ;
				tbnOpen.Enabled = false ;
				tbnClose.Enabled = false ;
				tbnPageSetup.Enabled = false ;
				cbDocuments.Enabled = false ;
				cbLabelName.Enabled = true ;
			}
		}

		/// <summary>
		/// Printer from the list enables the list and both printer buttons. Printer from a column
		/// enables the column combo and Add Printer but not the settings button. FindField's
		/// Enabled check makes the column apply only in that case.
		/// </summary>
		private void UpdatePrinterSelectionControls()
		{
			if (roPrinter.Checked)
			{
				toolBarPrinters.Enabled = true ;
				tbnAddPrinter.Enabled = true ;
				tbnPrinterSettings.Enabled = true ;
				cbPrinters.Enabled = true ;
				cbPrinterName.Enabled = false ;
			}
			else
			{
				toolBarPrinters.Enabled = true ;
				tbnAddPrinter.Enabled = true ;
				tbnPrinterSettings.Enabled = false ;
				cbPrinters.Enabled = false ;
				cbPrinterName.Enabled = true ;
			}
		}

		/// <summary>
		/// Refills the five column combos with the table's column names. It keeps the previous
		/// label and printer column choices when they still exist, and selects the first column
		/// otherwise. UpdateView calls it before AddPrintColumn, so the print column is never
		/// offered.
		/// </summary>
		private void UpdateSettings(DataTable dt)
		{
			int iIndex=-1 ;
			string CurrentLabelName = cbLabelName.Text ;
			string CurrentPrinterName = cbPrinterName.Text ;

			cbLabelName.Items.Clear() ;
			cbPrinterName.Items.Clear() ;
			
			cbSerialQty.Items.Clear() ;
			cbLabelCpy.Items.Clear() ;
			cbPageCpy.Items.Clear() ;
			if (dt != null)
			{
				foreach (DataColumn dc in dt.Columns)
				{
					cbLabelName.Items.Add(dc.ColumnName);
					cbPrinterName.Items.Add(dc.ColumnName) ;
							
					cbSerialQty.Items.Add(dc.ColumnName) ;
					cbLabelCpy.Items.Add(dc.ColumnName) ;
					cbPageCpy.Items.Add(dc.ColumnName) ;
				}
			}
			if (cbLabelName.Items.Count > 0)
			{
				iIndex = cbLabelName.FindStringExact(CurrentLabelName) ;
				if (iIndex == -1)
					cbLabelName.SelectedIndex = 0 ;
				else
					cbLabelName.SelectedIndex = iIndex;
			}
			if (cbPrinterName.Items.Count > 0)
			{
				iIndex = cbPrinterName.FindStringExact(CurrentPrinterName) ;
				if (iIndex == -1)
					cbPrinterName.SelectedIndex = 0 ;
				else
					cbPrinterName.SelectedIndex = iIndex;
			}
		}

		/// <summary>
		/// Selects the active document's name in cbDocuments; a changed index raises
		/// cbDocuments_SelectedIndexChanged, which activates it and redraws the preview. With no
		/// active document it empties the list and redraws the preview as no label.
		/// </summary>
		public void RefreshActiveDocument()
		{
			CsApp = m_Lppx2Manager.GetApplication() ;
			if (CsApp != null)
			{
				LabelManager2.Document doc = CsApp.ActiveDocument ;
				if (doc != null)
				{
					string ActiveDocName = doc.Name ;
					cbDocuments.SelectedItem = ActiveDocName ;
					Marshal.ReleaseComObject(doc);
				}
				else
				{
					cbDocuments.Items.Clear() ;
					UpdatePreview();
				}
			}
		}

		/// <summary>
		/// Selects the default entry when UseDefaultPrinter is set. Otherwise it selects the active
		/// document's printer by full name, falling back to the first entry, and a changed index
		/// runs cbPrinters_SelectedIndexChanged.
		/// </summary>
		private void RefreshActivePrinter()
		{
			if (UseDefaultPrinter)
			{
				int iResult = cbPrinters.FindStringExact(TranslatedDefaultPrinterName);
				if (iResult >= 0)
					cbPrinters.SelectedIndex = iResult ;
			}
			else
			{
				if (cbPrinters.Items.Count > 0)
				{
					CsApp = m_Lppx2Manager.GetApplication();
					if (CsApp != null)
					{
						LabelManager2.Document doc = CsApp.ActiveDocument ;
						if (doc != null)
						{
							LabelManager2.Printer printer = doc.Printer;
							if (printer != null)
							{
								string FullPrinterName = printer._FullName ;
								int iResult = cbPrinters.FindStringExact(FullPrinterName);
								if (iResult >= 0)
									cbPrinters.SelectedIndex = iResult ;
								else
									cbPrinters.SelectedIndex = 0;
								Marshal.ReleaseComObject(printer);
							}
							Marshal.ReleaseComObject(doc);
						}
					}
				}
			}
		}

		/// <summary>
		/// Lists the names of all open documents. The collection is indexed from 1 to Count, as the
		/// loop bounds assume.
		/// </summary>
		public void LoadDocumentsList()
		{
			cbDocuments.Items.Clear() ;
            CsApp = m_Lppx2Manager.GetApplication();
			if (CsApp != null)
			{
				LabelManager2.Documents docs = CsApp.Documents ;
				if (docs != null)
				{
					for (short j=docs.Count,i = 1; i <= j; i++)
					{
						LabelManager2.Document doc=null ;
						doc = docs.Item(i);
						if (doc != null)
						{
							string docName = doc.Name ;
							cbDocuments.Items.Add(docName) ;
							Marshal.ReleaseComObject(doc);
						}
					}
					Marshal.ReleaseComObject(docs);
				}
			}
		}

		/// <summary>
		/// Lists the installed printers from the application's printer system, indexed from 1, then
		/// adds the localized default entry. cbPrinters is sorted, so that entry lands where its
		/// text sorts. Without an application the old list stays.
		/// </summary>
		private void LoadPrintList()
		{
			CsApp = m_Lppx2Manager.GetApplication();

			if (CsApp != null)
			{
				cbPrinters.Items.Clear();
				LabelManager2.PrinterSystem printerSystem = CsApp.PrinterSystem();
				LabelManager2.Strings sPrinter= printerSystem.Printers(LabelManager2.enumKindOfPrinters.lppInstalled);
				for(short j=sPrinter.Count,i = 1; i <= j; i++)
				{
					string Printer = sPrinter.Item(i);
					cbPrinters.Items.Add(Printer);
				}
				cbPrinters.Items.Add(TranslatedDefaultPrinterName);
				Marshal.ReleaseComObject(sPrinter);
				Marshal.ReleaseComObject(printerSystem);
			}
		}

		/// <summary>
		/// Dialog per record and merging exclude each other. Checking the dialog option unchecks
		/// merge and disables the quantity group, whose counts that path does not use.
		/// </summary>
		private void ckPrintDlgBetweenRecord_CheckedChanged(object sender, System.EventArgs e)
		{
			if (ckPrintDlgBetweenRecord.Checked)
			{
				ckMergeDatabase.Checked = false ;
				gbQuantity.Enabled = false;
			}
			else
			{
				gbQuantity.Enabled = true;
			}
		}

		/// <summary>
		/// Checking merge unchecks the dialog option, and its handler then re-enables the quantity
		/// group.
		/// </summary>
		private void ckMergeDatabase_CheckedChanged(object sender, System.EventArgs e)
		{
			if (ckMergeDatabase.Checked)
			{
				ckPrintDlgBetweenRecord.Checked = false ;
			}
		}

		/// <summary>
		/// Adds the IconTextValue print column to dt and builds a table style that shows it first,
		/// with the localized "Quantity" header. A text column follows for each original field,
		/// read-only unless database editing is checked.
		/// </summary>
		private void AddPrintColumn(DataTable dt)
		{
            ResMgr ResManager = new ResMgr("DaldaNix.Resource", this.GetType().Assembly);
			DataGridTableStyle ts = new DataGridTableStyle();
			DatabaseControl.ReadOnly = false ;
			ts.MappingName = dt.TableName;

			DataGridIconTextColumn dataGridIconTxtColumn = new DataGridIconTextColumn(imageList1);
			dataGridIconTxtColumn.HeaderText = ResManager.GetString("Quantity") ;
			dataGridIconTxtColumn.MappingName = PrintColumnName;
			ts.GridColumnStyles.Add(dataGridIconTxtColumn);

			DataColumn printColumn = new DataColumn(dataGridIconTxtColumn.MappingName, typeof(IconTextValue));
			printColumn.AllowDBNull = false;
			printColumn.DefaultValue = new IconTextValue() ;
			dt.Columns.Add(printColumn) ;

			// Count - 1 skips the print column just added at the end, which already has its icon
			// style.
			for(int i=0;i<dt.Columns.Count-1;i++)
			{
				DataColumn dc = dt.Columns[i];

				DataGridTextBoxColumn dataGridTxtColumn = new DataGridTextBoxColumn();
				dataGridTxtColumn.MappingName = dc.ColumnName;
				dataGridTxtColumn.HeaderText = dc.ColumnName;
				dataGridTxtColumn.ReadOnly = !ckDatabaseEdition.Checked;
				ts.GridColumnStyles.Add(dataGridTxtColumn);
			}
			// Old styles are cleared so only this style, mapped by the table's name, applies to
			// the grid.
			DatabaseControl.GridDbTable.TableStyles.Clear();
			ts.AlternatingBackColor = System.Drawing.Color.WhiteSmoke ;
			ts.BackColor = System.Drawing.Color.Gainsboro ;
			DatabaseControl.GridDbTable.TableStyles.Add(ts);
			DatabaseControl.GridDbTable.BackgroundColor = System.Drawing.SystemColors.AppWorkspace;
		}

		/// <summary>
		/// Replaces whatever panelGrid holds with c, docked to fill it; null just empties the
		/// panel.
		/// </summary>
		private void AddDatabaseControl(System.Windows.Forms.Control c)
		{
			panelGrid.Controls.Clear();
			if(c!=null)
			{
				c.Parent = panelGrid;
				c.Dock = DockStyle.Fill;
				panelGrid.Controls.Add(c);
			}
		}

		/// <summary>
		/// Sets quantity and state to 1, or both to 0, for the rows selected in the grid, by view
		/// position.
		/// </summary>
		public void CheckUnCheckSelected(bool check)
		{
			DataTable dt = (DataTable)DatabaseControl.GridDbTable.DataSource;

			if (dt != null)
			{
				int iCount=dt.DefaultView.Count;
				for(int i=0;i<iCount;i++)
				{
					if(DatabaseControl.GridDbTable.IsSelected(i)) 
					{
						DataRowView dvRow = DatabaseControl.DataTable.DefaultView[i];
						if(check)
						{
							((IconTextValue)dvRow[PrintColumnName]).iImage = 1  ;
							((IconTextValue)dvRow[PrintColumnName]).iValue = 1  ;
						}
						else
						{
							((IconTextValue)dvRow[PrintColumnName]).iImage = 0 ;
							((IconTextValue)dvRow[PrintColumnName]).iValue = 0  ;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reloads the handler's database and table into the control, then rebuilds the copy with
		/// UpdateView, which gives every row a new IconTextValue and so clears all marks.
		/// </summary>
		public void RefreshDatabase()
		{
			DatabaseControl.ClearDataSet = true ;
			DatabaseControl.DataBase = m_DBHandler.DataBase ;
			DatabaseControl.Table = m_DBHandler.TableName ;
			DatabaseControl.Refresh();
			UpdateView() ;
		}

		/// <summary>
		/// Starts BatchPrint on a new single-threaded-apartment thread. With the print-option
		/// preference, the options dialog comes first, told whether any row already has a quantity,
		/// and printing starts only on OK.
		/// </summary>
		public void Print()
		{
			if (DatabaseControl == null)
				return ;
			if (DatabaseControl.DataTable == null)
				return ;

			if (m_preferencesSettings.UsePrintOption)
			{
				bool bCheckedRecordFind = false ;
				int i = 0 ;
				// Stops at the first row with a positive quantity.
				while((bCheckedRecordFind==false) && (i<DatabaseControl.DataTable.DefaultView.Count))
				{
					DataRowView dvRow = DatabaseControl.DataTable.DefaultView[i];
					if(((IconTextValue)dvRow[PrintColumnName]).iValue>0)
					{
						bCheckedRecordFind = true ;
					}
					i++;
				}
				formPrintOption dialogPrintOption = new formPrintOption(this, bCheckedRecordFind) ;
				if (dialogPrintOption.ShowDialog()== DialogResult.OK)
				{
					thBatchPrint = new Thread(new ThreadStart(this.BatchPrint));
					thBatchPrint.ApartmentState = ApartmentState.STA;
					thBatchPrint.Start();
				}
			}
			else
			{
				thBatchPrint = new Thread(new ThreadStart(this.BatchPrint));
				thBatchPrint.ApartmentState = ApartmentState.STA;
				thBatchPrint.Start();
			}
		}

		/// <summary>
		/// Aborts the worker thread, form-feeds the active document and restores the toolbar
		/// directly, since EndPrinting does not run for an aborted batch.
		/// </summary>
		public void CancelPrint()
		{
			if (thBatchPrint != null)
				thBatchPrint.Abort() ;
			LabelManager2.Document doc = CsApp.ActiveDocument ;
			if (doc != null)
			{
				doc.FormFeed(); //flush the job data to the print
				Marshal.ReleaseComObject(doc);
			}
			IsPrinting = false;
			tbTLButtonPrint.Enabled = true;
			tbTLButtonCancelPrint.Enabled = false;
		}
		
		/// <summary>
		/// Binds a copy of the handler's table with the print column added, and records its filter
		/// and connection string. UpdateSettings runs before AddPrintColumn, so the combos list
		/// only the original columns. With no handler table the grid is emptied.
		/// </summary>
		public void UpdateView()
		{
			if (m_DBHandler.Table != null)
			{
				DataTable dtCopy = null ;
				if (m_DBHandler.DataTable != null)
				{
					// Working on a copy keeps edits, the print column and the quantities out of
					// the handler's table.
					dtCopy = m_DBHandler.DataTable.Copy();
					UpdatePreview();

					UpdateCtrlView() ;
					UpdateSettings(dtCopy) ;
					AddPrintColumn(dtCopy) ;
					DataView dvDocDb = dtCopy.DefaultView;
					int iPositionCol = dtCopy.Columns.IndexOf(PrintColumnName);
					foreach( DataRowView drv in dvDocDb)
					{
						// The column's DefaultValue is a single IconTextValue instance, so without this
						// loop every row would share that one object and checking one row would
						// check them all. Each row gets its own instance here.
						IconTextValue newVal = new IconTextValue(); // !do not use null!
						drv[iPositionCol] = newVal;						
					}
					DatabaseControl.Table = null;
					DatabaseControl.DataTable = dtCopy;					
					LastFilter = m_DBHandler.Table.Filter ;
					LastConnectionString = m_DBHandler.DataBase.ConnectionString ;
				}
			}
			else
			{
				DatabaseControl.DataTable = null;
			}
		}

		/// <summary>
		/// Copy DataTableSrc to a new table with the same field structure
		/// </summary>
		/// <param name="DataTableSrc"></param>
		/// <returns></returns>
		private DataTable CopyDataTable(DataTable DataTableSrc)
		{
			// Columns copy type, null rule, default, caption, read-only flag and maximum length.
			// Rows are taken from Rows as value arrays, so any sort or filter on the source view
			// is not applied.
			DataTable DataTableDest = new DataTable(DataTableSrc.TableName);
			for(int i=0;i<DataTableSrc.Columns.Count;i++)
			{
				DataColumn Src = DataTableSrc.Columns[i];
				DataColumn Dest = new DataColumn(Src.ColumnName, Src.DataType);
				Dest.AllowDBNull = Src.AllowDBNull  ;
				Dest.DefaultValue = Src.DefaultValue  ;
				Dest.Caption = Src.Caption ;
				Dest.ReadOnly = Src.ReadOnly ;
				Dest.MaxLength = Src.MaxLength ;
				DataTableDest.Columns.Add(Dest) ;
			}
			DataRowCollection drcDataSrc = DataTableSrc.Rows;
			DataRowCollection drcDataDest = DataTableDest.Rows;
			foreach(DataRow drnext in drcDataSrc)
			{
				drcDataDest.Add(drnext.ItemArray);
			}
			return DataTableDest;
		}

		/// <summary>
		/// Repaints the view with the grid of records, whose state icons follow the print (under
		/// Mono a Refresh repaints the children of the control but not their own children).
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();
			DatabaseControl.GridDbTable.Refresh();
		}

		/// <summary>
		/// Lays out the lower area from the two panel flags. Preview alone fills it; both share it
		/// with the splitter between them. With neither, the outer panel hides and the grid fills
		/// the control; otherwise the grid docks at the bottom.
		/// </summary>
		private void UpdateCtrlView()
		{
			if (!panelSettings.Visible && panelPreviewLabel.Visible)
				panelPreviewLabel.Dock = DockStyle.Fill ;
			else
				panelPreviewLabel.Dock = DockStyle.Right ;
			splitterPreview.Visible = panelPreviewLabel.Visible && panelSettings.Visible ;
			if (!panelSettings.Visible && !panelPreviewLabel.Visible)
			{
				panelSettingAndPreview.Visible = false ;
				panelGrid.Dock = DockStyle.Fill ;
			}
			else
			{
				panelSettingAndPreview.Visible = true ;
				panelGrid.Dock = DockStyle.Bottom ;
			}
		}

		/// <summary>
		/// With no image and no swap in progress, paints a square in the Info colour, sized to the
		/// smaller side and centred, and writes the localized no-preview text over it. Example: a
		/// 300 by 200 box gets a 200 by 200 square at x 50, y 0.
		/// </summary>
		private void pbPreviewLabel_Paint(object sender, PaintEventArgs e)
		{
			if (pbPreviewLabel.Image == null)
			{
				if ((pbPreviewLabel.Tag == null) || (pbPreviewLabel.Tag.ToString() != "Releasing"))
				{
					// Tag == Releasing when the old image is free, the new one is loaded or not yet.
					System.Drawing.StringFormat SFormat = System.Drawing.StringFormat.GenericDefault;
					SFormat.Alignment = StringAlignment.Center ;
					int size = System.Math.Min(pbPreviewLabel.Width, pbPreviewLabel.Height);
					e.Graphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.SystemColors.Info), 
						pbPreviewLabel.Width/2-size/2, pbPreviewLabel.Height/2-size/2, size, size);
                    ResMgr ResManager = new ResMgr("DaldaNix.Resource", this.GetType().Assembly);
					string Text = ResManager.GetString("NoPreview");
					e.Graphics.DrawString(Text, new System.Drawing.Font(panelPreviewLabel.Font.Name, 12), new System.Drawing.SolidBrush(System.Drawing.Color.Black), pbPreviewLabel.ClientRectangle, SFormat);
				}
			}
		}
	}
}
