using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Dravenex.Windows.Forms
{
	/// <summary>
	/// Border of the Dravenex controls.
	/// </summary>
	public enum BorderStyle
	{
		None,
		Single
	}

	/// <summary>
	/// Grid of cells addressed by [col, row]. Row 0 is the header row, which shows the captions of
	/// the columns; data rows run from 1 to RowCount - 1. Each column is a GridElement that draws
	/// its cells and may edit them.
	/// </summary>
	public partial class TableGrid : System.Windows.Forms.UserControl
	{
		private GridElementCollection columns;
		private ColumnWidthCollection columnWidths;

		// Index = row number; row 0 stays unused, the header comes from the columns.
		private ArrayList rows = new ArrayList();
		private int rowCount;
		private int rowHeight = 17;
		private int col = -1;
		private int row = -1;

		private Color alternateColor = SystemColors.Window;
		private Color backgroundColor = SystemColors.AppWorkspace;
		private Color captionColor = SystemColors.Control;
		private Color gridColor = SystemColors.ControlLight;
		private Color highLightColor = SystemColors.Highlight;
		private Color highLightColorText = SystemColors.HighlightText;
		private BorderStyle borderStyle = BorderStyle.Single;

		private bool flat;
		private bool horizontalGrid = true;
		private bool verticalGrid = true;
		private bool rowSelection;
		private bool useCaption = true;
		private bool useHScrollBar = true;
		private bool useVScrollBar = true;

		private System.Windows.Forms.Control editor;
		private int editCol;
		private int editRow;

		public event EventHandler BeginEditing;
		public event EventHandler EndEditing;

		public TableGrid()
		{
			columns = new GridElementCollection(this);
			columnWidths = new ColumnWidthCollection(this);

			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, true);
			base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		}

		#region Properties

		public GridElementCollection Columns
		{
			get	{	return columns;	}
		}

		/// <summary>
		/// Width of each column: reads give the width as an object, writes take an int.
		/// </summary>
		public ColumnWidthCollection ColumnWidths
		{
			get	{	return columnWidths;	}
		}

		/// <summary>
		/// Cell value. Row 0 gives the column caption; cells never set give null.
		/// </summary>
		public object this[int col, int row]
		{
			get
			{
				if(row == 0)
					return col >= 0 && col < columns.Count ? columns[col].Caption : null;

				if(row < 0 || row >= rows.Count || rows[row] == null)
					return null;

				object[] cells = (object[])rows[row];
				return col >= 0 && col < cells.Length ? cells[col] : null;
			}
			set
			{
				if(row == 0)
				{
					columns[col].Caption = value == null ? null : value.ToString();
				}
				else
				{
					while(rows.Count <= row)
						rows.Add(null);

					object[] cells = (object[])rows[row];
					if(cells == null || cells.Length <= col)
					{
						object[] grown = new object[Math.Max(col + 1, columns.Count)];
						if(cells != null)
							cells.CopyTo(grown, 0);
						rows[row] = cells = grown;
					}
					cells[col] = value;
				}
				Invalidate();
			}
		}

		/// <summary>
		/// Number of rows, the header row included; rows past a lowered count are dropped.
		/// </summary>
		public int RowCount
		{
			get	{	return rowCount;	}
			set
			{
				rowCount = Math.Max(0, value);
				if(rows.Count > rowCount)
					rows.RemoveRange(Math.Max(rowCount, 1), rows.Count - Math.Max(rowCount, 1));
				UpdateScrollSize();
				Invalidate();
			}
		}

		public int RowHeight
		{
			get	{	return rowHeight;	}
			set	{	rowHeight = Math.Max(1, value);	UpdateScrollSize();	Invalidate();	}
		}

		/// <summary>
		/// Current column, -1 for none.
		/// </summary>
		public int Col
		{
			get	{	return col;	}
			set	{	col = value;	Invalidate();	}
		}

		/// <summary>
		/// Current row, -1 for none.
		/// </summary>
		public int Row
		{
			get	{	return row;	}
			set	{	row = value;	Invalidate();	}
		}

		/// <summary>
		/// True while a cell editor is open.
		/// </summary>
		public bool IsEdited
		{
			get	{	return editor != null;	}
			set	{	if(!value)	CloseEditor(true);	}
		}

		public Color AlternateColor
		{
			get	{	return alternateColor;	}
			set	{	alternateColor = value;	Invalidate();	}
		}

		/// <summary>
		/// Colour of the area outside the cells.
		/// </summary>
		public Color BackgroundColor
		{
			get	{	return backgroundColor;	}
			set	{	backgroundColor = value;	Invalidate();	}
		}

		public Color CaptionColor
		{
			get	{	return captionColor;	}
			set	{	captionColor = value;	Invalidate();	}
		}

		public Color GridColor
		{
			get	{	return gridColor;	}
			set	{	gridColor = value;	Invalidate();	}
		}

		public Color HighLightColor
		{
			get	{	return highLightColor;	}
			set	{	highLightColor = value;	Invalidate();	}
		}

		public Color HighLightColorText
		{
			get	{	return highLightColorText;	}
			set	{	highLightColorText = value;	Invalidate();	}
		}

		public new BorderStyle BorderStyle
		{
			get	{	return borderStyle;	}
			set
			{
				borderStyle = value;
				base.BorderStyle = value == BorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
			}
		}

		/// <summary>
		/// Flat header cells instead of raised ones.
		/// </summary>
		public bool Flat
		{
			get	{	return flat;	}
			set	{	flat = value;	Invalidate();	}
		}

		public bool HorizontalGrid
		{
			get	{	return horizontalGrid;	}
			set	{	horizontalGrid = value;	Invalidate();	}
		}

		public bool VerticalGrid
		{
			get	{	return verticalGrid;	}
			set	{	verticalGrid = value;	Invalidate();	}
		}

		/// <summary>
		/// Highlights the whole current row instead of the current cell only.
		/// </summary>
		public bool RowSelection
		{
			get	{	return rowSelection;	}
			set	{	rowSelection = value;	Invalidate();	}
		}

		/// <summary>
		/// Shows the header row.
		/// </summary>
		public bool UseCaption
		{
			get	{	return useCaption;	}
			set	{	useCaption = value;	UpdateScrollSize();	Invalidate();	}
		}

		public bool UseHScrollBar
		{
			get	{	return useHScrollBar;	}
			set	{	useHScrollBar = value;	UpdateScrollSize();	}
		}

		public bool UseVScrollBar
		{
			get	{	return useVScrollBar;	}
			set	{	useVScrollBar = value;	UpdateScrollSize();	}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Removes every row.
		/// </summary>
		public void Clear()
		{
			CloseEditor(false);
			rows.Clear();
			RowCount = 0;
		}

		/// <summary>
		/// Removes a data row; the rows below it move up.
		/// </summary>
		public void DeleteRow(int row)
		{
			if(row < 1 || row >= rowCount)
				return;

			CloseEditor(false);
			if(row < rows.Count)
				rows.RemoveAt(row);
			RowCount = rowCount - 1;
		}

		/// <summary>
		/// Cell rectangle in client coordinates, scrolling included.
		/// </summary>
		public Rectangle CellRect(int col, int row)
		{
			int x = 0;
			for(int i = 0; i < col && i < columns.Count; i++)
				x += columns[i].Width;

			int y = (useCaption ? row : row - 1) * rowHeight;
			int width = col >= 0 && col < columns.Count ? columns[col].Width : 0;

			return new Rectangle(x + AutoScrollPosition.X, y + AutoScrollPosition.Y, width, rowHeight);
		}

		/// <summary>
		/// Opens the editor of the column over the cell, when the column edits its cells.
		/// BeginEditing is raised with Row and Col on the cell; EndEditing after the value is
		/// written back.
		/// </summary>
		public void OpenEditor(int col, int row)
		{
			if(col < 0 || col >= columns.Count || row < 1 || row >= rowCount)
				return;

			CloseEditor(true);

			this.col = col;
			this.row = row;

			System.Windows.Forms.Control control = columns[col].CreateEditor(this[col, row]);
			if(control == null)
				return;

			editor = control;
			editCol = col;
			editRow = row;

			if(BeginEditing != null)
				BeginEditing(this, EventArgs.Empty);

			Rectangle rect = CellRect(col, row);
			rect.Inflate(0, -1);
			control.Bounds = rect;
			control.Font = Font;
			Controls.Add(control);
			control.Focus();
			Invalidate();
		}

		/// <summary>
		/// Closes the open editor, writing its value into the cell when commit is true.
		/// </summary>
		public void CloseEditor(bool commit)
		{
			if(editor == null)
				return;

			System.Windows.Forms.Control control = editor;
			editor = null;

			if(commit)
				this[editCol, editRow] = columns[editCol].GetEditorValue(control);

			Controls.Remove(control);
			control.Dispose();
			if(Visible)
				Focus();

			if(EndEditing != null)
				EndEditing(this, EventArgs.Empty);
			Invalidate();
		}

		/// <summary>
		/// Column and row under a client point, -1 where there is none.
		/// </summary>
		public void HitTest(Point pt, out int hitCol, out int hitRow)
		{
			pt.Offset(-AutoScrollPosition.X, -AutoScrollPosition.Y);

			hitRow = pt.Y / rowHeight + (useCaption ? 0 : 1);
			if(pt.Y < 0 || hitRow >= rowCount)
				hitRow = -1;

			hitCol = -1;
			int x = 0;
			for(int i = 0; i < columns.Count; i++)
			{
				if(pt.X >= x && pt.X < x + columns[i].Width)
					hitCol = i;
				x += columns[i].Width;
			}
		}

		internal void UpdateScrollSize()
		{
			int width = 0;
			foreach(GridElement element in columns)
				width += element.Width;
			int height = (useCaption ? rowCount : rowCount - 1) * rowHeight;

			AutoScroll = useHScrollBar || useVScrollBar;
			AutoScrollMinSize = new Size(useHScrollBar ? width : 0, useVScrollBar ? Math.Max(height, 0) : 0);
		}

		#endregion

		#region Drawing and input

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			using(SolidBrush brushBackground = new SolidBrush(backgroundColor))
				g.FillRectangle(brushBackground, ClientRectangle);

			using(Pen penGrid = new Pen(gridColor))
			{
				for(int r = useCaption ? 0 : 1; r < Math.Max(rowCount, useCaption ? 1 : 0); r++)
				{
					for(int c = 0; c < columns.Count; c++)
					{
						Rectangle rect = CellRect(c, r);
						if(!rect.IntersectsWith(e.ClipRectangle))
							continue;

						GridElement element = columns[c];
						if(r == 0)
						{
							using(SolidBrush brushCaption = new SolidBrush(captionColor))
								g.FillRectangle(brushCaption, rect);
							if(!flat)
								ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedInner);
							element.DrawCaption(g, rect);
							continue;
						}

						bool selected = r == row && (rowSelection || c == col);
						Color back = selected ? highLightColor : !element.BackColor.IsEmpty ? element.BackColor : r % 2 == 0 ? alternateColor : BackColor;
						using(SolidBrush brushBack = new SolidBrush(back))
							g.FillRectangle(brushBack, rect);

						element.DrawCell(g, rect, r, this[c, r], selected);

						if(horizontalGrid)
							g.DrawLine(penGrid, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
						if(verticalGrid)
							g.DrawLine(penGrid, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					}
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			CloseEditor(true);

			int hitCol, hitRow;
			HitTest(new Point(e.X, e.Y), out hitCol, out hitRow);
			if(hitCol < 0 || hitRow < 0)
				return;

			if(hitRow == 0)
			{
				columns[hitCol].CaptionClick();
				return;
			}

			col = hitCol;
			row = hitRow;
			Invalidate();
			columns[hitCol].CellClick(hitRow);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if(editor == null && row > 0)
				OpenEditor(col, row);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch(keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Enter:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			switch(e.KeyCode)
			{
				case Keys.Up:
					if(row > 1)	Row = row - 1;
					break;
				case Keys.Down:
					if(row < rowCount - 1)	Row = row + 1;
					break;
				case Keys.Left:
					if(col > 0)	Col = col - 1;
					break;
				case Keys.Right:
					if(col < columns.Count - 1)	Col = col + 1;
					break;
				case Keys.Enter:
				case Keys.F2:
					OpenEditor(col, row);
					break;
				case Keys.Space:
					if(col >= 0 && col < columns.Count && row > 0 && row < rowCount)
						columns[col].CellClick(row);
					break;
			}
		}

		#endregion
	}

	/// <summary>
	/// The columns of a TableGrid.
	/// </summary>
	public class GridElementCollection : System.Collections.CollectionBase
	{
		private TableGrid grid;

		internal GridElementCollection(TableGrid grid)
		{
			this.grid = grid;
		}

		public GridElement this [int index]
		{
			get	{	return (GridElement)List[index];	}
		}

		public int Add(GridElement value)
		{
			return List.Add(value);
		}

		public int IndexOf(GridElement value)
		{
			return List.IndexOf(value);
		}

		protected override void OnClearComplete()
		{
			grid.UpdateScrollSize();
			grid.Invalidate();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			grid.UpdateScrollSize();
			grid.Invalidate();
		}
	}

	/// <summary>
	/// The column widths of a TableGrid, by column index.
	/// </summary>
	public class ColumnWidthCollection
	{
		private TableGrid grid;

		internal ColumnWidthCollection(TableGrid grid)
		{
			this.grid = grid;
		}

		public object this [int col]
		{
			get	{	return grid.Columns[col].Width;	}
			set	{	grid.Columns[col].Width = Convert.ToInt32(value);	}
		}
	}
}
