/*
 * Holds the state of a wizard that builds HIBC barcodes on a label document. It supports two
 * forms: LIC, built from '+'-prefixed text with a modulo 43 check character, and GS1, built from
 * "{CODE B}{FNC1}"-prefixed text with a modulo 10 check digit. Every data field comes either from
 * a fixed value or from a document variable, and each setter raises OnPropertyChanged for the
 * bound wizard pages. The Create*String methods assemble the data strings from the current values
 * and feed the preview properties, which GetError also refreshes after it parses a date.
 * CreatePreview renders temporary barcodes to an image, while CreateHIBC places real barcodes,
 * bound to formula variables when any field is variable.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Windows;
using LabelManager2;
using DateTime = System.DateTime;
using Dravenex.Windows;
using Dravenex.Windows.Wizard;
using Dravenex.Windows.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using System.Data.OracleClient;
using System.Windows.Media;
using System.Runtime.InteropServices;

namespace VelreDex
{
	public class HIBCDescription : WizardData, IDataValidation
	{
		#region public static members
		/// <summary>
		/// Index in this string is the character's value for both check calculations. Digits take
		/// 0–9, 'A'–'Z' take 10–35, and the seven symbols take 36–42, giving 43 characters in all.
		/// That length is the modulus of GetMod43CheckDigit.
		/// </summary>
		public static readonly string AllowCharacters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
		#endregion

		#region public enum
		/// <summary>
		/// Selects the encoding path. LIC produces '+'-prefixed strings checked with modulo 43, and
		/// GS1 produces "{CODE B}{FNC1}" strings with application identifiers and a modulo 10
		/// digit.
		/// </summary>
		public enum HIBCType
		{
			LIC,
			GS1
		}
		/// <summary>
		/// Each value equals the number of digits typed for a fixed expiration date: 4 for MMyy, 6
		/// for MMddyy and 8 for MMddyyHH. GetError uses it as the regex repeat count, and
		/// ExpDateMaxLength exposes it as the input limit.
		/// </summary>
		public enum HIBCExpDateType
		{
			Short = 4,
			Normal = 6,
			Long = 8
		}

		/// <summary>
		/// CreateQuantityString emits '8' plus two digits for TwoDigits and '9' plus five digits
		/// for FiveDigits. NoQuantity emits nothing, and GetError skips the quantity check for it.
		/// </summary>
		public enum HIBCQuantityFormat
		{
			NoQuantity = 0,
			TwoDigits = 1,
			FiveDigits = 2
		}
		#endregion

		#region private fields
		private HIBCType _type;
		private HIBCQuantityFormat _quantityFormat = HIBCQuantityFormat.TwoDigits;
		private bool _lotRequired = true;
		private bool _humanSeparateText;
		private string _promptQuantity;
		/// <summary>
		/// True means primary and secondary data share one symbol, joined by '/'. False means two
		/// stacked barcodes are produced instead.
		/// </summary>
		private bool _oneSymbol = true;
		private GenericItemData<enumSymbology>[] _allSymbologies;
		private enumSymbology _symbology = enumSymbology.enumSYMB_CODE39;
		/// <summary>
		/// Each data field uses a triple of fields: its source (fixed or variable), a fixed value
		/// and a variable name. The fixed defaults double as sample values for the previews.
		/// </summary>
		private ObjectData.enumObjectDataSource _dataSourceLIC;
		private string _dataLIC = "E234";
		private string _varLIC = string.Empty;
		private ObjectData.enumObjectDataSource _dataSourcePCN;
		private string _dataPCN = "1234567890";
		private string _varPCN = string.Empty;
		private ObjectData.enumObjectDataSource _dataSourceUnit;
		private string _dataUnit = "0";
		private string _varUnit = string.Empty;
		private ObjectData.enumObjectDataSource _dataSourceManufactureID;
		private string _dataManufactureID = "123456789012";
		private string _varManufactureID = string.Empty;
		private ObjectData.enumObjectDataSource _dataSourceIndicatorDigit;
		private string _dataIndicatorDigit = "1";
		private string _varIndicatorDigit = string.Empty;
		private ObjectData.enumObjectDataSource _dataSourceQuantity;
		private string _dataQuantity = "12";
		private string _varQuantity = string.Empty;
		private ObjectData.enumObjectDataSource _dataSourceLot;
		private string _dataLot = "10X3";
		private string _varLot = string.Empty;
		private bool _isSerialNumber;
		private ObjectData.enumObjectDataSource _dataSourceExpirationDate;
		private string _dataExpirationDate = string.Empty;
		private string _varExpirationDate = string.Empty;
		/// <summary>
		/// Parsed expiration date that CreateDateString encodes. It starts as the current time and
		/// is replaced only when GetError parses a valid fixed or variable date.
		/// </summary>
		private DateTime _date = DateTime.Now;
		/// <summary>
		/// Lazily filled by AllDateFormats as display-text/code pairs.
		/// </summary>
		public List<GenericItemData<string>> _allDateFormats;
		/// <summary>
		/// Holds the display text of the chosen date format, not its code. Format translates the
		/// text to the code.
		/// </summary>
		private string _dateformat;
		private string _primaryLICPreview = string.Empty;
		private string _primaryGS1Preview = string.Empty;
		private string _oneSymbolLICPreview = string.Empty;
		private string _secondaryLICPreview = string.Empty;
		private string _secondaryGS1Preview = string.Empty;
		/// <summary>
		/// Filled once in the constructor with the document's variables. The DataSource* setters
		/// preselect its first entry.
		/// </summary>
		private readonly ObservableCollection<GenericItemData<enumDataSource>> _variables = new ObservableCollection<GenericItemData<enumDataSource>>();
		/// <summary>
		/// Zero makes CreatePreview render the primary barcode; any other value renders the
		/// secondary one.
		/// </summary>
		private int _previewIndex;
		/// <summary>
		/// Static, so it is built on first access and shared by every instance. The user
		/// restriction is therefore read only once.
		/// </summary>
		private static GenericItemData<ObjectData.enumObjectDataSource>[] allDataSources = null;
		private FrameworkElement _preview;
		#endregion

		#region constructors
		public HIBCDescription(Wizard wizard)
			: base(wizard)
		{
			// A preloaded wizard skips all initialisation, leaving the fields at their declared
			// defaults and AllSymbologies null.
			if (!wizard.PreloadWizard)
			{
				// Selects the second entry, so the HIBC_DateFormats resource must hold at least
				// two text/code pairs. The document may still be unassigned at this point, and the
				// DateFormat setter guards against that before refreshing previews.
				DateFormat = AllDateFormats[1].Text;
				// Seeds the fixed expiration text from the current time in the entry format. This
				// matches the date format selected just before.
				_dataExpirationDate = _date.ToString(ExpDateFormat);
				// QuantityLength is 2 for the default TwoDigits format, so the prompt is formatted
				// with 2.
				PromptQuantity = string.Format(Wizards.GetString("HIBC_PromptQuantityText"), QuantityLength);
				AllSymbologies = GetHIBCSymbologies();

				// Every Create*String method reads Document.Variables, so a document must be in
				// place before the previews below are built.
				if (this.Wizard.Document == null)
				{
					this.Wizard.Document = this.Wizard.Application.ActiveDocument;
				}
				if (ProductInfos.CsProductInfos == null)
				{
					ProductInfos.CsProductInfos = this.Wizard.Application.ProductInfos;
				}

				// add all document variables
				GenericItemData<enumDataSource>[] vars = VariableDescription.GetDocumentVariables(this.Wizard.Document, null);
				foreach (GenericItemData<enumDataSource> var in vars)
				{
					_variables.Add(var);
				}

				// Primary previews must be built before the secondary ones, because
				// UpdateSecondaryLICPreview and UpdateSecondaryGS1Preview take their link
				// character from the last character of the primary preview.
				UpdatePrimaryLICPreview();
				UpdatePrimaryGS1Preview();
				UpdateOneSymbolLICPreview();
				UpdateSecondaryLICPreview();
				UpdateSecondaryGS1Preview();
			}
		}
		#endregion

		#region IDataValidation Members
		/// <summary>
		/// Each column is checked only when it is relevant: LIC fields only for the LIC type, GS1
		/// fields only for GS1, and Data* or Var* only for the matching source. CheckField and
		/// CheckVariable return an empty string on success, so only failures add text. The result
		/// is null when nothing failed, otherwise the trimmed messages.
		/// </summary>
		public string GetError(string columnName)
		{
			StringBuilder result = new StringBuilder();

			if (columnName == "DataLIC" && Type == HIBCType.LIC && DataSourceLIC == ObjectData.enumObjectDataSource.Fixed)
			{
				// Upper-cases the value first, so lower-case input passes. The pattern requires
				// one letter followed by three letters or digits; the default "E234" passes.
				result.Append(CheckField(DataLIC.ToUpper(), "[A-Z]([0-9A-Z]){3}"));
			}
			if (columnName == "VarLIC" && Type == HIBCType.LIC && DataSourceLIC == ObjectData.enumObjectDataSource.Variable)
			{
				result.Append(CheckVariable(VarLIC, "[A-Z]([0-9A-Z]){3}"));
			}
			if (columnName == "DataPCN" && Type == HIBCType.LIC && DataSourcePCN == ObjectData.enumObjectDataSource.Fixed)
			{
				// One to eighteen letters or digits.
				result.Append(CheckField(DataPCN.ToUpper(), @"([0-9A-Z]){1,18}"));
			}
			if (columnName == "VarPCN" && Type == HIBCType.LIC && DataSourcePCN == ObjectData.enumObjectDataSource.Variable)
			{
				result.Append(CheckVariable(VarPCN, @"([0-9A-Z]){1,18}"));
			}
			if (columnName == "DataUnit" && Type == HIBCType.LIC && DataSourceUnit == ObjectData.enumObjectDataSource.Fixed)
			{
				// Exactly one digit, because CheckField requires the match to cover the whole
				// input.
				result.Append(CheckField(DataUnit, @"\d"));
			}
			if (columnName == "VarUnit" && Type == HIBCType.LIC && DataSourceUnit == ObjectData.enumObjectDataSource.Variable)
			{
				result.Append(CheckVariable(VarUnit, @"\d"));
			}
			if (columnName == "DataIndicatorDigit" && Type == HIBCType.GS1 && DataSourceIndicatorDigit == ObjectData.enumObjectDataSource.Fixed)
			{
				result.Append(CheckField(DataIndicatorDigit, @"\d"));
			}
			if (columnName == "VarIndicatorDigit" && Type == HIBCType.GS1 && DataSourceIndicatorDigit == ObjectData.enumObjectDataSource.Variable)
			{
				result.Append(CheckVariable(VarIndicatorDigit, @"\d"));
			}
			if (columnName == "DataManufactureID" && Type == HIBCType.GS1 && DataSourceManufactureID == ObjectData.enumObjectDataSource.Fixed)
			{
				result.Append(CheckField(DataManufactureID.ToUpper(), "([0-9A-Z]){12}"));
			}
			if (columnName == "VarManufactureID" && Type == HIBCType.GS1 && DataSourceManufactureID == ObjectData.enumObjectDataSource.Variable)
			{
				result.Append(CheckVariable(VarManufactureID, "([0-9A-Z]){12}"));
			}
			if (columnName == "DataQuantity" && DataSourceQuantity == ObjectData.enumObjectDataSource.Fixed)
			{
				// NoQuantity has no case here, so no quantity is validated in that format.
				switch (QuantityFormat)
				{
					case HIBCQuantityFormat.TwoDigits:
						result.Append(CheckField(DataQuantity, "([0-9]){2}"));
						break;
					case HIBCQuantityFormat.FiveDigits:
						result.Append(CheckField(DataQuantity, "([0-9]){5}"));
						break;
				}
			}
			if (columnName == "VarQuantity" && DataSourceQuantity == ObjectData.enumObjectDataSource.Variable)
			{
				switch (QuantityFormat)
				{
					case HIBCQuantityFormat.TwoDigits:
						result.Append(CheckVariable(VarQuantity, "([0-9]){2}"));
						break;
					case HIBCQuantityFormat.FiveDigits:
						result.Append(CheckVariable(VarQuantity, "([0-9]){5}"));
						break;
				}
			}
			// Lot is validated only while LotRequired is set.
			if (columnName == "DataLot" && DataSourceLot == ObjectData.enumObjectDataSource.Fixed && LotRequired)
			{
				result.Append(CheckField(DataLot.ToUpper(), "([0-9A-Z]){1,18}"));
			}
			if (columnName == "VarLot" && DataSourceLot == ObjectData.enumObjectDataSource.Variable && LotRequired)
			{
				// When the chosen variable currently has an empty display value, the check is
				// skipped, so an empty lot variable passes. An unselected variable still reaches
				// CheckVariable and reports OBJ_SelVarMessage.
				bool checkVarOk = true;

				if (VarLot.Length > 0)
				{
					Variables vars = this.Wizard.Document.Variables;

					Variable v = vars.Item(VarLot);

					if (v.DisplayValue.Length == 0)
					{
						checkVarOk = false;
					}

					Marshal.ReleaseComObject(v);
					Marshal.ReleaseComObject(vars);
				}

				if (checkVarOk)
					result.Append(CheckVariable(VarLot, "([0-9A-Z]){1,18}"));
			}

			if (columnName == "DataExpirationDate" && DataSourceExpirationDate == ObjectData.enumObjectDataSource.Fixed)
			{
				// The pattern requires exactly ExpDateType digits, for example six for Normal.
				// Parsing happens only after this check succeeds.
				string str = CheckField(DataExpirationDate, "([0-9]){" + ((int)ExpDateType).ToString() + "}");
				if (!string.IsNullOrEmpty(str))
				{
					result.Append(str);
				}
				else
				{
					try
					{
						// Month and year are always overwritten below. Day keeps its initial value
						// in the Short format, and hour is set only in the Long format.
						int year = 2007;
						int month = 2;
						int day = 29;
						int hour = 00;
						// Reads in the MM dd yy HH order of ExpDateFormat. For example, "123125"
						// gives month 12, day 31 and year 2025, "12312514" adds hour 14, and
						// "1225" in Short gives month 12 and year 2025.
						month = int.Parse(DataExpirationDate.Substring(0, 2));
						if (HIBCExpDateType.Short == ExpDateType)
						{
							year = int.Parse(DataExpirationDate.Substring(2, 2)) + 2000;
						}
						else
						{
							day = int.Parse(DataExpirationDate.Substring(2, 2));
							year = int.Parse(DataExpirationDate.Substring(4, 2)) + 2000;
						}
						if (HIBCExpDateType.Long == ExpDateType)
						{
							hour = int.Parse(DataExpirationDate.Substring(6, 2));
						}
						// The DateTime constructor throws for out-of-range parts such as month 13
						// or day 32. The catch turns that into HIBC_IncorrectDate, and only a
						// successful parse replaces _date.
						_date = new DateTime(year, month, day, hour, 00, 00);
						// Previews are refreshed only while the secondary data page is shown. The
						// single-symbol preview is chosen first; otherwise the LIC or GS1
						// secondary preview is chosen by Type.
						if (this.Wizard.Pages[this.Wizard.CurrentPage] is HIBCSecondaryDataWizardPage)
						{
							if (OneSymbol)
							{
								UpdateOneSymbolLICPreview();
							}
							else if (Type == HIBCType.LIC)
							{
								UpdateSecondaryLICPreview();
							}
							else
							{
								UpdateSecondaryGS1Preview();
							}
						}
					}
					catch (Exception)
					{
						result.Append(Wizards.GetString("HIBC_IncorrectDate"));
					}
				}
			}
			if (columnName == "VarExpirationDate" && DataSourceExpirationDate == ObjectData.enumObjectDataSource.Variable)
			{
				string str = CheckVariable(VarExpirationDate, "([0-9]){" + ((int)ExpDateType).ToString() + "}");
				if (!string.IsNullOrEmpty(str))
				{
					result.Append(str);
				}
				else
				{
					// Parses the variable's display value with the same offsets as the fixed case.
					// The COM objects are released after the try, which always completes because
					// exceptions are caught.
					Variables vars = this.Wizard.Document.Variables;
					Variable var = vars.Item(VarExpirationDate);
					try
					{
						int year = 2007;
						int month = 2;
						int day = 29;
						int hour = 00;
						month = int.Parse(var.DisplayValue.Substring(0, 2));
						if (HIBCExpDateType.Short == ExpDateType)
						{
							year = int.Parse(var.DisplayValue.Substring(2, 2)) + 2000;
						}
						else
						{
							day = int.Parse(var.DisplayValue.Substring(2, 2));
							year = int.Parse(var.DisplayValue.Substring(4, 2)) + 2000;
						}
						if (HIBCExpDateType.Long == ExpDateType)
						{
							hour = int.Parse(var.DisplayValue.Substring(6, 2));
						}
						_date = new DateTime(year, month, day, hour, 00, 00);
						if (this.Wizard.Pages[this.Wizard.CurrentPage] is HIBCSecondaryDataWizardPage)
						{
							if (OneSymbol)
							{
								UpdateOneSymbolLICPreview();
							}
							else if (Type == HIBCType.LIC)
							{
								UpdateSecondaryLICPreview();
							}
							else
							{
								UpdateSecondaryGS1Preview();
							}
						}
					}
					catch (Exception)
					{
						result.Append(Wizards.GetString("HIBC_IncorrectDate"));
					}

					Marshal.ReleaseComObject(var);
					Marshal.ReleaseComObject(vars);
				}
			}
			// An empty builder means every relevant check passed.
			return result.Length > 0 ? result.ToString().Trim() : null;
		}
		public string GetWarning(string columnName)
		{
			// No column ever produces a warning.
			return null;
		}
		#endregion

		#region public properties
		public GenericItemData<ObjectData.enumObjectDataSource>[] AllDataSources
		{
			get
			{
				if (allDataSources == null)
				{
					// Under the restriction flag, the CreateNewVariable choice is left out, so
					// only Fixed and Variable are offered.
					if (ProductInfos.HasUserRestriction(FlagsProducts.Flags._NO_EDIT_VARIABLES))
					{
						allDataSources = new GenericItemData<ObjectData.enumObjectDataSource>[] {
							new GenericItemData<ObjectData.enumObjectDataSource>(Wizards.GetString("OBJ_FIXED"), ObjectData.enumObjectDataSource.Fixed),
							new GenericItemData<ObjectData.enumObjectDataSource>(Wizards.GetString("OBJ_VARIABLE"), ObjectData.enumObjectDataSource.Variable)
						};
					}
					else
					{
						allDataSources = new GenericItemData<ObjectData.enumObjectDataSource>[] {
							new GenericItemData<ObjectData.enumObjectDataSource>(Wizards.GetString("OBJ_FIXED"), ObjectData.enumObjectDataSource.Fixed),
							new GenericItemData<ObjectData.enumObjectDataSource>(Wizards.GetString("OBJ_VARIABLE"), ObjectData.enumObjectDataSource.Variable),
							new GenericItemData<ObjectData.enumObjectDataSource>(Wizards.GetString("OBJ_NEWVARIABLE"), ObjectData.enumObjectDataSource.CreateNewVariable)
						};
					}
				}

				return allDataSources;
			}
		}
		public string PrimaryLICPreview
		{
			// The preview setters raise a change only when the text really differs.
			get { return _primaryLICPreview; }
			set
			{
				if (value != _primaryLICPreview)
				{
					_primaryLICPreview = value;
					OnPropertyChanged("PrimaryLICPreview");
				}
			}
		}
		public string PrimaryGS1Preview
		{
			get { return _primaryGS1Preview; }
			set
			{
				if (value != _primaryGS1Preview)
				{
					_primaryGS1Preview = value;
					OnPropertyChanged("PrimaryGS1Preview");
				}
			}
		}
		public string OneSymbolLICPreview
		{
			get { return _oneSymbolLICPreview; }
			set
			{
				if (value != _oneSymbolLICPreview)
				{
					_oneSymbolLICPreview = value;
					OnPropertyChanged("OneSymbolLICPreview");
				}
			}
		}
		public string SecondaryLICPreview
		{
			get { return _secondaryLICPreview; }
			set
			{
				if (_secondaryLICPreview != value)
				{
					_secondaryLICPreview = value;
					OnPropertyChanged("SecondaryLICPreview");
				}
			}
		}
		public string SecondaryGS1Preview
		{
			get { return _secondaryGS1Preview; }
			set
			{
				if (_secondaryGS1Preview != value)
				{
					_secondaryGS1Preview = value;
					OnPropertyChanged("SecondaryGS1Preview");
				}
			}
		}
		public int PreviewIndex
		{
			get { return _previewIndex; }
			set
			{
				if (_previewIndex != value)
				{
					_previewIndex = value;
					OnPropertyChanged("PreviewIndex");
				}
			}
		}
		public FrameworkElement Preview
		{
			get { return _preview; }
			set
			{
				if (_preview != value)
				{
					_preview = value;
					OnPropertyChanged("Preview");
				}
			}
		}
		public bool IsPrimaryLICHasVariable
		{
			// Any LIC primary field bound to a variable makes CreateOneBarcodeSymbol build a
			// formula instead of a fixed value. Only the Variable source counts here.
			get { return DataSourceLIC == ObjectData.enumObjectDataSource.Variable || DataSourcePCN == ObjectData.enumObjectDataSource.Variable || DataSourceUnit == ObjectData.enumObjectDataSource.Variable; }
		}
		public bool IsPrimaryGS1HasVariable
		{
			get { return DataSourceManufactureID == ObjectData.enumObjectDataSource.Variable || DataSourceIndicatorDigit == ObjectData.enumObjectDataSource.Variable; }
		}
		public bool IsPrimaryHasVariable
		{
			get { return Type == HIBCType.LIC ? IsPrimaryLICHasVariable : IsPrimaryGS1HasVariable; }
		}

		public bool IsSecondaryHasVariable
		{
			// Because && binds tighter than ||, the lot counts only when LotRequired is set.
			// Quantity counts only when a quantity format is chosen.
			get { return (DataSourceQuantity == ObjectData.enumObjectDataSource.Variable && QuantityFormat != HIBCQuantityFormat.NoQuantity) || DataSourceExpirationDate == ObjectData.enumObjectDataSource.Variable || DataSourceLot == ObjectData.enumObjectDataSource.Variable && LotRequired; }
		}
		// position of the barcode
		public int Left { get; set; }
		/// <summary>
		/// Left and Top place the first barcode. Secondary barcodes and separate text are stacked
		/// below using BarcodeSize.
		/// </summary>
		public int Top { get; set; }
		/// <summary>
		/// Set by each creation method from the first barcode's width and height.
		/// </summary>
		public System.Drawing.Size BarcodeSize { get; set; }

		public List<GenericItemData<string>> AllDateFormats
		{
			get
			{
				// The resource is split on '|' into alternating text and code entries. For
				// example, "A|x|B|y" yields (A,x) and (B,y), and an odd trailing entry is dropped
				// by the integer division.
				if (_allDateFormats == null)
				{
					_allDateFormats = new List<GenericItemData<string>>();
					string[] labelText = Wizards.GetString("HIBC_DateFormats").Split('|');
					for (int i = 0; i < labelText.Length / 2; i++)
					{
						_allDateFormats.Add(new GenericItemData<string>(labelText[2 * i], labelText[2 * i + 1]));
					}
				}
				return _allDateFormats;
			}
		}
		public string DateFormat
		{
			get { return _dateformat; }
			set
			{
				// Several visibility properties and ExpDateMaxLength derive from this value, so
				// they are all notified. Previews are rebuilt only once a document exists, because
				// the Create*String methods read its variables.
				if (value != _dateformat)
				{
					_dateformat = value;

					OnPropertyChanged("DateFormat");
					OnPropertyChanged("DateVisibility");
					OnPropertyChanged("ExpDateTextVisibility");
					OnPropertyChanged("ExpDateTextShortVisibility");
					OnPropertyChanged("ExpDateTextLongVisibility");
					OnPropertyChanged("ExpDateMaxLength");
					if (Wizard.Document != null)
					{
						UpdateOneSymbolLICPreview();
						UpdateSecondaryLICPreview();
						UpdateSecondaryGS1Preview();
					}
				}
			}
		}

		public ObservableCollection<GenericItemData<enumDataSource>> Variables
		{
			get { return _variables; }
		}

		public HIBCType Type
		{
			get { return _type; }
			set
			{
				if (value != _type)
				{
					_type = value;
					OnPropertyChanged("Type");

					// The next page title follows the type.
					Wizard.Window.TitleNextPage = _type == HIBCType.LIC ? Wizards.GetString("HIBC_PrimaryLIC_PageTitle") : Wizards.GetString("HIBC_PrimaryGS1_PageTitle");

					// LIC offers Code 39 and Code 128, while GS1 offers only GS1 128, plus 2D
					// symbologies in single-symbol mode. A symbology missing from the new list
					// falls back to the first entry, which is always a 1D code.
					AllSymbologies = GetHIBCSymbologies();
					if (GenericItemData<enumSymbology>.FindItemByCode(AllSymbologies, Symbology) < 0)
					{
						Symbology = AllSymbologies[0].Code;
					}
					// Raised even when the value stayed the same, so listeners re-read Symbology
					// against the replaced list.
					OnPropertyChanged("Symbology");

					if (value == HIBCType.GS1)
					{
						// GS1 cannot use single-symbol mode. Clearing it rebuilds the symbology
						// list again, now without the 2D entries.
						OneSymbol = false;
					}
					OnPropertyChanged("IsOneSymbolEnabled");
				}
			}
		}

		public bool IsOneSymbolEnabled
		{
			get { return Type == HIBCType.LIC; }
		}

		public HIBCQuantityFormat QuantityFormat
		{
			get { return _quantityFormat; }
			set
			{
				if (value != _quantityFormat)
				{
					_quantityFormat = value;
					OnPropertyChanged("QuantityFormat");

					OnPropertyChanged("QuantityLength");
					OnPropertyChanged("IsSerialNumberEnabled");
					
					// The quantity prompt and sample value follow the new length. For example,
					// FiveDigits yields the sample "12345", while NoQuantity keeps the old
					// DataQuantity.
					PromptQuantity = string.Format(Wizards.GetString("HIBC_PromptQuantityText"), QuantityLength);
					switch (value)
					{
						case HIBCQuantityFormat.TwoDigits:
							DataQuantity = "12";
							break;
						case HIBCQuantityFormat.FiveDigits:
							DataQuantity = "12345";
							break;
					}
					// Serial number is offered only without a quantity, as IsSerialNumberEnabled
					// shows, so choosing any quantity clears it.
					if (_quantityFormat != HIBCQuantityFormat.NoQuantity)
					{
						IsSerialNumber = false;
					}

					UpdateOneSymbolLICPreview();
					UpdateSecondaryLICPreview();
					UpdateSecondaryGS1Preview();
				}
			}
		}

		public int QuantityLength
		{
			get
			{
				// Gives the number of digits expected for the quantity; NoQuantity gives 0.
				switch (QuantityFormat)
				{
					case HIBCQuantityFormat.TwoDigits:
						return 2;
					case HIBCQuantityFormat.FiveDigits:
						return 5;
					default:
						return 0;
				}
			}
		}

		public string PromptQuantity
		{
			get { return _promptQuantity; }
			set
			{
				if (value != _promptQuantity)
				{
					_promptQuantity = value;
					OnPropertyChanged("PromptQuantity");
				}
			}
		}
		public bool LotRequired
		{
			get { return _lotRequired; }
			set
			{
				if (value != _lotRequired)
				{
					// LotRequired changes the date prefixes ('5' for yyJJJ, '7' for None) and
					// whether lot data is appended, so all secondary previews are rebuilt.
					_lotRequired = value;
					OnPropertyChanged("LotRequired");

					UpdateOneSymbolLICPreview();
					UpdateSecondaryLICPreview();
					UpdateSecondaryGS1Preview();
				}
			}
		}
		public bool HumanSeparateText
		{
			get { return _humanSeparateText; }
			set
			{
				if (value != _humanSeparateText)
				{
					_humanSeparateText = value;
					OnPropertyChanged("HumanSeparateText");
				}
			}
		}

		public bool OneSymbol
		{
			get { return _oneSymbol; }
			set
			{
				if (value != _oneSymbol)
				{
					// The CODABLOCK F, QR Code and Data Matrix entries exist only in single-symbol
					// mode, so the list and the current selection are rebuilt here.
					_oneSymbol = value;
					OnPropertyChanged("OneSymbol");

					AllSymbologies = GetHIBCSymbologies();
					if (GenericItemData<enumSymbology>.FindItemByCode(AllSymbologies, Symbology) < 0)
					{
						Symbology = AllSymbologies[0].Code;
					}
					OnPropertyChanged("Symbology");

					UpdateOneSymbolLICPreview();
					UpdateSecondaryLICPreview();
					UpdateSecondaryGS1Preview();
				}
			}
		}

		public bool IsSeparateTextEnabled
		{
			// Separate human-readable text is allowed only for these three symbologies. The
			// Symbology setter clears HumanSeparateText for any other choice.
			get { return Symbology == enumSymbology.enumSYMB_CODABLOCKF || Symbology == enumSymbology.enumSYMB_QRCODE || Symbology == enumSymbology.enumSYMB_DATAMATRIX; }
		}

		public enumSymbology Symbology
		{
			get { return _symbology; }
			set
			{
				if (value != _symbology)
				{
					_symbology = value;
					OnPropertyChanged("Symbology");
					if (!IsSeparateTextEnabled)
					{
						HumanSeparateText = false;
					}
					OnPropertyChanged("IsSeparateTextEnabled");
				}
			}
		}

		public GenericItemData<enumSymbology>[] AllSymbologies
		{
			get { return _allSymbologies; }
			set
			{
				if (value != _allSymbologies)
				{
					_allSymbologies = value;
					OnPropertyChanged("AllSymbologies");
				}
			}
		}

		public ObjectData.enumObjectDataSource DataSourceLIC
		{
			get { return _dataSourceLIC; }
			set
			{
				if (value != _dataSourceLIC)
				{
					_dataSourceLIC = value;
					OnPropertyChanged("DataSourceLIC");
					// Switching to Variable with no variable chosen preselects the first document
					// variable, when there is one. The other DataSource* setters follow the same
					// pattern.
					if (value == ObjectData.enumObjectDataSource.Variable && VarLIC.Length == 0 && Variables.Count > 0)
					{
						VarLIC = Variables[0].Text;
					}
				}
			}
		}
		public string DataLIC
		{
			get { return _dataLIC; }
			set
			{
				if (value != _dataLIC)
				{
					_dataLIC = value;
					OnPropertyChanged("DataLIC");
				}
			}
		}
		public string VarLIC
		{
			get { return _varLIC; }
			set
			{
				// Null is ignored, so the Var* fields never become null, and the .Length calls in
				// the DataSource* setters rely on that.
				if (value != null && value != _varLIC)
				{
					_varLIC = value;
					OnPropertyChanged("VarLIC");
				}
			}
		}

		public ObjectData.enumObjectDataSource DataSourcePCN
		{
			get { return _dataSourcePCN; }
			set
			{
				if (value != _dataSourcePCN)
				{
					_dataSourcePCN = value;
					OnPropertyChanged("DataSourcePCN");
					if (value == ObjectData.enumObjectDataSource.Variable && VarPCN.Length == 0 && Variables.Count > 0)
					{
						VarPCN = Variables[0].Text;
					}
				}
			}
		}
		public string DataPCN
		{
			get { return _dataPCN; }
			set
			{
				if (value != _dataPCN)
				{
					_dataPCN = value;
					OnPropertyChanged("DataPCN");
				}
			}
		}
		public string VarPCN
		{
			get { return _varPCN; }
			set
			{
				if (value != null && value != _varPCN)
				{
					_varPCN = value;
					OnPropertyChanged("VarPCN");
				}
			}
		}

		public ObjectData.enumObjectDataSource DataSourceUnit
		{
			get { return _dataSourceUnit; }
			set
			{
				if (value != _dataSourceUnit)
				{
					_dataSourceUnit = value;
					OnPropertyChanged("DataSourceUnit");
					if (value == ObjectData.enumObjectDataSource.Variable && VarUnit.Length == 0 && Variables.Count > 0)
					{
						VarUnit = Variables[0].Text;
					}
				}
			}
		}
		public string DataUnit
		{
			get { return _dataUnit; }
			set
			{
				if (value != _dataUnit)
				{
					_dataUnit = value;
					OnPropertyChanged("DataUnit");
				}
			}
		}
		public string VarUnit
		{
			get { return _varUnit; }
			set
			{
				if (value != null && value != _varUnit)
				{
					_varUnit = value;
					OnPropertyChanged("VarUnit");
				}
			}
		}

		public ObjectData.enumObjectDataSource DataSourceManufactureID
		{
			get { return _dataSourceManufactureID; }
			set
			{
				if (value != _dataSourceManufactureID)
				{
					_dataSourceManufactureID = value;
					OnPropertyChanged("DataSourceManufactureID");
					if (value == ObjectData.enumObjectDataSource.Variable && VarManufactureID.Length == 0 && Variables.Count > 0)
					{
						VarManufactureID = Variables[0].Text;
					}
				}
			}
		}
		public string DataManufactureID
		{
			get { return _dataManufactureID; }
			set
			{
				if (value != _dataManufactureID)
				{
					_dataManufactureID = value;
					OnPropertyChanged("DataManufactureID");
				}
			}
		}
		public string VarManufactureID
		{
			get { return _varManufactureID; }
			set
			{
				if (value != null && value != _varManufactureID)
				{
					_varManufactureID = value;
					OnPropertyChanged("VarManufactureID");
				}
			}
		}

		public ObjectData.enumObjectDataSource DataSourceIndicatorDigit
		{
			get { return _dataSourceIndicatorDigit; }
			set
			{
				if (value != _dataSourceIndicatorDigit)
				{
					_dataSourceIndicatorDigit = value;
					OnPropertyChanged("DataSourceIndicatorDigit");
					if (value == ObjectData.enumObjectDataSource.Variable && VarIndicatorDigit.Length == 0 && Variables.Count > 0)
					{
						VarIndicatorDigit = Variables[0].Text;
					}
				}
			}
		}
		public string DataIndicatorDigit
		{
			get { return _dataIndicatorDigit; }
			set
			{
				if (value != _dataIndicatorDigit)
				{
					_dataIndicatorDigit = value;
					OnPropertyChanged("DataIndicatorDigit");
				}
			}
		}
		public string VarIndicatorDigit
		{
			get { return _varIndicatorDigit; }
			set
			{
				if (value != null && value != _varIndicatorDigit)
				{
					_varIndicatorDigit = value;
					OnPropertyChanged("VarIndicatorDigit");
				}
			}
		}

		public ObjectData.enumObjectDataSource DataSourceQuantity
		{
			get { return _dataSourceQuantity; }
			set
			{
				if (value != _dataSourceQuantity)
				{
					_dataSourceQuantity = value;
					OnPropertyChanged("DataSourceQuantity");
					if (value == ObjectData.enumObjectDataSource.Variable && VarQuantity.Length == 0 && Variables.Count > 0)
					{
						VarQuantity = Variables[0].Text;
					}
				}
			}
		}
		public string DataQuantity
		{
			get { return _dataQuantity; }
			set
			{
				if (value != _dataQuantity)
				{
					_dataQuantity = value;
					OnPropertyChanged("DataQuantity");
				}
			}
		}
		public string VarQuantity
		{
			get { return _varQuantity; }
			set
			{
				if (value != null && value != _varQuantity)
				{
					_varQuantity = value;
					OnPropertyChanged("VarQuantity");
				}
			}
		}

		public ObjectData.enumObjectDataSource DataSourceLot
		{
			get { return _dataSourceLot; }
			set
			{
				if (value != _dataSourceLot)
				{
					_dataSourceLot = value;
					OnPropertyChanged("DataSourceLot");
					if (value == ObjectData.enumObjectDataSource.Variable && VarLot.Length == 0 && Variables.Count > 0)
					{
						VarLot = Variables[0].Text;
					}
				}
			}
		}
		public string DataLot
		{
			get { return _dataLot; }
			set
			{
				if (value != _dataLot)
				{
					_dataLot = value;
					OnPropertyChanged("DataLot");
				}
			}
		}
		public string VarLot
		{
			get { return _varLot; }
			set
			{
				if (value != null && value != _varLot)
				{
					_varLot = value;
					OnPropertyChanged("VarLot");
				}
			}
		}

		public bool IsSerialNumber
		{
			get { return _isSerialNumber; }
			set
			{
				if (value != _isSerialNumber)
				{
					_isSerialNumber = value;
					OnPropertyChanged("IsSerialNumber");
				}
			}
		}
		public bool IsSerialNumberEnabled
		{
			// Serial number applies only to LIC with no quantity.
			get { return QuantityFormat == HIBCQuantityFormat.NoQuantity && Type == HIBCType.LIC; }
		}

		public Visibility DateVisibility
		{
			// Collapsed only when the selected text maps to the code "None". Unknown text makes
			// Format return null, which stays visible.
			get { return Format(DateFormat) != "None" ? Visibility.Visible : Visibility.Collapsed; }
		}
		public HIBCExpDateType ExpDateType
		{
			get
			{
				// MMyy maps to Short, and yyMMddHH and yyJJJHH map to Long. Every other code,
				// including "None" and an unmatched null, maps to Normal.
				string str = Format(DateFormat);
				if (str == "MMyy")
				{
					return HIBCExpDateType.Short;
				}
				if (str == "yyMMddHH" || str == "yyJJJHH")
				{
					return HIBCExpDateType.Long;
				}
				return HIBCExpDateType.Normal;
			}
		}
		public string ExpDateFormat
		{
			get
			{
				// Entry order is always month first, whatever the output code order. A yyMMdd
				// output is still typed as MMddyy, and CreateDateString reorders _date.
				if (HIBCExpDateType.Short == ExpDateType)
				{
					return "MMyy";
				}
				else if (HIBCExpDateType.Long == ExpDateType)
				{
					return "MMddyyHH";
				}
				else
				{
					return "MMddyy";
				}
			}
		}
		public int ExpDateMaxLength
		{
			get { return (int)ExpDateType; }
		}

		public Visibility ExpDateTextVisibility
		{
			get { return ExpDateType == HIBCExpDateType.Normal ? Visibility.Visible : Visibility.Collapsed; }
		}
		public Visibility ExpDateTextShortVisibility
		{
			get { return ExpDateType == HIBCExpDateType.Short ? Visibility.Visible : Visibility.Collapsed; }
		}
		public Visibility ExpDateTextLongVisibility
		{
			get { return ExpDateType == HIBCExpDateType.Long ? Visibility.Visible : Visibility.Collapsed; }
		}
		public ObjectData.enumObjectDataSource DataSourceExpirationDate
		{
			get { return _dataSourceExpirationDate; }
			set
			{
				if (value != _dataSourceExpirationDate)
				{
					_dataSourceExpirationDate = value;
					OnPropertyChanged("DataSourceExpirationDate");
					if (value == ObjectData.enumObjectDataSource.Variable && VarExpirationDate.Length == 0 && Variables.Count > 0)
					{
						VarExpirationDate = Variables[0].Text;
					}
				}
			}
		}
		public string DataExpirationDate
		{
			get { return _dataExpirationDate; }
			set
			{
				if (value != _dataExpirationDate)
				{
					_dataExpirationDate = value;
					OnPropertyChanged("DataExpirationDate");
				}
			}
		}
		public string VarExpirationDate
		{
			get { return _varExpirationDate; }
			set
			{
				if (value != null && value != _varExpirationDate)
				{
					_varExpirationDate = value;
					OnPropertyChanged("VarExpirationDate");
				}
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Empty input returns HIBC_EnterField, and success returns an empty string. The regex is
		/// not anchored, so the match must equal the whole input: "E234X" against the LIC pattern
		/// matches only "E234" and is rejected.
		/// </summary>
		private static string CheckField(string data, string regExpStr)
		{
			if (data.Length == 0)
			{
				return Wizards.GetString("HIBC_EnterField");
			}
			Regex rx = new Regex(regExpStr);
			Match m = rx.Match(data);
			if (!m.Success || m.Value != data)
			{
				return Wizards.GetString("HIBC_IncorrectField");
			}
			return string.Empty;
		}

		/// <summary>
		/// Sums each character's index in AllowCharacters, skipping characters not in it, then
		/// takes the remainder modulo 43 as an index. For example, "+A" gives 41 + 10 = 51, 51 % 43
		/// = 8, so the result is '8'.
		/// </summary>
		public static char GetMod43CheckDigit(IEnumerable<char> data)
		{
			int sum = 0;
			foreach (char c in data)
			{
				int index = AllowCharacters.IndexOf(c);
				if (index >= 0)
					sum += index;
			}
			return AllowCharacters[sum % AllowCharacters.Length];
		}

		/// <summary>
		/// Weights characters 3 at odd positions and 1 at even ones, counting from 1. Letters use
		/// their index, for example 'A' as 10. Characters outside 0–Z are skipped but still advance
		/// the position. For example, "12" gives 1·3 + 2·1 = 5 and (0 + 1)·10 − 5 = 5, so the
		/// result is '5'. A sum divisible by 10 gives '0'.
		/// </summary>
		private static char GetMod10CheckDigit(IEnumerable<char> data)
		{
			int sum = 0;
			int position = 1;
			foreach (char c in data)
			{
				int val = AllowCharacters.IndexOf(c);

				if (val < 0 || val > AllowCharacters.IndexOf('Z'))
				{
					position += 1;
					continue;
				}
				val *= (position % 2 == 0) ? 1 : 3;
				sum += val;
				position += 1;
			}
			if (sum % 10 == 0)
				return '0';
			return AllowCharacters[((sum / 10 + 1) * 10 - sum)];
		}

		private GenericItemData<enumSymbology>[] GetHIBCSymbologies()
		{
			// The first entry is always a 1D code, which the Type and OneSymbol setters use as
			// their fallback.
			List<GenericItemData<enumSymbology>> data = new List<GenericItemData<enumSymbology>>();

			if (Type == HIBCType.LIC)
			{
				data.Add(new GenericItemData<enumSymbology>("Code 39", enumSymbology.enumSYMB_CODE39));
				data.Add(new GenericItemData<enumSymbology>("Code 128", enumSymbology.enumSYMB_CODE128));
			}
			else
			{
				data.Add(new GenericItemData<enumSymbology>("GS1 128", enumSymbology.enumSYMB_CODE128));
			}

			if (OneSymbol)
			{
				data.Add(new GenericItemData<enumSymbology>("CODABLOCK F", enumSymbology.enumSYMB_CODABLOCKF));
				data.Add(new GenericItemData<enumSymbology>("QR Code", enumSymbology.enumSYMB_QRCODE));
				data.Add(new GenericItemData<enumSymbology>("Data Matrix", enumSymbology.enumSYMB_DATAMATRIX));
			}

			return data.ToArray();
		}

		private string Format(string str)
		{
			// Linear search from display text to code; null when no entry matches.
			for (int i = 0; i < AllDateFormats.Count; i++)
			{
				if (str == AllDateFormats[i].Text)
				{
					return AllDateFormats[i].Code;
				}
			}
			return null;
		}

		/// <summary>
		/// Checks the variable's current display value, upper-cased, against the pattern. On
		/// failure it prepends an OBJ_VarValue line naming the variable and its value. The COM
		/// objects are released before returning.
		/// </summary>
		private string CheckVariable(string varName, string regExpStr)
		{
			if (string.IsNullOrEmpty(varName))
			{
				return Wizards.GetString("OBJ_SelVarMessage");
			}
			Variables vars = this.Wizard.Document.Variables;
			Variable var = vars.Item(varName);
			string str = CheckField(var.DisplayValue.ToUpper(), regExpStr);
			if (!string.IsNullOrEmpty(str))
			{
				str = string.Format(Wizards.GetString("OBJ_VarValue"), varName, Environment.NewLine, var.DisplayValue) + Environment.NewLine + str;
			}
			Marshal.ReleaseComObject(var);
			Marshal.ReleaseComObject(vars);
			return str;
		}

		/// <summary>
		/// Encodes _date according to the selected format code and adds a leading flag character.
		/// For example, day 64 of year 25 at hour 14 in yyJJJHH gives '6' + "25" + "064" + "14".
		/// MMyy adds no flag, and yyJJJ and None add theirs only when LotRequired is set. The local
		/// _dateformat holds the code, not the display text held by the field of the same name.
		/// </summary>
		private string CreateDateString()
		{
			string _dateformat = Format(DateFormat);
			StringBuilder result = new StringBuilder();
			switch (_dateformat)
			{
				case "MMddyy":
					result.Append('2');
					result.Append(_date.ToString(_dateformat));
					break;

				case "yyMMdd":
					result.Append('3');
					result.Append(_date.ToString(_dateformat));
					break;

				case "MMyy":
					result.Append(_date.ToString(_dateformat));
					break;

				case "yyJJJ":
					if (LotRequired)
					{
						result.Append('5');
					}
					result.Append(_date.ToString("yy"));
					result.Append(_date.DayOfYear.ToString().PadLeft(3, '0'));
					break;

				case "yyMMddHH":
					result.Append('4');
					result.Append(_date.ToString(_dateformat));
					break;

				case "yyJJJHH":
					result.Append('6');
					result.Append(_date.ToString("yy"));
					result.Append(_date.DayOfYear.ToString().PadLeft(3, '0'));
					result.Append(_date.ToString("HH"));
					break;

				case "None":
					if (LotRequired)
					{
						result.Append('7');
					}
					break;
			}
			return result.ToString();
		}

		/// <summary>
		/// A variable quantity is appended exactly as displayed; only GetError checks its digits.
		/// </summary>
		private string CreateQuantityString(Variables Vars)
		{
			StringBuilder data = new StringBuilder();
			switch (QuantityFormat)
			{
				case HIBCQuantityFormat.TwoDigits:
					data.Append('8');
					if (DataSourceQuantity == ObjectData.enumObjectDataSource.Fixed)
					{
						data.Append(DataQuantity);
					}
					if (DataSourceQuantity == ObjectData.enumObjectDataSource.Variable)
					{
						Variable var = Vars.Item(VarQuantity);
						if (var != null)
						{
							data.Append(var.DisplayValue);
							Marshal.ReleaseComObject(var);
						}
					}
					break;
				case HIBCQuantityFormat.FiveDigits:
					data.Append('9');
					if (DataSourceQuantity == ObjectData.enumObjectDataSource.Fixed)
					{
						data.Append(DataQuantity);
					}
					if (DataSourceQuantity == ObjectData.enumObjectDataSource.Variable)
					{
						Variable var = Vars.Item(VarQuantity);
						if (var != null)
						{
							data.Append(var.DisplayValue);
							Marshal.ReleaseComObject(var);
						}
					}
					break;
			}
			return data.ToString();
		}

		/// <summary>
		/// The 16-character prefix "{CODE B}{FNC1}22" is stripped again by
		/// UpdateSecondaryGS1Preview. The passed link character ends the string, and no check digit
		/// is appended here.
		/// </summary>
		private string CreateSecondaryGS1String(char linkChar)
		{
			Variables vars = this.Wizard.Document.Variables;
			StringBuilder data = new StringBuilder();
			data.Append("{CODE B}{FNC1}22");

			data.Append(CreateQuantityString(vars));

			data.Append(CreateDateString());
			if (LotRequired)
			{
				// A fixed lot is appended only when it is non-empty, and both fixed and variable
				// lots are upper-cased.
				if (DataSourceLot == ObjectData.enumObjectDataSource.Fixed && DataLot.Length > 0)
				{

					data.Append(DataLot.ToUpper());
				}
				if (DataSourceLot == ObjectData.enumObjectDataSource.Variable)
				{
					Variable var = vars.Item(VarLot);
					if (var != null)
					{
						if (var.DisplayValue.Length > 0)
						{
							data.Append(var.DisplayValue.ToUpper());
						}

						Marshal.ReleaseComObject(var);
					}
				}
			}
			Marshal.ReleaseComObject(vars);
			data.Append(linkChar);
			return data.ToString();
		}

		private string CreateSecondaryLICString(char linkChar)
		{
			Variables vars = this.Wizard.Document.Variables;
			StringBuilder data = new StringBuilder();
			data.Append('+');
			// "$$" is left out only when the DateFormat text is exactly "YYJJJ" and no serial
			// number is requested.
			if ("YYJJJ" != DateFormat
				|| IsSerialNumber)
			{
				data.Append("$$");
			}

			// Marks the position after the "+" or "+$$" header. With a serial number and a lot
			// present, a '+' is inserted there, so "+$$" becomes "+$$+".
			int posDateString = data.Length;
			data.Append(CreateQuantityString(vars));

			data.Append(CreateDateString());
			if (LotRequired)
			{
				if (DataSourceLot == ObjectData.enumObjectDataSource.Fixed && DataLot.Length > 0)
				{
					if (IsSerialNumber)
					{
						data.Insert(posDateString, '+');
					}
					data.Append(DataLot.ToUpper());
				}
				if (DataSourceLot == ObjectData.enumObjectDataSource.Variable)
				{
					Variable var = vars.Item(VarLot);
					if (var != null && var.DisplayValue.Length > 0)
					{
						if (IsSerialNumber)
						{
							data.Insert(posDateString, '+');
						}
						data.Append(var.DisplayValue.ToUpper());
					}

					Marshal.ReleaseComObject(var);
				}
			}

			Marshal.ReleaseComObject(vars);
			// The link character, then a modulo 43 check computed over everything before it, end
			// the secondary string.
			data.Append(linkChar);
			data.Append(GetMod43CheckDigit(data.ToString()));
			return data.ToString();
		}

		private string CreateGS1HROutputMask(bool isPrimary)
		{
			string str = string.Empty;

			// LIC barcodes get an empty mask.
			if (Type != HIBCType.GS1)
				return str;

			if (isPrimary)
			{
				// Primary masks use 14 '*' after "(**)", secondary masks 32.
				str = "(**)" + new string('*', 14);
			}
			else
			{
				str = "(**)" + new string('*', 32);
			}

			return str;
		}

		private string CreatePrimaryGS1String()
		{
			Variables vars = this.Wizard.Document.Variables;
			StringBuilder data = new StringBuilder();
			data.Append("{CODE B}{FNC1}01");
			if (DataSourceIndicatorDigit == ObjectData.enumObjectDataSource.Fixed)
			{
				data.Append(DataIndicatorDigit);
			}
			if (DataSourceIndicatorDigit == ObjectData.enumObjectDataSource.Variable)
			{
				Variable var = vars.Item(VarIndicatorDigit);
				if (var != null)
				{
					data.Append(var.DisplayValue);
					Marshal.ReleaseComObject(var);
				}
			}
			if (DataSourceManufactureID == ObjectData.enumObjectDataSource.Fixed)
			{
				data.Append(DataManufactureID);
			}
			if (DataSourceManufactureID == ObjectData.enumObjectDataSource.Variable)
			{
				Variable var = vars.Item(VarManufactureID);
				if (var != null)
				{
					data.Append(var.DisplayValue);
					Marshal.ReleaseComObject(var);
				}
			}
			Marshal.ReleaseComObject(vars);
			// Substring(16) skips "{CODE B}{FNC1}01", so the modulo 10 digit covers only the
			// indicator digit and manufacturer ID.
			data.Append(GetMod10CheckDigit(data.ToString().Substring(16)));
			return data.ToString();
		}
		/// <summary>
		/// Builds '+', LIC, PCN and unit, then a modulo 43 check. With fixed sources and the
		/// default values this is "+E23412345678900" plus the check for a sum of 109: 109 % 43 =
		/// 23, which is 'N'.
		/// </summary>
		private string CreatePrimaryLICString()
		{
			Variables vars = this.Wizard.Document.Variables;
			StringBuilder data = new StringBuilder();
			data.Append('+');
			if (DataSourceLIC == ObjectData.enumObjectDataSource.Fixed)
			{
				data.Append(DataLIC.ToUpper());
			}
			if (DataSourceLIC == ObjectData.enumObjectDataSource.Variable)
			{
				Variable var = vars.Item(VarLIC);
				if (var != null)
				{
					data.Append(var.DisplayValue.ToUpper());
					Marshal.ReleaseComObject(var);
				}
			}
			if (DataSourcePCN == ObjectData.enumObjectDataSource.Fixed)
			{
				data.Append(DataPCN.ToUpper());
			}
			if (DataSourcePCN == ObjectData.enumObjectDataSource.Variable)
			{
				Variable var = vars.Item(VarPCN);
				if (var != null)
				{
					data.Append(var.DisplayValue.ToUpper());
					Marshal.ReleaseComObject(var);
				}
			}
			if (DataSourceUnit == ObjectData.enumObjectDataSource.Fixed)
			{
				data.Append(DataUnit);
			}
			if (DataSourceUnit == ObjectData.enumObjectDataSource.Variable)
			{
				Variable var = vars.Item(VarUnit);
				if (var != null)
				{
					data.Append(var.DisplayValue);
					Marshal.ReleaseComObject(var);
				}
			}
			Marshal.ReleaseComObject(vars);
			data.Append(GetMod43CheckDigit(data.ToString()));
			return data.ToString();
		}

		/// <summary>
		/// Joins the primary data (without its own check) and the secondary data with '/', then
		/// appends one modulo 43 check over the whole string. No link character is added.
		/// </summary>
		private string CreateOneSymbolString()
		{
			Variables vars = this.Wizard.Document.Variables;
			StringBuilder data = new StringBuilder();
			data.Append('+');

			if (DataSourceLIC == ObjectData.enumObjectDataSource.Fixed)
			{
				data.Append(DataLIC.ToUpper());
			}
			if (DataSourceLIC == ObjectData.enumObjectDataSource.Variable)
			{
				Variable var = vars.Item(VarLIC);
				if (var != null)
				{
					data.Append(var.DisplayValue.ToUpper());
					Marshal.ReleaseComObject(var);
				}
			}

			if (DataSourcePCN == ObjectData.enumObjectDataSource.Fixed)
			{
				data.Append(DataPCN.ToUpper());
			}
			if (DataSourcePCN == ObjectData.enumObjectDataSource.Variable)
			{
				Variable var = vars.Item(VarPCN);
				if (var != null)
				{
					data.Append(var.DisplayValue.ToUpper());
					Marshal.ReleaseComObject(var);
				}
			}

			if (DataSourceUnit == ObjectData.enumObjectDataSource.Fixed)
			{
				data.Append(DataUnit);
			}
			if (DataSourceUnit == ObjectData.enumObjectDataSource.Variable)
			{
				Variable var = vars.Item(VarUnit);
				if (var != null)
				{
					data.Append(var.DisplayValue);
					Marshal.ReleaseComObject(var);
				}
			}

			data.Append("/");
			// Unlike the two-symbol string, LotRequired also forces "$$" here.
			if ("YYJJJ" != DateFormat
				|| IsSerialNumber
				|| LotRequired)
			{
				data.Append("$$");
			}
			int posDateString = data.Length;
			data.Append(CreateQuantityString(vars));

			data.Append(CreateDateString());
			if (LotRequired)
			{
				if (DataSourceLot == ObjectData.enumObjectDataSource.Fixed && DataLot.Length > 0)
				{
					if (IsSerialNumber)
					{
						data.Insert(posDateString, '+');
					}
					data.Append(DataLot.ToUpper());
				}
				if (DataSourceLot == ObjectData.enumObjectDataSource.Variable)
				{
					Variable var = vars.Item(VarLot);
					if (var != null)
					{
						if (var.DisplayValue.Length > 0)
						{
							if (IsSerialNumber)
							{
								data.Insert(posDateString, '+');
							}
							data.Append(var.DisplayValue.ToUpper());
						}
						Marshal.ReleaseComObject(var);
					}
				}
			}
			Marshal.ReleaseComObject(vars);
			data.Append(GetMod43CheckDigit(data.ToString()));
			return data.ToString();
		}

		private void CreateOneBarcodeSymbol()
		{
			IFontDisp hrFontCurr = null;
			// Picks the unit divisor by the document's measurement system. The label size divided
			// by it and multiplied by printer DPI gives dots; 1/200 of the width becomes the 2D
			// module width and 1/6 of the height the basis for bar height. For example, 300 dpi
			// gives a narrow bar of (int)(25·300/2540 + 0.5) = 3 dots.
			float docUnit = 2540;
			if (!MeasureSystemInMillimeter)
			{
				docUnit = 1000;
			}
			Format format = this.Wizard.Document.Format;
			LabelManager2.Printer printer = this.Wizard.Document.Printer;
			int xPixelWidth = (int)(format.LabelWidth / docUnit * printer.XDPI / 200);
			int yPixelWidth = (int)(format.LabelHeight / docUnit * printer.YDPI / 6);
			int narrowBarWidth = (int)(25 * (double)printer.XDPI / 2540 + 0.5);
			int module2dX = xPixelWidth;
			int yFor1dBase = (int)((float)yPixelWidth / printer.YDPI * docUnit);
			int bar2DModuleHeight = (int)(yPixelWidth / 10.0);
			// Code 39 gets ratio 30 and every other symbology 20.
			int ratio = Symbology == enumSymbology.enumSYMB_CODE39 ? 30 : 20;
			Marshal.ReleaseComObject(printer);
			Marshal.ReleaseComObject(format);

			DocObjects docObjs = this.Wizard.Document.DocObjects;
			Barcodes barcodes = docObjs.Barcodes;
			// The barcode stays hidden while it is configured and is shown at the end, even when
			// configuration throws, since the catch is empty.
			Barcode barcode = barcodes.Add("HIBC0");
			barcode.Visible = false;
			Marshal.ReleaseComObject(barcodes);
			Text text = null;
			try
			{
				// The human-readable font's name and size are saved here and written back after
				// the separate text is created.
				hrFontCurr = barcode.HRFont;
				string saveName = hrFontCurr.Name;
				decimal saveSize = Math.Round(hrFontCurr.Size, 1);
				barcode.Symbology = Symbology;
				barcode.Left = Left;
				barcode.Top = Top;
				if (barcode.Is2D() == 0)
				{
					barcode.NarrowBarWidthDot = narrowBarWidth;
					barcode.Ratio = (short)(ratio);
					barcode.BarHeight = yFor1dBase;
				}
				else
				{
					Code2D code2d = barcode.Code2D;
					code2d.ModuleXDot = module2dX;
					code2d.ModuleYDot = bar2DModuleHeight;
					if (Symbology == enumSymbology.enumSYMB_DATAMATRIX)
						code2d.SetOption("DataFormat", 4);
				}

				string primaryString = CreateOneSymbolString();

				// When any primary LIC or secondary field is variable, the barcode is bound to a
				// formula variable named after the barcode. Its expression joins quoted literals
				// and output(...) references inside addmodulo43(...). Otherwise it holds the fixed
				// string.
				if (IsPrimaryLICHasVariable
					|| IsSecondaryHasVariable
					)
				{
					Variables vars = this.Wizard.Document.Variables;
					Variable varHIBC = vars.Add(enumDataSource.enumDS_FORMULA, barcode.Name);
					varHIBC.Length = 50;
					Formula formula = (Formula)varHIBC;

					StringBuilder expression = new StringBuilder();
					expression.Append("addmodulo43(");

					expression.Append('"');
					expression.Append('+');
					expression.Append('"');


					expression.Append(" & ");
					if (DataSourceLIC == ObjectData.enumObjectDataSource.Fixed)
					{
						expression.Append('"');
						expression.Append(DataLIC.ToUpper());
						expression.Append('"');
					}
					else
					{
						Variable var = vars.Item(VarLIC);
						if (var != null)
						{
							expression.AppendFormat("upper(output({0}))", var.Name);
							Marshal.ReleaseComObject(var);
						}
					}

					expression.Append(" & ");
					if (DataSourcePCN == ObjectData.enumObjectDataSource.Fixed)
					{
						expression.Append('"');
						expression.Append(DataPCN.ToUpper());
						expression.Append('"');
					}
					else
					{
						Variable var = vars.Item(VarPCN);
						if (var != null)
						{
							expression.AppendFormat("upper(output({0}))", var.Name);
							Marshal.ReleaseComObject(var);
						}
					}

					expression.Append(" & ");
					if (DataSourceUnit == ObjectData.enumObjectDataSource.Fixed)
					{
						expression.Append('"');
						expression.Append(DataUnit);
						expression.Append('"');
					}
					else
					{
						Variable var = vars.Item(VarUnit);
						if (var != null)
						{
							expression.AppendFormat("output({0})", var.Name);
							Marshal.ReleaseComObject(var);
						}
					}

					expression.Append(" & ");
					expression.Append('"');
					expression.Append("/");
					if ("YYJJJ" != DateFormat
						|| IsSerialNumber)
					{
						expression.Append("$$");
					}
					// The position is inside the open quoted literal, so a '+' inserted for a
					// serial number lands within that literal.
					int posDateString = expression.Length;
					expression.Append('"');
					expression.Append(" & ");
					switch (QuantityFormat)
					{
						case HIBCQuantityFormat.TwoDigits:
							expression.Append('"');
							expression.Append('8');
							expression.Append('"');
							expression.Append(" & ");
							if (DataSourceQuantity == ObjectData.enumObjectDataSource.Fixed)
							{
								expression.Append('"');
								expression.Append(DataQuantity);
								expression.Append('"');
							}
							else
							{
								Variable var = vars.Item(VarQuantity);
								if (var != null)
								{
									expression.AppendFormat("output({0})", var.Name);
									Marshal.ReleaseComObject(var);
								}
							}
							expression.Append(" & ");
							break;
						case HIBCQuantityFormat.FiveDigits:
							expression.Append('"');
							expression.Append('9');
							expression.Append('"');
							expression.Append(" & ");
							if (DataSourceQuantity == ObjectData.enumObjectDataSource.Fixed)
							{
								expression.Append('"');
								expression.Append(DataQuantity);
								expression.Append('"');
							}
							else
							{
								Variable var = vars.Item(VarQuantity);
								if (var != null)
								{
									expression.AppendFormat("output({0})", var.Name);
									Marshal.ReleaseComObject(var);
								}
							}
							expression.Append(" & ");
							break;
					}
					expression.Append('"');
					expression.Append(CreateDateString());
					expression.Append('"');
					if (LotRequired)
					{
						if (DataSourceLot == ObjectData.enumObjectDataSource.Fixed && DataLot.Length > 0)
						{
							expression.Append(" & ");
							expression.Append('"');
							expression.Append(DataLot.ToUpper());
							expression.Append('"');
							if (IsSerialNumber)
							{
								expression.Insert(posDateString, '+');
							}
						}
						if (DataSourceLot == ObjectData.enumObjectDataSource.Variable)
						{
							Variable var = vars.Item(VarLot);
							if (var != null)
							{
								expression.Append(" & ");
								expression.AppendFormat("upper(output({0}))", var.Name);
								if (IsSerialNumber)
								{
									expression.Insert(posDateString, '+');
								}
								Marshal.ReleaseComObject(var);
							}
						}
					}
					expression.Append(')');
					formula.Expression = expression.ToString();
					// The fixed value is cleared before the variable name is bound.
					barcode.Value = null;
					barcode.VariableName = varHIBC.Name;
					Marshal.ReleaseComObject(vars);
				}
				else
				{
					barcode.VariableName = null;
					barcode.Value = primaryString;
				}
				BarcodeSize = new System.Drawing.Size(barcode.Width, barcode.Height);
				// The separate text shares the barcode's variable or fixed value and is placed
				// directly below the barcode.
				if (HumanSeparateText)
				{
					Texts texts = docObjs.Texts;
					text = texts.Add("HIBC_Text");
					text.Visible = false;
					Marshal.ReleaseComObject(texts);
					if (IsPrimaryLICHasVariable
						|| IsSecondaryHasVariable)
					{
						text.Value = null;
						text.VariableName = barcode.VariableName;
					}
					else
					{
						text.VariableName = null;
						text.Value = barcode.Value;
					}

					hrFontCurr.Name = saveName; 
					hrFontCurr.Size = saveSize;
					text.Left = Left;
					text.Top = Top + BarcodeSize.Height;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// The font COM object is released and the text made visible even if configuration
				// failed.
				if (hrFontCurr != null)
				{
					Marshal.ReleaseComObject(hrFontCurr);
				}

				if (text != null)
				{
					text.Visible = true;
				}
			}
			barcode.Visible = true;
			Marshal.ReleaseComObject(docObjs);
		}

		public void UpdatePrimaryLICPreview()
		{
			PrimaryLICPreview = CreatePrimaryLICString();
		}

		public void UpdateOneSymbolLICPreview()
		{
			OneSymbolLICPreview = CreateOneSymbolString();
		}

		public void UpdatePrimaryGS1Preview()
		{
			PrimaryGS1Preview = "(01)" + CreatePrimaryGS1String().Substring(16);
		}

		public void UpdateSecondaryLICPreview()
		{
			SecondaryLICPreview = CreateSecondaryLICString(PrimaryLICPreview[PrimaryLICPreview.Length - 1]);
		}

		public void UpdateSecondaryGS1Preview()
		{
			SecondaryGS1Preview = "(22)" + CreateSecondaryGS1String(PrimaryGS1Preview[PrimaryGS1Preview.Length - 1]).Substring(16);
		}

		/// <summary>
		/// Builds a temporary, hidden single-symbol barcode with a fixed value, so variable fields
		/// show their current display values. It asks the barcode for a preview image through
		/// reflection and removes the barcode again. The return is null when no byte array comes
		/// back.
		/// </summary>
		public FrameworkElement CreateOneSymbolPreview()
		{
			float docUnit = 2540;
			if (!MeasureSystemInMillimeter)
			{
				docUnit = 1000;
			}
			Format format = this.Wizard.Document.Format;
			LabelManager2.Printer printer = this.Wizard.Document.Printer;
			int xPixelWidth = (int)(format.LabelWidth / docUnit * printer.XDPI / 200);
			int yPixelWidth = (int)(format.LabelHeight / docUnit * printer.YDPI / 6);
			int narrowBarWidth = (int)(25 * (double)printer.XDPI / 2540 + 0.5);
			int module2dX = xPixelWidth;
			int yFor1dBase = (int)((float)yPixelWidth / printer.YDPI * docUnit);
			int bar2DModuleHeight = (int)(yPixelWidth / 10.0);
			int ratio = Symbology == enumSymbology.enumSYMB_CODE39 ? 30 : 20;
			Marshal.ReleaseComObject(printer);
			Marshal.ReleaseComObject(format);

			DocObjects docObjs = this.Wizard.Document.DocObjects;
			Barcodes barcodes = docObjs.Barcodes;
			Barcode barcode = barcodes.Add("HIBC0");
			barcode.Visible = false;
			try
			{
				barcode.Symbology = Symbology;
				barcode.Left = Left;
				barcode.Top = Top;
				if (barcode.Is2D() == 0)
				{
					barcode.NarrowBarWidthDot = narrowBarWidth;
					barcode.Ratio = (short)(ratio);
					barcode.BarHeight = yFor1dBase;
				}
				else
				{
					Code2D code2d = barcode.Code2D;
					code2d.ModuleXDot = module2dX;
					code2d.ModuleYDot = bar2DModuleHeight;
					if (Symbology == enumSymbology.enumSYMB_DATAMATRIX)
						code2d.SetOption("DataFormat", 4);
				}
				barcode.VariableName = null;
				barcode.Value = CreateOneSymbolString();

				BarcodeSize = new System.Drawing.Size(barcode.Width, barcode.Height);
			}
			catch (Exception)
			{
			}

			object result = barcode.GetType().InvokeMember("GetPreview", System.Reflection.BindingFlags.InvokeMethod, null, barcode, new object[] { 12, 500d });
			System.Windows.Controls.Image img = null;
			if (result is Array)
			{
				Stream byteStream = new MemoryStream((byte[])result);

				try
				{
					BitmapImage bitmap = new BitmapImage();
					bitmap.BeginInit();
					// OnLoad decodes the whole stream during EndInit, so the stream can be closed
					// right after.
					bitmap.CacheOption = BitmapCacheOption.OnLoad;
					bitmap.StreamSource = byteStream;
					bitmap.EndInit();

					img = new System.Windows.Controls.Image();
					img.Source = bitmap;
				}
				finally
				{
					byteStream.Close();
				}
			}

			barcodes.Remove(barcode.Name);
			Marshal.ReleaseComObject(barcodes);
			Marshal.ReleaseComObject(docObjs);
			return img;
		}
		/// <summary>
		/// In two-symbol mode, both temporary barcodes use 1D settings. The secondary value ends
		/// with the last character of the primary value as its link: the modulo 43 character for
		/// LIC, or the modulo 10 digit for GS1. PreviewIndex picks which barcode is rendered.
		/// </summary>
		public FrameworkElement CreatePreview()
		{
			if (OneSymbol)
			{
				return CreateOneSymbolPreview();
			}
			float docUnit = 2540;
			if (!MeasureSystemInMillimeter)
			{
				docUnit = 1000;
			}
			Format format = this.Wizard.Document.Format;
			LabelManager2.Printer printer = this.Wizard.Document.Printer;
			int xPixelWidth = (int)(format.LabelWidth / docUnit * printer.XDPI / 200);
			int yPixelWidth = (int)(format.LabelHeight / docUnit * printer.YDPI / 6);
			int narrowBarWidth = (int)(25 * (double)printer.XDPI / 2540 + 0.5);
			int yFor1dBase = (int)((float)yPixelWidth / printer.YDPI * docUnit);
			int ratio = Symbology == enumSymbology.enumSYMB_CODE39 ? 30 : 20;
			Marshal.ReleaseComObject(printer);
			Marshal.ReleaseComObject(format);

			DocObjects docObjs = this.Wizard.Document.DocObjects;
			Barcodes barcodes = docObjs.Barcodes;
			Barcode barcodePrimary = barcodes.Add("HIBC_P_0");
			Barcode barcodeSecondary = barcodes.Add("HIBC_S_0");
			barcodePrimary.Visible = false;
			barcodeSecondary.Visible = false;
			try
			{
				barcodePrimary.Symbology = Symbology;
				barcodePrimary.Left = Left;
				barcodePrimary.Top = Top;
				barcodePrimary.NarrowBarWidthDot = narrowBarWidth;
				barcodePrimary.Ratio = (short)ratio;
				barcodePrimary.BarHeight = yFor1dBase;
				barcodePrimary.VariableName = null;
				barcodePrimary.Value = Type == HIBCType.LIC ? CreatePrimaryLICString() : CreatePrimaryGS1String();
				if (Type == HIBCType.GS1)
				{
					barcodePrimary.HROutputMask = CreateGS1HROutputMask(true);
				}

				BarcodeSize = new System.Drawing.Size(barcodePrimary.Width, barcodePrimary.Height);
				barcodeSecondary.Symbology = Symbology;
				barcodeSecondary.Left = Left;
				// The secondary barcode is stacked directly beneath the primary one.
				barcodeSecondary.Top = Top + BarcodeSize.Height;
				barcodeSecondary.NarrowBarWidthDot = narrowBarWidth;
				barcodeSecondary.Ratio = (short)ratio;
				barcodeSecondary.BarHeight = yFor1dBase;
				barcodeSecondary.VariableName = null;
				barcodeSecondary.Value = Type == HIBCType.LIC ? CreateSecondaryLICString(barcodePrimary.Value[barcodePrimary.Value.Length - 1]) : CreateSecondaryGS1String(barcodePrimary.Value[barcodePrimary.Value.Length - 1]);
				if (Type == HIBCType.GS1)
				{
					barcodeSecondary.HROutputMask = CreateGS1HROutputMask(false);
				}
			}
			catch (Exception)
			{
			}

            object result = null;

            if (PreviewIndex == 0)
			{
				result = barcodePrimary.GetType().InvokeMember("GetPreview", System.Reflection.BindingFlags.InvokeMethod, null, barcodePrimary, new object[] { 12, 500d });
			}
			else
			{
				result = barcodeSecondary.GetType().InvokeMember("GetPreview", System.Reflection.BindingFlags.InvokeMethod, null, barcodeSecondary, new object[] { 12, 500d });
			}
			System.Windows.Controls.Image img = null;
			if (result is Array)
			{
				Stream byteStream = new MemoryStream((byte[])result);

				try
				{
					BitmapImage bitmap = new BitmapImage();
					bitmap.BeginInit();
					bitmap.CacheOption = BitmapCacheOption.OnLoad;
					bitmap.StreamSource = byteStream;
					bitmap.EndInit();

					img = new System.Windows.Controls.Image();
					img.Source = bitmap;
				}
				finally
				{
					byteStream.Close();
				}
			}

			barcodes.Remove(barcodePrimary.Name);
			barcodes.Remove(barcodeSecondary.Name);
			Marshal.ReleaseComObject(barcodes);
			Marshal.ReleaseComObject(docObjs);
			return img;
		}
		/// <summary>
		/// Places real barcodes that stay in the document. Single-symbol mode is delegated to
		/// CreateOneBarcodeSymbol; otherwise a primary and a secondary barcode are created.
		/// </summary>
		public void CreateHIBC()
		{
			if (OneSymbol)
			{
				CreateOneBarcodeSymbol();
				return;
			}

			float docUnit = 2540;
			if (!MeasureSystemInMillimeter)
			{
				docUnit = 1000;
			}
			Format format = this.Wizard.Document.Format;
			LabelManager2.Printer printer = this.Wizard.Document.Printer;
			int xPixelWidth = (int)(format.LabelWidth / docUnit * printer.XDPI / 200);
			int yPixelWidth = (int)(format.LabelHeight / docUnit * printer.YDPI / 6);
			int narrowBarWidth = (int)(25 * (double)printer.XDPI / 2540 + 0.5);
			int yFor1dBase = (int)((float)yPixelWidth / printer.YDPI * docUnit);
			int ratio = Symbology == enumSymbology.enumSYMB_CODE39 ? 30 : 20;
			Marshal.ReleaseComObject(printer);
			Marshal.ReleaseComObject(format);

			DocObjects docObjs = this.Wizard.Document.DocObjects;
			Barcodes barcodes = docObjs.Barcodes;
			Barcode barcodePrimary = barcodes.Add("HIBC_P_0");
			Barcode barcodeSecondary = barcodes.Add("HIBC_S_0");
			barcodePrimary.Visible = false;
			barcodeSecondary.Visible = false;
			Marshal.ReleaseComObject(barcodes);
			try
			{
				barcodePrimary.Symbology = Symbology;
				barcodePrimary.Left = Left;
				barcodePrimary.Top = Top;
				barcodePrimary.NarrowBarWidthDot = narrowBarWidth;
				barcodePrimary.Ratio = (short)ratio;
				barcodePrimary.BarHeight = yFor1dBase;

				string primaryString = Type == HIBCType.LIC ? CreatePrimaryLICString() : CreatePrimaryGS1String();

				string partLIC = string.Empty;
				// A formula is used whenever any primary or secondary field is variable, so the
				// link in the secondary always follows the primary data.
				if (IsPrimaryHasVariable || IsSecondaryHasVariable)
				{
					Variables vars = this.Wizard.Document.Variables;
					Variable varHIBC = vars.Add(enumDataSource.enumDS_FORMULA, barcodePrimary.Name);
					varHIBC.Length = 50;
					Formula formula = (Formula)varHIBC;

					StringBuilder expression = new StringBuilder();
					if (Type == HIBCType.LIC)
					{
						expression.Append("addmodulo43(\"+\" & ");
						if (DataSourceLIC == ObjectData.enumObjectDataSource.Fixed)
						{
							expression.Append('"');
							expression.Append(DataLIC.ToUpper());
							expression.Append('"');
						}
						else
						{
							Variable var = vars.Item(VarLIC);
							if (var != null)
							{
								expression.AppendFormat("upper(output({0}))", var.Name);
								Marshal.ReleaseComObject(var);
							}
						}
						expression.Append(" & ");

						if (DataSourcePCN == ObjectData.enumObjectDataSource.Fixed)
						{
							expression.Append('"');
							expression.Append(DataPCN.ToUpper());
							expression.Append('"');
						}
						else
						{
							Variable var = vars.Item(VarPCN);
							if (var != null)
							{
								expression.AppendFormat("upper(output({0}))", var.Name);
								Marshal.ReleaseComObject(var);
							}
						}
						expression.Append(" & ");

						if (DataSourceUnit == ObjectData.enumObjectDataSource.Fixed)
						{
							expression.Append('"');
							expression.Append(DataUnit);
							expression.Append('"');
						}
						else
						{
							Variable var = vars.Item(VarUnit);
							if (var != null)
							{
								expression.AppendFormat("upper(output({0}))", var.Name);
								Marshal.ReleaseComObject(var);
							}
						}
						// Skips the 12 characters of "addmodulo43(". What remains, the joined '+',
						// LIC, PCN and unit terms, is reused in the secondary formula as
						// modulo43(...) to reproduce the primary check as the link character.
						partLIC = expression.ToString().Substring(12);
						expression.Append(")");
					}
					else
					{
						expression.Append('"');
						expression.Append("{CODE B}{FNC1}01");
						expression.Append('"');
						expression.Append(" & ");

						expression.Append("addmodulo10(");

						// Marks where the digit terms start after "addmodulo10(", so partLIC holds
						// only the indicator digit and manufacturer ID terms.
						int posPartLIC = expression.Length;

						if (DataSourceIndicatorDigit == ObjectData.enumObjectDataSource.Fixed)
						{
							expression.Append('"');
							expression.Append(DataIndicatorDigit);
							expression.Append('"');
						}
						else
						{
							Variable var = vars.Item(VarIndicatorDigit);
							expression.AppendFormat("output({0})", var.Name);
							Marshal.ReleaseComObject(var);
						}

						expression.Append(" & ");
						if (DataSourceManufactureID == ObjectData.enumObjectDataSource.Fixed)
						{
							expression.Append('"');
							expression.Append(DataManufactureID);
							expression.Append('"');
						}
						else
						{
							Variable var = vars.Item(VarManufactureID);
							expression.AppendFormat("output({0})", var.Name);
							Marshal.ReleaseComObject(var);
						}
						partLIC = expression.ToString().Substring(posPartLIC);
						expression.Append(')');
					}
					formula.Expression = expression.ToString();
					Marshal.ReleaseComObject(vars);
					barcodePrimary.Value = null;
					barcodePrimary.VariableName = varHIBC.Name;
				}
				else
				{
					barcodePrimary.VariableName = null;
					barcodePrimary.Value = primaryString;
				}
				if (Type == HIBCType.GS1)
				{
					barcodePrimary.HROutputMask = CreateGS1HROutputMask(true);
				}

				BarcodeSize = new System.Drawing.Size(barcodePrimary.Width, barcodePrimary.Height);
				barcodeSecondary.Symbology = Symbology;
				barcodeSecondary.Left = Left;
				barcodeSecondary.Top = Top + BarcodeSize.Height;
				barcodeSecondary.NarrowBarWidthDot = narrowBarWidth;
				barcodeSecondary.Ratio = (short)ratio;
				barcodeSecondary.BarHeight = yFor1dBase;
				// primaryString now holds the secondary string. It is built with the primary's
				// last character, its check, as the link.
				primaryString = Type == HIBCType.LIC ? CreateSecondaryLICString(primaryString[primaryString.Length - 1]) : CreateSecondaryGS1String(primaryString[primaryString.Length - 1]);

				if (IsSecondaryHasVariable
					|| IsPrimaryHasVariable
					)
				{
					Variables vars = this.Wizard.Document.Variables;
					Variable varHIBC = vars.Add(enumDataSource.enumDS_FORMULA, barcodeSecondary.Name);
					varHIBC.Length = 50;
					Formula formula = (Formula)varHIBC;

					StringBuilder expression = new StringBuilder();
					if (Type == HIBCType.LIC)
					{

						// "+$$" and any later inserted '+' sit inside this opening literal.
						expression.Append("addmodulo43(\"+");
						if ("YYJJJ" != DateFormat
							|| IsSerialNumber)
						{
							expression.Append("$$");
						}
						int posDateString = expression.Length;
						expression.Append('"');

						expression.Append(" & ");
						switch (QuantityFormat)
						{
							case HIBCQuantityFormat.TwoDigits:
								expression.Append('"');
								expression.Append('8');
								expression.Append('"');
								expression.Append(" & ");
								if (DataSourceQuantity == ObjectData.enumObjectDataSource.Fixed)
								{
									expression.Append('"');
									expression.Append(DataQuantity);
									expression.Append('"');
								}
								if (DataSourceQuantity == ObjectData.enumObjectDataSource.Variable)
								{
									Variable var = vars.Item(VarQuantity);
									if (var != null)
									{
										expression.AppendFormat("output({0})", var.Name);
										Marshal.ReleaseComObject(var);
									}
								}
								expression.Append(" & ");
								break;
							case HIBCQuantityFormat.FiveDigits:
								expression.Append('"');
								expression.Append('9');
								expression.Append('"');
								expression.Append(" & ");
								if (DataSourceQuantity == ObjectData.enumObjectDataSource.Fixed)
								{
									expression.Append('"');
									expression.Append(DataQuantity);
									expression.Append('"');
								}
								if (DataSourceQuantity == ObjectData.enumObjectDataSource.Variable)
								{
									Variable var = vars.Item(VarQuantity);
									if (var != null)
									{
										expression.AppendFormat("output({0})", var.Name);
										Marshal.ReleaseComObject(var);
									}
								}
								expression.Append(" & ");
								break;
						}
						expression.Append('"');
						expression.Append(CreateDateString());
						expression.Append('"');
						if (LotRequired)
						{
							if (DataSourceLot == ObjectData.enumObjectDataSource.Fixed && DataLot.Length > 0)
							{
								expression.Append(" & ");
								expression.Append('"');
								expression.Append(DataLot.ToUpper());
								expression.Append('"');
								if (IsSerialNumber)
								{
									expression.Insert(posDateString, '+');
								}
							}
							if (DataSourceLot == ObjectData.enumObjectDataSource.Variable)
							{
								Variable var = vars.Item(VarLot);
								if (var != null)
								{
									expression.Append(" & ");
									expression.AppendFormat("upper(output({0}))", var.Name);
									if (IsSerialNumber)
									{
										expression.Insert(posDateString, '+');
									}
									Marshal.ReleaseComObject(var);
								}
							}
						}
						// The link character is recomputed from the primary terms, and addmodulo43
						// then wraps the whole secondary expression.
						expression.AppendFormat(" & modulo43({0})", partLIC);
						expression.Append(")");
					}
					else
					{
						expression.Append('"');
						expression.Append("{CODE B}{FNC1}22");
						expression.Append('"');
						expression.Append(" & ");

						switch (QuantityFormat)
						{
							case HIBCQuantityFormat.TwoDigits:
								expression.Append('"');
								expression.Append('8');
								expression.Append('"');
								expression.Append(" & ");
								if (DataSourceQuantity == ObjectData.enumObjectDataSource.Fixed)
								{
									expression.Append('"');
									expression.Append(DataQuantity);
									expression.Append('"');
								}
								if (DataSourceQuantity == ObjectData.enumObjectDataSource.Variable)
								{
									Variable var = vars.Item(VarQuantity);
									if (var != null)
									{
										expression.AppendFormat("output({0})", var.Name);
										Marshal.ReleaseComObject(var);
									}
								}
								expression.Append(" & ");
								break;
							case HIBCQuantityFormat.FiveDigits:
								expression.Append('"');
								expression.Append('9');
								expression.Append('"');
								expression.Append(" & ");
								if (DataSourceQuantity == ObjectData.enumObjectDataSource.Fixed)
								{
									expression.Append('"');
									expression.Append(DataQuantity);
									expression.Append('"');
								}
								if (DataSourceQuantity == ObjectData.enumObjectDataSource.Variable)
								{
									Variable var = vars.Item(VarQuantity);
									if (var != null)
									{
										expression.AppendFormat("output({0})", var.Name);
										Marshal.ReleaseComObject(var);
									}
								}
								expression.Append(" & ");
								break;
						}
						expression.Append('"');
						expression.Append(CreateDateString());
						expression.Append('"');
						if (LotRequired)
						{
							if (DataSourceLot == ObjectData.enumObjectDataSource.Fixed && DataLot.Length > 0)
							{
								expression.Append(" & ");
								expression.Append('"');
								expression.Append(DataLot.ToUpper());
								expression.Append('"');
							}
							if (DataSourceLot == ObjectData.enumObjectDataSource.Variable)
							{
								Variable var = vars.Item(VarLot);
								if (var != null)
								{
									expression.Append(" & ");
									expression.AppendFormat("upper(output({0}))", var.Name);
									Marshal.ReleaseComObject(var);
								}
							}
						}
						expression.Append(" & ");
						// The GS1 secondary ends with the modulo 10 of the primary digits as its
						// link, and is not wrapped in a check function.
						expression.Append("modulo10(" + partLIC + ")");
					}

					formula.Expression = expression.ToString();
					Marshal.ReleaseComObject(vars);
					barcodeSecondary.Value = null;
					barcodeSecondary.VariableName = varHIBC.Name;
				}
				else
				{
					barcodeSecondary.VariableName = null;
					barcodeSecondary.Value = primaryString;
				}
				if (Type == HIBCType.GS1)
				{
					barcodeSecondary.HROutputMask = CreateGS1HROutputMask(false);
				}
			}
			catch (Exception)
			{
			}

			// Both barcodes are shown even when configuration threw, since the catch above is
			// empty.
			barcodePrimary.Visible = true;
			barcodeSecondary.Visible = true;
			Marshal.ReleaseComObject(docObjs);
		}

		/// <summary>
		/// Opens a variable wizard on the current application and document, owned by the
		/// application's main window. It returns true with the new variable's name when the dialog
		/// is confirmed; otherwise it returns false and newVarName stays null.
		/// </summary>
		public bool CreateNewVariable(out string newVarName)
		{
			using (VariableWizard wiz = new VariableWizard())
			{
				newVarName = null;

				wiz.Objects["CodesoftApp"] = this.Wizard.Application;
				wiz.Objects["Document"] = this.Wizard.Document;
				wiz.CreateHostObjects = false;
				IntPtr hwndOwner = new IntPtr(this.Wizard.Application.MainWndHandle);
				if (wiz.ShowDialog(hwndOwner) == true)
				{
					newVarName = wiz.VariableName;
					return true;
				}
				return false;
			}
		}
		#endregion
	}
}
