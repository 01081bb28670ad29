using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dravenex.Windows.Forms
{
	/// <summary>
	/// Item of a ListBoxEx: a heading (IsCategory) or an entry, which may be unselectable.
	/// </summary>
	public class ListBoxItem
	{
		private string text;
		private bool isCategory;
		private bool isSelectionable = true;

		public string Text
		{
			get	{	return text;	}
			set	{	text = value;	}
		}

		public bool IsCategory
		{
			get	{	return isCategory;	}
			set	{	isCategory = value;	}
		}

		public bool IsSelectionable
		{
			get	{	return isSelectionable;	}
			set	{	isSelectionable = value;	}
		}

		public override string ToString()
		{
			return text;
		}
	}

	/// <summary>
	/// Owner-drawn list box of ListBoxItems: headings in bold on a band, their entries indented,
	/// unselectable entries greyed and never selected. In DropDownMode the item under the mouse
	/// is selected and a click or Enter on a selectable item closes the borderless drop-down
	/// that holds the list. FitHeightToItems and FitWidthToItems size the list to its items, at
	/// least MinWidth wide.
	/// </summary>
	public class ListBoxEx : System.Windows.Forms.ListBox
	{
		private const int Indent = 10;

		private bool dropDownMode;
		private bool fitHeightToItems;
		private bool fitWidthToItems;
		private int minWidth;
		private int lastIndex = -1;

		public ListBoxEx()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			ItemHeight = Font.Height + 2;
		}

		public bool DropDownMode
		{
			get	{	return dropDownMode;	}
			set	{	dropDownMode = value;	}
		}

		public bool FitHeightToItems
		{
			get	{	return fitHeightToItems;	}
			set	{	fitHeightToItems = value;	FitToItems();	}
		}

		public bool FitWidthToItems
		{
			get	{	return fitWidthToItems;	}
			set	{	fitWidthToItems = value;	FitToItems();	}
		}

		public int MinWidth
		{
			get	{	return minWidth;	}
			set	{	minWidth = value;	FitToItems();	}
		}

		/// <summary>
		/// Selects the selectable item whose text is text; none when there is no such item.
		/// </summary>
		public void Select(string text)
		{
			for(int i = 0; i < Items.Count; i++)
			{
				if(IsSelectable(i) && Items[i].ToString() == text)
				{
					SelectedIndex = i;
					return;
				}
			}
			SelectedIndex = -1;
		}

		private bool IsSelectable(int index)
		{
			ListBoxItem item = Items[index] as ListBoxItem;
			return item == null || (item.IsSelectionable && !item.IsCategory);
		}

		private bool HasCategories()
		{
			foreach(object item in Items)
				if(item is ListBoxItem && ((ListBoxItem)item).IsCategory)
					return true;
			return false;
		}

		/// <summary>
		/// Sets the size from the items when FitHeightToItems or FitWidthToItems is on.
		/// </summary>
		public void FitToItems()
		{
			int border = BorderStyle == System.Windows.Forms.BorderStyle.None ? 0 : 4;

			if(fitHeightToItems)
				Height = Math.Max(1, Items.Count) * ItemHeight + border;

			if(fitWidthToItems)
			{
				int width = 0;
				using(Bitmap bitmap = new Bitmap(1, 1))
				using(Graphics g = Graphics.FromImage(bitmap))
				using(Font bold = new Font(Font, FontStyle.Bold))
				{
					int indent = HasCategories() ? Indent : 0;
					foreach(object item in Items)
					{
						bool category = item is ListBoxItem && ((ListBoxItem)item).IsCategory;
						int itemWidth = (int)g.MeasureString(item.ToString(), category ? bold : Font).Width + (category ? 0 : indent);
						width = Math.Max(width, itemWidth);
					}
				}
				Width = Math.Max(minWidth, width + 8 + border + (fitHeightToItems ? 0 : SystemInformation.VerticalScrollBarWidth));
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			ItemHeight = Font.Height + 2;
			FitToItems();
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if(e.Index < 0 || e.Index >= Items.Count)
				return;

			ListBoxItem item = Items[e.Index] as ListBoxItem;
			bool category = item != null && item.IsCategory;
			bool selectable = IsSelectable(e.Index);
			bool selected = (e.State & DrawItemState.Selected) != 0 && selectable;

			Color back = category ? SystemColors.ControlLight : selected ? SystemColors.Highlight : BackColor;
			Color fore = !selectable && !category ? SystemColors.GrayText : selected ? SystemColors.HighlightText : ForeColor;

			using(SolidBrush brushBack = new SolidBrush(back))
				e.Graphics.FillRectangle(brushBack, e.Bounds);

			Rectangle rect = e.Bounds;
			if(!category && HasCategories())
			{
				rect.X += Indent;
				rect.Width -= Indent;
			}

			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			format.LineAlignment = StringAlignment.Center;

			using(Font bold = category ? new Font(Font, FontStyle.Bold) : null)
			using(SolidBrush brushText = new SolidBrush(fore))
				e.Graphics.DrawString(Items[e.Index].ToString(), category ? bold : Font, brushText, rect, format);
		}

		/// <summary>
		/// A heading or an unselectable entry never stays selected: the previous selection comes
		/// back.
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if(SelectedIndex >= 0 && !IsSelectable(SelectedIndex))
			{
				SelectedIndex = lastIndex >= 0 && lastIndex < Items.Count && IsSelectable(lastIndex) ? lastIndex : -1;
				return;
			}
			lastIndex = SelectedIndex;
			base.OnSelectedIndexChanged(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if(dropDownMode)
			{
				int index = IndexFromPoint(e.X, e.Y);
				if(index >= 0 && index != SelectedIndex && IsSelectable(index))
					SelectedIndex = index;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			int index = IndexFromPoint(e.X, e.Y);
			if(dropDownMode && index >= 0 && IsSelectable(index))
				CloseDropDown();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if(dropDownMode && e.KeyCode == Keys.Enter && SelectedIndex >= 0)
				CloseDropDown();
		}

		private void CloseDropDown()
		{
			Form holder = FindForm();
			if(holder != null && holder.FormBorderStyle == FormBorderStyle.None)
				holder.Hide();
		}
	}
}
