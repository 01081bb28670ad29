/*
 * Provides the text wizard page for font settings. Its content is built from a named template on
 * first access and bound to the wizard's TextDescription in SetData. Every binding source update
 * schedules validation and rebuilds the preview, and activating the page rebuilds it as well. The
 * preview is rebuilt by writing the description into the wizard's target text and asking the
 * wizard for a new preview object, which replaces Preview2.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Dravenex.Windows;
using System.Windows.Data;

namespace VelreDex
{
    public class TextFontWizardPage : TextWizardPage
    {
        
        #region Data members

        protected FrameworkElement pageContent;
        #endregion

        #region constructor

        public TextFontWizardPage()
        {
            this.title = Wizards.GetString("TXT_TextFont_PageTitle");
            this.caption = Wizards.GetString("TXT_TextFont_PageCaption");
        }
        
		#endregion
	
        #region public property

        public override FrameworkElement PageContent
        {
            get
            {
                // Built once and cached; later reads return the same element.
                if (this.pageContent == null)
                {
                    this.CreatePageContent();
                }
                
                return this.pageContent;
            }
        }
        
		#endregion
	
        #region protected methods

        protected void CreatePageContent()
        {
            this.pageContent = Wizards.CreateWizardPageContent("TextFontWizardPageContent");
            // SourceUpdated only fires for bindings that request source-update notification, so
            // only those edits refresh validation and the preview.
            this.pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);

        }

        private void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            this.ScheduleValidate();
            this.UpdatePreview();
        }

        public override void OnActivate()
        {
            // The preview is refreshed after base activation, so the page opens showing the
            // current description.
            base.OnActivate();
            UpdatePreview();
        }

        public override bool OnBack()
        {
            // Moving back runs OnLeavePage with true and returns its result as the outcome of
            // Back.
            return OnLeavePage(true);
        }

        protected override void SetData()
        {
            base.SetData();
            this.pageContent.DataContext = this.Wizard.TextDescription;
        }

        /// <summary>
        /// The description must be copied into TargetText before the preview object is built from
        /// it. The old Preview2 is passed in and replaced by the returned object.
        /// </summary>
        protected override void UpdatePreview()
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Wizard.TextDescription.DescriptionToTargetText(Wizard.TargetText);
                Wizard.WizardData.Preview2 = Wizard.GetPreviewTargetObject(Wizard.TargetText, false, Wizard.WizardData.Preview2);    
            }
            finally
            {
                // The finally block clears the wait cursor even when building the preview throws.
                Mouse.OverrideCursor = null;
            }
        }
        #endregion
    }
}
