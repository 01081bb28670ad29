/*
 * Replaces the grid's table styles with one built from the bound DataTable. This happens whenever
 * the data source changes or the sizing mode is set, and also on resize in FillTable mode. Each
 * column's width is either measured with the grid's fonts or shared evenly across the client
 * width. The new style then takes the grid's colours through UpdateTableStylesColor.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Dravenex.Database.Forms
{
    public enum ColumnAutoWidthMode
    {
        None,
        FitContents,
        FitContentsExceptHeader,
        FillTable
    }

    /// <summary>
    /// The data grid of a DataBaseControl: its table styles follow the grid's colours, and its
    /// columns can size themselves to their contents or to the grid's width.
    /// </summary>
    public class DataBaseGrid : DataGrid
    {
        private ColumnAutoWidthMode columnsAutoWidthMode = ColumnAutoWidthMode.None;

        /// <summary>
        /// Takes any enum whose value names are those of ColumnAutoWidthMode.
        /// </summary>
        public Enum ColumnsAutoWidthMode
        {
            get { return columnsAutoWidthMode; }
            set
            {
                // The value is matched by name: any enum value named None, FitContents,
                // FitContentsExceptHeader or FillTable works, and any other name makes Enum.Parse
                // throw.
                columnsAutoWidthMode = (ColumnAutoWidthMode)Enum.Parse(typeof(ColumnAutoWidthMode), value.ToString());
                UpdateColumnsWidth();
            }
        }

        /// <summary>
        /// Gives every table style the colours of the grid.
        /// </summary>
        public void UpdateTableStylesColor()
        {
            foreach (DataGridTableStyle style in TableStyles)
            {
                style.BackColor = BackColor;
                style.AlternatingBackColor = AlternatingBackColor;
                style.ForeColor = ForeColor;
                style.HeaderBackColor = HeaderBackColor;
                style.HeaderForeColor = HeaderForeColor;
                style.SelectionBackColor = SelectionBackColor;
                style.SelectionForeColor = SelectionForeColor;
                style.GridLineColor = GridLineColor;
            }
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            UpdateColumnsWidth();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Only FillTable depends on the grid's width, so the other modes ignore resizing.
            if (columnsAutoWidthMode == ColumnAutoWidthMode.FillTable)
                UpdateColumnsWidth();
        }

        private void UpdateColumnsWidth()
        {
            DataTable dataTable = DataSource as DataTable;
            // Only a DataTable source is sized; with None, or with no columns, the existing table
            // styles stay.
            if (dataTable == null || columnsAutoWidthMode == ColumnAutoWidthMode.None || dataTable.Columns.Count == 0)
                return;

            DataGridTableStyle style = new DataGridTableStyle();
            style.MappingName = dataTable.TableName;
            using (Graphics graphics = CreateGraphics())
            {
                foreach (DataColumn column in dataTable.Columns)
                {
                    DataGridTextBoxColumn columnStyle = new DataGridTextBoxColumn();
                    columnStyle.MappingName = column.ColumnName;
                    columnStyle.HeaderText = column.ColumnName;
                    float width = 0;
                    // The header name is measured with HeaderFont in every mode except
                    // FitContentsExceptHeader, where only the cell texts count.
                    if (columnsAutoWidthMode != ColumnAutoWidthMode.FitContentsExceptHeader)
                        width = graphics.MeasureString(column.ColumnName, HeaderFont).Width;
                    // Deleted rows are skipped because reading their current values throws.
                    foreach (DataRow row in dataTable.Rows)
                        if (row.RowState != DataRowState.Deleted)
                            width = Math.Max(width, graphics.MeasureString(row[column].ToString(), Font).Width);
                    // Adds 8 pixels of padding to the widest text; for example, 61.7 measured
                    // gives 69.
                    columnStyle.Width = (int)width + 8;
                    // FillTable overrides the measured width. With a client width of 500, a row
                    // header of 35 and 3 columns, each column gets (500 - 35 - 4) / 3 = 153, and
                    // never less than 20.
                    if (columnsAutoWidthMode == ColumnAutoWidthMode.FillTable)
                        columnStyle.Width = Math.Max(20, (ClientSize.Width - RowHeaderWidth - 4) / dataTable.Columns.Count);
                    style.GridColumnStyles.Add(columnStyle);
                }
            }
            // Any previous style is dropped, so the new one, mapped to the table's name, is the
            // only style.
            TableStyles.Clear();
            TableStyles.Add(style);
            UpdateTableStylesColor();
        }
    }
}
