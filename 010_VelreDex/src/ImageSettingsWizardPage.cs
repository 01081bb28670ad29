/*
 * Runs the image settings wizard page. Its content is created on first access and bound to the
 * wizard's image description. Edits, activation and the Default command each write the description
 * into the target image and rebuild the second preview. SetData sets the data context and binds
 * the Default command to the content.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Fenritor.ApplicationHos;
using Fenritor.BarcodeWindows;
using Fenritor.Barcode;

namespace VelreDex
{
    public class ImageSettingsWizardPage : ImageWizardPage
    {
        private FrameworkElement pageContent;

        public ImageSettingsWizardPage()
        {
            title = Wizards.GetString("IMG_ImageSettings_PageTitle");
            caption = Wizards.GetString("IMG_ImageSettings_PageCaption");
        }

        public override FrameworkElement PageContent
        {
            get
            {
                if (pageContent == null)
                {
                    CreatePageContent();
                }
                return pageContent;
            }
        }

        private void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent("ImageSettingsWizardPageContent");
            // Any binding write-back inside the content raises this event, which schedules
            // validation and refreshes the preview.
            pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);
        }

        private void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            ScheduleValidate();
            UpdatePreview();
        }

        public override void OnActivate()
        {
            base.OnActivate();

            UpdatePreview();
        }

        /// <summary>
        /// Dereferences pageContent directly, so PageContent must already have been read.
        /// </summary>
        protected override void SetData()
        {
            base.SetData();

            // Initialize the page.
            pageContent.DataContext = Wizard.ImageDescription;

            pageContent.CommandBindings.Add(new CommandBinding(DefaultCommand, OnDefaultCommand));
        }

        protected override void UpdatePreview()
        {
            try
            {
                // The wait cursor covers the image regeneration, and the finally block clears it
                // even if the conversion throws.
                Mouse.OverrideCursor = Cursors.Wait;
                Wizard.ImageDescription.DescriptionToTargetImage(Wizard.TargetImage);
                // Passes the current Preview2 in and stores whatever object comes back.
                Wizard.WizardData.Preview2 = Wizard.GetPreviewTargetObject(Wizard.TargetImage, false, Wizard.WizardData.Preview2);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        protected void OnDefaultCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Resets the settings only when the content is bound to an ImageDescription, and
            // otherwise the command does nothing.
            ImageDescription imageDescription = pageContent.DataContext as ImageDescription;
            if (imageDescription != null)
            {
                imageDescription.DefaultImageSettings();
                UpdatePreview();
            }
        }

        public static RoutedCommand DefaultCommand = new RoutedCommand("Default", typeof(ImageSettingsWizardPage));
    }
}
