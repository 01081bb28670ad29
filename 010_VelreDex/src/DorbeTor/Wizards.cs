/*
 * Exposes a COM-creatable object that lets COM clients open the wizards. Each instance creates one
 * VelreDex.Wizards in its constructor and keeps it for its lifetime. Instance calls go to that
 * object, while AvailableWizards, CreatedVariable and SelectUI go to static members shared by all
 * instances.
 */
using System;
using System.Collections.Specialized;
using Dravenex.Wizard;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows;
using System.Runtime.InteropServices;
using LabelManager2;
using Dravenex;

namespace DorbeTor
{
	/// <summary>
	/// COM entry point registered as DorbeTor.Wizards; each member forwards to the inner wizards
	/// object.
	/// </summary>
	[Guid("F1EBAAA1-45C5-47ab-87B4-1D76C96B7C9C")]
	[ComVisible(true)]
	[ProgId("DorbeTor.Wizards")]
	[ComDefaultInterface(typeof(IWizards))]
	public class Wizards : IWizards
	{
		#region Constructors
		public Wizards()
		{
			wizards = new VelreDex.Wizards();
		}
		#endregion Constructors

		#region IWizards
		public string[] AvailableWizards
		{
			// This is a static member, so every COM instance returns the same array source.
			get { return VelreDex.Wizards.AvailableWizards; }
		}

		public ListDictionary Objects
		{
			get { return wizards.Objects; }
		}

		public string CreatedVariable
		{
			get { return VelreDex.Wizards.CreatedVariable; }
		}

		public int ShowWizard(string WizardName)
		{
			return wizards.ShowWizard(WizardName);
		}

		public int ShowHIBCWizard()
		{
			return wizards.ShowHIBCWizard();
		}

		public string GetTitle(string WizardName)
		{
			return wizards.GetTitle(WizardName);
		}
		#endregion IWizards

		#region Other public members
		public void InitWpfSettings()
		{
			wizards.InitWpfSettings();
		}

		public void SelectUI(int ui)
		{
			// The UI choice is static in VelreDex.Wizards, so it affects every instance, not just
			// this one.
			VelreDex.Wizards.SelectUI(ui);
		}
		#endregion Other public members

		/// <summary>
		/// This is created once in the constructor and never replaced.
		/// </summary>
		VelreDex.Wizards wizards;
	}
}
