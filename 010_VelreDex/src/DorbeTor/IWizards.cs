/*
 * Declares the COM-visible wizard interface with a fixed GUID, which lists the wizards, shows them
 * by name, returns titles and selects the UI.
 */
using System;
using System.Collections.Specialized;

namespace DorbeTor
{
	[System.Runtime.InteropServices.Guid("C5699971-F29A-430c-B708-7A774950DC2E")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IWizards
	{
		string[] AvailableWizards{get;}
		ListDictionary Objects{get;}
		string CreatedVariable{get;}
		int ShowWizard(string WizardName);
		int ShowHIBCWizard();
		string GetTitle(string WizardName);
		void InitWpfSettings();
		void SelectUI(int ui);
	}
}
