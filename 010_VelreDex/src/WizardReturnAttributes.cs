namespace VelreDex
{
	using System;
	using FenritorLibrary.Forms.Dialog;
	using FenritorLibrary.UserVariables;

	/// <summary>
	/// Attribute to be associated with a private field that defines variables from the wizard
	/// </summary>
	public class WizardReturnAttributes : Attribute
	{
		public WizardReturnAttributes()
		{}
	}
}
