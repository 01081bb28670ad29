using System.Windows.Forms;

namespace ToolBoxLib
{
	/// <summary>
	/// The list view of a toolbox tab.
	/// </summary>
	public class ListViewEx : ListView
	{
	}
}
