/*
 * Runs a three-page wizard that creates or edits a barcode object in a LabelManager2 label
 * document. On load it either snapshots an existing barcode into a SaveBarcodeInfo (edit mode) or
 * adds a hidden temporary barcode (create mode). It then seeds a BarcodeDescription with defaults
 * worked out from the label size and the printer resolution. Navigation skips the human-readable
 * page unless the human-readable type is Custom. On finish the description is written onto the
 * target barcode, which is then shown; on cancel an edited barcode is rolled back from the
 * snapshot, while a new one is removed from the document.
 */
using System;
using System.Windows.Media;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dravenex.Numbers;
using Dravenex.Windows.Wizard;
using LppLabelManager2 = LabelManager2;
using System.Collections.Specialized;

namespace VelreDex
{
	/// <summary>
	/// Class to manage the barcode creation wizard.
	/// </summary>
	[WizardName("Barcode Wizard")]
	[WizardDescription("This wizard allow to create barcodes")]
	public class BarcodeWizard : Wizard
	{
		/// <summary>
		/// Cached icon; WizardIcon loads it on first read and returns the same instance afterwards.
		/// </summary>
		private ImageSource wizardIcon = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public BarcodeWizard()
		{
			// GetNextPage and GetPreviousPage find these pages with Pages.IndexOf, passing their
			// class names as strings, so renaming a page class changes navigation.
			Pages.Add(new BarcodeBasicsWizardPage());
			Pages.Add(new BarcodeHumanReadableWizardPage());
			Pages.Add(new BarcodePositionWizardPage());
		}

		/// <summary>
		/// Barcode information container object.
		/// </summary>
		public SaveBarcodeInfo BarcodeInfo { get; set; }

		/// <summary>
		/// Wizard's dialog caption text
		/// </summary>
		protected override string WizardCaption
		{
			get
			{
				return Wizards.GetString("BAR_WizardCaption");
			}
		}

		/// <summary>
		/// Wizard's dialog icon
		/// </summary>
		protected override ImageSource WizardIcon
		{
			get
			{
				if (wizardIcon == null)
				{
					wizardIcon = Wizards.GetImage("IcoBarcode.png");
				}
				return wizardIcon;
			}
		}

		/// <summary>
		/// Barcode description data structure.
		/// </summary>
		public BarcodeDescription BarcodeDescription
		{
			get
			{
				// Backed by the base WizardData; the cast throws if WizardData holds some other
				// type, and passes null through.
				return (BarcodeDescription) WizardData;
			}
			set
			{
				WizardData = (BarcodeDescription) value;
			}
		}

		/// <summary>
		/// Target barcode
		/// </summary>
		public LppLabelManager2.Barcode TargetBarcode
		{
			get
			{
				// Backed by the base TargetObject, the barcode that the wizard's pages and
				// OnFinished write to.
				return (LppLabelManager2.Barcode) TargetObject;
			}
			set
			{
				TargetObject = (LppLabelManager2.Barcode) value;
			}
		}

		/// <summary>
		/// BarcodeToEdit
		/// </summary>
		public LppLabelManager2.Barcode BarcodeToEdit
		{
			get
			{
				// Uses "as", so it is null when no barcode was passed in for editing; OnLoad and
				// OnCancel treat null as create mode.
				return ObjectToEdit as LppLabelManager2.Barcode;
			}
		}

		/// <summary>
        /// StoreBarcodeInfo
		/// </summary>
		protected void StoreBarcodeInfo(LppLabelManager2.Barcode CsBarcode)
		{
			// Each call replaces the previous snapshot; OnLoad takes it before any page has
			// changed the barcode.
			BarcodeInfo = new SaveBarcodeInfo();

            LppLabelManager2.IFontDisp cTargetFont = null;

			// An exception ends the copy at that point; fields read before it keep their values
			// and the rest keep their defaults.
			try
			{
				BarcodeInfo.Symbology = (int) CsBarcode.Symbology;
				BarcodeInfo.Device = CsBarcode.Device;
				BarcodeInfo.Rotation = CsBarcode.Rotation;
				BarcodeInfo.Left = CsBarcode.Left;
				BarcodeInfo.Top = CsBarcode.Top;

				// A non-empty variable name marks the barcode as variable-driven, and the name is
				// stored in Value; otherwise the fixed value itself is stored.
				if (CsBarcode.VariableName.Length > 0)
				{
					BarcodeInfo.Data = ObjectData.enumObjectDataSource.Variable;
					BarcodeInfo.Value = CsBarcode.VariableName;
				}
				else
				{
					BarcodeInfo.Data = ObjectData.enumObjectDataSource.Fixed;
					BarcodeInfo.Value = CsBarcode.Value;
				}

				BarcodeInfo.Is2D = CsBarcode.Is2D();

				// Zero means a linear barcode; only the linear fields or only the 2D fields are
				// saved, matching the same branch in RestoreBarcodeInfo.
				if (BarcodeInfo.Is2D == 0)
				{
					BarcodeInfo.NarrowBarWidth = CsBarcode.NarrowBarWidthDot;
					BarcodeInfo.Ratio = CsBarcode.Ratio;
					BarcodeInfo.BarHeight = CsBarcode.BarHeight;
					BarcodeInfo.CheckMode = CsBarcode.CheckMode;
					BarcodeInfo.HumanIncludeCheck = CsBarcode.HRCheckCharacter;
					BarcodeInfo.HRPosition = CsBarcode.HRPosition;
					BarcodeInfo.HRAlignment = CsBarcode.HRAlignment;
					BarcodeInfo.HRDevice = CsBarcode.HRDevice;
					BarcodeInfo.Option = CsBarcode.Option;

					// A non-zero option is also copied into the description's Options under
					// "Option1", so the pages start from the barcode's current option.
					if (CsBarcode.Option != 0)
					{
						BarcodeDescription.Options["Option1"] = CsBarcode.Option;
					}
				}
				else
				{
                    LppLabelManager2.Code2D cTargetCode2D = CsBarcode.Code2D;

					BarcodeInfo.ModuleX = cTargetCode2D.ModuleXDot;
					BarcodeInfo.ModuleY = cTargetCode2D.ModuleYDot;

                    LppLabelManager2.Strings pvColNames = cTargetCode2D.OptionsAvailable;

					// The COM Strings collection is 1-based, hence Item(vIndex + 1); with Count 3
					// the names read are Item(1), Item(2) and Item(3).
					for (int vIndex = 0; vIndex < pvColNames.Count; ++vIndex)
					{
						object pvValue = cTargetCode2D.GetOption(pvColNames.Item(vIndex + 1));

						// Options that return null are skipped, so a later restore sets only the
						// options that had a value.
						if (pvValue != null)
						{
							BarcodeInfo.Options.Add(pvColNames.Item(vIndex + 1), pvValue);
							BarcodeDescription.Options[pvColNames.Item(vIndex + 1)] = pvValue;
						}
					}

					Marshal.ReleaseComObject(pvColNames);
					Marshal.ReleaseComObject(cTargetCode2D);
				}

				cTargetFont = CsBarcode.HRFont;
				
				BarcodeInfo.FontName = cTargetFont.Name;
				BarcodeInfo.IsFontDevice = cTargetFont.IsDevice;
				// Size is a decimal and is rounded to one place with banker's rounding, so 8.25 is
				// stored as 8.2.
				BarcodeInfo.FontHeight = (float) Math.Round(cTargetFont.Size, 1);
				BarcodeInfo.FontWidth = cTargetFont.WidthRatio;
				BarcodeInfo.Bold = cTargetFont.Bold;
				BarcodeInfo.Italic = cTargetFont.Italic;
			}
			catch (Exception)
			{
			}
			finally
			{
				// The font is released on both the success and the exception path.
				if (cTargetFont != null)
				{
					Marshal.ReleaseComObject(cTargetFont);
				}
			}
		}

		/// <summary>
		/// RestoreBarcodeInfo
		/// </summary>
	    protected void RestoreBarcodeInfo(LppLabelManager2.Barcode CsBarcode)
		{
            LppLabelManager2.IFontDisp cTargetFont = null;

			try
			{
				CsBarcode.Symbology = (LppLabelManager2.enumSymbology) BarcodeInfo.Symbology;
				CsBarcode.Device = BarcodeInfo.Device;
				CsBarcode.Rotation = BarcodeInfo.Rotation;
				CsBarcode.Left = BarcodeInfo.Left;
				CsBarcode.Top = BarcodeInfo.Top;

				// The unused source is cleared first, so the barcode ends up with exactly one of a
				// fixed value or a variable name.
				if (BarcodeInfo.Data == ObjectData.enumObjectDataSource.Fixed)
				{
					CsBarcode.VariableName = String.Empty;
					CsBarcode.Value = BarcodeInfo.Value;
				}
				else
				{
					CsBarcode.Value = String.Empty;
					CsBarcode.VariableName = BarcodeInfo.Value;
					
					// Refresh is called only after switching to a variable source.
					CsBarcode.Refresh();
				}
				
				if (BarcodeInfo.Is2D == 0)
				{
					CsBarcode.NarrowBarWidthDot = BarcodeInfo.NarrowBarWidth;
					CsBarcode.Ratio = BarcodeInfo.Ratio;
					CsBarcode.BarHeight = BarcodeInfo.BarHeight;
					CsBarcode.CheckMode = BarcodeInfo.CheckMode;
					CsBarcode.HRCheckCharacter = BarcodeInfo.HumanIncludeCheck;
					CsBarcode.HRPosition = BarcodeInfo.HRPosition;
					CsBarcode.HRAlignment = BarcodeInfo.HRAlignment;
					CsBarcode.HRDevice = BarcodeInfo.HRDevice;
					CsBarcode.Option = BarcodeInfo.Option;
				}
				else
				{
                    LppLabelManager2.Code2D cCode2D = CsBarcode.Code2D;

					cCode2D.ModuleXDot = BarcodeInfo.ModuleX;
					cCode2D.ModuleYDot = BarcodeInfo.ModuleY;

					// Only the options saved as non-null are written back; any other option keeps
					// its current value.
					if (BarcodeInfo.Options.Keys.Count > 0)
					{
                        System.Collections.IEnumerator pvEnumerator = BarcodeInfo.Options.Keys.GetEnumerator();

						while (pvEnumerator.MoveNext())
						{
							cCode2D.SetOption(pvEnumerator.Current.ToString(), BarcodeInfo.Options[pvEnumerator.Current]);
						}
					}

					Marshal.ReleaseComObject(cCode2D);
				}

				cTargetFont = CsBarcode.HRFont;

				cTargetFont.Name = BarcodeInfo.FontName;
				cTargetFont.IsDevice = BarcodeInfo.IsFontDevice;
				// FontHeight already holds one decimal place, so the cast back to decimal restores
				// the rounded size.
				cTargetFont.Size = (decimal) BarcodeInfo.FontHeight;
				cTargetFont.WidthRatio = BarcodeInfo.FontWidth;
				cTargetFont.Bold = BarcodeInfo.Bold;
				cTargetFont.Italic = BarcodeInfo.Italic;
			}
			catch (Exception)
			{
			}
			finally
			{
				if (cTargetFont != null)
				{
					Marshal.ReleaseComObject(cTargetFont);
				}
			}
		}

		/// <summary>
		/// OnLoad
		/// </summary>
		protected override void OnLoad()
		{
			// A fresh description bound to this wizard is created on every load and stored in
			// WizardData.
			BarcodeDescription = new BarcodeDescription(this);
			
			// Edit mode: the edited barcode becomes the target and the caption switches to the
			// edit text; the snapshot is taken before any change so that Cancel can roll it back.
			if (BarcodeToEdit != null)
			{
				this.TargetBarcode = this.BarcodeToEdit;
				Window.WizardCaption = Wizards.GetString("BAR_WizardCaptionEdit");
				StoreBarcodeInfo(this.TargetBarcode);
			}
			else
			{
				this.CreateTargetBarcode();
			}

			// When the wizard is preloaded, the default sizes, the barcode list and the initial
			// data are not set up here.
			if (!PreloadWizard)
			{
				this.GetDefaultBarcodeDescription();
				this.BarcodeDescription.GetAllBarcodes();
				// Only a new barcode takes the click position and default sample data.
				if(BarcodeToEdit == null)
				{
					object xPosition = objects["xPosition"];
					object yPosition = objects["yPosition"];
					if(xPosition != null && yPosition !=null )
					{
						// The position is capped at the descriptor's maximum; with xPosition 5000
						// and Maximum 4000, Left becomes 4000. The values must be boxed ints for
						// the unboxing casts to succeed.
						BarcodeDescription.Left = Math.Min((int)xPosition, BarcodeDescription.LocationLeftDescriptor.Maximum);
						BarcodeDescription.Top = Math.Min((int)yPosition, BarcodeDescription.LocationTopDescriptor.Maximum);
					}
					// Sample data is chosen from the symbology ID and sub-item number of the
					// currently selected entry in AllBarcodes.
					string mDefvalue = VelreDex.BarcodeDescription.GetDefaultBarcodeData(this.BarcodeDescription.AllBarcodes[this.BarcodeDescription.CurIndex].SymbologyID, this.BarcodeDescription.AllBarcodes[this.BarcodeDescription.CurIndex].SubItemNumber);
					if(this.BarcodeDescription.IsLinearOrEANUPC)
					{
						BarcodeDescription.BarcodeValue = mDefvalue;
					}
					else
					{
						// For non-linear types, a '|' separates the composite parts: "AB|CD" sets
						// linear "AB" and 2D "CD", "|CD" sets only the 2D part, "AB|" sets only
						// the linear part, and no '|' sets the plain 2D value.
						int index = mDefvalue.IndexOf('|');
						if(index>=0)
						{
							if(index>0)
							{
								BarcodeDescription.BarcodeCompositeLinearValue = mDefvalue.Substring(0,index);
							}
							if(index!=mDefvalue.Length-1)
							{
								BarcodeDescription.BarcodeComposite2DValue = mDefvalue.Substring(index+1);
							}
						}
						else
						{
							BarcodeDescription.Barcode2DValue = mDefvalue;
						}
					}
				}

			}


			// The base load runs after the description and the target are ready.
			base.OnLoad();
		}

		/// <summary>
		/// GetNextPage
		/// </summary>
		public override int GetNextPage()
		{
			// Page order depends on the human-readable type chosen on the basics page.
			IWizardPage cCurrentPage = Pages[CurrentPage];
			string strNextPage = null;

			if (cCurrentPage is BarcodeBasicsWizardPage)
			{
				// From the basics page, Custom goes to the human-readable page and any other type
				// jumps straight to the position page.
				strNextPage = BarcodeDescription.HumanType == BarcodeDescription.BarcodeHumanType.Custom ? "BarcodeHumanReadableWizardPage" : "BarcodePositionWizardPage";
			}
			else if (cCurrentPage is BarcodeHumanReadableWizardPage)
			{
				strNextPage = "BarcodePositionWizardPage";
			}

			// -1 signals that there is no next page, which is the case on the position page.
			return (strNextPage == null) ? -1 : Pages.IndexOf(strNextPage);
		}

		/// <summary>
		/// GetPreviousPage
		/// </summary>
		public override int GetPreviousPage()
		{
			IWizardPage cCurrentPage = Pages[CurrentPage];
			string strNextPage = null;
			
			if (cCurrentPage is BarcodePositionWizardPage)
			{
				// Mirrors GetNextPage: going back from the position page passes through the
				// human-readable page only for Custom.
				strNextPage = BarcodeDescription.HumanType == BarcodeDescription.BarcodeHumanType.Custom ? "BarcodeHumanReadableWizardPage" : "BarcodeBasicsWizardPage";
			}
			else if (cCurrentPage is BarcodeHumanReadableWizardPage)
			{
				strNextPage = "BarcodeBasicsWizardPage";
			}
			
			return (strNextPage == null) ? -1 : Pages.IndexOf(strNextPage);
		}

		/// <summary>
		/// Create a temporary target barcode (with a default symbology type)
		/// </summary>
		private void CreateTargetBarcode()
		{
            LppLabelManager2.Document cDocument = this.Document;
			
			if (cDocument != null)
			{
                // The document is switched to 1:1 view before the barcode is added.
                cDocument.ViewMode = LppLabelManager2.enumViewMode.lppViewMode1to1;

                LppLabelManager2.DocObjects cDocObjects = this.Document.DocObjects;
                LppLabelManager2.Barcodes cBarcodes = cDocObjects.Barcodes;
                // A barcode supplied under "ObjectToEdit" is reused; otherwise a new one named
                // "Barcode0" is added.
                LppLabelManager2.Barcode cTargetBarcode = this.objects["ObjectToEdit"] as LppLabelManager2.Barcode;

				if (cTargetBarcode == null)
				{
                    cTargetBarcode = cBarcodes.Add("Barcode0");
				}
				// Hidden until OnFinished makes it visible; if the document is null, no target is
				// set.
				cTargetBarcode.Visible = false;

				TargetBarcode = cTargetBarcode;

				Marshal.ReleaseComObject(cBarcodes);
				Marshal.ReleaseComObject(cDocObjects);
			}
		}

		/// <summary>
		/// GetDefaultBarcodeDescription
		/// </summary>
		private void GetDefaultBarcodeDescription()
		{
			// Units per inch: 1000 (thousandths of an inch) or 2540 (hundredths of a millimetre).
			float fUnitsPerInch = !BarcodeDescription.MeasureSystemInMillimeter ? 1000f : 2540f;
            LppLabelManager2.Format cDocumentFormat = this.Document.Format;
			// Example in inches at 203 DPI: a 4000-unit width gives 4 × 203 / 200 = 4.06,
			// truncated to 4 dots; a 2000-unit height gives 2 × 203 / 6 = 67.67, truncated to 67
			// dots.
			int nDefaultModuleXY = (int) ((cDocumentFormat.LabelWidth / fUnitsPerInch) * BarcodeDescription.Printer.XDPI / 200);
			int nDefaultBarHeight =(int) ((cDocumentFormat.LabelHeight / fUnitsPerInch) * BarcodeDescription.Printer.YDPI / 6);

			// Position and size limits are set from the label size before the format object is
			// released.
			BarcodeDescription.UpdatePositionSizeDescriptors(cDocumentFormat.LabelWidth, cDocumentFormat.LabelHeight);
			
			Marshal.ReleaseComObject(cDocumentFormat);

			BarcodeDescription.NarrowBarWidth_Def =  BarcodeDescription.ModuleX_Def = BarcodeDescription.ModuleY_Def = nDefaultModuleXY;
			// Converts dots back to document units: 67 / 203 × 1000 = 330.05, truncated to 330.
			BarcodeDescription.BarHeight_Def = (int) ((float)nDefaultBarHeight / (float)BarcodeDescription.Printer.YDPI * fUnitsPerInch);
			// Calculate Font Size
			double dblSize = Math.Round((nDefaultBarHeight / 6d) / BarcodeDescription.Printer.YDPI * 72, 1);
			
			// Continuing the example, (67 / 6) / 203 × 72 = 3.96, rounded to a 4.0 point font.
			BarcodeDescription.HumanFont.Height = (float)dblSize;

			if (TargetBarcode != null)
			{
				// An edited barcode is read into the description; a new one is updated from the
				// description instead.
				if(BarcodeToEdit != null)
				{
					BarcodeDescription.TargetBarcodeToDescription(TargetBarcode);
				}
				else
				{
					BarcodeDescription.UpdateBarcodeDescription(TargetBarcode);
				}
			}
		}

		/// <summary>
		/// Clears unused resources
		/// </summary>
		protected void ClearUnusedResources()
		{
			// Called from both OnFinished and OnCancel after the base handler has run.
			BarcodeDescription.Data.ClearVariableTypeArrImages();
			BarcodeDescription.Data.ClearVariables();
			BarcodeDescription.Dispose();
		}

		/// <summary>
		/// OnFinished
		/// </summary>
		protected override void OnFinished()
		{
			// Cleared first so that the base finish and the steps below run with the wizard marked
			// inactive.
			BarcodeDescription.IsWizardActive = false;

			base.OnFinished();

			ClearUnusedResources();

			if (TargetBarcode != null)
			{
				// The collected settings are applied, and only then is the temporarily hidden
				// barcode shown.
				BarcodeDescription.DescriptionToTargetBarcode(TargetBarcode);

				TargetBarcode.Visible = true;
			}

			// The description's COM objects are released here, since nothing in this class uses
			// them after finishing.
			if (BarcodeDescription.BarcodeInfos != null)
			{
				Marshal.ReleaseComObject(BarcodeDescription.BarcodeInfos);
			}
			
			if (BarcodeDescription.Printer != null)
			{
				Marshal.ReleaseComObject(BarcodeDescription.Printer);
			}
		}

		/// <summary>
		/// OnCancel
		/// </summary>
		protected override void OnCancel()
		{
			BarcodeDescription.IsWizardActive = false;

			base.OnCancel();

			ClearUnusedResources();

			// Edit mode: TargetBarcode is the edited barcode set in OnLoad, so the snapshot is
			// written back onto it.
			if (BarcodeToEdit != null)
			{
				RestoreBarcodeInfo(TargetBarcode);
				
				if (BarcodeDescription.BarcodeInfos != null)
				{
					Marshal.ReleaseComObject(BarcodeDescription.BarcodeInfos);
				}
				
				if (BarcodeDescription.Printer != null)
				{
					Marshal.ReleaseComObject(BarcodeDescription.Printer);
				}
				
			}
			else
			{
                // Create mode: the temporary barcode is deleted from the document.
                LppLabelManager2.Document cDocument = this.Document;
			
				if (cDocument != null)
				{
                    LppLabelManager2.DocObjects cDocObjects = cDocument.DocObjects;
                    LppLabelManager2.Barcodes cBarcodes = cDocObjects.Barcodes;
                    LppLabelManager2.Texts cTexts = cDocObjects.Texts;
					
					if (TargetBarcode != null)
					{
                        LppLabelManager2.Text cHumanFreeText = null; 
						
						// When the human-readable text is a separate text object, it is fetched
						// before the barcode is removed so that it can be removed as well.
						if (BarcodeDescription.Human == LppLabelManager2.enumHRPosition.lppHRTextObject)
						{
							cHumanFreeText = TargetBarcode.HRFreeTextObject;
						}
						
						cBarcodes.Remove(TargetBarcode.Name);
						
						if (cHumanFreeText != null)
						{
							cTexts.Remove(cHumanFreeText.Name);
							Marshal.ReleaseComObject(cHumanFreeText);
						}
					}
					
					Marshal.ReleaseComObject(cTexts);
					Marshal.ReleaseComObject(cBarcodes);
					Marshal.ReleaseComObject(cDocObjects);
				}

				if (BarcodeDescription.BarcodeInfos != null)
				{
					Marshal.ReleaseComObject(BarcodeDescription.BarcodeInfos);
				}
			
				if (BarcodeDescription.Printer != null)
				{
					Marshal.ReleaseComObject(BarcodeDescription.Printer);
				}
			}
		}
	}

    /// <summary>
    /// Object to store a barcodes properties for restoring (if user cancels wizard)
    /// </summary>
    public class SaveBarcodeInfo
    {
        public SaveBarcodeInfo()
        {
            // Created here so that StoreBarcodeInfo can add 2D options without a null check.
            Options = new ListDictionary();
        }
        public int Symbology { get; set; }

        public int Device { get; set; }

        public int Rotation { get; set; }

        public bool HRDevice { get; set; }

        public int Left { get; set; }

        public int Top { get; set; }

        public ObjectData.enumObjectDataSource Data { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Holds the result of Is2D(); zero selects the linear fields and any other value selects
        /// the 2D fields.
        /// </summary>
        public int Is2D { get; set; }

        public short Ratio { get; set; }

        public int NarrowBarWidth { get; set; }

        public int BarHeight { get; set; }

        public LppLabelManager2.enumCheckMode CheckMode { get; set; }

        public int HumanIncludeCheck { get; set; }

        public LppLabelManager2.enumHRPosition HRPosition { get; set; }

        public LppLabelManager2.enumAlignment HRAlignment { get; set; }

        public int ModuleX { get; set; }

        public int ModuleY { get; set; }

        public string FontName { get; set; }

        public float FontHeight { get; set; }

        public int FontWidth { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public int Option { get; set; }

        /// <summary>
        /// Keyed by 2D option name, holding the values read with GetOption and written back with
        /// SetOption.
        /// </summary>
        public ListDictionary Options { get; set; }

        public bool IsFontDevice { get; set; }

    }
}
