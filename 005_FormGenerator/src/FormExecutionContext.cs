///////////////////////////////////////////////////////////////////////
//
// FormExecutionContext.cs
//
///////////////////////////////////////////////////////////////////////

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Data;
using System.Windows.Forms;
using PropertyDescriptorNameSpace;
using FormDescriptorNameSpace;
using FormDataNameSpace;
using Action = FormDataNameSpace.Action;

namespace FormGenerator
{
	/// <summary>
	/// Binds a generated form document to its live WinForms window. It wires window and control
	/// events, and pushes control edits back into form contents and variables. Variables that are
	/// not form variables are forwarded to the connection object through reflected calls. Controls
	/// are refreshed when their declared dependencies match what changed. It also steps grids row
	/// by row across their selected rows for printing.
	/// </summary>
	public class FormExecutionContext
	{
		/// <summary>
		/// The plugin and connection are reached only through reflection, so these types supply the
		/// MethodInfo lookups made in the constructor.
		/// </summary>
		private Type typeFormPlugin;
		private Type typeConnection;
		private object FormPlugin;
		private object Connection;
		private FormDocumentDescriptor Form;
		private FormGenerator FormGenerator;
		/// <summary>
		/// Each method is resolved by exact public name in the constructor; GetMethod yields null
		/// when the type has no such method.
		/// </summary>
		private MethodInfo methGetVariableValue;
		private MethodInfo methSetVariableValue;
		private MethodInfo methPerformAction;
		private MethodInfo methSetActiveDocument;

		/// <summary>
		/// Maps each WinForms control instance to its FormControlElement so event handlers can turn
		/// a sender back into its element without scanning the element list.
		/// </summary>
		private Hashtable hashTableControls;
		/// <summary>
		/// Flat list of every object in the form graph that carries a DependenciesAttribute, filled
		/// by UpdateDependencies and scanned by UpdateForm on every change.
		/// </summary>
		private ObjectDependenciesCollection FormDependencies;
		/// <summary>
		/// True only while the constructor runs Form.UpdateForm, so Control_TextChanged ignores
		/// text set while filling controls and does not write it back into contents.
		/// </summary>
		private bool InitialUpdate = false;
		/// <summary>
		/// One shared instance used as the lookup key for AttributeCollection.Contains when
		/// UpdateDependencies decides which properties to skip.
		/// </summary>
		private XmlIgnoreAttribute XmlIgnoreAttribute = new XmlIgnoreAttribute();

		[DllImport("user32.dll")]
		public static extern int MsgWaitForMultipleObjects(int nCount, int pHandles, bool bWaitAll, int dwMilliseconds, int dwWakeMask);

		/// <summary>
		/// Setup order matters: variables get defaults first, then the control map, events and
		/// dependency list are built, then one full update runs, and only then is the window shown
		/// and activated.
		/// </summary>
		public FormExecutionContext(FormDocumentDescriptor Form, FormGenerator FormGenerator, 
									Type typeFormPlugin, Type typeConnection, object FormPlugin, object Connection)
		{
			this.Form = Form;
			this.FormGenerator = FormGenerator;
			this.typeFormPlugin = typeFormPlugin;
			this.typeConnection = typeConnection;
			this.FormPlugin = FormPlugin;
			this.Connection = Connection;

			// These lookups happen before any event is wired, because every handler below invokes
			// them.
			methGetVariableValue = typeConnection.GetMethod("GetVariableValue");
			methSetVariableValue = typeConnection.GetMethod("SetVariableValue");
			methPerformAction 	 = typeFormPlugin.GetMethod("PerformAction");
			methSetActiveDocument = typeConnection.GetMethod("SetActiveDocument");

			// Init variables and events
			InitVariables();
			// When the attached label changes, connection variables are re-initialised and all
			// dependent controls are refreshed.
			Form.FormDatas.AttachedLabelChanged += new FormDatas.ChangeEventHandler(AttachedLabelChanged);

			// Build Hash Table to Find Elements from controls
			FormDependencies = new ObjectDependenciesCollection();
			// Built before any handler is attached, so every event raised afterwards can find its
			// element.
			hashTableControls = new Hashtable();
			foreach (FormControlElement Element in Form.FormWindowElement.FormControlElements)
				hashTableControls[Element.Control] = Element;

			DefineFormWindowElementEvents();
			// Define Control and Control Event
			foreach (FormControlElement Element in Form.FormWindowElement.FormControlElements)
				DefineFormControlElementEvents(Element);

			// Clearing first keeps the walk from Form, which has no parent, as the only source of
			// entries.
			FormDependencies.Clear();
			UpdateDependencies(Form, null);
			// Update all the data
			InitialUpdate = true;
			// Wrapped by InitialUpdate so the text changes this produces are not copied back into
			// contents.
			Form.UpdateForm();
			InitialUpdate = false;
			
			// The window is shown only after all wiring and the first update, so the user never
			// sees unfilled controls.
			Form.FormWindowElement.WinUIForm.Visible = true;
			Form.FormWindowElement.WinUIForm.Activate();
		}

		private void DefineFormWindowElementEvents()
		{
			// Load runs the window's OnLoad actions, Closing runs its OnUnload actions, and
			// Activated reports the attached document to the connection.
			Form.FormWindowElement.WinUIForm.Load +=new EventHandler(WindowForm_Load);
			Form.FormWindowElement.WinUIForm.Closing +=new System.ComponentModel.CancelEventHandler(WindowForm_UnLoad);
			Form.FormWindowElement.WinUIForm.Activated +=new EventHandler(WindowForm_Activated);
		}

		private void WindowForm_Load(object sender, System.EventArgs e)
		{
			// Each action goes to the plugin's PerformAction with the arguments (generator, this
			// context, form, action). After each one, a full refresh runs with a null name, so
			// every variable-based Contents dependency matches.
			if (Form.FormWindowElement.FormWindow.Actions.OnLoad != null)
			{
				foreach (Action Action in Form.FormWindowElement.FormWindow.Actions.OnLoad)
				{
					methPerformAction.Invoke(FormPlugin, new object[4] {FormGenerator, this, Form, Action});
					UpdateForm(Dependency.enumReference.Contents | Dependency.enumReference.FormControl | 
								Dependency.enumReference.Datas, null);
				}
			}
		}

		/// <summary>
		/// Runs the OnUnload actions while the window is closing; the cancel flag in e is left
		/// unchanged.
		/// </summary>
		private void WindowForm_UnLoad(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (Form.FormWindowElement.FormWindow.Actions.OnUnload != null)
			{
				foreach (Action Action in Form.FormWindowElement.FormWindow.Actions.OnUnload)
				{
					methPerformAction.Invoke(FormPlugin, new object[4] {FormGenerator, this, Form, Action});
					UpdateForm(Dependency.enumReference.Contents | Dependency.enumReference.FormControl |
								Dependency.enumReference.Datas, null);
				}
			}
		}

		/// <summary>
		/// Skipped when the connection has no SetActiveDocument method or the form has no attached
		/// label; otherwise passes the label's full path for this form.
		/// </summary>
		private void WindowForm_Activated(object sender, System.EventArgs e)
		{
			if (methSetActiveDocument != null) 
				if (Form != null && Form.FormDatas.AttachedLabel != null)
					methSetActiveDocument.Invoke(Connection, new object[] {Form.FormDatas.AttachedLabel.GetFullPathName(Form)});
		}

		/// <summary>
		/// Every control gets TextChanged and Click handlers. List and combo boxes also report
		/// selection changes, and grids report cell and data source changes.
		/// </summary>
		private void DefineFormControlElementEvents(FormControlElement Element)
		{
			Element.Control.TextChanged +=new EventHandler(Control_TextChanged);
			Element.Control.Click +=new EventHandler(Control_Click);
			if (Element.FormControl.Type == ControlType.ListBox)
				((ListBox)Element.Control).SelectedValueChanged +=new EventHandler(ListBox_SelectedValueChanged);
			if (Element.FormControl.Type == ControlType.ComboBox)
				((ComboBox)Element.Control).SelectedValueChanged +=new EventHandler(ComboBox_SelectedValueChanged);
			if (Element.FormControl.Type == ControlType.DataGrid) 
			{
				if (Element.Control is DataGrid) 
				{
					// ColumnChanged can only be hooked when the grid is already bound to a
					// DataTable; DataGrid_DataSourceChanged hooks tables bound later.
					if ((((DataGrid)Element.Control).DataSource as DataTable) != null)
						((DataTable)((DataGrid)Element.Control).DataSource).ColumnChanged +=new DataColumnChangeEventHandler(DataGrid_ColumnChanged);
					((DataGrid)Element.Control).DataSourceChanged +=new EventHandler(DataGrid_DataSourceChanged);
					((DataGrid)Element.Control).CurrentCellChanged +=new EventHandler(DataGrid_SelectionChanged);
				}
			}
			// Handlers attach to the database control's inner grid, so their sender is that inner
			// DataGrid rather than the mapped control.
			if (Element.FormControl.Type == ControlType.DataBaseControl) 
			{
				((Dravenex.Database.Forms.DataBaseControl)Element.Control).GridDbTable.CurrentCellChanged +=new EventHandler(GridDbTable_SelectionChanged);
				((Dravenex.Database.Forms.DataBaseControl)Element.Control).GridDbTable.DataSourceChanged +=new EventHandler(GridDbTable_DataSourceChanged);
			}
		}

		/// <summary>
		/// Copies the control's current state into the element's contents, except during the
		/// constructor's initial fill.
		/// </summary>
		private void Control_TextChanged(object sender, System.EventArgs e)
		{
			if (!InitialUpdate) 
			{
				Control Control = (Control)sender;
				FormControlElement Element = GetFormElement(Control);
				Element.FormControl.UpdateContentsWithControl(Form, Element.Contents, Control);
			}
		}

		/// <summary>
		/// The control's state is copied into contents before any action runs, so the plugin sees
		/// current values. "Actions" is looked up by name through TypeDescriptor because not every
		/// form control type exposes it.
		/// </summary>
		private void Control_Click(object sender, System.EventArgs e)
		{
			Control Control = (Control)sender;
			FormControlElement Element = GetFormElement(Control);
			if (Element != null) 
			{
				FormControl FormControl = Element.FormControl;
				PropertyDescriptor ActionsPD = TypeDescriptor.GetProperties(FormControl)["Actions"];

				Element.FormControl.UpdateContentsWithControl(Form, Element.Contents, Control);	
				if (ActionsPD != null)
				{
					ActionCollection Actions = (ActionCollection)ActionsPD.GetValue(FormControl);
					if (Actions != null) 
					{
						foreach (Action Action in Actions) 
						{
							methPerformAction.Invoke(FormPlugin, new object[4] {FormGenerator, this, Form, Action});
							UpdateForm(Dependency.enumReference.Contents | Dependency.enumReference.FormControl |
										Dependency.enumReference.Datas, null);
						}
					}
				}

				// A link label additionally launches a browser process with its NavigateURL as the
				// argument.
				if (Element.FormControl.Type == ControlType.LinkLabel) 
				{
					string strURL = ((FormLinkLabel)Element.FormControl).NavigateURL;
					Process.Start("IExplore.exe", strURL);
				}
			}
		}

		/// <summary>
		/// Selection changes in a list box are treated like text edits: the new selection is copied
		/// into the element's contents.
		/// </summary>
		private void ListBox_SelectedValueChanged(object sender, System.EventArgs e)
		{
			Control Control = (Control)sender;
			FormControlElement Element = GetFormElement(Control);

			Element.FormControl.UpdateContentsWithControl(Form, Element.Contents, Control);
		}

		private void ComboBox_SelectedValueChanged(object sender, System.EventArgs e)
		{
			Control Control = (Control)sender;
			FormControlElement Element = GetFormElement(Control);

			Element.FormControl.UpdateContentsWithControl(Form, Element.Contents, Control);
		}
		
		/// <summary>
		/// Runs on CurrentCellChanged. Row-to-variable copying happens only for grids whose data
		/// are text items; other grid kinds only refresh their contents.
		/// </summary>
		private void DataGrid_SelectionChanged(object sender, System.EventArgs e)
		{
			FormControlElement Element = GetFormElement((Control) sender);

			if (Element.FormControl is FormDataGrid) 
			{
				Element.FormControl.UpdateContentsWithControl(Form, Element.Contents, Element.Control);
				if (((FormDataGrid)Element.FormControl).Datas.Type == TableDatas.TypeDatas.TextItems) 
				{
					if (sender is DataGrid) 
					{
						DataGrid Grid = (DataGrid) sender;				
						// Update repaints the grid before CurrentRowIndex is read for the
						// selection.
						Grid.Update();
						int nRow = Grid.CurrentRowIndex;
						PerformGridSelection(Element, nRow);
					}
				}
			}
		}

		/// <summary>
		/// Copies the texts of row nRow into the variables bound to each column, in two passes.
		/// Form variables are set first, then connection variables are sent through
		/// SetVariableValue and stored locally. A name bound to both kinds therefore ends with the
		/// connection pass's value. For example, with row 2 selected, column A bound to form
		/// variable X and column B to connection variable Y, X gets A's item 2 text, then Y is sent
		/// and set. A row of -1 means no current row, and nothing is copied.
		/// </summary>
		private void PerformGridSelection(FormControlElement Element, int nRow)
		{
			if (Element.FormControl.Type == ControlType.DataGrid)
				if (nRow != -1)
					if (((FormDataGrid)Element.FormControl).Datas.Table is TextItemsTableDatas) 
					{
						TextItemsTableDatas TextItemsTableDatas = (TextItemsTableDatas)((FormDataGrid)Element.FormControl).Datas.Table;
						foreach (TextColumn TextColumn in TextItemsTableDatas.Columns) 
							if (TextColumn.AssociatedVariable != null) 
							{
								Variable Variable = Form.FormDatas.Variables[TextColumn.AssociatedVariable];
								if (Variable != null)
									if (Variable.IsFormVariable) 
									{
										string Value = ((TextColumnItem)TextColumn.Items[nRow]).Text;
										Variable.Value = Value;
									}
							}
						foreach (TextColumn TextColumn in TextItemsTableDatas.Columns) 
							if (TextColumn.AssociatedVariable != null) 
							{
								Variable Variable = Form.FormDatas.Variables[TextColumn.AssociatedVariable];
								if (Variable != null)
									if (!Variable.IsFormVariable) 
									{
										string Value = ((TextColumnItem)TextColumn.Items[nRow]).Text;
										methSetVariableValue.Invoke(Connection, new object[] {Variable.Name, Value});
										Variable.Value = Value;
									}
							}
					}
		}

		/// <summary>
		/// The map is keyed by the outer database control, so the handler walks up the parent chain
		/// from the inner grid to find it. The current row is then copied into variables.
		/// </summary>
		private void GridDbTable_SelectionChanged(object sender, System.EventArgs e)
		{
			if (sender is DataGrid) 
			{
				// Find the Grid Table Control
				Control ControlGrid = null;
				Control Control = (Control)sender;
				while (Control != null && !(Control is Dravenex.Database.Forms.DataBaseControl))
					Control = Control.Parent;
				ControlGrid = Control;
				
				FormControlElement Element = GetFormElement(ControlGrid);
				Element.FormControl.UpdateContentsWithControl(Form, Element.Contents, Element.Control);
				DataGrid GridDbTable = (DataGrid)sender;
				int nRow = GridDbTable.CurrentRowIndex;
				PerformDbGridSelection(GridDbTable, nRow);
			}
		}

		/// <summary>
		/// A rebind is handled like a selection change, so variables follow the current row of the
		/// new data.
		/// </summary>
		private void GridDbTable_DataSourceChanged(object sender, System.EventArgs e)
		{
			GridDbTable_SelectionChanged(sender, e);
		}
		
		/// <summary>
		/// Matches each column name to a variable name ignoring case; the first matching variable
		/// in collection order wins. The row is read through the table's DefaultView, so its index
		/// follows the view's order, while the bound check uses Rows.Count.
		/// </summary>
		private void PerformDbGridSelection(DataGrid Grid, int nRow)
		{
			// Fix the value of the grid
			if (nRow != -1 && nRow < ((DataTable)Grid.DataSource).Rows.Count) 
			{
				foreach (DataColumn Column in ((DataTable)Grid.DataSource).Columns) 
				{
					// First Update All forms variable than 
					// Update database variables that could overwrite the variables if 
					// they are bind to both type

					// 1) Find the column name
					string Name = Column.ColumnName;
					// 2) Get the value of the grid
					DataRowView RowView = ((DataTable)Grid.DataSource).DefaultView[nRow];
					if (RowView != null) 
					{
						// The form pass uses plain ToString, so a bool column gives "True" or
						// "False" here.
						string Value = RowView.Row[Column].ToString();
						// 3) Find the Form variable attach
						Variable Variable = null;
						foreach (Variable Var in Form.FormDatas.Variables)
							if (Var.IsFormVariable) 
							{
								if (string.Compare(Var.Name, Name, true) == 0) 
								{
									Variable = Var;
									break;
								}
							}
						if (Variable != null) 
						{
							Variable.Value = Value;
						}
					}
				}
				// Connection variables run after the form pass so their values win for names bound
				// to both kinds.
				foreach (DataColumn Column in ((DataTable)Grid.DataSource).Columns) 
				{
					// First Update All forms variable than 
					// Update database variables that could overwrite the variables if 
					// they are bind to both type

					// 1) Find the column name
					string Name = Column.ColumnName;
					// 2) Get the value of the grid
					DataRowView RowView = ((DataTable)Grid.DataSource).DefaultView[nRow];
					if (RowView != null) 
					{
						string Value = RowView.Row[Column].ToString();
						// For connection variables, bool cells are sent as "1" or "0" instead of
						// "True"/"False".
						if (RowView.Row[Column].GetType() == typeof(bool)) 
						{
							if ((bool)RowView.Row[Column])
								Value = "1";
							else
								Value = "0";
						}
						
						// 3) Find the Database variable attach
						Variable Variable = null;
						foreach (Variable Var in Form.FormDatas.Variables)
							if (!Var.IsFormVariable) 
							{
								if (string.Compare(Var.Name, Name, true) == 0) 
								{
									Variable = Var;
									break;
								}
							}
						if (Variable != null) 
						{
							methSetVariableValue.Invoke(Connection, new object[] {Variable.Name, Value});
							Variable.Value = Value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes an edited cell's ProposedValue into the variable bound by the matching
		/// InputColumnItem. Connection variables are also sent through SetVariableValue. The column
		/// index comes from the table's column list, and the row index from a reference-equality
		/// scan of its rows.
		/// </summary>
		private void DataGrid_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			if (e.Column.Table != null) 
			{
				// Find the column index
				int nColumn = e.Column.Table.Columns.IndexOf(e.Column);
				// Stays -1 when the edited row is not found among the table's rows.
				int nRow = -1;
				// Find the row index
				for (int nRow_ = 0; nRow_ < e.Row.Table.Rows.Count; nRow_++) 
				{
					if (e.Row.Table.Rows[nRow_] == e.Row) 
					{
						nRow = nRow_;
						break;
					}
				}

				// Find the datagrid
				Control Control = null;
				// While a cell is being edited, the focused control can be a child hosted inside
				// the grid, so its parent is used to reach the grid itself.
				if (Form.FormWindowElement.WinUIForm.ActiveControl is DataGrid) 
					Control = Form.FormWindowElement.WinUIForm.ActiveControl; 
				else 
					Control = Form.FormWindowElement.WinUIForm.ActiveControl.Parent;
				FormControlElement Element =  GetFormElement(Control);
				if (Element != null) 
					if (Element.FormControl.Type == ControlType.DataGrid) 
					{
						TableDatas TableData = ((FormDataGrid)Element.FormControl).Datas;
						// Find the InputColumnItem
						ColumnItem Item = TableData.Table.Columns[nColumn].Items[nRow];
						if (Item is InputColumnItem) 
						{
							Contents Contents = ((InputColumnItem)Item).Contents;
							// Find VariableName
							if (Contents.Type == Contents.TypeContents.Variable) 
							{
								string strVariable = ((VariableContents)Contents.Value).VariableName;
								// Find Variable
								if (e.ProposedValue != null) 
								{
									string strValue = e.ProposedValue.ToString();
									Variable Variable = Form.FormDatas.Variables[strVariable];
									if (Variable != null) 
									{
										if (!Variable.IsFormVariable)
											methSetVariableValue.Invoke(Connection, new object[] {strVariable, strValue});
										Variable.Value = strValue;
									}
								}
							}
						}
					}
			}
		}

		// Methods for form methods
		// **************************

		private void InitProgram()
		{
			// The connection's Application property is read by reflection; null is passed to the
			// program when the connection has no such property.
			PropertyInfo propApplication = Connection.GetType().GetProperty("Application");
			object Application = null;
			if (propApplication != null) 
			{
				Application = propApplication.GetValue(Connection, null);
			}
			Form.FormDatas.Program.Run(Form, Application);
		}

		/// <summary>
		/// Removes child controls one at a time from the front until the collection is empty, then
		/// closes the window.
		/// </summary>
		public void CloseForm()
		{
			if (Form != null) 
				if (Form.FormWindowElement.WinUIForm != null) 
				{
					while (Form.FormWindowElement.WinUIForm.Controls.Count > 0)
						Form.FormWindowElement.WinUIForm.Controls.RemoveAt(0);
					Form.FormWindowElement.WinUIForm.Close();
				}
		}

		/// <summary>
		/// Assigns each variable its default value when it has one; a null default leaves the
		/// current value. The -= before += keeps a repeated call from subscribing Variable_Changed
		/// twice.
		/// </summary>
		private void InitVariables()
		{
			// Set Default value
			foreach (Variable Variable in Form.FormDatas.Variables) 
			{
				// Init Default Value
				if (Variable.DefaultValue != null)
					Variable.Value = String.Copy(Variable.DefaultValue);
				// Just in Case
				Variable.Changed -=new Variable.ChangeEventHandler(Variable_Changed);
				Variable.Changed +=new Variable.ChangeEventHandler(Variable_Changed);
			}
		}

		/// <summary>
		/// Same as InitVariables but only for connection variables, so form variables keep their
		/// values when the attached label changes.
		/// </summary>
		private void InitLabelVariables()
		{
			// Set Default value
			foreach (Variable Variable in Form.FormDatas.Variables) 
			{
				if (!Variable.IsFormVariable) 
				{
					// Init Default Value
					if (Variable.DefaultValue != null)
						Variable.Value = String.Copy(Variable.DefaultValue);
					Variable.Changed -=new Variable.ChangeEventHandler(Variable_Changed);
					Variable.Changed +=new Variable.ChangeEventHandler(Variable_Changed);

				}
			}
		}

		/// <summary>
		/// Copies values by name, only where both the incoming variable and the form's variable are
		/// form variables; other names and kinds are ignored.
		/// </summary>
		public void SetFormVariablesValues(VariableCollection Variables)
		{
			// Find the Variables and set them
			foreach (Variable Variable in Variables) 
			{
				if (Variable.IsFormVariable) 
				{
					Variable Var = Form.FormDatas.Variables[Variable.Name];
					if (Var != null && Var.IsFormVariable) 
					{
						Var.Value = Variable.Value;
					}
				}
			}
		}

		// Others
		// ******
		private FormControlElement GetFormElement(Control Control)
		{
			// With the map built, unknown controls yield null. The linear scan applies only while
			// the map does not exist yet.
			if (hashTableControls != null) 
				return (FormControlElement) hashTableControls[Control];
			else
				foreach (FormControlElement Element in Form.FormWindowElement.FormControlElements) 
					if (Element.Control == Control)
						return Element;
			return null;
		}
		// Printing Functions
		// ******************
		// Move to first printed Label
		public bool MoveFirstPrintedLabel()
		{
			// For each text-item grid and database grid, moves the current row to the first
			// selected row. For example, with rows 0–4 and rows 2 and 4 selected, the current row
			// becomes 2. A grid with no selection keeps its row. The method then waits for
			// previews and returns true.
			foreach (FormControlElement Element in Form.FormWindowElement.FormControlElements) 
			{
				if (Element.FormControl.Type == ControlType.DataGrid) 
				{
					if (((FormDataGrid)Element.FormControl).Datas.Type == TableDatas.TypeDatas.TextItems) 
					{
						if (Element.Control is DataGrid) 
						{
							DataGrid Grid = (DataGrid) Element.Control;
							// Set position to zero
							int i = 0;
							if (Grid.DataSource is DataTable) 
							{
								DataTable Table = (DataTable) Grid.DataSource;
								while (i < Table.Rows.Count && !Grid.IsSelected(i))
									++i;
								if (i < Table.Rows.Count) 
								{
									Grid.CurrentRowIndex = i;
								}
							}
						}
					}
				} 
				else if (Element.FormControl.Type == ControlType.DataBaseControl) 
				{
					if (Element.Control is Dravenex.Database.Forms.DataBaseControl) 
					{
						// Find the DataView for the grid
						Dravenex.Database.Forms.DataBaseControl Control = (Dravenex.Database.Forms.DataBaseControl) Element.Control;
						DataGrid Grid = Control.GridDbTable;
						// Set position to zero
						int i = 0;
						if (Grid.DataSource is DataTable) 
						{
							DataTable Table = (DataTable) Grid.DataSource;
							while (i < Table.Rows.Count && !Grid.IsSelected(i))
								++i;
							if (i < Table.Rows.Count) 
							{
								Grid.CurrentRowIndex = i;
							}
						}
					}
				}
			}
			// Wait for form update
			WaitForUpdate();

			return true;
		}

		// Move to next printed Label
		public bool MoveNextPrintedLabel()
		{
			// Set All Grid to there top position
			ArrayList GridList = new ArrayList();
			foreach (FormControlElement Element in Form.FormWindowElement.FormControlElements) 
			{
				// Get All List of Grid
				if (Element.FormControl.Type == ControlType.DataGrid || Element.FormControl.Type == ControlType.DataBaseControl)
					GridList.Add(Element);
				if (Element.FormControl.Type == ControlType.DataGrid) 
				{
					if (((FormDataGrid)Element.FormControl).Datas.Type == TableDatas.TypeDatas.TextItems) 
					{
						if (Element.Control is DataGrid) 
						{
							DataGrid Grid = (DataGrid) Element.Control;
							int i = Grid.CurrentRowIndex + 1;
							if (Grid.DataSource is DataTable) 
							{
								DataTable Table = (DataTable) Grid.DataSource;
								while (i < Table.Rows.Count && !Grid.IsSelected(i))
									++i;
								if (i < Table.Rows.Count) 
								{
									// Earlier grids are reset before this grid moves, so every
									// earlier combination restarts under the new row.
									ResetPreviousGrids(GridList);

									Grid.CurrentRowIndex = i;
									Grid.Update();

									// Wait for form update
									WaitForUpdate();

									return true;
								}
							}
						}
					}
				} 
				else if (Element.FormControl.Type == ControlType.DataBaseControl) 
				{
					if (Element.Control is Dravenex.Database.Forms.DataBaseControl) 
					{
						// Find the DataView for the grid
						Dravenex.Database.Forms.DataBaseControl Control = (Dravenex.Database.Forms.DataBaseControl) Element.Control;
						DataGrid Grid = Control.GridDbTable;
						int i = Grid.CurrentRowIndex + 1;
						if (Grid.DataSource is DataTable) 
						{
							DataTable Table = (DataTable) Grid.DataSource;
							while (i < Table.Rows.Count && !Grid.IsSelected(i))
								++i;
							if (i < Table.Rows.Count) 
							{
								ResetPreviousGrids(GridList);

								Grid.CurrentRowIndex = i;
								Grid.Update();
								
								// Wait for form update
								WaitForUpdate();

								return true;
							}
						}
					}
				}
			}

			return false;
		}

		// Set Previous Grids to zero position
		private void ResetPreviousGrids(ArrayList GridList)
		{
			// Stopping at Count - 1 skips the last entry, which is the grid being advanced.
			for (int i = 0; i < GridList.Count - 1; i++ ) 
			{
				if (GridList[i] is FormControlElement) 
				{
					FormControlElement Element = (FormControlElement)GridList[i];
					// Get the DataBase
					DataGrid Grid = null;
					if (Element.Control is DataGrid) 
						Grid = (DataGrid)Element.Control; 
					else if (Element.Control is Dravenex.Database.Forms.DataBaseControl) 
					{
						Dravenex.Database.Forms.DataBaseControl DBControl = (Dravenex.Database.Forms.DataBaseControl)Element.Control;
						Grid = DBControl.GridDbTable;
					}

					if (Grid.DataSource is DataTable) 
					{
						DataTable Table = (DataTable) Grid.DataSource;
						// Set position to zero
						int nRow = 0;
						// Find the first selected row of the table
						while (nRow < Table.Rows.Count && !Grid.IsSelected(nRow))
							++nRow;
						if (nRow < Table.Rows.Count)
							Grid.CurrentRowIndex = nRow;
					}
				}
			}
		}

		// Others

		// Test Dependencies values
		private void UpdateForm(Dependency.enumReference ReferenceChanged, string ObjectNameChanged)
		{
			foreach (ObjectDependencies Dependence in FormDependencies)
				foreach (Dependency Dependency in Dependence.Dependencies) 
					if ((Dependency.Reference & ReferenceChanged) != 0)
					{
						// Only a Reference equal to Contents alone gets the name test; combined
						// flags pass on overlap.
						if (Dependency.Reference == Dependency.enumReference.Contents) 
						{
							bool bFound = false;
							if (Dependency.Status != null && Dependency.Status != string.Empty) 
							{
								int nIndex = Dependency.Status.IndexOf(ObjectDependencies.strVariablesUsed);
								if (nIndex != -1) 
								{
									if (ObjectNameChanged != null) 
									{
										nIndex += ObjectDependencies.strVariablesUsed.Length;
										string strSearchSpace = Dependency.Status.Substring(nIndex);
										// A hit counts only if the name ends at the end of the
										// list or before VariableNameSep. For example, with list
										// "Total" followed by the separator and "Count", "Count"
										// matches at the end. "Tot" is followed by 'a', the search
										// moves on, finds nothing, and the dependency is skipped.
										nIndex = strSearchSpace.IndexOf(ObjectNameChanged);
										// Search the next character to see if there is a separator
										while (nIndex != -1 && !bFound)
										{
											int nEnd = nIndex + ObjectNameChanged.Length;
											if (nEnd == strSearchSpace.Length || strSearchSpace[nEnd] == ObjectDependencies.VariableNameSep)
												bFound = true;
											else
												nIndex = strSearchSpace.IndexOf(ObjectNameChanged, nIndex + 1);
										}
									} else 
										bFound = true;
								}
							}
							if (!bFound)
								continue;
						}

						FormControl FormControl = null;
						FormControlElement ElementControl = null;

						FormWindow FormWindow = null;
						FormWindowElement ElementWindow = null;
						
						FormDatas FormDatas = null;

						// The owner decides what gets refreshed. A FormControl's parent from
						// UpdateDependencies is its element, and a FormWindow's parent is its
						// window element.
						if (Dependence.Object is FormControl) 
						{
							FormControl = (FormControl) Dependence.Object;
							ElementControl = (FormControlElement) Dependence.Parent;
						}
						else if (Dependence.Object is FormControlElement) 
						{
							ElementControl = (FormControlElement) Dependence.Object;
							FormControl =   ElementControl.FormControl;
						}
						else if (Dependence.Object is FormWindow) 
						{
							FormWindow = (FormWindow) Dependence.Object;
							ElementWindow = (FormWindowElement) Dependence.Parent;
						}
						else if (Dependence.Object is FormDatas) 
						{
							FormDatas = (FormDatas) Dependence.Object;
						}

						if (FormControl != null) 
						{
							// Dependency.Update names the refresh to run; an unrecognised name
							// does nothing.
							if (Dependency.Update == "UpdateContents") 
								FormControl.UpdateControlWithContents(Form, ElementControl.Contents, ElementControl.Control);
							else if (Dependency.Update == "UpdateFormControl")
								FormControl.UpdateControlWithFormControl(Form, ElementControl.Control);
							else if (Dependency.Update == "UpdateDatas")
								FormControl.UpdateControlWithDatas(Form, ElementControl.Control);
						} 
						else if (FormWindow != null) 
						{
							if (Dependency.Update == "UpdateFormWindow")
								FormWindow.UpdateWindowWithFormWindow(Form, ElementWindow.WinUIForm);
						} 
						else if (FormDatas != null) 
						{
							if (Dependency.Update == "Update")
								FormDatas.Update(Form);
						}
					}
		}

		/// <summary>
		/// Pushes contents into every control regardless of dependencies.
		/// </summary>
		private void UpdateAllUIControl()
		{
			// Update all UI Controlss
			foreach (FormControlElement Element in Form.FormWindowElement.FormControlElements)
				Element.FormControl.UpdateControlWithContents(Form, Element.Contents, Element.Control);
		}

		/// <summary>
		/// For each preview box, pumps window messages and sleeps 50 ms per round until it reports
		/// IsPreviewDone; returns at once when there is none.
		/// </summary>
		private void WaitForUpdate()
		{
			foreach (FormControlElement Element in Form.FormWindowElement.FormControlElements)
				if (Element.FormControl.Type == ControlType.PreviewBox) 
				{
					while (!((FormPreviewBox)Element.FormControl).IsPreviewDone) 
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(50);
					}
				}
		}

		private void FormExecutionContext_SelectedValueChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Every change refreshes Contents dependencies naming this variable. A connection variable
		/// is also sent through SetVariableValue and refreshes Datas dependencies too.
		/// </summary>
		private void Variable_Changed(Variable Variable)
		{
			Dependency.enumReference FindReference = Dependency.enumReference.Contents;

			if (!Variable.IsFormVariable) 
			{
				if (methSetVariableValue != null) 
				{
					methSetVariableValue.Invoke(FormDatas.Connection, new object[] {Variable.Name, Variable.Value});
				}
				FindReference |= Dependency.enumReference.Datas;
			}

			UpdateForm(FindReference, Variable.Name);
		}

		/// <summary>
		/// Walks the form object graph depth-first. Each object whose type, including inherited
		/// attributes, carries a DependenciesAttribute is registered with its parent. List items
		/// recurse with the list as parent; other objects recurse through every non-null property
		/// not marked XmlIgnore.
		/// </summary>
		private void UpdateDependencies(object Object1, object Parent)
		{
			object Object2;
			object[] Customs = Object1.GetType().GetCustomAttributes(typeof(DependenciesAttribute), true);
			if (Customs != null && Customs.GetLength(0) > 0) 
			{
				// Only the first DependenciesAttribute found on the type is used.
				Dependency[] Dependencies = ((DependenciesAttribute[])Customs)[0].Dependencies;
				FormDependencies.Add(new ObjectDependencies(Object1, Dependencies, Parent));
			}
			if (Object1 is IList) 
			{
				for (int i = 0; i < ((IList)Object1).Count; i++) 
				{
					Object2 = ((IList)Object1)[i];

					UpdateDependencies(Object2, Object1);
				}
			} 
			else 
			{
				PropertyDescriptorCollection myProperties = TypeDescriptor.GetProperties(Object1);

				foreach (PropertyDescriptor myProperty in myProperties)
				{
					AttributeCollection atts = myProperty.Attributes ;
					if (!atts.Contains(XmlIgnoreAttribute)) 
					{
						Object2 = myProperty.GetValue(Object1);
						if (Object2 != null)
						{
							UpdateDependencies(Object2, Object1);
						}
					}
				}
			}
		}

		/// <summary>
		/// Re-initialises connection variables for the new label, then refreshes all contents,
		/// control and data dependencies with no name filter.
		/// </summary>
		private void AttachedLabelChanged()
		{
			InitLabelVariables();
			UpdateForm(Dependency.enumReference.Contents | Dependency.enumReference.FormControl | Dependency.enumReference.Datas, null);
		}

		/// <summary>
		/// Hooks ColumnChanged on a newly bound DataTable so edits in the new data still reach
		/// their variables.
		/// </summary>
		private void DataGrid_DataSourceChanged(object sender, System.EventArgs e)
		{
			if (sender is DataGrid) 
			{
				if ((((DataGrid)sender).DataSource as DataTable) != null)
					((DataTable)((DataGrid)sender).DataSource).ColumnChanged +=new DataColumnChangeEventHandler(DataGrid_ColumnChanged);
			}
		}
	}
}
