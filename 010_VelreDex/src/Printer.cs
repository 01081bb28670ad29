/*
 * Holds bindable printer settings: whether output goes to a device, the available papers and
 * supports, and the full printer name. Setting StringPrinterFullName derives OutputPrinterName
 * through PrinterName, so the two stay in step.
 */
using System;
using Dravenex;


namespace VelreDex
{
	public class Printer : BindableObject
	{
		bool boolIsDevice = true;
		private string[] supports;
		private string stringPrinterFullName = String.Empty;
		private string outputPrinterName = String.Empty;

		public bool IsDevice
		{
			get
			{
				return boolIsDevice;
			}
			set
			{
				if (boolIsDevice != value)
				{
					boolIsDevice = value;
					OnPropertyChanged("IsDevice");
				}
			}
		}

		/// <summary>
		/// Papers is a plain auto-property and raises no change notice.
		/// </summary>
		public Array Papers
		{
			get;
			set;
		}

		public string[] Supports
		{
			get
			{
				return supports;
			}
			set
			{
				if (supports != value)
				{
					supports = value;
					OnPropertyChanged("Supports");
				}
			}
		}

		public string StringPrinterFullName
		{
			get
			{
				return stringPrinterFullName;
			}
			set
			{
				if (stringPrinterFullName != value)
				{
					stringPrinterFullName = value;
					OnPropertyChanged("StringPrinterFullName");
					OutputPrinterName = PrinterName();
				}
			}
		}

		public string OutputPrinterName
		{
			get
			{
				return outputPrinterName;
			}
			set
			{
				if (outputPrinterName != value)
				{
					outputPrinterName = value;
					OnPropertyChanged("OutputPrinterName");
				}
			}
		}
		/// <summary>
		/// Returns the text before the first comma, so "Desk,Port1" gives "Desk". With no comma it
		/// returns an empty string rather than the full name.
		/// </summary>
		public string PrinterName()
		{
			string sName = String.Empty;

			int index = StringPrinterFullName.IndexOf(",");
			if (index != -1)
			{
				sName = StringPrinterFullName.Substring(0, index);

			}
			return sName;
		}
	}
}
