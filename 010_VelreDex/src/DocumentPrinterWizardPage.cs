/*
 * Runs the wizard page where the printer for a document is chosen: the current printer, a device
 * ("native") printer or a Windows printer, all held on the wizard's DocumentDescription. On the
 * first visit, SetData fills both printer lists from the application's printer system. Five routed
 * commands switch the document's printer or open the add and setup steps. _prn records which of
 * the three sources is active, and IsFinishEnabled turns it into whether Finish may be pressed.
 * Next additionally requires IsLionPrinterNoEdit to be false. The handlers push the recomputed
 * states straight to the wizard window's buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Controls;

using LabelManager2;

namespace VelreDex
{
	public class DocumentPrinterWizardPage : DocumentWizardPage
	{
		public static RoutedCommand AddPrinterCommand = new RoutedCommand("AddPrinter", typeof(DocumentPrinterWizardPage));
		public static RoutedCommand PropPrinterCommand = new RoutedCommand("PropPrinter", typeof(DocumentPrinterWizardPage));
		public static RoutedCommand CurrentPrinterCommand = new RoutedCommand("CurrentPrinter", typeof(DocumentPrinterWizardPage));
		public static RoutedCommand NativePrinterCommand = new RoutedCommand("NativePrinter", typeof(DocumentPrinterWizardPage));
		public static RoutedCommand WindowsPrinterCommand = new RoutedCommand("WindowsPrinter", typeof(DocumentPrinterWizardPage));

		/// <summary>
		/// The printer source the page uses, with explicit values; UseCurrent is the starting
		/// choice in _prn.
		/// </summary>
		public enum enumUsePrinter {UseCurrent=0, UseNative=1, UseWindows=2};
		#region Private Fields ///////////////////////////////////////////////////////

		FrameworkElement pageContent;
        /// <summary>
        /// Starts as UseCurrent, so IsFinishEnabled returns true until a native or Windows command
        /// runs.
        /// </summary>
        enumUsePrinter _prn = enumUsePrinter.UseCurrent;
        
		#endregion ///////////////////////////////////////////////////////////////////

		#region Constructor //////////////////////////////////////////////////////////

		public DocumentPrinterWizardPage()
		{
			this.title = Wizards.GetString( "DOC_Printer_PageTitle" );
			this.caption = Wizards.GetString( "DOC_Printer_PageCaption" );
		}
		#endregion ///////////////////////////////////////////////////////////////////

		#region Properties ///////////////////////////////////////////////////////////

		/// <summary>
		/// Built once on first read, and the command bindings are added in CreatePageContent, so
		/// each command is bound once per page.
		/// </summary>
		public override FrameworkElement PageContent
		{
			
			get
			{
				if ( this.pageContent == null )
				{
					CreatePageContent();
				}
				return this.pageContent;
			}
		}

		#endregion /////////////////////////////////////////////////////////////////

        private void CreatePageContent()
        {
            this.pageContent = Wizards.CreateWizardPageContent("DocumentPrinterWizardPageContent");

            this.pageContent.CommandBindings.Add(new CommandBinding(DocumentPrinterWizardPage.AddPrinterCommand, OnAddPrinterCommand));
            this.pageContent.CommandBindings.Add(new CommandBinding(DocumentPrinterWizardPage.PropPrinterCommand, OnPropPrinterCommand));
            this.pageContent.CommandBindings.Add(new CommandBinding(DocumentPrinterWizardPage.CurrentPrinterCommand, OnCurrentPrinterCommand));
            this.pageContent.CommandBindings.Add(new CommandBinding(DocumentPrinterWizardPage.NativePrinterCommand, OnNativePrinterCommand));
            this.pageContent.CommandBindings.Add(new CommandBinding(DocumentPrinterWizardPage.WindowsPrinterCommand, OnWindowsPrinterCommand));
		}

		#region DocumentWizardPage Members ///////////////////////////////////////////
        /// <summary>
        /// CheckLionPrinter runs before IsLionPrinterNoEdit is read, so Next reflects the printer
        /// selected now. Without a description, only the printer-list check applies.
        /// </summary>
        public override bool AllowNext
        {
            get
            {
                if (this.Wizard.DocumentDescription != null)
                {
                    this.Wizard.DocumentDescription.CheckLionPrinter();
                    return (IsFinishEnabled() && !this.Wizard.DocumentDescription.IsLionPrinterNoEdit);
                }

                return IsFinishEnabled();
            }
        }
		public override bool AllowFinish
		{
            get
            {
                return IsFinishEnabled();
            }
		}
        /// <summary>
        /// An empty CurrentPrinter marks the first visit: only then are the lists loaded and
        /// defaults picked, so coming back to the page keeps the user's choices. Each default is
        /// the first name of its sorted list and is left unset when that list is empty.
        /// CurrentPrinter takes the application's active printer name, which, when non-empty, keeps
        /// this block from running again.
        /// </summary>
        protected override void SetData()
        {
            this.pageContent.DataContext = this.Wizard.DocumentDescription;

            if (this.Wizard.DocumentDescription.CurrentPrinter.Length == 0)
            {
                this.Wizard.DocumentDescription.AllWindowsPrinters = GetPrintersNames(false);
                this.Wizard.DocumentDescription.AllNativePrinters = GetPrintersNames(true);
                if (this.Wizard.DocumentDescription.AllNativePrinters.Count > 0)
                {
                    this.Wizard.DocumentDescription.CurNativePrinter = this.Wizard.DocumentDescription.AllNativePrinters[0];
                }
                if (this.Wizard.DocumentDescription.AllWindowsPrinters.Count > 0)
                {
                    this.Wizard.DocumentDescription.CurWindowsPrinter = this.Wizard.DocumentDescription.AllWindowsPrinters[0];
                }
                this.Wizard.DocumentDescription.CurrentPrinter = this.Wizard.Application.ActivePrinterName;
            }

        }
		#endregion ///////////////////////////////////////////////////////////////////

        #region Command Event Handlers ///////////////////////////////////////////////
        /// <summary>
        /// AddPrinter runs synchronously while every wizard button and the page are disabled. Their
        /// earlier states are saved in locals and restored after it returns.
        /// </summary>
        protected void OnAddPrinterCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.Wizard.DocumentDescription != null)
            {
                bool backEnabled = this.Wizard.Window.IsBackEnabled;
                bool nextEnabled = this.Wizard.Window.IsNextEnabled;
                bool finishEnabled = this.Wizard.Window.IsFinishEnabled;
                bool cancelEnabled = this.Wizard.Window.IsCancelEnabled;
                this.Wizard.Window.IsBackEnabled = false;
                this.Wizard.Window.IsNextEnabled = false;
                this.Wizard.Window.IsFinishEnabled = false;
                this.Wizard.Window.IsCancelEnabled = false;

                this.pageContent.IsEnabled = false;
                this.Wizard.DocumentDescription.AddPrinter();
                this.pageContent.IsEnabled = true;

                this.Wizard.Window.IsBackEnabled = backEnabled;
                this.Wizard.Window.IsNextEnabled = nextEnabled;
                this.Wizard.Window.IsFinishEnabled = finishEnabled;
                this.Wizard.Window.IsCancelEnabled = cancelEnabled;

                // Finish and Next are recomputed over the restored values, so they follow the
                // state after AddPrinter returns rather than the saved states.
                this.Wizard.Window.IsFinishEnabled = IsFinishEnabled();
                this.Wizard.Window.IsNextEnabled = !this.Wizard.DocumentDescription.IsLionPrinterNoEdit && IsFinishEnabled();

                // Focus goes back to the button that raised the command, now that the page is
                // enabled again.
                Button b = e.OriginalSource as Button;
                if (b != null)
                {
                    b.Focus();
                }
            }
        }
        /// <summary>
        /// Same disable, save and restore sequence as adding a printer, but the saved Finish and
        /// Next states are kept without recomputing them.
        /// </summary>
        protected void OnPropPrinterCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.Wizard.DocumentDescription != null)
            {
                bool backEnabled = this.Wizard.Window.IsBackEnabled;
                bool nextEnabled = this.Wizard.Window.IsNextEnabled;
                bool finishEnabled = this.Wizard.Window.IsFinishEnabled;
                bool cancelEnabled = this.Wizard.Window.IsCancelEnabled;
                this.Wizard.Window.IsBackEnabled = false;
                this.Wizard.Window.IsNextEnabled = false;
                this.Wizard.Window.IsFinishEnabled = false;
                this.Wizard.Window.IsCancelEnabled = false;

                this.pageContent.IsEnabled = false;
                this.Wizard.DocumentDescription.SetupPrinter();
                this.pageContent.IsEnabled = true;

                this.Wizard.Window.IsBackEnabled = backEnabled;
                this.Wizard.Window.IsNextEnabled = nextEnabled;
                this.Wizard.Window.IsFinishEnabled = finishEnabled;
                this.Wizard.Window.IsCancelEnabled = cancelEnabled;
                Button b = e.OriginalSource as Button;
                if (b != null)
                {
                    b.Focus();
                }
            }
        }
        protected void OnCurrentPrinterCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.Wizard.DocumentDescription != null)
            {
                // SwitchToPrinter is called only when the chosen name differs, under
                // string.CompareTo, from the document printer's full name, so the printer already
                // in use is not switched to again.
                if (this.Wizard.DocumentDescription.CurrentPrinter.CompareTo(this.Wizard.DocumentDescription.Printer.StringPrinterFullName) != 0)
                {
                    this.Wizard.DocumentDescription.SwitchToPrinter(this.Wizard.DocumentDescription.CurrentPrinter);
                }

                _prn = enumUsePrinter.UseCurrent;
                this.Wizard.Window.IsFinishEnabled = IsFinishEnabled();
                this.Wizard.Window.IsNextEnabled = !this.Wizard.DocumentDescription.IsLionPrinterNoEdit && IsFinishEnabled();
            }
        }
        protected void OnNativePrinterCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.Wizard.DocumentDescription != null)
            {
                // With no native printers, SetData leaves CurNativePrinter unset and the switch is
                // skipped. The choice is still recorded, and IsFinishEnabled then turns Finish and
                // Next off.
                if (this.Wizard.DocumentDescription.AllNativePrinters.Count > 0)
                {
                    if (this.Wizard.DocumentDescription.CurNativePrinter.CompareTo(this.Wizard.DocumentDescription.Printer.StringPrinterFullName) != 0)
                    {
                        this.Wizard.DocumentDescription.SwitchToPrinter(this.Wizard.DocumentDescription.CurNativePrinter);
                    }
                }

                _prn = enumUsePrinter.UseNative;
                this.Wizard.Window.IsFinishEnabled = IsFinishEnabled();
                this.Wizard.Window.IsNextEnabled = !this.Wizard.DocumentDescription.IsLionPrinterNoEdit && IsFinishEnabled();
            }
        }
        protected void OnWindowsPrinterCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.Wizard.DocumentDescription != null)
            {
                // Mirrors the native case for the Windows list: an empty list leaves the printer
                // unchanged and disables Finish and Next.
                if (this.Wizard.DocumentDescription.AllWindowsPrinters.Count > 0)
                {
                    if (this.Wizard.DocumentDescription.CurWindowsPrinter.CompareTo(this.Wizard.DocumentDescription.Printer.StringPrinterFullName) != 0)
                    {
                        this.Wizard.DocumentDescription.SwitchToPrinter(this.Wizard.DocumentDescription.CurWindowsPrinter);
                    }
                }

                _prn = enumUsePrinter.UseWindows;
                this.Wizard.Window.IsFinishEnabled = IsFinishEnabled();
                this.Wizard.Window.IsNextEnabled = !this.Wizard.DocumentDescription.IsLionPrinterNoEdit && IsFinishEnabled();
            }
        }
        #endregion /////////////////////////////////////////////////////////////////
        /// <summary>
        /// Example: with _prn set to UseWindows and AllWindowsPrinters empty, the result is false.
        /// For UseCurrent, or when there is no description, the result is true.
        /// </summary>
        private bool IsFinishEnabled()
        {
            if (this.Wizard.DocumentDescription != null)
            {
                switch (_prn)
                {
                    case enumUsePrinter.UseNative:
                        return (this.Wizard.DocumentDescription.AllNativePrinters.Count > 0);
                    case enumUsePrinter.UseWindows:
                        return (this.Wizard.DocumentDescription.AllWindowsPrinters.Count > 0);
                    default:
                        break;
                }
            }
            return true;
        }
        /// <summary>
        /// True asks the printer system for device printers (kopDevice), and false asks for system
        /// printers (kopSystem). Either way the result is a name list sorted with the default
        /// string comparer. It is empty when the printer system or its list is null.
        /// </summary>
        public List<string> GetPrintersNames(bool boolDevPrinters)
        {
            List<string> prnames = new List<string>();
            PrinterSystem pr = this.Wizard.Application.PrinterSystem();
            if (pr != null)
            {
                if (boolDevPrinters)
                {   // Добавляем принтеры, работающие с драйвером Lion
                    Strings strings = pr.Printers(enumKindOfPrinters.kopDevice);
                    if (strings != null)
                    {
                        for (int i = 0; i < strings.Count; i++)
                        {
                            // The COM Strings collection is indexed from 1, so loop index i reads
                            // Item(i + 1); for a Count of 3 that reads items 1, 2 and 3.
                            prnames.Add(strings.Item(i + 1));
                        }
                        prnames.Sort();
                        // The COM wrapper is released explicitly once its names are copied,
                        // instead of waiting for garbage collection.
                        Marshal.ReleaseComObject(strings);
                    }
                }
                else
                {
                    // Добавляем принтеры, работающие с драйвером Windows
                    Strings strings = pr.Printers(enumKindOfPrinters.kopSystem);
                    if (strings != null)
                    {
                        for (int i = 0; i < strings.Count; i++)
                        {
                            prnames.Add(strings.Item(i + 1));
                        }
                        prnames.Sort();
                        Marshal.ReleaseComObject(strings);
                    }
                }
                // The printer system wrapper is released last, after the list obtained from it.
                Marshal.ReleaseComObject(pr);
            }
            return prnames;
        }
    }	
}
