/*
 * Builds one tool box tab from a button, a list view in list mode and the items added to it.
 * AddItem keeps each item and adds a row copied from its caption and image index, so later item
 * changes do not update that row.
 */
using System.Collections;
using System.Windows.Forms;

namespace ToolBoxLib
{
	public class ToolBoxTab
	{
		ArrayList arrItems = new ArrayList();
		/// <summary>
		/// Only stored here; nothing in this class gives it to the list view.
		/// </summary>
		ImageList imageList;
		string Text;
		int imgIndex;

		ListViewEx List = new ListViewEx();
		public Button button = new Button();
		
		public ToolBoxTab ()
		{
			List.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			List.BackColor = System.Drawing.SystemColors.Control;
			List.HideSelection = false;
			List.Name = "List";
			List.Size = new System.Drawing.Size(200, 384);
			List.TabIndex = 0;
			List.View = View.List;
		}

		public ListView ListV
		{
			get { return List; }
		}

		/// <summary>
		/// Stores the entry and shows it in the tab's list view.
		/// </summary>
		public void AddItem (ToolBoxItem Item)
		{
			arrItems.Add(Item);
			List.Items.Add(new ListViewItem(Item.Caption, Item.ImageIndex));
		}

		public ImageList ImgList
		{
			get { return imageList; }
			set { imageList = value; }
		}

		public string Caption
		{
			get { return Text; }
			set { Text = value; }
		}

		public int ImgIndex
		{
			get { return imgIndex; }
			set { imgIndex = value; }
		}
	}
}
