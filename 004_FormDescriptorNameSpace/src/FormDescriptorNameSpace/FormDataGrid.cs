/*
 * Describes a data-grid form control and moves its state between the form description and a live
 * Windows Forms DataGrid. UpdateControlWithDatas fills a DataTable from Datas, binds it to the
 * grid and builds one DataGridCustomColumn per described column. UpdateControlWithFormControl and
 * UpdateFormControlWithControl copy the caption, header and selection colors in each direction.
 * UpdateContentsWithControl turns the current row into text, joining its cells with " | ".
 * UpdateControlWithContents splits such text with GetSelectionValues and moves the grid to the row
 * whose leading cells match it best. SetColumnsAutoWidth spreads the grid's width evenly over the
 * columns and runs again on each VisibleChanged.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;

using FormDataNameSpace;
using PropertyDescriptorNameSpace;

namespace FormDescriptorNameSpace
{
    [DependenciesAttribute("Reference=AttachedLabelDocument , Update=UpdateDatas")]
    public class FormDataGrid : FormControl
    {
        /// <summary>
        /// Width of the row header in pixels. It is applied to the table style and subtracted when
        /// column widths are computed.
        /// </summary>
        private int rowHeaderWidth = 30;

        /// <summary>
        /// Each "new" property hides the base property but keeps its value, so its editor,
        /// converter and PropertyOrder attributes apply in a property grid.
        /// </summary>
        [Editor(typeof(FormColorGridEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertyOrder(40)]
        public new FormColor BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        [Editor(typeof(FormColorGridEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertyOrder(50)]
        public new FormColor ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        [PropertyOrder(60)]
        [Editor(typeof(FormFontGridEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(FormFontGridConverter))]
        public new FormFont FormFont
        {
            get { return base.FormFont; }
            set { base.FormFont = value; }
        }

        /// <summary>
        /// Created in the constructor. UpdateFormControlWithControl writes into these instances
        /// through SetColor, and UpdateControlWithFormControl reads them.
        /// </summary>
        private FormColor captionBackColor;
        [PropertyOrder(52)]
        public FormColor CaptionBackColor
        {
            get { return captionBackColor; }
            set { captionBackColor = value; }
        }

        private FormColor captionForeColor;
        [PropertyOrder(53)]
        public FormColor CaptionForeColor
        {
            get { return captionForeColor; }
            set { captionForeColor = value; }
        }
        private FormColor headerBackColor;
        [PropertyOrder(54)]
        public FormColor HeaderBackColor
        {
            get { return headerBackColor; }
            set { headerBackColor = value; }
        }

        private FormColor headerForeColor;
        [PropertyOrder(55)]
        public FormColor HeaderForeColor
        {
            get { return headerForeColor; }
            set { headerForeColor = value; }
        }

        private FormColor selectionBackColor;
        [PropertyOrder(56)]
        public FormColor SelectionBackColor
        {
            get { return selectionBackColor; }
            set { selectionBackColor = value; }
        }

        private FormColor selectionForeColor;
        [PropertyOrder(57)]
        public FormColor SelectionForeColor
        {
            get { return selectionForeColor; }
            set { selectionForeColor = value; }
        }

        /// <summary>
        /// Source description of the table and its columns.
        /// </summary>
        private TableDatas datas;
        [PropertyDescriptorNameSpace.PropertyOrder(70)]
        [TypeConverter(typeof(TableDatasConverter))]
        public TableDatas Datas
        {
            get { return datas; }
            set
            {
                datas = value;
                // The back-reference is set on every assignment, so a replacement TableDatas also
                // points at this control.
                datas.FormControl = this;
            }
        }

        public FormDataGrid()
        {
            captionBackColor = new FormColor();
            captionForeColor = new FormColor();
            headerBackColor = new FormColor();
            headerForeColor = new FormColor();
            selectionBackColor = new FormColor();
            selectionForeColor = new FormColor();
            Datas = new TableDatas();
        }

        /// <summary>
        /// UpdateContentsWithControl writes this separator between cells, and GetSelectionValues
        /// splits on it. A cell value that itself contains '|' therefore splits into extra values.
        /// </summary>
        private char Separator = '|';
        public override void UpdateContentsWithControl(FormDocumentDescriptor Form,Contents Contents, Control Control)
        {
            base.UpdateContentsWithControl(Form, Contents, Control);

            DataGrid DataGrid = (DataGrid)Control;
            // CurrentRowIndex is -1 when no row is current, and the selection text then stays
            // empty.
            int RowIndex = DataGrid.CurrentRowIndex;
            string Selection = string.Empty;
            if (DataGrid.DataSource is DataTable && RowIndex != -1)
            {
                DataRow Ligne = ((DataTable)DataGrid.DataSource).Rows[RowIndex];
                for (int i = 0; i < ((DataTable)DataGrid.DataSource).Columns.Count; i++)
                {
                    Selection += Ligne[i];
                    Selection += " " + Separator.ToString() + " ";
                }
                // For cells "A" and 12, the text grows to "A | 12 | ", and dropping the last 3
                // characters gives "A | 12".
                Selection = Selection.Substring(0, Selection.Length - 3);
            }

            // Fixed contents store the text itself. Variable contents store it in the named form
            // variable, and an unknown name is ignored.
            switch (Contents.Type)
            {
                case Contents.TypeContents.Fixed:
                    ((FixedContents)Contents.Value).Text = Selection;
                    break;
                case Contents.TypeContents.Variable:
                    string VariableName = ((VariableContents)Contents.Value).VariableName;
                    Variable Variable = Form.FormDatas.Variables[VariableName];
                    if (Variable != null)
                    {
                        Variable.Value = Selection;
                    }
                    break;
            }
        }

        /// <summary>
        /// Only grids whose data comes from a database are moved to a row. Other data types return
        /// after the base update.
        /// </summary>
        public override void UpdateControlWithContents(FormDocumentDescriptor Form, Contents Contents, Control Control)
        {
            base.UpdateControlWithContents(Form, Contents, Control);

            if (Datas.Type != TableDatas.TypeDatas.Database)
                return;

            // StrContents stays null for an unknown variable or another contents type, and then
            // nothing is selected.
            string StrContents = null;
            switch (Contents.Type)
            {
                case Contents.TypeContents.Fixed:
                    StrContents = ((FixedContents)Contents.Value).Text;
                    break;
                case Contents.TypeContents.Variable:
                    string VariableName = ((VariableContents)Contents.Value).VariableName;
                    FormDataNameSpace.Variable Variable = Form.FormDatas.Variables[VariableName];
                    // A variable not owned by the form is read by calling GetVariableValue on
                    // FormDatas.Connection through reflection. A form variable uses its stored
                    // Value.
                    if (Variable != null)
                    {
                        if (!Variable.IsFormVariable)
                            StrContents = FormDatas.Connection.GetType().GetMethod("GetVariableValue").Invoke(FormDatas.Connection, new object[] { VariableName }).ToString();
                        else
                            StrContents = Variable.Value;
                    }
                    break;
            }

            DataGrid DataGrid = (DataGrid)Control;

            // Test if something to select.
            if (StrContents != null)
            {
                // Null or empty text gives null, so nothing is selected.
                string[] Values = GetSelectionValues(StrContents);
                if (DataGrid.DataSource is DataTable && Values != null)
                {
                    // Search best line for set the cursor.
                    int CurrentBestValue = 0;
                    // CurrentBestValue counts how many leading cells of a row equal the leading
                    // values, and IndexBestValue is the row that reached that count.
                    int IndexBestValue = -1;
                    DataTable Data = (DataTable)DataGrid.DataSource;

                    // Search in the current line : Actual FormDesigner context allow only single cell selection.
                    // ie CurrentRowIndex it's not enought. With the current FormDesigner and FormViewer, SelectionBackground, SelectionForeColor are
                    // the same of the control. For verify the line is selected it's not enought to used ThisDataGrid.IsSelected(i)
                    // because DataGrid.SelectionBackColor not used by FormDesigner and FormViewer.
                    if (DataGrid.CurrentRowIndex != -1)
                    {
                        DataRow Row = Data.Rows[DataGrid.CurrentRowIndex];

                        // Measures the matched prefix of the current row and stops at the first
                        // mismatch. For example, values [A, B] against a row A, C, D give 1.
                        for (int j = 0; j < Values.GetLength(0) && j < Data.Columns.Count; j++)
                        {
                            if (Row[j].ToString() == Values[j])
                            {
                                if (j + 1 > CurrentBestValue)
                                    CurrentBestValue = j + 1;
                            }
                            else
                                break;
                        }
                    }

                    // Search in all row the best fit with values and select this row.
                    if (CurrentBestValue != Data.Columns.Count)
                    {
                        // The current row is kept only when its match covers every table column.
                        // Otherwise all rows are scanned from the top, even when there are fewer
                        // values than columns and the current row matches them all.
                        CurrentBestValue = 0;
                        for (int i = 0; i < Data.Rows.Count; i++)
                        {
                            DataRow Row = Data.Rows[i];

                            for (int j = 0; j < Values.GetLength(0) && j < Data.Columns.Count; j++)
                            {
                                if (Row[j].ToString() == Values[j])
                                {
                                    // Only a strictly longer match replaces the best one, so among
                                    // equal matches the earliest row wins.
                                    if (j + 1 > CurrentBestValue)
                                    {
                                        CurrentBestValue = j + 1;
                                        IndexBestValue = i;
                                    }
                                }
                                else
                                    break;
                            }

                            // All value verified, stop search.
                            if (CurrentBestValue == Math.Min(Values.GetLength(0), Data.Columns.Count))
                                break;
                        }


                        // Select line.
                        if (IndexBestValue != -1 && IndexBestValue != DataGrid.CurrentRowIndex)
                        {
                            // Any error from setting CurrentRowIndex is ignored, and the grid
                            // keeps its row.
                            try
                            {
                                DataGrid.CurrentRowIndex = IndexBestValue;
                            }
                            catch (Exception) {}
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the live grid's colors back into the description. Header colors come from the
        /// first table style when there is one, and from the grid otherwise.
        /// </summary>
        public override void UpdateFormControlWithControl(FormDocumentDescriptor Form, Control Control)
        {
            base.UpdateFormControlWithControl(Form, Control);

            if (Control != null && Control is DataGrid)
            {
                DataGrid DataGrid = (DataGrid)Control;

                captionBackColor.SetColor(DataGrid.CaptionBackColor);
                captionForeColor.SetColor(DataGrid.CaptionForeColor);
                selectionBackColor.SetColor(DataGrid.SelectionBackColor);
                selectionForeColor.SetColor(DataGrid.SelectionForeColor);

                if (DataGrid.TableStyles == null || DataGrid.TableStyles.Count==0)
                {
                    headerBackColor.SetColor(DataGrid.HeaderBackColor);
                    headerForeColor.SetColor(DataGrid.HeaderForeColor);
                }
                else
                {
                    headerBackColor.SetColor(DataGrid.TableStyles[0].HeaderBackColor);
                    headerForeColor.SetColor(DataGrid.TableStyles[0].HeaderForeColor);
                }

            }

            // Then makes the control's colors and font the table's defaults.
            SetTableDefaultProperties();
        }

        public override void UpdateControlWithFormControl(FormDocumentDescriptor Form, Control Control)
        {
            DataGrid DataGrid = (DataGrid)Control;
            base.UpdateControlWithFormControl(Form, Control);

            // The grid's alternating row color is taken from the control's BackColor.
            DataGrid.AlternatingBackColor = BackColor.GetColor();
            DataGrid.CaptionBackColor = captionBackColor.GetColor();
            DataGrid.CaptionForeColor = captionForeColor.GetColor();
            DataGrid.SelectionBackColor = selectionBackColor.GetColor();
            DataGrid.SelectionForeColor = selectionForeColor.GetColor();

            // After the clear no style is left, so the branch below adds a new, empty style.
            // Column styles built by UpdateControlWithDatas are discarded until it builds them
            // again.
            DataGrid.TableStyles.Clear();
            DataGridTableStyle Style;
            if (DataGrid.TableStyles.Count <= 0)
            {
                Style = new DataGridTableStyle();
                DataGrid.TableStyles.Add(Style);
            }
            else
                Style = DataGrid.TableStyles[0];

            Style.RowHeaderWidth = rowHeaderWidth;
            Style.HeaderBackColor = headerBackColor.GetColor();
            Style.HeaderForeColor = headerForeColor.GetColor();

        }

        /// <summary>
        /// Binds the grid to the DataTable built from Datas and builds one column style per
        /// described column.
        /// </summary>
        public override void UpdateControlWithDatas(FormDocumentDescriptor Form, Control Control)
        {
            base.UpdateControlWithDatas(Form, Control);

            DataGrid DataGrid = (DataGrid)Control;

            // While the form runs, a bound grid of text items that has its column styles is left as
            // it is: its items do not change, and rebuilding it would move the grid back to its
            // first row and drop the rows selected for printing.
            if (DataGrid.DataSource != null && Form.RunMode == FormDocumentDescriptor.RunModes.Execution && datas.Type == TableDatas.TypeDatas.TextItems
                && DataGrid.TableStyles.Count > 0 && DataGrid.TableStyles[0].GridColumnStyles.Count > 0)
                return;

            // Create the DataSource/ Grid Columns.
            if (DataGrid.DataSource == null || Form.RunMode!=FormDocumentDescriptor.RunModes.Execution || datas.Type!=TableDatas.TypeDatas.Database)
            {
                // The table is rebuilt unless the form is running, the grid is already bound and
                // the data comes from a database. In that case the binding is kept and only the
                // styles below are rebuilt.
                datas.Update(Form);

                // A table with no columns unbinds the grid.
                if (datas.DataTable.Columns.Count > 0)
                    DataGrid.DataSource = datas.DataTable;
                else
                    DataGrid.DataSource = null;

                // With AllowNew false, the grid shows no append row, so rows cannot be added
                // through it.
                if (DataGrid.DataSource is DataTable)
                    ((DataTable)DataGrid.DataSource).DefaultView.AllowNew = false;
            }

            // Create the Style of Grid,with non zero column only.
            if (datas.DataTable.Columns.Count != 0)
            {
                // To set DataGrid Style where DataTable is not from a Database except when strip connection.
                // (allow to change style properties without table creation).
                DataGridTableStyle Style;
                // Reuses the first table style when one exists, so the header colors set earlier
                // survive.
                if (DataGrid.TableStyles.Count <= 0)
                {
                    Style = new DataGridTableStyle();
                    DataGrid.TableStyles.Add(Style);
                }
                else
                    Style = DataGrid.TableStyles[0];

                Style.RowHeaderWidth = rowHeaderWidth;
                // A MappingName equal to the table name makes the grid use this style for the
                // bound DataTable.
                Style.MappingName = datas.DataTable.TableName;
                Style.GridColumnStyles.Clear();
                // The loop runs over the described columns but takes names from DataTable columns
                // with the same index, so the DataTable needs at least as many columns as Table.
                // Column i of the description drives column i of the grid.
                for (int i = 0; i < datas.Table.Columns.Count; i++)
                {
                    DataGridCustomColumn ColumnStyle =new DataGridCustomColumn(datas.Table.Columns[i]);
                    ColumnStyle.MappingName = datas.DataTable.Columns[i].ColumnName;
                    // The header shows the described name, while the mapping uses the DataTable
                    // column name.
                    ColumnStyle.HeaderText = datas.Table.Columns[i].Name;
                    Style.GridColumnStyles.Add(ColumnStyle);
                }

                if (datas.Table.ColumnsAutoWidth && datas.DataTable.Columns.Count > 0)
                {
                    SetColumnsAutoWidth(DataGrid);
                }
            }

            // The caption is set on every call, including when the table has no columns.
            DataGrid.CaptionText = datas.Table.Title;
        }

        /// <summary>
        /// Gives every column style of the first table style the same width. That width is the
        /// client width minus a visible vertical scrollbar, the row header and 4 px, divided by the
        /// column count, with 0 as the floor. For example, width 500, scrollbar 17 and 3 columns
        /// give (500-17-30-4)/3 = 149.
        /// </summary>
        private void SetColumnsAutoWidth(DataGrid DataGrid)
        {
            int ScrollBarWidth = 0;

            // register with VisibleChanged to redo when the vertical scrollbar becomes visible
            DataGrid.VisibleChanged -= new System.EventHandler(DataGrid_VisibleChanged);
            // Removing the handler before adding it keeps a single subscription, however often
            // this method runs.
            DataGrid.VisibleChanged += new System.EventHandler(DataGrid_VisibleChanged);


            // find any visible scrollbars
            foreach (Control c in DataGrid.Controls)
            {
                // Only the first VScrollBar child is checked, and a hidden one counts as zero
                // width.
                if (c is VScrollBar)
                {
                    if (((VScrollBar)c).Visible)
                        ScrollBarWidth = c.Width;
                    break;
                }
            }

            int ColumnWidth = Math.Max((DataGrid.ClientSize.Width - ScrollBarWidth - rowHeaderWidth - 4) / datas.DataTable.Columns.Count, 0);
            if (DataGrid.TableStyles != null && DataGrid.TableStyles.Count > 0)
            {
                DataGridTableStyle Style = DataGrid.TableStyles[0];
                // Each style is cast to DataGridCustomColumn, the type UpdateControlWithDatas
                // creates.
                foreach (DataGridCustomColumn Column in Style.GridColumnStyles)
                {
                    Column.Width = ColumnWidth;
                }
            }
        }

        public void SetTableDefaultProperties()
        {
            datas.Table.SetDefaultBackColor(BackColor);
            datas.Table.SetDefaultForeColor(ForeColor);
            datas.Table.SetDefaultFont(FormFont);
        }

        /// <summary>
        /// Splits text such as "A | 12" into the trimmed values ["A", "12"], and gives null for
        /// null or empty text. A separator is appended first so the last value is also closed by
        /// one. A first pass counts separators to size the array, and a second pass extracts the
        /// values.
        /// </summary>
        private string[] GetSelectionValues(string Selection)
        {
            // Counting columns
            if (Selection != null && Selection != string.Empty)
            {
                int j = 0;
                Selection += Separator;
                int i = -1;
                // Stops when no separator is left or the last one found is the final character.
                while (i < Selection.Length - 1 && (i = Selection.IndexOf(Separator, i + 1)) != -1)
                    j++;
                string[] Values = new string[j];

                // Get values
                i = -1;
                int previousSeparator = i;
                j = 0;
                while (i < Selection.Length - 1 && (i = Selection.IndexOf(Separator, i + 1)) != -1)
                {
                    string selectedValue = Selection.Substring(previousSeparator + 1, i - previousSeparator - 1);
                    // Only spaces are trimmed, which removes the " | " padding. Empty pieces stay
                    // as empty strings, so "A||B" gives ["A", "", "B"].
                    selectedValue = selectedValue.TrimStart(' ').TrimEnd(' ');
                    Values[j] = selectedValue;
                    previousSeparator = i;
                    j++;
                }
                return Values;
            }
            else
                return null;
        }

        /// <summary>
        /// Runs the width calculation again whenever the grid's visibility changes.
        /// </summary>
        private void DataGrid_VisibleChanged(object sender, System.EventArgs e)
        {
            if (sender is DataGrid)
                SetColumnsAutoWidth((DataGrid)sender);
        }
    }
}
