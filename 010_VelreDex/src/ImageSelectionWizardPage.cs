/*
 * Image-selection page of the Image wizard, whose content is bound to the wizard's
 * ImageDescription. Binding edits and the browse command both schedule validation and redraw the
 * preview. The preview writes the description into the wizard's target image and renders that
 * object into Preview1. The variable properties command hands off to the data's own dialog.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace VelreDex
{
    /// <summary>
    /// First step of the Image wizard: the image file, or the variable naming it.
    /// </summary>
    public class ImageSelectionWizardPage : ImageWizardPage
    {
        /// <summary>
        /// Routed to OnBrowseCommand by the binding added in PageContent.
        /// </summary>
        public static RoutedCommand BrowseCommand = new RoutedCommand("Browse", typeof(ImageSelectionWizardPage));
        public static RoutedCommand VarPropertiesCommand = new RoutedCommand("VarProperties", typeof(ImageSelectionWizardPage));

        private FrameworkElement pageContent;

        public ImageSelectionWizardPage()
        {
            this.title = Wizards.GetString("IMG_ImageSelection_PageTitle");
            this.caption = Wizards.GetString("IMG_ImageSelection_PageCaption");
        }

        public override FrameworkElement PageContent
        {
            get
            {
                // Built once on first access; the event and command bindings are attached only
                // then, so they are never added twice.
                if (pageContent == null)
                {
                    pageContent = Wizards.CreateWizardPageContent("ImageSelectionWizardPageContent");
                    pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);
                    pageContent.CommandBindings.Add(new CommandBinding(BrowseCommand, OnBrowseCommand));
                    pageContent.CommandBindings.Add(new CommandBinding(VarPropertiesCommand, OnVarPropertiesCommand));
                }
                return pageContent;
            }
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

        protected override void SetData()
        {
            base.SetData();
            // pageContent is used directly here, so PageContent must have been read before SetData
            // runs.
            pageContent.DataContext = Wizard.ImageDescription;
        }

        /// <summary>
        /// Chooses the image file; it becomes the image's fixed data.
        /// </summary>
        protected void OnBrowseCommand(object sender, ExecutedRoutedEventArgs e)
        {
            ImageDescription desc = Wizard.ImageDescription;
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = Wizards.GetString("IMG_FileFilter");
            // An empty folder leaves the dialog at its own starting folder.
            if (!string.IsNullOrEmpty(desc.DefaultFolder))
                dlg.InitialDirectory = desc.DefaultFolder;
            // ShowDialog returns a nullable bool; cancelling or closing the dialog gives false or
            // null and changes nothing.
            if (dlg.ShowDialog() == true)
            {
                // Choosing a file switches the source to fixed, even if a variable was set before.
                desc.Data.DataSource = ObjectData.enumObjectDataSource.Fixed;
                desc.Data.Value = dlg.FileName;
                ScheduleValidate();
                UpdatePreview();
            }
        }

        protected void OnVarPropertiesCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Wizard.ImageDescription.Data.LaunchVariablePropertiesDialog();
        }

        protected override void UpdatePreview()
        {
            try
            {
                // The wait cursor is cleared in finally, so a failing write or preview does not
                // leave it set.
                Mouse.OverrideCursor = Cursors.Wait;
                Wizard.ImageDescription.DescriptionToTargetImage(Wizard.TargetImage);
                // The current Preview1 is passed in, and the result replaces it.
                Wizard.WizardData.Preview1 = Wizard.GetPreviewTargetObject(Wizard.TargetImage, false, Wizard.WizardData.Preview1);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
    }
}
