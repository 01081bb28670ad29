using System;
using System.Windows.Forms;

namespace Dravenex.Windows.Forms
{
	/// <summary>
	/// A wizard whose pages are the tabs of a TabControl, as its dialog's Back, Next and Finish
	/// buttons drive it.
	/// </summary>
	public interface TabControlWizard
	{
		TabControl GetTabControl();

		/// <summary>
		/// Checks the page before leaving it; false keeps the wizard on it.
		/// </summary>
		bool ValidateTabPage(int index);

		int GetNextTab(int index);

		int GetPreviousTab(int index);

		bool IsFinishTab(int index);

		bool IsFirstTab(int index);

		void Finish();
	}
}
