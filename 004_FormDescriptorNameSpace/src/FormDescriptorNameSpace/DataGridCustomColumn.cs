/*
 * Paints and edits one column of a Windows Forms DataGrid whose cells take their colors, font and
 * editor kind from the items of a FormDataNameSpace.Column, matched to rows by each row's position
 * in the bound DataTable. When the grid starts an edit, Edit keeps the CurrencyManager, and
 * ShowCellControl builds a TextBoxEx, Combo, SpinBox or plain TextBox over the cell and adds it to
 * the grid's controls. The change events of that control write each new value straight into the
 * current row, and Commit later hides and removes the control. Paint and PaintText draw each cell,
 * or a light horizontal line when the cell has no text or no item. SetDataGridInColumn must have
 * run before Edit or Paint, because TableRow reads the grid that it stores.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;

using Dravenex.Windows.Forms;
using BorderStyle = System.Windows.Forms.BorderStyle;

using PropertyDescriptorNameSpace;
using FormDataNameSpace;

namespace FormDescriptorNameSpace
{
    /// <summary>
    /// DesignTimeVisible(false) keeps this column style out of design surfaces.
    /// </summary>
    [DesignTimeVisible(false)]
    public class DataGridCustomColumn : DataGridTextBoxColumn
    {
        /// <summary>
        /// Grid that owns the column, set by SetDataGridInColumn. TableRow reads its DataSource,
        /// and edit controls are added to and removed from its Controls.
        /// </summary>
        private System.Windows.Forms.DataGrid DataGrid;
        /// <summary>
        /// Control shown over the edited cell. Each Edit that passes its checks replaces it with a
        /// new instance, and Commit removes it from the grid.
        /// </summary>
        private Control editionControl;
        /// <summary>
        /// Description of this column: Width, ReadOnly, and Items indexed by a row's position in
        /// the DataTable, giving each cell's colors, font and cell editor.
        /// </summary>
        private FormDataNameSpace.Column Column;
        /// <summary>
        /// Pixels trimmed from the top of a TextBoxEx editor. PaintText doubles this value to
        /// offset the drawn text.
        /// </summary>
        private int yMargin = 1;
        /// <summary>
        /// True from an Edit that showed a control until the next Commit. Commit does nothing while
        /// it is false, and TextChanged writes back only while it is true.
        /// </summary>
        private bool InEdit = false;

        /// <summary>
        /// CurrencyManager from the last Edit, used by the change handlers to write into the row.
        /// </summary>
        private CurrencyManager Cm;

        /// <summary>
        /// The width is copied once, when the style is built.
        /// </summary>
        public DataGridCustomColumn(FormDataNameSpace.Column Column)
        {
            this.Column = Column;
            Width = Column.Width;
        }

        public Control EditionControl
        {
            get { return editionControl; }
            set { editionControl = value; }
        }

        /// <summary>
        /// Always reports success, so the grid never sees a failed commit. The values were already
        /// written by the change handlers, and base.Commit finishes the text-box column's own
        /// commit.
        /// </summary>
        protected override bool Commit(CurrencyManager DataSource, int rowNum)
        {
            if (!InEdit)
                return true;

            InEdit = false;
            editionControl.Visible = false;
            DataGrid.Controls.Remove(editionControl);
            EndEdit();

            base.Commit(DataSource, rowNum);

            return true;
        }

        protected override void ColumnStartedEditing(Control editingControl)
        {
            base.ColumnStartedEditing(editingControl);
        }

        /// <summary>
        /// Read-only columns and bounds with no height get no control and leave InEdit false, so
        /// the next Commit returns at once.
        /// </summary>
        protected override void Edit(CurrencyManager Source, int rowNum, Rectangle Bounds, bool ReadOnly, string InstantText, bool CellIsVisible)
        {
            Cm = Source;
            if (!Column.ReadOnly)
            {
                if (Bounds.Height > 0)
                {
                    // GetText turns DBNull and null into an empty string before it is shown.
                    string Text = GetText(GetColumnValueAtRow(Source, rowNum));
                    ShowCellControl(Source, rowNum, Bounds, Text);
                    InEdit = true;
                }
            }
        }

        /// <summary>
        /// The position in the table, which is how Column.Items is ordered, of the grid's row rowNum.
        /// </summary>
        private int TableRow(int rowNum)
        {
            // return position of current value in grid.
            DataRow ThisRow = ((DataTable)DataGrid.DataSource).DefaultView[rowNum].Row;
            // The linear search finds the table index of the DataRow behind view row rowNum,
            // because a sorted view can order rows differently from Rows. For example, view row 0
            // may be table row 2. When the row is not found, j ends at Rows.Count.
            int j = 0;
            while (j < ((DataTable)DataGrid.DataSource).Rows.Count && ((DataTable)DataGrid.DataSource).Rows[j] != ThisRow)
            {
                j++;
            }
            return j;
        }

        /// <summary>
        /// Builds the editor for row rowNum from that row's item, sizes it to Bounds and shows it
        /// inside the grid.
        /// </summary>
        private void ShowCellControl(CurrencyManager Source, int rowNum, Rectangle Bounds, string Text)
        {
            int j = TableRow(rowNum);

            // Create an editing control.
            if (Column.Items.Count > j && Column.Items[j] is InputColumnItem)
            {
                switch (((InputColumnItem)Column.Items[j]).TypeOfCell)
                {
                    case InputColumnItem.TypeCell.TextBox:
                        editionControl = new TextBoxEx();
                        break;
                    case InputColumnItem.TypeCell.ComboBox:
                        editionControl = new Dravenex.Windows.Forms.Combo();
                        break;
                    case InputColumnItem.TypeCell.SpinBox:
                        editionControl = new SpinBox();
                        break;
                }

                // Colors and font come from the row's item. The plain TextBox fallback keeps its
                // default styling.
                editionControl.BackColor = Column.Items[j].BackColor.GetColor();
                editionControl.ForeColor = Column.Items[j].ForeColor.GetColor();
                editionControl.Font = Column.Items[j].Font.GetFont();
                editionControl.Text = Text;
            }
            else
                editionControl = new TextBox();

            // TextBox EditionControl
            if (editionControl is TextBoxEx)
            {
                // Moves the top edge down by yMargin while keeping the bottom edge where it was.
                Bounds.Y += yMargin;
                Bounds.Height -= yMargin;

                ((TextBoxEx)editionControl).BorderStyle = BorderStyle.None;
                editionControl.AutoSize = false;

                if (Column.Items[j] is InputColumnItem)
                {
                    // A TextBox item's Cell must be a TextBoxCell, or this cast throws.
                    TextBoxCell Cell = (TextBoxCell)((InputColumnItem)Column.Items[j]).Cell;
                    if (Cell != null)
                    {
                        ((TextBoxEx)editionControl).InputMask = Cell.InputMask;
                        // Without a mask, the editor moves one more pixel right and down and
                        // shrinks by one on each axis, keeping its right and bottom edges. For
                        // example, (10,20,100,18) becomes (10,21,100,17) after the margin, then
                        // (11,22,99,16).
                        if (Cell.InputMask == null || Cell.InputMask == string.Empty)
                        {
                            Bounds.X += 1;
                            Bounds.Y += 1;
                            Bounds.Width -= 1;
                            Bounds.Height -= 1;
                        }
                    }
                }

                ((TextBoxEx)editionControl).SelectionStart = editionControl.Text.Length;
            }

            // Combo EditionControl
            if (editionControl is Dravenex.Windows.Forms.Combo)
            {

                // The combo is moved one pixel right with its width unchanged.
                Bounds.Offset(1, 0);

                Dravenex.Windows.Forms.Combo DravenexComboBox = ((Dravenex.Windows.Forms.Combo)editionControl);
                // This handler writes Value into the current row on every selection change,
                // without the InEdit test used by TextChanged. InEdit is still false while this
                // method runs.
                DravenexComboBox.SelectedValueChanged += new EventHandler(ComboBox_SelectedValueChanged);

                if (Column.Items[j] is InputColumnItem)
                {
                    ComboBoxCell Cell = (ComboBoxCell)((InputColumnItem)Column.Items[j]).Cell;

                    // DropDown lets the user type any text. DropDownList limits the choice to the
                    // listed items.
                    if (Cell.Editable)
                        DravenexComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                    else
                        DravenexComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

                    DravenexComboBox.Items.Clear();

                    if (Cell.Items != null)
                    {
                        foreach (string ThisString in Cell.Items)
                        {
                            DravenexComboBox.Items.Add(string.Copy(ThisString));
                        }
                    }
                }


                // Text and Value both start from the cell text, and the caret is placed after it.
                DravenexComboBox.Text = Text;
                DravenexComboBox.Value = Text;
                DravenexComboBox.SelectionStart = DravenexComboBox.Text.Length;
            }

            // SpinBox EditionControl
            if (editionControl is Dravenex.Windows.Forms.SpinBox)
            {
                Dravenex.Windows.Forms.SpinBox SpinBox = ((Dravenex.Windows.Forms.SpinBox)editionControl);

                if (Column.Items[j] is InputColumnItem)
                {
                    SpinBoxCell Cell = (SpinBoxCell)((InputColumnItem)Column.Items[j]).Cell;
                    SpinBox.Min = Cell.MinValue;
                    SpinBox.Max = Cell.MaxValue;
                    SpinBox.Step = Cell.Step;
                    // An empty cell leaves the spin box at its own value instead of parsing an
                    // empty string.
                    if (Text != null && Text != string.Empty)
                    {
                        SpinBox.Value = SpinBox.TextToNumericValue(Text);
                        if ((object)SpinBox.Value != null)
                            SpinBox.SelectionStart = SpinBox.Value.ToString().Length;
                    }
                    SpinBox.Editable = Cell.Editable;
                    // The handler is attached only when the item supplies a SpinBoxCell.
                    SpinBox.ValueChange += new EventHandler(SpinBox_ValueChange);
                }
            }

            // Rectangle is a struct passed by value, so the adjustments above change only the
            // editor, not the grid's cell.
            editionControl.Bounds = Bounds;

            // TextChanged is attached to every kind of editor, but it writes only while InEdit is
            // true.
            editionControl.TextChanged += new EventHandler(EditionControl_TextChanged);

            // As a child of the grid, the editor draws over the cell until Commit removes it.
            DataGrid.Controls.Add(editionControl);
        }

        /// <summary>
        /// The grid calls this when the column joins a table style. Keeping the grid here gives
        /// TableRow and the editors access to it.
        /// </summary>
        protected override void SetDataGridInColumn(DataGrid Value)
        {
            base.SetDataGridInColumn(Value);
            DataGrid = Value;
        }

        protected override int GetMinimumHeight()
        {
            int MinimumHeight = base.GetMinimumHeight();
            return MinimumHeight;
        }

        protected override void Paint(Graphics g, Rectangle Bounds, CurrencyManager Source, int rowNum, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
        {
            // Empty cells hold DBNull, whose ToString is empty, so PaintText draws the line for
            // them.
            string Text = GetColumnValueAtRow(Source, rowNum).ToString();

            // Negative row numbers are passed on without being mapped.
            int j = rowNum >= 0 ? TableRow(rowNum) : rowNum;

            if (Column.Items.Count > j)
            {
                // Selected rows take the grid's selection colors, and other data rows take their
                // item's colors.
                if (this.DataGridTableStyle.DataGrid.IsSelected(rowNum))
                {
                    BackBrush = new SolidBrush(this.DataGridTableStyle.DataGrid.SelectionBackColor);
                    ForeBrush = new SolidBrush(this.DataGridTableStyle.DataGrid.SelectionForeColor);
                }
                else
                {
                    if (rowNum >= 0)
                    {
                        BackBrush = new SolidBrush(Column.Items[j].BackColor.GetColor());
                        ForeBrush = new SolidBrush(Column.Items[j].ForeColor.GetColor());
                    }
                }

                // A row with an item always paints with that item's font.
                PaintText(g, Bounds, Text, BackBrush, ForeBrush, Column.Items[j].Font.GetFont(), AlignToRight);
            }
            else
                PaintText(g, Bounds, Text, BackBrush, ForeBrush, null, AlignToRight);
        }

        /// <summary>
        /// Fills the cell with BackBrush, then draws Text 2*yMargin below the top. When there is no
        /// text or no font, it draws a WhiteSmoke line at mid height instead, 10 px in from each
        /// side.
        /// </summary>
        private void PaintText(Graphics g, Rectangle TextBounds, string Text, Brush BackBrush, Brush ForeBrush, Font Font, bool AlignToRight)
        {
            Rectangle LayoutRect = TextBounds;
            StringFormat ssFormat = new StringFormat();

            if (AlignToRight)
            {
                ssFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            }

            // set up string alignment based on column alignment
            switch (this.Alignment)
            {
                case HorizontalAlignment.Left:
                    ssFormat.Alignment = StringAlignment.Near;
                    break;
                case HorizontalAlignment.Right:
                    ssFormat.Alignment = StringAlignment.Far;
                    break;
                case HorizontalAlignment.Center:
                    ssFormat.Alignment = StringAlignment.Center;
                    break;
            }
            ssFormat.FormatFlags = StringFormatFlags.NoWrap;

            // Paint backGround
            g.FillRectangle(BackBrush, LayoutRect);

            // Paint text
            LayoutRect.Offset(0, yMargin * 2);
            // The bottom edge stays where it was, while the top moves down by two pixels.
            LayoutRect.Height -= yMargin * 2;
            Pen Pen = new Pen(Color.WhiteSmoke);

            if (Text != string.Empty && Font != null)
                g.DrawString(Text, Font, ForeBrush, LayoutRect, ssFormat);
            else
            {
                // Paint a horizontal line.
                Point Point1 = new Point(TextBounds.Left + 10, (TextBounds.Top + TextBounds.Bottom) / 2);
                // For bounds from x 0 to 100 and y 20 to 38, the line runs from (10,29) to
                // (90,29).
                Point Point2 = new Point(TextBounds.Right - 10, (TextBounds.Top + TextBounds.Bottom) / 2);
                g.DrawLine(Pen, Point1, Point2);
            }

            ssFormat.Dispose();
        }

        /// <summary>
        /// Reloads the editor from the row value. A non-null InstantText then replaces that text.
        /// </summary>
        protected override void UpdateUI(CurrencyManager Source, int RowNum, string InstantText)
        {
            editionControl.Text = GetText(GetColumnValueAtRow(Source, RowNum));
            if (InstantText != null)
                editionControl.Text = InstantText;
        }

        /// <summary>
        /// DBNull and null both become an empty string, and any other value uses ToString.
        /// </summary>
        private string GetText(object Value)
        {
            if (Value != System.DBNull.Value)
            {
                if (Value != null)
                    return Value.ToString();
                else
                    return string.Empty;
            }
            else
                return "";
        }

        /// <summary>
        /// Writes every text change into the grid's current row, the row being edited, through the
        /// CurrencyManager saved by Edit.
        /// </summary>
        private void EditionControl_TextChanged(object sender, EventArgs e)
        {
            if (InEdit)
            {
                SetColumnValueAtRow(Cm, DataGridTableStyle.DataGrid.CurrentRowIndex, editionControl.Text);
            }
        }

        /// <summary>
        /// Writes the combo's Value object into the current row as it is.
        /// </summary>
        private void ComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            SetColumnValueAtRow(Cm, DataGridTableStyle.DataGrid.CurrentRowIndex, ((Dravenex.Windows.Forms.Combo)editionControl).Value);
        }

        /// <summary>
        /// Writes the spin box Value into the current row on every ValueChange.
        /// </summary>
        private void SpinBox_ValueChange(object sender, EventArgs e)
        {
            SetColumnValueAtRow(Cm, DataGridTableStyle.DataGrid.CurrentRowIndex, ((Dravenex.Windows.Forms.SpinBox)editionControl).Value);
        }

    }
}
