/*
 * Builds a fixed catalogue of form-designer options: the control types a form may use, parameter
 * sets, and twelve named actions, each tagged with a localized category. Display texts come from
 * the "Plug.Resource" resources through one ResourceManager. The constructor does all the work.
 * The AvailableActions property and the GetCtrlUsed method then return what it stored. The class
 * itself never changes them afterwards.
 */
using System;
using System.Resources;
using FormDataNameSpace;
using Action = FormDataNameSpace.Action;

namespace Plug
{
	/// <summary>
	/// Summary description for FormPreferences.
	/// </summary>
	public class FormPreferences
	{
		#region Class Attributes

		/// <summary>
		/// All controls that could be used
		/// </summary>
		private ControlType[] CtrlUsed;

		/// <summary>
		/// All parameters for the Print action
		/// </summary>
		private Parameter[] PrintParameters;

		/// <summary>
		/// All parameters for the SelectPrinter action
		/// </summary>
		private Parameter[] SelectPrintParameters;

		/// <summary>
		/// File name parameters
		/// </summary>
		private Parameter[] FileNameParameters;
		
		/// <summary>
		/// Available actions
		/// </summary>
		private ActionCollection availableActions;
		

		/// <summary>
		/// Resources Manager
		/// </summary>
		private ResourceManager Rm;


		#endregion
		
		#region Public Methods

		
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public FormPreferences()
		{
			// Created first because every Parameter and Action below takes its label from
			// Rm.GetString. The resources are looked up in the assembly that defines this
			// instance's runtime type.
			Rm = new ResourceManager("Plug.Resource", GetType().Assembly);
			
			// These are the only control types the designer may offer.
			ControlType[] controls = {ControlType.TextBox, 
										 ControlType.ComboBox,
										 ControlType.CheckBox,
										 ControlType.RadioButton,
										 ControlType.Button,
										 ControlType.ListBox};
			
			/// PRINT PageProperties
			Parameter[] Print =
			{
				new Parameter("LabelQuantity", Rm.GetString("LabelQuantity"), "1", Parameter.ValueType.Num),
				new Parameter("LabelCopy", Rm.GetString("LabelCopy"), "1", Parameter.ValueType.Num),
				new Parameter("InterCut", Rm.GetString("InterCut"), "1", Parameter.ValueType.Num),
				new Parameter("PageCopy", Rm.GetString("PageCopy"), "1", Parameter.ValueType.Num)
			};

			/// SELECTPRINTER Printer
			Parameter[] SelectPrint =
			{
				new Parameter("Printer", Rm.GetString("Printer"), "", Parameter.ValueType.Num)
			};

			/// SHOW ViewWithCodesoft
			Parameter[] Show =
			{
				new Parameter("Show", Rm.GetString("Show"), "True", Parameter.ValueType.Bool)
			};

			/// LOADFORM
			Parameter[] LoadForm =
			{
				new Parameter("FileName", Rm.GetString("FileName"), 
							"", Parameter.ValueType.FileName,
							"<Document>"),
				new Parameter("NewWindow", Rm.GetString("NewWindow"), 
							"False" , Parameter.ValueType.Bool),
				new Parameter("CopyVariablesValues", Rm.GetString("CopyVariablesValues"), 
							"False" , Parameter.ValueType.Bool)
			};

			/// EXECUTEVBSCRIPT
			Parameter[] ExecuteVBScript =
			{
				new Parameter("FileName", Rm.GetString("FileName"), "", Parameter.ValueType.FileName),
				new Parameter("Synchronous", Rm.GetString("Synchronous"), "True", Parameter.ValueType.Bool)
			};

			/// FILE NAME
			Parameter[] FileName =
			{
				new Parameter("FileName", Rm.GetString("FileName"), "", Parameter.ValueType.FileName)
			};

			/// Available actions
			Action[] actions =
			{
				new Action("ShowDocumentPropertyDialog", Rm.GetString("ShowDocumentPropertyDialog"), 
				                     null, Rm.GetString("ShowDialog")),
				new Action("ShowFormDialog", Rm.GetString("ShowFormDialog"), 
				                     null, Rm.GetString("ShowDialog")),
				new Action("ShowOptionDialog", Rm.GetString("ShowOptionDialog"), 
				                    null, Rm.GetString("ShowDialog")),
				new Action("ShowPrintDialog", Rm.GetString("ShowPrintDialog"), 
				                     null, Rm.GetString("ShowDialog")),
				new Action("ShowSelectPrinterDialog", Rm.GetString("ShowSelectPrinterDialog"), 
				                     null, Rm.GetString("ShowDialog")),
				new Action("ShowSetupPrinterDialog", Rm.GetString("ShowSetupPrinterDialog"), 
				                     null, Rm.GetString("ShowDialog")),
				new Action("ShowSetupPageDialog", Rm.GetString("ShowSetupPageDialog"), 
				                     null, Rm.GetString("ShowDialog")),
				new Action("Print", Rm.GetString("Print"), 
				                         new ParameterCollection(Print), Rm.GetString("Printing")),
				new Action("SelectPrinter", Rm.GetString("SelectPrinter"), 
				                new ParameterCollection(SelectPrint),Rm.GetString("Printing")),
				new Action("ShowCodesoft", Rm.GetString("ShowCodesoft"), 
				                         new ParameterCollection(Show), Rm.GetString("Miscellaneous")),
				new Action("LoadForm", Rm.GetString("LoadForm"), 
				                         new ParameterCollection(LoadForm), Rm.GetString("Miscellaneous")),
				new Action("ExecuteVBScript", Rm.GetString("ExecuteVBScript"), 
				                         new ParameterCollection(ExecuteVBScript), Rm.GetString("Miscellaneous"))
			};
			
			// Keeps the array instance itself, not a copy, so GetCtrlUsed hands this same
			// reference to every caller.
			CtrlUsed		   = controls;
			
			// Parameter defaults are strings even for numeric or Boolean types. For example, each
			// of the four Print options defaults to "1".
			PrintParameters	   = Print;
			
			// The single Printer parameter defaults to an empty string.
			SelectPrintParameters   = SelectPrint;
			
			// Stores the standalone one-entry file-name set. LoadForm and ExecuteVBScript build
			// their own FileName parameters above instead of reusing this array.
			FileNameParameters	   = FileName;
			
			// Created after all resource strings are read, so a missing-resource failure in the
			// lookups above happens before any action is added.
			availableActions = new ActionCollection();
			
			// GetLength(0) equals Length for this one-dimensional array. The loop adds all twelve
			// actions in declaration order: seven dialog actions with null parameters, then two
			// Printing actions, then three Miscellaneous ones.
			for(int i = 0; i < actions.GetLength(0);i++)
			{
				// Each Action is added as the instance created above, together with any
				// ParameterCollection it wraps.
				availableActions.Add(actions[i]);
			}			
		}
		#endregion
			
		#region Properties
		/// <summary>
		/// Get the available actions;
		/// </summary>
		public ActionCollection AvailableActions
		{
			// Read-only: no setter exists, so the collection can only be set by the constructor.
			get
			{
				// Returns the same collection instance on every call, so additions or removals
				// made by one caller are seen by all later callers.
				return availableActions;
			}
		}
		#endregion	
	
		/// <summary>
		/// Get all controls that could be used
		/// </summary>
		/// <returns>An array of ControlTypes</returns>
		public ControlType[] GetCtrlUsed()
		{
			// Returns the stored array reference, so a caller that overwrites an element changes
			// what later calls return.
			return CtrlUsed;
		}		
		#endregion		
	}
}
