using System.Windows.Forms;

using Dravenex.Windows.Forms;
using Dravenex.Windows.Forms.Wizard;
using Dravenex.Services.Preferences;
using Dravenex.Database;
using Dravenex.Database.Forms;

namespace PribeVex
{
	/// <summary>
	/// Settings for prompts and printer preferences before printing
	/// </summary>
	public class FormPrintSettings
	{
		// public customizable members
		public string Prompt;
		public string LabelName;
		public bool IsLabelFromField;
		public string PrinterName;
		public bool IsPrinterFromField;
		public bool UseDefaultPrinter;
		public string Quantity;				// Num of Copies specified by the operator
		public string SerialQty;
		public string LabelCpy;				// Print multiple copies on the same follet
		public string PageCpy;				// Number of complete copies of the file
		public bool IsPrintDlgBetweenRecord;
		public bool IsUpdateVariables;
		public bool IsMergeDatabase;
		public bool IsDatabaseEdition;
		public bool DisplaySettings;
		public bool DisplayPreview;
		public int splitGridPosition;
		public int splitPreviewPosition;
		public int TabPage;
		public bool UnSelectRecordsAfterPrinting;


		/// <summary>
		/// Default constructor
		/// </summary>
		public FormPrintSettings()
		{
			// Every string field is set by ResetToDefault, so none of them starts null.
			ResetToDefault();
		}

		/// <summary>
		/// Reset All Settings to default
		/// </summary>
		private void ResetToDefault()
		{
			Prompt = "";
			LabelName = "";
			PrinterName = "";
			// Quantity is a string that defaults to the word SERIALQTY rather than a digit, so
			// code reading it must not assume it parses as a number.
			Quantity = "SERIALQTY";
			SerialQty = "1";
			LabelCpy = "1";
			PageCpy = "1";
			IsPrintDlgBetweenRecord = false;
			IsUpdateVariables = true;
			IsMergeDatabase = false;
			IsDatabaseEdition = false;
			DisplaySettings = false;
			DisplayPreview = false;
			// -1 lies outside any splitter distance, so it stays distinct from any position stored
			// later.
			splitGridPosition = -1;
			splitPreviewPosition = -1;
			TabPage = 0;
			UnSelectRecordsAfterPrinting = false;
		}

	}//^class
}//^Namespace
