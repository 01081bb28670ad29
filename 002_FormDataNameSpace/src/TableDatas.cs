/*
 * Models the data behind a form table and turns it into a System.Data.DataTable. TableDatas holds
 * a kind selector, the matching TypeOfTableDatas implementation and the DataTable. Update forwards
 * to the implementation, which first pads every column to the same item count and then rebuilds
 * the DataTable's columns and rows. TextItemsTableDatas copies fixed texts. VariablesTableDatas
 * builds a variable/value list from the form's variables, reached by reflection on the form
 * object, and reads their current values into the rows. DataBaseTableDatas and DataBaseTableView
 * hold settings for a database-backed table and do not derive from TypeOfTableDatas.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Data;
using System.Reflection;

using PropertyDescriptorNameSpace;
using System.Diagnostics;

namespace FormDataNameSpace
{
	[TypeConverter(typeof(TableDatasConverter))]
    [Description("")]
    [XmlInclude(typeof(TextColumn))]
    [XmlInclude(typeof(InputColumn))]
    [XmlInclude(typeof(TextColumnCollection))]
    [XmlInclude(typeof(InputColumnCollection))]
    [XmlInclude(typeof(TextColumnItem))]
    [XmlInclude(typeof(InputColumnItem))]
    [XmlInclude(typeof(TextColumnItemCollection))]
    [XmlInclude(typeof(InputColumnItemCollection))]
    [XmlInclude(typeof(TextBoxCell))]
    [XmlInclude(typeof(ComboBoxCell))]
    [XmlInclude(typeof(SpinBoxCell))]

    [XmlInclude(typeof(TextItemsTableDatas))]
    [XmlInclude(typeof(DataBaseTableDatas))]
    [XmlInclude(typeof(VariablesTableDatas))]
	public class TableDatas
	{
		public enum TypeDatas
		{
			TextItems,
			LabelVariables,
			Database
		}

		private TypeDatas type;
		private TypeOfTableDatas table;
		private DataTable dataTable;

		[XmlIgnore]
		public object FormControl;
        /// <summary>
        /// A new instance starts as a text-item table titled Table, with an empty DataTable of the
        /// same name. The type stays TextItems, the enum's first member, so selector and
        /// implementation agree.
        /// </summary>
        public TableDatas()
		{
			table = new TextItemsTableDatas();
			table.Title = "Table";
			dataTable = new DataTable("Table");
		}

        [PropertyOrder(10)]
		[Editor(typeof(TypeDatasEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(TypeDatasConverter))]
        [RefreshPropertiesAttribute(RefreshProperties.All)]
		public TypeDatas Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;

				// Only TextItems and LabelVariables swap the implementation; choosing Database
				// stores the value but keeps the current table object. An implementation already
				// of the right kind is kept, so its columns and settings survive when the same
				// type is chosen again.
				switch (type)
				{
					case TypeDatas.TextItems:
						if (!(table is TextItemsTableDatas))
							table = new TextItemsTableDatas();
						break;
					case TypeDatas.LabelVariables:
						if (!(table is VariablesTableDatas))
							table = new VariablesTableDatas();
						break;
				}
			}
		}
		
		[PropertyOrder(20)]
		public TypeOfTableDatas Table
		{
			get
			{
				return table;
			}
			set
			{
				table = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public DataTable DataTable
		{
			get
			{
				return dataTable;
			}
			set
			{
				dataTable = value;
			}
		}
		
		/// <summary>
		/// Passes this object's own DataTable, so callers see the result through the DataTable
		/// property.
		/// </summary>
		public void Update(object Form)
		{
			table.Update(Form, DataTable);
		}
	}

	/// <summary>
	/// Common base for the table kinds: title, auto-width switch, column collection, helpers that
	/// push a default colour or font to every column and item, and a virtual Update that pads
	/// columns. Columns stays null here and is created by each subclass constructor.
	/// </summary>
	[TypeConverter(typeof(TypeOfTableDatasConverter))]
	public class TypeOfTableDatas
	{
		private string title; 
		private bool columnsAutoWidth;
		private ColumnCollection columns;

		public TypeOfTableDatas ()
		{
			title = "Table";
			ColumnsAutoWidth = true;
		}

        [DefaultValue("Table")]
		[PropertyOrder(10)]
		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}

		[PropertyOrder(50)]
		[TypeConverter(typeof(ColumnAutoWidthConverter))]
		public bool ColumnsAutoWidth
		{
			get
			{
				return columnsAutoWidth;
			}
			set
			{
				columnsAutoWidth = value;

                // The switch acts on the Width descriptor of the Column type rather than on one
                // column, hiding Width in the grid while auto width is on. The base constructor
                // sets ColumnsAutoWidth to true, so this runs on every construction.
                PropertyDescriptorCollection newPropertyDescriptorCollection = TypeDescriptor.GetProperties(typeof(Column));
                PropertyDescriptor propertyDescriptor = newPropertyDescriptorCollection["Width"];
                Attribute attr = propertyDescriptor.Attributes[typeof(PropertyDescriptorNameSpace.CustomBrowsableAttribute)];
                if (attr != null)
                    ((PropertyDescriptorNameSpace.CustomBrowsableAttribute)attr).IsBrowsable = !columnsAutoWidth;
			}
		}

		[PropertyOrder(60)]
		[Editor(typeof(InheritedColumnCollectionEditor), typeof(UITypeEditor))]
		public ColumnCollection Columns
		{
			get
			{
				return columns;
			}
			set
			{
				columns = value;
			}
		}

		/// <summary>
		/// Stores a clone as the collection default and gives every existing column and item its
		/// own clone, so none of them share one FormColor. Requires Columns to be set.
		/// </summary>
		public void SetDefaultBackColor (FormColor BackColor)
		{
			columns.DefaultBackColor = BackColor.Clone();
			foreach (Column col in columns)
			{
				col.BackColor = BackColor.Clone();
				foreach (ColumnItem item in col.Items)
				{
					item.BackColor = BackColor.Clone();
				}
			}
		}

		public void SetDefaultForeColor (FormColor ForeColor)
		{
			columns.DefaultForeColor = ForeColor.Clone();
			foreach (Column col in columns)
			{
				col.ForeColor = ForeColor.Clone();
				foreach (ColumnItem item in col.Items)
				{
					item.ForeColor = ForeColor.Clone();
				}
			}
		}

		/// <summary>
		/// Same pattern as SetDefaultBackColor, applied to the font.
		/// </summary>
		public void SetDefaultFont (FormFont Font)
		{
			Columns.DefaultFont = Font.Clone();
			foreach (Column col in columns)
			{
				col.Font = Font.Clone();
				foreach (ColumnItem item in col.Items)
				{
					item.Font = Font.Clone();
				}
			}
		}

		/// <summary>
		/// Makes all columns equally long. MaxLinesCount is the largest item count, and each
		/// shorter column gets new items of its item type appended. The DataTable is not touched
		/// here; subclasses fill it after calling this.
		/// </summary>
		public virtual void Update(object Form, DataTable DataTable)
		{
			int MaxLinesCount = 0;
			if (Columns != null)
			{
				foreach (Column c in columns)
				{
					if (c.Items.Count > MaxLinesCount)
						MaxLinesCount = c.Items.Count;
				}

				// On s'assure que toutes les colonnes ont le nombre de lignes nécessaires
				// (par exemple une table de variables fait sur un seul label)
				foreach (Column c in columns)
				{
					// The item type comes from the first property that reflection lists for the
					// items collection. The code relies on that being the typed indexer, whose
					// type is the concrete ColumnItem subclass.
					PropertyInfo pi = c.Items.GetType().GetProperties()[0];
					Type t = pi.PropertyType;
					// Runs MaxLinesCount minus Count times. A column with 1 item, when the longest
					// has 3, gets new items for i = 2 and i = 3. Each Add goes through OnValidate,
					// so the new items take the column's colours and font.
					for (int i = c.Items.Count + 1; i <= MaxLinesCount; i ++)
					{
						ColumnItem ci = (ColumnItem)Activator.CreateInstance(t);
						c.Items.Add(ci);
					}                    
				}                
			}			
		}
	}

    /// <summary>
    /// Table whose cells are fixed texts held in TextColumn items.
    /// </summary>
    public class TextItemsTableDatas : TypeOfTableDatas
    {
        public TextItemsTableDatas()
        {
            Columns = new TextColumnCollection();
        }

        public override void Update(object Form, DataTable DataTable)
        {
            base.Update(Form, DataTable);

            // Columns and rows are rebuilt from scratch on each call, with one DataColumn per
            // TextColumn named after it.
            DataTable.Columns.Clear();
            DataTable.Rows.Clear();

            int i;
            int MaxLinesCount = 0;
            foreach (TextColumn item in Columns)
            {
                DataColumn column = DataTable.Columns.Add(item.Name);
                if (item.Items.Count > MaxLinesCount)
                    MaxLinesCount = item.Items.Count;
            }

            // Each row is built from the Text of the item at index i in every column; a column
            // with no item at that index gives an empty string.
            for (i = 0; i < MaxLinesCount; i++)
            {
                string[] tab = new string[Columns.Count];
                for (int j = 0; j < Columns.Count; j++)
                {
                    if (i < Columns[j].Items.Count)
                        tab[j] = ((TextColumnItem)Columns[j].Items[i]).Text;
                    else
                        tab[j] = String.Empty;
                }

                DataTable.Rows.Add(tab);
            }
        }
    }

    /// <summary>
    /// Table listing form variables: column 0 shows each name as fixed text, and column 1 is bound
    /// to the variable itself.
    /// </summary>
    public class VariablesTableDatas : TypeOfTableDatas
    {
        private bool fromCurrentLabel = true;
        private bool useFillerVariables;
        /// <summary>
        /// Filled on first need in UpdateDataTable from the form's FormDatas.Variables, then reused
        /// on later calls.
        /// </summary>
        private VariableCollection Variables;

        public VariablesTableDatas()
        {
            Columns = new InputColumnCollection();
        }

        [PropertyOrder(30)]
        public bool FromCurrentLabel
        {
            get
            {
                return fromCurrentLabel;
            }
            set
            {
                fromCurrentLabel = value;
            }
        }

        [PropertyOrder(40)]
        public bool UseFillerVariables
        {
            get
            {
                return useFillerVariables;
            }
            set
            {
                useFillerVariables = value;
            }
        }

        /// <summary>
        /// Resets the table to the two columns that FillTable and UpdateDataTable expect: a
        /// read-only Variable column and an editable Value column.
        /// </summary>
        public void InitColumns()
        {
            Columns.Clear();

            Columns.Add(new InputColumn());
            Columns.Add(new InputColumn());

            ((InputColumn)Columns[0]).Name = "Variable";
            ((InputColumn)Columns[0]).ReadOnly = true;
            ((InputColumn)Columns[1]).Name = "Value";
            ((InputColumn)Columns[1]).ReadOnly = false;
        }

        /// <summary>
        /// Rebuilds the rows from the form's variables. The form must expose FormDatas, whose type
        /// has a Variables property and a static Connection property, read with a null target. Each
        /// variable that is not a form variable gets a row. With UseFillerVariables, the
        /// connection's IsVariableDisplayedInForm must also report it as displayed; a missing
        /// method or a non-bool result counts as displayed. Existing items are reused by position,
        /// and surplus items are removed at the end.
        /// </summary>
        public void FillTable(object Form)
        {
            // With fewer than two columns there is nowhere to put names and values, so nothing
            // changes.
            if (Columns.Count < 2)
                return;

            PropertyInfo piData = Form.GetType().GetProperty("FormDatas");
            object formDatas = piData.GetValue(Form, null);
            VariableCollection variables = (VariableCollection)formDatas.GetType().GetProperty("Variables").GetValue(formDatas, null);
            object db = formDatas.GetType().GetProperty("Connection").GetValue(null, null);

            int counter = 0;
            foreach (Variable V in variables)
            {
                bool Ok = !V.IsFormVariable;
                if ((!V.IsFormVariable) && useFillerVariables)
                {
                    MethodInfo miIsVariableDisplayedInForm = db.GetType().GetMethod("IsVariableDisplayedInForm");
                    bool displayed = true;
                    if (miIsVariableDisplayedInForm != null)
                    {
                        object objDisplayed = miIsVariableDisplayedInForm.Invoke(db, new object[] { V.Name });
                        if (objDisplayed is bool)
                            displayed = (bool)objDisplayed;
                    }
                    Ok &= displayed;
                }

                if (Ok)
                {
                    // Reuses the item at the current row when column 0 already has one, otherwise
                    // appends a new one.
                    InputColumnItem Item = null;
                    if (((InputColumn)Columns[0]).Items.Count <= counter)
                    {
                        Item = new InputColumnItem();
                        if (Columns.Count > 0)
                            ((InputColumn)Columns[0]).Items.Add(Item);
                    }
                    else
                    {
                        Item = (InputColumnItem)Columns[0].Items[counter];
                    }

                    Item.Contents.Type = Contents.TypeContents.Fixed;
                    ((FixedContents)Item.Contents.Value).Text = V.Name;


                    if (((InputColumn)Columns[1]).Items.Count <= counter)
                    {
                        Item = new InputColumnItem();
                        if (Columns.Count > 0)
                            ((InputColumn)Columns[1]).Items.Add(Item);
                    }
                    else
                    {
                        // A reused value cell that was bound to a different variable is reset to a
                        // text box, so a combo box from that variable does not carry over.
                        Item = (InputColumnItem)Columns[1].Items[counter];
                        if (Item.Contents.Value is VariableContents)
                            if (((VariableContents)Item.Contents.Value).VariableName != V.Name)
                                Item.TypeOfCell = InputColumnItem.TypeCell.TextBox;
                    }

                    Item.Contents.Type = Contents.TypeContents.Variable;
                    ((VariableContents)Item.Contents.Value).VariableName = V.Name;

                    // The name and a flag are passed in an argument array, and the flag is read
                    // back from that array after the call, so the method is expected to set it
                    // through a ref or out parameter. The combo box is made editable when the
                    // returned flag is false.
                    MethodInfo miGetVariableDefaultValues = db.GetType().GetMethod("GetVariableDefaultValues");
                    if (miGetVariableDefaultValues != null)
                    {
                        object[] args = new object[2];
                        args[0] = V.Name;
                        args[1] = false;
                        object[] arrayArgs = args;
                        string[] values = (string[])miGetVariableDefaultValues.Invoke(db, arrayArgs);
                        bool editable = (bool)arrayArgs[1];
                        if (values != null)
                        {
                            Item.TypeOfCell = InputColumnItem.TypeCell.ComboBox;
                            ((ComboBoxCell)Item.Cell).Items = values;
                            ((ComboBoxCell)Item.Cell).Editable = !editable;
                            ((ComboBoxCell)Item.Cell).Items = new string[values.GetLength(0)];
                            // The cell gets its own copy of the values array, replacing the array
                            // assigned just above.
                            for (int i = 0; i < values.GetLength(0); i++)
                                ((ComboBoxCell)Item.Cell).Items[i] = values[i];
                        }
                    }

                    // Only text box cells get an input mask; a null or empty mask leaves the
                    // cell's mask unchanged.
                    if (Item.TypeOfCell == InputColumnItem.TypeCell.TextBox)
                    {
                        MethodInfo miGetVariableInputMask = db.GetType().GetMethod("GetVariableInputMask");
                        if (miGetVariableInputMask != null)
                        {
                            object objMask = miGetVariableInputMask.Invoke(db, new object[] { V.Name });
                            string mask = (string)objMask;
                            if (mask != null && mask != String.Empty)
                                ((TextBoxCell)Item.Cell).InputMask = mask;
                        }
                    }

                    counter++;
                }
            }

            // counter is the number of rows kept. Removing at that index repeatedly trims each
            // column down to it, dropping rows left over from variables no longer listed.
            foreach (Column c in Columns)
            {
                while (c.Items.Count > counter)
                    c.Items.RemoveAt(counter);
            }
        }

        /// <summary>
        /// Pads the columns, creates the two default columns when there are none, refills the table
        /// from the form and then rebuilds the DataTable.
        /// </summary>
        public override void Update(object Form, DataTable DataTable)
        {
            base.Update(Form, DataTable);

            if (Columns.Count == 0)
                InitColumns();

            // Both halves require FromCurrentLabel, and Design is not PreviewFirstPass. In effect,
            // the refill happens whenever FromCurrentLabel is true and RunMode's text is anything
            // other than PreviewFirstPass. The form must expose RunMode.
            if ((Form.GetType().GetProperty("RunMode").GetValue(Form, null).ToString() != "PreviewFirstPass" && fromCurrentLabel) || (Form.GetType().GetProperty("RunMode").GetValue(Form, null).ToString() == "Design" && fromCurrentLabel))
            {
                FillTable(Form);
            }

            UpdateDataTable(Form, DataTable);
        }

        /// <summary>
        /// Rebuilds the DataTable with one column per InputColumn, copying its name, caption and
        /// read-only flag, and one row per item of the first column. Fixed items give their text
        /// and variable items the current value of the named variable. A cell stays null when its
        /// column is shorter, the variable name is null or the variable is not found.
        /// </summary>
        public void UpdateDataTable(object Form, DataTable DataTable)
        {
            DataTable.Rows.Clear();
            DataTable.Columns.Clear();
            foreach (InputColumn item in Columns)
            {
                DataColumn col = new DataColumn();                
                string s = item.Name;
                col.Caption = s;
                col.ReadOnly = item.ReadOnly;                
                col.ColumnName = s;
                DataTable.Columns.Add(col);
            }

            int i;            
            if (Columns.Count > 0)
            {
                for (i = 0; i < Columns[0].Items.Count; i++)
                {
                    string[] tab = new string[Columns.Count];
                    for (int j = 0; j < Columns.Count; j++)
                    {
                        if (Columns[j].Items.Count > i)
                        {
                            InputColumnItem item = (InputColumnItem)Columns[j].Items[i];
                            if (item.Contents.Type == Contents.TypeContents.Fixed)
                                tab[j] = ((FixedContents)item.Contents.Value).Text;
                            if (item.Contents.Type == Contents.TypeContents.Variable)
                            {
                                string varName = ((VariableContents)item.Contents.Value).VariableName;
                                if (varName != null)
                                {
                                    // The variable collection is fetched once from the form and
                                    // cached in Variables.
                                    if (Variables == null && Form != null)
                                    {
                                        PropertyInfo piData = Form.GetType().GetProperty("FormDatas");
                                        object formDatas = piData.GetValue(Form, null);
                                        Variables = (VariableCollection)formDatas.GetType().GetProperty("Variables").GetValue(formDatas, null);
                                    }
                                    if (Variables != null)
                                    {
                                        Variable v = Variables[varName];
                                        if (v != null)
                                            tab[j] = v.Value;
                                    }
                                    else
                                        Debug.Assert(false);
                                }
                            }
                        }
                    }
                    DataTable.Rows.Add(tab);
                }
            }
        }
    }

    /// <summary>
    /// Settings for a table read from a database: connection, table name, filter and view options.
    /// It stands apart from TypeOfTableDatas, though it uses the same type converter.
    /// </summary>
    [TypeConverter(typeof(TypeOfTableDatasConverter))]
    public class DataBaseTableDatas
    {
        private DataBaseConnection dbConnection;
        private string table;
        private string filter;
        private DataBaseTableView view;

        public DataBaseTableDatas()
        {
            dbConnection = new DataBaseConnection();
            view = new DataBaseTableView();
        }

        [PropertyOrder(10)]
        public DataBaseConnection DbConnection
        {
            get
            {
                return dbConnection;
            }
            set
            {
                dbConnection = value;
            }
        }

        [PropertyOrder(20)]
        [Editor(typeof(TableDbEditor), typeof(UITypeEditor))]
        public string Table
        {
            get
            {
                return table;
            }
            set
            {
                table = value;
            }
        }

        [PropertyOrder(30)]
        [Editor(typeof(DataBaseFilterEditor), typeof(UITypeEditor))]
        public string Filter
        {
            get
            {
                return filter;
            }
            set
            {
                filter = value;
            }
        }

        [PropertyOrder(40)]
        public DataBaseTableView View
        {
            get
            {
                return view;
            }
            set
            {
                view = value;
            }
        }

        /// <summary>
        /// Returns null when there is no connection, otherwise the connection's table names.
        /// </summary>
        public string[] GetDbTablesName()
        {
            if (dbConnection != null)
                return dbConnection.GetTablesName();
            return null;
        }

        public void Update()
        {
            dbConnection.Update();
        }
    }

    /// <summary>
    /// View options for the database table. Editing, adding and deleting rows start allowed, and
    /// the auto-width mode starts at None, the enum's first member.
    /// </summary>
    [TypeConverter(typeof(DataBaseTableViewConverter))]
    public class DataBaseTableView
    {
        public enum ColumnAutoWidthMode
        {
            None,
            FitContents,
            FitContentsExceptHeader,
            FillTable
        }

        private bool allowEdit;
        private bool allowNewRow;
        private bool allowDeleteRow;
        private ColumnAutoWidthMode columnsAutoWidthMode;

        public DataBaseTableView()
        {
            allowEdit = true;
            allowNewRow = true;
            allowDeleteRow = true;
        }

        [PropertyOrder(10)]
        public bool AllowEdit
        {
            get
            {
                return allowEdit;
            }
            set
            {
                allowEdit = value;
            }
        }

        [PropertyOrder(20)]
        public bool AllowNewRow
        {
            get
            {
                return allowNewRow;
            }
            set
            {
                allowNewRow = value;
            }
        }

        [PropertyOrder(30)]
        public bool AllowDeleteRow
        {
            get
            {
                return allowDeleteRow;
            }
            set
            {
                allowDeleteRow = value;
            }
        }

        [PropertyOrder(40)]
        [TypeConverter(typeof(ColumnAutoWidthModeConverter))]
        public ColumnAutoWidthMode ColumnsAutoWidthMode
        {
            get
            {
                return columnsAutoWidthMode;
            }
            set
            {
                columnsAutoWidthMode = value;
            }
        }
    }
}
