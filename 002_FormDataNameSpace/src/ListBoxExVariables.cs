/*
 * Drop-down list of variable names in two sections: form variables first, then the other
 * variables, each under a category row that cannot be selected. A section with no names gets a
 * non-selectable "<Empty>" row instead. With a null collection only the first category row is
 * added. The list takes its parent's font whenever it is placed in a parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Dravenex;
using Dravenex.Windows.Forms;

namespace FormDataNameSpace
{
	public class ListBoxExVariables : Dravenex.Windows.Forms.ListBoxEx
	{
		public ListBoxExVariables(VariableCollection Variables) : base()
		{
			DropDownMode = true;
			SelectionMode = SelectionMode.One;
			FitHeightToItems = true;
			FitWidthToItems = true;

			ListBoxItem item;

			item = new ListBoxItem();
			item.Text = SharedDatas.Resources.GetString("FormVariables");
			item.IsCategory = true;
			item.IsSelectionable = false;
			Items.Add(item);
			// anyListed becomes true once a matching variable is added; a placeholder "<Empty>"
			// row is added only when it stays false.
			bool anyListed = false;
			if(Variables != null)
			{
				Variable	Var;
				foreach(object var in Variables)
				{
					// Each element is cast to Variable, so any other element type throws
					// InvalidCastException.
					Var = (Variable)var;
					if(Var.IsFormVariable)
					{
						item = new ListBoxItem();
						item.Text = Var.Name;
						item.IsCategory = false;
						item.IsSelectionable = true;
						Items.Add(item);
						anyListed = true;
					}
				}
				if(!anyListed)
				{
					item = new ListBoxItem();
					item.Text = "<" + SharedDatas.Resources.GetString("Empty") + ">";
					item.IsCategory = false;
					item.IsSelectionable = false;
					Items.Add(item);
				}

				item = new ListBoxItem();
				item.Text = SharedDatas.Resources.GetString("LabelVariables");;
				item.IsCategory = true;
				item.IsSelectionable = false;
				Items.Add(item);
				// Reset so the second section gets its own empty-placeholder check.
				anyListed = false;
				foreach(object var in Variables)
				{
					Var = (Variable)var;
					if(!Var.IsFormVariable)
					{
						item = new ListBoxItem();
						item.Text = Var.Name;
						item.IsCategory = false;
						item.IsSelectionable = true;
						Items.Add(item);
						anyListed = true;
					}
				}
				if(!anyListed)
				{
					item = new ListBoxItem();
					item.Text = "<" + SharedDatas.Resources.GetString("Empty") + ">";
					item.IsCategory = false;
					item.IsSelectionable = false;
					Items.Add(item);
				}
			}

		}
		protected override void OnParentChanged(EventArgs e) 
		{
			base.OnParentChanged(e);
			// With no parent the font is left as it was.
			if(Parent != null)
				Font = Parent.Font;
		}
		

	}
}
