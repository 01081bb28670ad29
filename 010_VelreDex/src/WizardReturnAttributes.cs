namespace VelreDex
{
	using System;
	using FenritorLibrary.Forms.Dialog;
	using FenritorLibrary.UserVariables;

	/// <summary>
	/// Attribute to be associated with a public property whose value the wizard returns to the host
	/// </summary>
	public class WizardReturnAttributes : Attribute
	{
		public WizardReturnAttributes()
		{}
	}
}
