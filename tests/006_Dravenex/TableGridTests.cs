/*
 * Tests TableGrid click handling and in-place editing on a grid with a check column and a text
 * editor column. A subclass turns points into left-button OnMouseDown calls. The grid is placed on
 * a shown form before cells are measured with CellRect and clicked. Row 0 is the header row, and
 * data rows start at 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dravenex.Windows.Forms;
using Xunit;

namespace Tests.Dravenex
{
    public class TableGridTests
    {
        // Gives the test the mouse input the grid receives from the window.
        class ClickTableGrid : TableGrid
        {
            /// <summary>
            /// Sends one left-button press with a single click at the given point.
            /// </summary>
            public void Click(Point pt) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0)); }
        }

        static ClickTableGrid MakeGrid()
        {
            ClickTableGrid grid = new ClickTableGrid();
            grid.Size = new Size(300, 200);
            BoolGridElement check = new BoolGridElement(grid);
            check.Caption = "Create";
            check.Width = 50;
            // ClickCaption makes a click on this column's header act on every row, as the test
            // checks below.
            check.ClickCaption = true;
            grid.Columns.Add(check);
            EditorGridElement name = new EditorGridElement(grid);
            name.Caption = "Name";
            grid.Columns.Add(name);
            return grid;
        }

        [Fact]
        public void ClicksToggleChecksAndTheEditorWritesBack()
        {
            ClickTableGrid grid = MakeGrid();
            // Cells are filled for rows 1 and 2. RowCount 3 counts the header row as well.
            grid[0, 1] = false; grid[1, 1] = "a";
            grid[0, 2] = true; grid[1, 2] = "b";
            grid.RowCount = 3;

            using (Form form = new Form())
            {
                form.Controls.Add(grid);
                form.Show();

                Rectangle check = grid.CellRect(0, 1);
                // The 5-pixel offset lands inside the cell. The click turns row 1's check on and
                // makes row 1 the current row.
                grid.Click(new Point(check.X + 5, check.Y + 5));
                Assert.Equal(true, grid[0, 1]);
                Assert.Equal(1, grid.Row);

                // Every row checked: the header click unchecks them all, a second one checks all.
                Rectangle header = grid.CellRect(0, 0);
                grid.Click(new Point(header.X + 5, header.Y + 5));
                Assert.Equal(false, grid[0, 1]);
                Assert.Equal(false, grid[0, 2]);
                grid.Click(new Point(header.X + 5, header.Y + 5));
                Assert.Equal(true, grid[0, 2]);

                string atBegin = null, atEnd = null;
                // Both handlers read the current row. OpenEditor moves to row 2, so BeginEditing
                // sees the old "b" and EndEditing sees the written-back value.
                grid.BeginEditing += delegate { atBegin = (string)grid[1, grid.Row]; };
                grid.EndEditing += delegate { atEnd = (string)grid[1, grid.Row]; };
                grid.OpenEditor(1, 2);
                Assert.True(grid.IsEdited);
                // The open editor is the grid's last child control.
                grid.Controls[grid.Controls.Count - 1].Text = "renamed";
                grid.CloseEditor(true);

                Assert.False(grid.IsEdited);
                Assert.Equal("b", atBegin);
                Assert.Equal("renamed", atEnd);
                Assert.Equal("renamed", grid[1, 2]);

                // The first column has no editor.
                grid.OpenEditor(0, 1);
                Assert.False(grid.IsEdited);
            }
        }
    }
}
