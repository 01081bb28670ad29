using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Dravenex.Windows.Forms
{
	/// <summary>
	/// A column of a TableGrid: its caption, width and look. The plain element shows its cells as
	/// read-only text.
	/// </summary>
	public class GridElement
	{
		protected TableGrid grid;

		private string name;
		private string caption;
		private Color backColor = Color.Empty;
		private Size offset;
		private int width = 100;

		public GridElement(TableGrid grid)
		{
			this.grid = grid;
		}

		public string Name
		{
			get	{	return name;	}
			set	{	name = value;	}
		}

		public string Caption
		{
			get	{	return caption;	}
			set	{	caption = value;	grid.Invalidate();	}
		}

		/// <summary>
		/// Background of the column's cells; Color.Empty keeps the grid's colours.
		/// </summary>
		public Color BackColor
		{
			get	{	return backColor;	}
			set	{	backColor = value;	grid.Invalidate();	}
		}

		/// <summary>
		/// Offset of the text inside the cell.
		/// </summary>
		public Size Offset
		{
			get	{	return offset;	}
			set	{	offset = value;	grid.Invalidate();	}
		}

		public int Width
		{
			get	{	return width;	}
			set	{	width = Math.Max(0, value);	grid.UpdateScrollSize();	grid.Invalidate();	}
		}

		protected void DrawText(Graphics g, Rectangle rect, string text, Color color)
		{
			if(text == null || text.Length == 0)
				return;

			rect.Offset(offset.Width, offset.Height);
			rect.Width -= offset.Width;

			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;

			using(SolidBrush brush = new SolidBrush(color))
				g.DrawString(text, grid.Font, brush, rect, format);
		}

		public virtual void DrawCaption(Graphics g, Rectangle rect)
		{
			DrawText(g, rect, caption, grid.ForeColor);
		}

		public virtual void DrawCell(Graphics g, Rectangle rect, int row, object value, bool selected)
		{
			DrawText(g, rect, value == null ? null : value.ToString(), selected ? grid.HighLightColorText : grid.ForeColor);
		}

		/// <summary>
		/// A click on a data cell of this column, after the cell became current.
		/// </summary>
		public virtual void CellClick(int row)
		{
		}

		/// <summary>
		/// A click on the column's header cell.
		/// </summary>
		public virtual void CaptionClick()
		{
		}

		/// <summary>
		/// The control that edits a cell of this column, or null when its cells are read-only.
		/// </summary>
		public virtual System.Windows.Forms.Control CreateEditor(object value)
		{
			return null;
		}

		/// <summary>
		/// The value of an editor made by CreateEditor.
		/// </summary>
		public virtual object GetEditorValue(System.Windows.Forms.Control editor)
		{
			return editor.Text;
		}

		/// <summary>
		/// Enter and Escape close the editor, leaving it commits.
		/// </summary>
		protected void HookEditor(System.Windows.Forms.Control editor)
		{
			editor.KeyDown += new KeyEventHandler(Editor_KeyDown);
			editor.Leave += new EventHandler(Editor_Leave);
		}

		private void Editor_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
				grid.CloseEditor(true);
			}
			else if(e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
				grid.CloseEditor(false);
			}
		}

		protected virtual void Editor_Leave(object sender, EventArgs e)
		{
			grid.CloseEditor(true);
		}
	}

	/// <summary>
	/// Check box column (bool cells): a click toggles the cell; with ClickCaption a click on the
	/// header checks every row, or unchecks them all when all are checked.
	/// </summary>
	public class BoolGridElement : GridElement
	{
		private bool clickCaption;

		public BoolGridElement(TableGrid grid) : base(grid)
		{
		}

		public bool ClickCaption
		{
			get	{	return clickCaption;	}
			set	{	clickCaption = value;	}
		}

		public override void DrawCell(Graphics g, Rectangle rect, int row, object value, bool selected)
		{
			int size = Math.Min(13, rect.Height - 2);
			Rectangle recCheck = new Rectangle(rect.Left + (rect.Width - size) / 2, rect.Top + (rect.Height - size) / 2, size, size);
			ControlPaint.DrawCheckBox(g, recCheck, value is bool && (bool)value ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
		}

		public override void CellClick(int row)
		{
			int col = grid.Columns.IndexOf(this);
			object value = grid[col, row];
			grid[col, row] = !(value is bool && (bool)value);
		}

		public override void CaptionClick()
		{
			if(!clickCaption)
				return;

			int col = grid.Columns.IndexOf(this);
			bool all = true;
			for(int row = 1; row < grid.RowCount; row++)
				all &= grid[col, row] is bool && (bool)grid[col, row];

			for(int row = 1; row < grid.RowCount; row++)
				grid[col, row] = !all;
		}
	}

	/// <summary>
	/// Column whose cells take one of the strings of List, chosen in a drop-down list.
	/// </summary>
	public class ListGridElement : GridElement
	{
		private ArrayList list = new ArrayList();

		public ListGridElement(TableGrid grid) : base(grid)
		{
		}

		public ArrayList List
		{
			get	{	return list;	}
		}

		public override void CellClick(int row)
		{
			grid.OpenEditor(grid.Columns.IndexOf(this), row);
		}

		public override System.Windows.Forms.Control CreateEditor(object value)
		{
			ComboBox combo = new ComboBox();
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.Items.AddRange(list.ToArray());
			combo.SelectedItem = value;
			combo.SelectionChangeCommitted += new EventHandler(Combo_SelectionChangeCommitted);
			HookEditor(combo);
			return combo;
		}

		public override object GetEditorValue(System.Windows.Forms.Control editor)
		{
			return ((ComboBox)editor).SelectedItem;
		}

		private void Combo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			grid.CloseEditor(true);
		}
	}

	/// <summary>
	/// Row header column: marks the current row with an arrow, before the cell text if any.
	/// </summary>
	public class MarkerGridElement : GridElement
	{
		public MarkerGridElement(TableGrid grid) : base(grid)
		{
			Width = 20;
		}

		public override void DrawCell(Graphics g, Rectangle rect, int row, object value, bool selected)
		{
			using(SolidBrush brush = new SolidBrush(BackColor.IsEmpty ? SystemColors.Control : BackColor))
				g.FillRectangle(brush, rect);

			if(row == grid.Row)
			{
				int y = rect.Top + rect.Height / 2;
				Point[] arrow = { new Point(rect.Left + 5, y - 4), new Point(rect.Left + 9, y), new Point(rect.Left + 5, y + 4) };
				g.FillPolygon(Brushes.Black, arrow);
			}

			rect.X += 12;
			rect.Width -= 12;
			DrawText(g, rect, value == null ? null : value.ToString(), grid.ForeColor);
		}
	}

	/// <summary>
	/// Column of text cells edited in a text box (double click, Enter or F2).
	/// </summary>
	public class EditorGridElement : GridElement
	{
		public EditorGridElement(TableGrid grid) : base(grid)
		{
		}

		public override System.Windows.Forms.Control CreateEditor(object value)
		{
			TextBox textBox = new TextBox();
			textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			textBox.Text = value == null ? "" : value.ToString();
			textBox.SelectAll();
			HookEditor(textBox);
			return textBox;
		}
	}

	/// <summary>
	/// Column of folder paths: edited in a text box with a button that opens a folder dialog.
	/// </summary>
	public class FolderGridElement : EditorGridElement
	{
		private bool browsing;

		public FolderGridElement(TableGrid grid) : base(grid)
		{
		}

		public override System.Windows.Forms.Control CreateEditor(object value)
		{
			Panel panel = new Panel();

			System.Windows.Forms.Control textBox = base.CreateEditor(value);
			textBox.Dock = DockStyle.Fill;

			Button button = new Button();
			button.Text = "...";
			button.Dock = DockStyle.Right;
			button.Width = 22;
			button.Click += new EventHandler(Button_Click);

			panel.Controls.Add(textBox);
			panel.Controls.Add(button);
			panel.Leave += new EventHandler(Editor_Leave);
			return panel;
		}

		public override object GetEditorValue(System.Windows.Forms.Control editor)
		{
			return editor.Controls[0].Text;
		}

		protected override void Editor_Leave(object sender, EventArgs e)
		{
			// The text box alone losing focus to the button, or to the folder dialog, keeps the
			// editor open.
			if(!browsing && !(sender is TextBox))
				base.Editor_Leave(sender, e);
		}

		private void Button_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.Control textBox = ((System.Windows.Forms.Control)sender).Parent.Controls[0];

			browsing = true;
			try
			{
				using(FolderBrowserDialog dialog = new FolderBrowserDialog())
				{
					dialog.SelectedPath = textBox.Text;
					if(dialog.ShowDialog(grid) == DialogResult.OK)
						textBox.Text = dialog.SelectedPath;
				}
			}
			finally
			{
				browsing = false;
			}
			textBox.Focus();
		}
	}
}
