/*
 * Supplies the first page of the barcode wizard. Its content is built once, on first read, from a
 * named template, and is then bound to the wizard's barcode description. Whenever a binding writes
 * a value back to that description, the page schedules validation and rebuilds the preview.
 * SetData reaches pageContent directly, so PageContent must already have been read when it runs.
 * Three routed commands let the page's markup open the data variable's properties, show tips for a
 * named variable, or hide the tips.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;

namespace VelreDex
{
	public class BarcodeBasicsWizardPage : BarcodeWizardPage
	{
		/// <summary>
		/// Stays null until PageContent is first read, and is then reused for the life of the page.
		/// </summary>
		private System.Windows.FrameworkElement pageContent = null;

		public override System.Windows.FrameworkElement PageContent
		{
			get 
			{ 
				if(pageContent == null)
					CreatePageContent();
				return pageContent; 
			}
		}

		/// <summary>
		/// The handlers are attached only here, and this runs only while pageContent is null, so
		/// each handler is registered once.
		/// </summary>
		private void CreatePageContent()
		{
			this.pageContent = Wizards.CreateWizardPageContent("BarcodeBasicsWizardPageContent");
			this.pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);
			this.pageContent.Loaded += new RoutedEventHandler(pageContent_Loaded);
		}
		
		protected virtual void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
		{
			// Source updates that arrive while the description reports the wizard as inactive are
			// ignored, so no validation or preview runs for them.
			if (!this.Wizard.BarcodeDescription.IsWizardActive)
				return;

			this.ScheduleValidate();
			this.UpdatePreview();
		}

		public BarcodeBasicsWizardPage()
		{
			this.title = Wizards.GetString("BAR_NewBarcode_PageTitle");
			this.caption = Wizards.GetString("BAR_NewBarcode_PageCaption");
		}

		protected override void SetData()
		{
			base.SetData();
			this.pageContent.DataContext = Wizard.BarcodeDescription;

			//
			// Bind commands
			// 

			pageContent.CommandBindings.Add(new CommandBinding(BarcodeBasicsWizardPage.VarPropertiesCommand, OnVarPropertiesCommand));



			pageContent.CommandBindings.Add(new CommandBinding(BarcodeBasicsWizardPage.BarcodeTipsCommand, OnBarcodeTipsCommand));
			pageContent.CommandBindings.Add(new CommandBinding(BarcodeBasicsWizardPage.HideTipsCommand, OnHideTipsCommand));
		}

		protected override void UpdatePreview()
		{
			// The wait cursor is cleared in finally, so a failure while converting the description
			// or building the preview does not leave it stuck.
			try
			{
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // When the data comes from a variable the user asked to create, the typed new name
                // becomes the data value and the create flag is cleared, so this hand-over happens
                // once per request.
                if (Wizard.BarcodeDescription.Data.DataSource == ObjectData.enumObjectDataSource.Variable &&
					!String.IsNullOrEmpty(Wizard.BarcodeDescription.Data.NewVariableName) &&
					Wizard.BarcodeDescription.Data.IsCreateNew)
				{
					Wizard.BarcodeDescription.Data.Value = Wizard.BarcodeDescription.Data.NewVariableName;
					Wizard.BarcodeDescription.Data.IsCreateNew = false;
				}
                Wizard.BarcodeDescription.DescriptionToTargetBarcode(this.Wizard.TargetBarcode);
                // The previous preview object is passed in, and the result replaces it in the
                // wizard data.
                this.Wizard.WizardData.Preview1 = Wizard.GetPreviewTargetObject(this.Wizard.TargetBarcode, false, this.Wizard.WizardData.Preview1);
			}
			finally
			{
                System.Windows.Input.Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Lets outside code run the protected preview refresh.
		/// </summary>
		public void DoUpdatePreview()
		{
			this.UpdatePreview();
		}

		public override void OnActivate()
		{
			base.OnActivate();
            // The title of the next page depends on the human-readable type: Custom points to the
            // human-readable page, and any other value points to the barcode properties page.
            Wizard.Window.TitleNextPage = Wizard.BarcodeDescription.HumanType == BarcodeDescription.BarcodeHumanType.Custom ? Wizards.GetString("BAR_HumanReadable_PageTitle") : Wizards.GetString("BAR_BarcodeProperties_PageTitle");
			UpdatePreview();
        }
		
		public static RoutedCommand VarPropertiesCommand = new RoutedCommand("VarProperties", typeof(BarcodeBasicsWizardPage));
				
		protected void OnVarPropertiesCommand(object sender, ExecutedRoutedEventArgs e)
		{
            this.Wizard.BarcodeDescription.Data.LaunchVariablePropertiesDialog();
		}
		
		public static RoutedCommand BarcodeTipsCommand = new RoutedCommand("BarcodeTips", typeof(BarcodeBasicsWizardPage));

		protected void OnBarcodeTipsCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// The command parameter names the variable whose tips to show; a parameter that is not
			// a string does nothing.
			string barcodeTipVariable = e.Parameter as string;
			
			if (barcodeTipVariable != null)
				Wizard.BarcodeDescription.RefreshPopupTips(barcodeTipVariable);
		}

		public static RoutedCommand HideTipsCommand = new RoutedCommand("HideTips", typeof(BarcodeBasicsWizardPage));
		
		protected void OnHideTipsCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// Hide the tips
			Wizard.BarcodeDescription.IsPopupTipsVisible = false;
		}
		
		private void pageContent_Loaded(object sender, RoutedEventArgs e)
		{
			// Validation is also scheduled when the content loads, so the page state is checked
			// before any edit.
			ScheduleValidate();
		}
	}
}
