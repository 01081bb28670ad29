using System;
using System.Windows.Forms;

namespace Dravenex.Windows.Forms
{
	/// <summary>
	/// Combo box whose Value is the text of the selected item, or the typed text when the list
	/// is editable.
	/// </summary>
	public class Combo : System.Windows.Forms.ComboBox
	{
		/// <summary>
		/// Setting it selects the item of that text; an editable list keeps a text that is no
		/// item, a fixed list then selects nothing.
		/// </summary>
		public string Value
		{
			get
			{
				if(SelectedItem != null)
					return SelectedItem.ToString();

				return DropDownStyle == ComboBoxStyle.DropDownList ? null : Text;
			}
			set
			{
				int index = value == null ? -1 : FindStringExact(value);
				SelectedIndex = index;

				if(index < 0 && DropDownStyle != ComboBoxStyle.DropDownList)
					Text = value;
			}
		}
	}
}
