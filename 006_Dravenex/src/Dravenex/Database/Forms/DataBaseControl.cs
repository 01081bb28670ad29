/*
 * Binds a DataTable to a DataBaseGrid and surrounds it with a table picker, a tool bar for moving
 * between records and filtering, and a context menu to commit or cancel changes. Picking a table
 * in the combo box, or changing Query through the filter dialog, a linked SelectQueryControl or
 * the remove-filter button, all end in Refresh. Refresh asks the current Table for the rows that
 * match query and rebinds the grid through the DataTable setter. That setter hooks the row events
 * so isModified tracks unsaved edits, and it reapplies the Allow flags to the table's DefaultView.
 * Setting DataBase or Table only updates the combo box; rows are read only when Refresh runs.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Dravenex.Database.Forms
{
    /// <summary>
    /// Shows the rows of a table of a database in a grid whose DataSource is the DataTable itself.
    /// Above the grid: the table selection and the tbTableLookup tool bar (record moves and filter
    /// buttons). Edits stay in the DataTable until Commit writes them to the file.
    /// </summary>
    public class DataBaseControl : UserControl
    {
        public enum EnumMode
        {
            eDataEdition,
            Label,
            SELECT,
            ViewOnly
        }

        public DataBaseGrid GridDbTable;
        public ToolBar tbTableLookup;
        private Panel panelTop;
        private Label labelTable;
        private ComboBox cbTable;
        private ImageList imageList;
        private ToolBarButton tbnFirst;
        private ToolBarButton tbnPrevious;
        private ToolBarButton tbnNext;
        private ToolBarButton tbnLast;
        private ToolBarButton tbnFilter;
        private ToolBarButton tbnNoFilter;
        private ContextMenu contextMenuChanges;

        private EnumMode mode = EnumMode.eDataEdition;
        private DataBase dataBase;
        private string table;
        /// <summary>
        /// Passed to Table.Fill by Refresh; it is null until set and becomes the empty string once
        /// the filter is removed.
        /// </summary>
        private string query;
        private DataTable dataTable;
        private SelectQueryControl queryControl;
        /// <summary>
        /// Empty means the filter dialog opens centred on its owner; after each dialog this holds
        /// the dialog's last bounds.
        /// </summary>
        private Rectangle queryDialogBounds;
        /// <summary>
        /// Set by the row change and delete events, and cleared when a new DataTable is bound and
        /// by Commit and Rollback.
        /// </summary>
        private bool isModified = false;
        /// <summary>
        /// Cleared whenever the grid's current cell moves; otherwise it changes only through
        /// IsEditing.
        /// </summary>
        private bool isEditing = false;
        /// <summary>
        /// These three flags live here rather than on the DataTable, so ApplyAllow can reapply them
        /// to every table bound later.
        /// </summary>
        private bool allowNewTableRow = true;
        private bool allowEditTable = true;
        private bool allowDeleteTableRow = true;
        private bool showDbSelectionControls = true;
        private bool showTableLookupControls = true;
        private bool showHeaderBorders = true;
        private bool showMargins = true;

        public DataBaseControl()
        {
            // The six images are added in the order of the indices passed to NewButton below: 0
            // first (left triangle with bar), 1 previous, 2 next, 3 last, 4 filter, 5 crossed
            // filter. Reordering either list gives buttons the wrong icons.
            imageList = new ImageList();
            imageList.ImageSize = new Size(16, 16);
            imageList.Images.Add(Arrow(-1, true));
            imageList.Images.Add(Arrow(-1, false));
            imageList.Images.Add(Arrow(1, false));
            imageList.Images.Add(Arrow(1, true));
            imageList.Images.Add(Funnel(false));
            imageList.Images.Add(Funnel(true));

            tbnFirst = NewButton(0, "First record");
            tbnPrevious = NewButton(1, "Previous record");
            tbnNext = NewButton(2, "Next record");
            tbnLast = NewButton(3, "Last record");
            tbnFilter = NewButton(4, "Filter");
            tbnNoFilter = NewButton(5, "Remove the filter");

            tbTableLookup = new ToolBar();
            tbTableLookup.Dock = DockStyle.None;
            tbTableLookup.Appearance = ToolBarAppearance.Flat;
            tbTableLookup.Divider = false;
            tbTableLookup.Wrappable = false;
            tbTableLookup.ImageList = imageList;
            tbTableLookup.Buttons.AddRange(new ToolBarButton[] { tbnFirst, tbnPrevious, tbnNext, tbnLast, tbnFilter, tbnNoFilter });
            // x = 230 places the tool bar just right of the combo box, which spans 46 to 222.
            tbTableLookup.Location = new Point(230, 0);
            tbTableLookup.Width = 200;
            tbTableLookup.ButtonClick += new ToolBarButtonClickEventHandler(tbTableLookup_ButtonClick);

            labelTable = new Label();
            labelTable.Text = "Table";
            labelTable.Location = new Point(4, 6);
            labelTable.Size = new Size(40, 16);
            cbTable = new ComboBox();
            cbTable.DropDownStyle = ComboBoxStyle.DropDownList;
            cbTable.Location = new Point(46, 2);
            cbTable.Size = new Size(176, 21);
            cbTable.SelectedIndexChanged += new EventHandler(cbTable_SelectedIndexChanged);

            panelTop = new Panel();
            panelTop.Dock = DockStyle.Top;
            panelTop.Height = 28;
            panelTop.BorderStyle = BorderStyle.FixedSingle;
            panelTop.Controls.Add(labelTable);
            panelTop.Controls.Add(cbTable);
            panelTop.Controls.Add(tbTableLookup);

            // ShowContextMenuChangesManagement detaches this same instance from the grid and
            // reattaches it.
            contextMenuChanges = new ContextMenu(new MenuItem[] {
                new MenuItem("Commit the changes", new EventHandler(menuCommit_Click)),
                new MenuItem("Cancel the changes", new EventHandler(menuRollback_Click)) });

            GridDbTable = new DataBaseGrid();
            GridDbTable.Dock = DockStyle.Fill;
            GridDbTable.CaptionVisible = false;
            GridDbTable.ContextMenu = contextMenuChanges;
            GridDbTable.CurrentCellChanged += new EventHandler(GridDbTable_CurrentCellChanged);

            // The grid is added before the panel because docking is laid out from the last added
            // control. The panel therefore takes the top strip first, and the filling grid gets
            // the rest.
            Controls.Add(GridDbTable);
            Controls.Add(panelTop);
            // ShowMargins switches this padding between 4 and 0.
            DockPadding.All = 4;
            Size = new Size(460, 260);
        }

        #region Properties
        public EnumMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public DataBase DataBase
        {
            get { return dataBase; }
            set
            {
                dataBase = value;
                // The combo box is rebuilt from the new database's table names, and then the
                // stored table name is looked up again; a name the new database lacks leaves
                // nothing selected. The selection change this causes finds an item equal to table,
                // so no rows are read here.
                cbTable.Items.Clear();
                if (dataBase != null)
                    foreach (Table t in dataBase.Tables)
                        cbTable.Items.Add(t.Name);
                SelectTableItem();
            }
        }

        /// <summary>
        /// The name of the table shown.
        /// </summary>
        public string Table
        {
            get { return table; }
            set
            {
                // Only the combo box selection is updated; its handler sees the same name and
                // skips Refresh, so call Refresh to load the rows.
                table = value;
                SelectTableItem();
            }
        }

        /// <summary>
        /// A filter applied on top of the table's own Filter.
        /// </summary>
        public string Query
        {
            get { return query; }
            set { query = value; }
        }

        /// <summary>
        /// The rows shown; the grid's DataSource is this DataTable.
        /// </summary>
        public DataTable DataTable
        {
            get { return dataTable; }
            set
            {
                // The handlers are removed from the old table first so that its later changes no
                // longer mark this control as modified. RowDeleted shares the RowChanged handler.
                if (dataTable != null)
                {
                    dataTable.RowChanged -= new DataRowChangeEventHandler(dataTable_RowChanged);
                    dataTable.RowDeleted -= new DataRowChangeEventHandler(dataTable_RowChanged);
                }
                dataTable = value;
                if (dataTable != null)
                {
                    dataTable.RowChanged += new DataRowChangeEventHandler(dataTable_RowChanged);
                    dataTable.RowDeleted += new DataRowChangeEventHandler(dataTable_RowChanged);
                    ApplyAllow();
                }
                // Binding the grid also makes DataBaseGrid recompute its column widths.
                GridDbTable.DataSource = dataTable;
                // A newly bound table counts as unchanged, whatever the state of its rows.
                isModified = false;
            }
        }

        /// <summary>
        /// True drops the data the table keeps, so that the next reading comes from the file.
        /// </summary>
        public bool ClearDataSet
        {
            set
            {
                // The property can only be set; false, or no current table, does nothing.
                Table t = CurrentTable;
                if (value && t != null)
                    t.ClearDataSet();
            }
        }

        public bool ReadOnly
        {
            get { return GridDbTable.ReadOnly; }
            set { GridDbTable.ReadOnly = value; }
        }

        public bool IsModified
        {
            get { return isModified; }
            set { isModified = value; }
        }

        public bool IsEditing
        {
            get { return isEditing; }
            set { isEditing = value; }
        }

        public bool AllowNewTableRow
        {
            get { return allowNewTableRow; }
            set { allowNewTableRow = value; ApplyAllow(); }
        }

        public bool AllowEditTable
        {
            get { return allowEditTable; }
            set { allowEditTable = value; ApplyAllow(); }
        }

        public bool AllowDeleteTableRow
        {
            get { return allowDeleteTableRow; }
            set { allowDeleteTableRow = value; ApplyAllow(); }
        }

        public bool ShowBorders
        {
            get { return GridDbTable.BorderStyle != BorderStyle.None; }
            set { GridDbTable.BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None; }
        }

        public bool ShowContextMenuChangesManagement
        {
            // True only while the grid's menu is this control's own commit/cancel menu, not any
            // other menu assigned to the grid.
            get { return GridDbTable.ContextMenu == contextMenuChanges; }
            set { GridDbTable.ContextMenu = value ? contextMenuChanges : null; }
        }

        public bool ShowDbSelectionControls
        {
            get { return showDbSelectionControls; }
            set
            {
                showDbSelectionControls = value;
                labelTable.Visible = value;
                cbTable.Visible = value;
                // The top panel stays visible while either group is shown; hiding both lets the
                // grid fill the whole control.
                panelTop.Visible = showDbSelectionControls || showTableLookupControls;
            }
        }

        public bool ShowTableLookupControls
        {
            get { return showTableLookupControls; }
            set
            {
                showTableLookupControls = value;
                tbTableLookup.Visible = value;
                panelTop.Visible = showDbSelectionControls || showTableLookupControls;
            }
        }

        public bool ShowFilterButtons
        {
            // Reports only the Filter button's visibility; the setter changes both buttons
            // together.
            get { return tbnFilter.Visible; }
            set
            {
                tbnFilter.Visible = value;
                tbnNoFilter.Visible = value;
            }
        }

        public bool ShowGrid
        {
            get { return GridDbTable.GridLineStyle != DataGridLineStyle.None; }
            set { GridDbTable.GridLineStyle = value ? DataGridLineStyle.Solid : DataGridLineStyle.None; }
        }

        public bool ShowHeaderBorders
        {
            get { return showHeaderBorders; }
            set
            {
                showHeaderBorders = value;
                panelTop.BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None;
            }
        }

        public bool ShowMargins
        {
            get { return showMargins; }
            set
            {
                showMargins = value;
                DockPadding.All = value ? 4 : 0;
            }
        }

        // The colours of the grid; an empty colour leaves the grid's colour as it is.
        public Color AlternateColor
        {
            get { return GridDbTable.AlternatingBackColor; }
            set { if (!value.IsEmpty) GridDbTable.AlternatingBackColor = value; }
        }

        public Color BackgroundColor
        {
            get { return GridDbTable.BackgroundColor; }
            set { if (!value.IsEmpty) GridDbTable.BackgroundColor = value; }
        }

        public Color GridColor
        {
            get { return GridDbTable.GridLineColor; }
            set { if (!value.IsEmpty) GridDbTable.GridLineColor = value; }
        }

        public Color HighLightColor
        {
            get { return GridDbTable.SelectionBackColor; }
            set { if (!value.IsEmpty) GridDbTable.SelectionBackColor = value; }
        }

        public Color HighLightColorText
        {
            get { return GridDbTable.SelectionForeColor; }
            set { if (!value.IsEmpty) GridDbTable.SelectionForeColor = value; }
        }

        /// <summary>
        /// When set, the query it builds becomes Query.
        /// </summary>
        public SelectQueryControl QueryControl
        {
            get { return queryControl; }
            set
            {
                // The old control is unhooked before the new one is stored, so only the current
                // control can change Query and trigger Refresh.
                if (queryControl != null)
                    queryControl.QueryStringChanged -= new SelectQueryControl.ChangeEventHandler(queryControl_QueryStringChanged);
                queryControl = value;
                if (queryControl != null)
                    queryControl.QueryStringChanged += new SelectQueryControl.ChangeEventHandler(queryControl_QueryStringChanged);
            }
        }

        /// <summary>
        /// Where the filter dialog opens; empty for the default place.
        /// </summary>
        public Rectangle QueryDialogBounds
        {
            get { return queryDialogBounds; }
            set { queryDialogBounds = value; }
        }
        #endregion

        #region Methods
        public void SetInputControlForeColor(Color color)
        {
            labelTable.ForeColor = color;
            cbTable.ForeColor = color;
        }

        /// <summary>
        /// Takes both filter buttons off the tool bar, whereas ShowFilterButtons only hides them.
        /// </summary>
        public void RemoveFilterButtons()
        {
            tbTableLookup.Buttons.Remove(tbnFilter);
            tbTableLookup.Buttons.Remove(tbnNoFilter);
        }

        /// <summary>
        /// Writes the changes of the rows to the table in the file.
        /// </summary>
        public void Commit()
        {
            Table t = CurrentTable;
            // Without bound rows or a resolvable current table it returns and leaves isModified as
            // it was.
            if (dataTable == null || t == null)
                return;
            // EndCurrentEdit moves the grid's pending cell edit into its row; without it, the
            // value being typed would be missing from what Update receives.
            if (BindingContext != null)
                BindingContext[dataTable].EndCurrentEdit();
            t.Update(dataTable);
            isModified = false;
        }

        /// <summary>
        /// Drops the changes made since the last Commit.
        /// </summary>
        public void Rollback()
        {
            if (dataTable == null)
                return;
            // The pending cell edit is cancelled first so that it is discarded along with the
            // rest. RejectChanges then returns the rows to their last accepted state and raises
            // Rollback actions, which dataTable_RowChanged ignores.
            if (BindingContext != null)
                BindingContext[dataTable].CancelCurrentEdit();
            dataTable.RejectChanges();
            isModified = false;
            // Repaints the grid so the restored values show.
            GridDbTable.Invalidate();
        }

        /// <summary>
        /// Reads the rows of the table again, selected by the table's Filter and by Query.
        /// </summary>
        public new void Refresh()
        {
            // Declared with new, so this runs only when called through a DataBaseControl
            // reference; a call through a Control reference runs only the base redraw.
            Table t = CurrentTable;
            // A linked SelectQueryControl is kept pointed at the table being shown.
            if (queryControl != null && t != null && queryControl.DataSource != t)
                queryControl.DataSource = t;
            // With no database or no table name, the grid is unbound.
            if (t == null)
                DataTable = null;
            else
                DataTable = t.Fill(query).Tables[t.Name];
            base.Refresh();
        }
        #endregion

        #region Private
        private Table CurrentTable
        {
            get
            {
                // The table is looked up by name on every call, so a change of DataBase or Table
                // takes effect immediately.
                if (dataBase == null || table == null)
                    return null;
                return dataBase.Tables[table];
            }
        }

        private void ApplyAllow()
        {
            // With no table yet this does nothing; the DataTable setter calls it again once a
            // table is bound.
            if (dataTable == null)
                return;
            dataTable.DefaultView.AllowNew = allowNewTableRow;
            dataTable.DefaultView.AllowEdit = allowEditTable;
            dataTable.DefaultView.AllowDelete = allowDeleteTableRow;
        }

        private void SelectTableItem()
        {
            // FindStringExact gives -1 for a name that is not in the list, and setting -1 clears
            // the selection. For example, a table "Orders" at position 2 selects index 2.
            int index = table == null ? -1 : cbTable.FindStringExact(table);
            // The index is set only on a change, which avoids a needless SelectedIndexChanged.
            if (cbTable.SelectedIndex != index)
                cbTable.SelectedIndex = index;
        }

        private void cbTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a different name reloads the rows. A selection made by SelectTableItem matches
            // table and is skipped, and a cleared selection (null item) keeps the previous table.
            if (cbTable.SelectedItem != null && cbTable.SelectedItem.ToString() != table)
            {
                table = cbTable.SelectedItem.ToString();
                Refresh();
            }
        }

        private void dataTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Commit and Rollback actions come from accepting or rejecting changes, so they do not
            // count as edits; any other change or delete marks the control modified.
            if (e.Action != DataRowAction.Commit && e.Action != DataRowAction.Rollback)
                isModified = true;
        }

        private void GridDbTable_CurrentCellChanged(object sender, EventArgs e)
        {
            isEditing = false;
        }

        private void queryControl_QueryStringChanged()
        {
            // The linked control's query replaces any query set before, and the rows are read
            // again.
            query = queryControl.QueryString;
            Refresh();
        }

        private void menuCommit_Click(object sender, EventArgs e)
        {
            Commit();
        }

        private void menuRollback_Click(object sender, EventArgs e)
        {
            Rollback();
        }

        private void tbTableLookup_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The buttons work through the binding manager of the bound table, so they need one.
            if (dataTable == null)
                return;
            // This is the same BindingContext entry the grid uses, so moving its Position moves
            // the grid's current row. A Position outside 0 to Count-1 is brought back into range,
            // so Previous on the first row and Next on the last row stay put.
            BindingManagerBase manager = BindingContext[dataTable];
            if (e.Button == tbnFirst)
                manager.Position = 0;
            else if (e.Button == tbnPrevious)
                manager.Position--;
            else if (e.Button == tbnNext)
                manager.Position++;
            else if (e.Button == tbnLast)
                manager.Position = manager.Count - 1;
            else if (e.Button == tbnFilter)
                ShowQueryDialog();
            else if (e.Button == tbnNoFilter)
            {
                // Removing the filter clears only query; the table's own Filter still applies, and
                // a linked SelectQueryControl keeps its own text.
                query = "";
                Refresh();
            }
        }

        /// <summary>
        /// Builds Query in a SelectQueryControl shown in a dialog.
        /// </summary>
        private void ShowQueryDialog()
        {
            Form dialog = new Form();
            dialog.Text = "Filter";
            // Empty bounds centre the 440 by 340 dialog on its owner; otherwise the stored bounds
            // set both its place and its size.
            dialog.StartPosition = queryDialogBounds.IsEmpty ? FormStartPosition.CenterParent : FormStartPosition.Manual;
            dialog.Size = new Size(440, 340);
            if (!queryDialogBounds.IsEmpty)
                dialog.Bounds = queryDialogBounds;
            SelectQueryControl control = new SelectQueryControl();
            control.Dock = DockStyle.Fill;
            // The control starts from the current table and the filter in force.
            control.DataSource = CurrentTable;
            control.QueryString = query;
            Button buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Dock = DockStyle.Bottom;
            dialog.Controls.Add(control);
            dialog.Controls.Add(buttonOK);
            dialog.AcceptButton = buttonOK;
            // Only OK changes the filter: UpdateQueryResult runs before QueryString is read, and
            // then the rows are read again. Any other way of closing leaves query as it was.
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                control.UpdateQueryResult();
                query = control.QueryString;
                Refresh();
            }
            // The bounds are kept whatever the outcome, so the next dialog opens where this one
            // was left.
            queryDialogBounds = dialog.Bounds;
        }

        /// <summary>
        /// The index points into imageList, whose order the constructor fixes.
        /// </summary>
        private ToolBarButton NewButton(int imageIndex, string toolTip)
        {
            ToolBarButton button = new ToolBarButton();
            button.ImageIndex = imageIndex;
            button.ToolTipText = toolTip;
            return button;
        }

        /// <summary>
        /// A triangle pointing left (direction -1) or right (1), with a bar for the first and last
        /// moves.
        /// </summary>
        private static Bitmap Arrow(int direction, bool bar)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // For direction -1 the tip is at x 4 and the back edge at x 11, which gives a left
                // triangle; for 1 the tip is at 12 and the back at 5. Both span y 3 to 13 around
                // the middle row 8.
                int tip = direction < 0 ? 4 : 12;
                int back = direction < 0 ? 11 : 5;
                graphics.FillPolygon(Brushes.Black, new Point[] { new Point(tip, 8), new Point(back, 3), new Point(back, 13) });
                // The 2 pixel wide bar sits at x 2, beyond the left tip, or at x 13, beyond the
                // right tip, and marks First and Last.
                if (bar)
                    graphics.FillRectangle(Brushes.Black, direction < 0 ? 2 : 13, 3, 2, 11);
            }
            return bitmap;
        }

        /// <summary>
        /// A funnel, crossed out for the button that removes the filter.
        /// </summary>
        private static Bitmap Funnel(bool crossed)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // The wide top runs from x 2 to 14 at y 3 and narrows to a 2 pixel stem (x 7 to 9)
                // from y 9 down to 14.
                graphics.FillPolygon(Brushes.Black, new Point[] { new Point(2, 3), new Point(14, 3), new Point(9, 9), new Point(9, 14), new Point(7, 14), new Point(7, 9) });
                // A red diagonal from the lower left to the upper right crosses the funnel out.
                if (crossed)
                    graphics.DrawLine(new Pen(Color.Red, 2), 2, 14, 14, 2);
            }
            return bitmap;
        }
        #endregion
    }
}
