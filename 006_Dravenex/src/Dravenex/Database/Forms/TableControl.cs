using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Dravenex.Windows.Forms;

namespace Dravenex.Database.Forms
{
    /// <summary>
    /// Edits the columns of a table in a TableGrid: one row per field (name, type, size, key) under
    /// the header row, and an empty last row where a new field is typed. Commit changes the table in
    /// the file (or creates it); Rollback shows the table's fields again.
    /// </summary>
    public class TableControl : UserControl
    {
        private const int NameCol = 1;
        private const int TypeCol = 2;
        private const int SizeCol = 3;
        private const int KeyCol = 4;

        public TableGrid columnGrid;
        private Table table;
        // The column name in the file of each field row (null for a new field), so that a renamed
        // column keeps its data.
        private ArrayList originalNames = new ArrayList();

        public TableControl()
        {
            columnGrid = new TableGrid();
            columnGrid.Dock = DockStyle.Fill;
            columnGrid.RowSelection = true;

            MarkerGridElement markColumn = new MarkerGridElement(columnGrid);
            markColumn.Name = "Mark";
            markColumn.Width = 20;
            columnGrid.Columns.Add(markColumn);
            EditorGridElement nameColumn = new EditorGridElement(columnGrid);
            nameColumn.Name = "Name";
            nameColumn.Caption = "Name";
            nameColumn.Width = 140;
            columnGrid.Columns.Add(nameColumn);
            ListGridElement typeColumn = new ListGridElement(columnGrid);
            typeColumn.Name = "Type";
            typeColumn.Caption = "Type";
            typeColumn.Width = 90;
            foreach (string type in new string[] { "TEXT", "INTEGER", "REAL", "NUMERIC", "BLOB" })
                typeColumn.List.Add(type);
            columnGrid.Columns.Add(typeColumn);
            EditorGridElement sizeColumn = new EditorGridElement(columnGrid);
            sizeColumn.Name = "Size";
            sizeColumn.Caption = "Size";
            sizeColumn.Width = 50;
            columnGrid.Columns.Add(sizeColumn);
            BoolGridElement keyColumn = new BoolGridElement(columnGrid);
            keyColumn.Name = "Key";
            keyColumn.Caption = "Key";
            keyColumn.Width = 40;
            columnGrid.Columns.Add(keyColumn);

            columnGrid.EndEditing += new EventHandler(columnGrid_EndEditing);
            columnGrid.ContextMenu = new ContextMenu(new MenuItem[] {
                new MenuItem("Delete the field", new EventHandler(menuDelete_Click)) });

            Controls.Add(columnGrid);
            Size = new Size(360, 200);
            ShowFields();
        }

        public Table Table
        {
            get { return table; }
            set
            {
                table = value;
                ShowFields();
            }
        }

        /// <summary>
        /// The rows differ from the table's fields, or the table is not yet in the file.
        /// </summary>
        public bool IsModified
        {
            get
            {
                if (table == null)
                    return false;
                FieldCollection fields = GridFields();
                if (fields.Count != table.Fields.Count || (!table.Exists && fields.Count > 0))
                    return true;
                for (int i = 0; i < fields.Count; i++)
                {
                    Field gridField = fields[i];
                    Field tableField = table.Fields[i];
                    if (gridField.Name != tableField.Name || gridField.Type != tableField.Type || gridField.Size != tableField.Size
                        || gridField.Key != tableField.Key || gridField.OriginalName != tableField.OriginalName)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gives the table the fields of the rows that have a name: creates it in the file, or
        /// changes its columns.
        /// </summary>
        public void Commit()
        {
            if (table == null)
                return;
            table.Alter(GridFields());
            ShowFields();
        }

        /// <summary>
        /// Drops the changes: shows the table's fields again.
        /// </summary>
        public void Rollback()
        {
            ShowFields();
        }

        /// <summary>
        /// Shows the table's fields again.
        /// </summary>
        public new void Refresh()
        {
            ShowFields();
            base.Refresh();
        }

        private void ShowFields()
        {
            originalNames.Clear();
            columnGrid.RowCount = 1;
            int row = 0;
            if (table != null)
                foreach (Field field in table.Fields)
                {
                    row++;
                    columnGrid.RowCount = row + 1;
                    columnGrid[NameCol, row] = field.Name;
                    columnGrid[TypeCol, row] = field.Type;
                    columnGrid[SizeCol, row] = field.Size > 0 ? field.Size.ToString() : "";
                    columnGrid[KeyCol, row] = field.Key;
                    originalNames.Add(field.OriginalName);
                }
            AddEmptyRow();
        }

        private void AddEmptyRow()
        {
            int row = columnGrid.RowCount;
            columnGrid.RowCount = row + 1;
            columnGrid[NameCol, row] = "";
            columnGrid[TypeCol, row] = "TEXT";
            columnGrid[SizeCol, row] = "";
            columnGrid[KeyCol, row] = false;
        }

        private FieldCollection GridFields()
        {
            FieldCollection fields = new FieldCollection();
            for (int row = 1; row < columnGrid.RowCount; row++)
            {
                string name = CellText(NameCol, row);
                if (name.Length == 0)
                    continue;
                int size = 0;
                int.TryParse(CellText(SizeCol, row), out size);
                string type = CellText(TypeCol, row);
                Field field = new Field(name, type.Length > 0 ? type : "TEXT", size, columnGrid[KeyCol, row] is bool && (bool)columnGrid[KeyCol, row]);
                field.OriginalName = row - 1 < originalNames.Count ? (string)originalNames[row - 1] : null;
                fields.Add(field);
            }
            return fields;
        }

        private string CellText(int col, int row)
        {
            object value = columnGrid[col, row];
            return value == null ? "" : value.ToString().Trim();
        }

        /// <summary>
        /// A name typed in the last row makes a new field, and a new empty row.
        /// </summary>
        private void columnGrid_EndEditing(object sender, EventArgs e)
        {
            if (CellText(NameCol, columnGrid.RowCount - 1).Length > 0)
                AddEmptyRow();
        }

        private void menuDelete_Click(object sender, EventArgs e)
        {
            int row = columnGrid.Row;
            if (row < 1 || row >= columnGrid.RowCount - 1)
                return;
            columnGrid.DeleteRow(row);
            if (row - 1 < originalNames.Count)
                originalNames.RemoveAt(row - 1);
        }
    }
}
