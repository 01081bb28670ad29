/*
 * Stores the design settings of a database grid control and copies them between the form
 * description and a live DataBaseControl. The grid colors are read back from the live grid by
 * UpdateFormControlWithControl and applied again by UpdateControlWithFormControl.
 * UpdateControlWithDatas points the control at the configured database, table, filter and view.
 * UpdateContentsWithControl turns the grid's current row into one text value and writes it into
 * the element's fixed text or into a form variable.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

using FormDataNameSpace;
using Dravenex.Database.Forms;
using PropertyDescriptorNameSpace;

namespace FormDescriptorNameSpace
{
	/// <summary>
	/// Summary description for FormDataBaseControl.
	/// </summary>
	public class FormDataBaseControl : FormControl
	{
		/// <summary>
		/// Goes between column values in the text built from the selected row.
		/// </summary>
		char			Separator = '|';
		FormColor		gridBackColor		= null;
		FormColor		gridForeColor		= null;
		FormColor		gridHeaderBackColor	= null;
		FormColor		gridHeaderForeColor	= null;
		FormColor		gridSelectionBackColor = null;
		FormColor		gridSelectionForeColor = null;
		bool			showDBSelection			= true;
		bool			showTableLookupSelection = true;
		DataBaseTableDatas	dataBaseDatas		= null;

		public FormDataBaseControl()
		{
			gridBackColor			= new FormColor();
			gridForeColor			= new FormColor();
			gridHeaderBackColor		= new FormColor();
			gridHeaderForeColor		= new FormColor();
			gridSelectionBackColor	= new FormColor();
			gridSelectionForeColor	= new FormColor();
			dataBaseDatas			= new DataBaseTableDatas();
		}

		[PropertyOrder(52)]
		public FormColor GridBackColor
		{
			get
			{
				return gridBackColor;
			}
			set
			{
				gridBackColor = value;
			}
		}
		[PropertyOrder(53)]
		public FormColor GridForeColor
		{
			get
			{
				return gridForeColor;
			}
			set
			{
				gridForeColor = value;
			}
		}
		[PropertyOrder(54)]
		public FormColor GridHeaderBackColor
		{
			get
			{
				return gridHeaderBackColor;
			}
			set
			{
				gridHeaderBackColor = value;
			}
		}
		[PropertyOrder(55)]
		public FormColor GridHeaderForeColor
		{
			get
			{
				return gridHeaderForeColor;
			}
			set
			{
				gridHeaderForeColor = value;
			}
		}
		[PropertyOrder(56)]
		public FormColor GridSelectionBackColor
		{
			get
			{
				return gridSelectionBackColor;
			}
			set
			{
				gridSelectionBackColor = value;
			}
		}
		[PropertyOrder(57)]
		public FormColor GridSelectionForeColor
		{
			get
			{
				return gridSelectionForeColor;
			}
			set
			{
				gridSelectionForeColor = value;
			}
		}
		[PropertyOrder(70)]
		public bool ShowDBSelection
		{
			get
			{
				return showDBSelection;
			}
			set
			{
				showDBSelection = value;
			}
		}
		[PropertyOrder(80)]
		public bool ShowTableLookupSelection
		{
			get
			{
				return showTableLookupSelection;
			}
			set
			{
				showTableLookupSelection = value;
			}
		}
		[PropertyOrder(90)]
		public DataBaseTableDatas DataBaseDatas
		{
			get
			{
				return dataBaseDatas;
			}
			set
			{
				dataBaseDatas = value;
			}
		}

		/// <summary>
		/// Builds text from the grid's current row and stores it in the element's contents. If
		/// there is no current row, or the grid is not bound to a DataTable, the text stays null
		/// and null is stored.
		/// </summary>
		public override void UpdateContentsWithControl(FormDocumentDescriptor Form, Contents Contents, Control Control)
		{
			base.UpdateContentsWithControl(Form, Contents, Control);
			if (Control is Dravenex.Database.Forms.DataBaseControl)
			{
				DataGrid	grid	= ((Dravenex.Database.Forms.DataBaseControl)Control).GridDbTable;
				int			n		= grid.CurrentRowIndex;
				string		text	= null;

				// The row index is checked against Rows.Count, but the row itself is read through
				// DefaultView.
				if (grid.DataSource is System.Data.DataTable)
					if (n >= 0 && n < ((System.Data.DataTable)grid.DataSource).Rows.Count)
					{
						System.Data.DataRowView	Row	= ((System.Data.DataTable)grid.DataSource).DefaultView[n];
						for (int i = 0;i < ((System.Data.DataTable)grid.DataSource).Columns.Count;i++)
						{
							// Each cell is followed by " | ". For a row of "A" and 5 this builds
							// "A | 5 | ", and the next step cuts the last three characters to give
							// "A | 5".
							text	+= Row[i];
							text	+= " " + Separator.ToString() + " ";
						}
						text	= text.Substring(0, text.Length - 3);
					}

				// Fixed contents get the text directly. Variable contents update the named form
				// variable only if that variable exists, and an unknown name is ignored.
				switch (Contents.Type)
				{
					case Contents.TypeContents.Fixed:
						((FixedContents)Contents.Value).Text	= text;
						break;

					case Contents.TypeContents.Variable:
						string	variableName	= ((VariableContents)Contents.Value).VariableName;
						Variable	variable	= Form.FormDatas.Variables[variableName];

						if (variable != null)
						{
							variable.Value			= text;
						}
						break;
				}
			}
		}
		/// <summary>
		/// Captures the live grid's six colors into the FormColor fields so that the form
		/// description matches what the designer shows.
		/// </summary>
		public override void UpdateFormControlWithControl(FormDocumentDescriptor Form, Control Control)
		{
			base.UpdateFormControlWithControl(Form, Control);
			if (Control != null)
			{
				gridBackColor.SetColor(((Dravenex.Database.Forms.DataBaseControl)Control).GridDbTable.BackColor);
				gridForeColor.SetColor(((Dravenex.Database.Forms.DataBaseControl)Control).GridDbTable.ForeColor);
				gridHeaderBackColor.SetColor(((Dravenex.Database.Forms.DataBaseControl)Control).GridDbTable.HeaderBackColor);
				gridHeaderForeColor.SetColor(((Dravenex.Database.Forms.DataBaseControl)Control).GridDbTable.HeaderForeColor);
				gridSelectionBackColor.SetColor(((Dravenex.Database.Forms.DataBaseControl)Control).GridDbTable.SelectionBackColor);
				gridSelectionForeColor.SetColor(((Dravenex.Database.Forms.DataBaseControl)Control).GridDbTable.SelectionForeColor);
			}
		}
		/// <summary>
		/// Pushes the stored settings onto the live control and forces it into view-only mode.
		/// </summary>
		public override void UpdateControlWithFormControl(FormDocumentDescriptor Form, Control Control)
		{
			base.UpdateControlWithFormControl(Form, Control);
			Dravenex.Database.Forms.DataBaseControl	dataBaseControl	= (Dravenex.Database.Forms.DataBaseControl)Control;
			dataBaseControl.SetInputControlForeColor(ForeColor.GetColor());
			dataBaseControl.Mode			= Dravenex.Database.Forms.DataBaseControl.EnumMode.ViewOnly;
			dataBaseControl.GridDbTable.BackColor				= gridBackColor.GetColor();
			// The alternating row color uses the plain back color, so the rows have no striping.
			dataBaseControl.GridDbTable.AlternatingBackColor	= gridBackColor.GetColor();
			dataBaseControl.GridDbTable.ForeColor				= gridForeColor.GetColor();
			dataBaseControl.GridDbTable.HeaderBackColor			= gridHeaderBackColor.GetColor();
			dataBaseControl.GridDbTable.HeaderForeColor			= gridHeaderForeColor.GetColor();
			dataBaseControl.GridDbTable.SelectionBackColor		= gridSelectionBackColor.GetColor();
			dataBaseControl.GridDbTable.SelectionForeColor		= gridSelectionForeColor.GetColor();
			// Called after all the color assignments so the grid's table styles pick up the new
			// values.
			dataBaseControl.GridDbTable.UpdateTableStylesColor();
			dataBaseControl.ShowDbSelectionControls			= showDBSelection;
			dataBaseControl.ShowTableLookupControls			= showTableLookupSelection;
		}
		/// <summary>
		/// Refreshes dataBaseDatas first, then changes the database, table and query on the control
		/// only where they differ from the stored values.
		/// </summary>
		public override void UpdateControlWithDatas(FormDocumentDescriptor Form, Control Control)
		{
			base.UpdateControlWithDatas(Form, Control);
			Dravenex.Database.Forms.DataBaseControl	dataBaseControl	= (Dravenex.Database.Forms.DataBaseControl)Control;

			dataBaseDatas.Update();

			bool	tableNameChanged	= false;
			// A database change marks the table as changed, so the table is assigned again even
			// when its name is the same.
			if (dataBaseControl.DataBase != dataBaseDatas.DbConnection.DataBase)
			{
				dataBaseControl.DataBase	= dataBaseDatas.DbConnection.DataBase;
				tableNameChanged			= true;
			}
			if (tableNameChanged || (dataBaseControl.Table != dataBaseDatas.Table))
				dataBaseControl.Table		= dataBaseDatas.Table;

			// The query is synchronised when a filter is set, or when the control already has a
			// query control that may need clearing with a null filter.
			if ((dataBaseDatas.Filter != null) || (dataBaseControl.QueryControl != null))
			{
				if (dataBaseControl.Query != dataBaseDatas.Filter)
					dataBaseControl.Query	= dataBaseDatas.Filter;
			}

			dataBaseControl.ShowContextMenuChangesManagement	= true;

			if (dataBaseDatas.View != null)
			{
				// The edit, new-row and delete permissions apply only when the grid is bound to a
				// DataTable. Column auto-width is set whenever a view exists.
				if (dataBaseControl.GridDbTable.DataSource is System.Data.DataTable)
				{
					dataBaseControl.AllowEditTable		= dataBaseDatas.View.AllowEdit;
					dataBaseControl.AllowNewTableRow	= dataBaseDatas.View.AllowNewRow;
					dataBaseControl.AllowDeleteTableRow = dataBaseDatas.View.AllowDeleteRow;
				}
				dataBaseControl.GridDbTable.ColumnsAutoWidthMode	= dataBaseDatas.View.ColumnsAutoWidthMode;
			}
			dataBaseControl.Refresh();
		}
	}
}
