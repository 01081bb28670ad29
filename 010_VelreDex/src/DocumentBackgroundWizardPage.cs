/*
 * Sets up the document background page of the wizard. Its XAML content is created the first time
 * PageContent is read: the background-image command is bound to a handler, source updates go to
 * the base handler, and validation is scheduled when the content loads. SetData binds the content
 * to Wizard.DocumentDescription, and going back calls OnLeavePage(true).
 */
using System.Windows;
using System.Windows.Input;
using Dravenex.Wizard;
using VelreDex;

namespace VelreDex
{
    public class DocumentBackgroundWizardPage : DocumentWizardPage
    {
        #region Constructors
        public DocumentBackgroundWizardPage()
        {
            title = Wizards.GetString("DOC_Background_PageTitle");
            caption = Wizards.GetString("DOC_Background_PageCaption");
        }
        #endregion Constructors

        #region Routed command StaticProperties
        /// <summary>
        /// The command is static and shared by all instances; the binding added in
        /// CreatePageContent routes it to this instance.
        /// </summary>
        public static RoutedCommand BackgroundImageCommand = new RoutedCommand("BackgroundImage", typeof(DocumentBackgroundWizardPage));
        #endregion Routed command StaticProperties

        #region Properties
        private FrameworkElement pageContent;
        public override FrameworkElement PageContent
        {
            get
            {
                if (pageContent == null)
                    CreatePageContent();
                return pageContent;
            }
        }
        #endregion Properties

        #region Private methods
        private void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent("DocumentBackgroundWizardPageContent");
            pageContent.CommandBindings.Add(new CommandBinding(BackgroundImageCommand, OnBackgroundImageCommand));
            pageContent.SourceUpdated += PageContent_SourceUpdated;
            pageContent.Loaded += pageContent_Loaded;
        }
        #endregion Private methods

        #region IWizardPage
        public override bool OnBack()
        {
            return OnLeavePage(true);
        }

        protected override void SetData()
        {
            base.SetData();

            pageContent.DataContext = Wizard.DocumentDescription;
        }

        protected void OnBackgroundImageCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // With no document description, the command does nothing.
            if (Wizard.DocumentDescription != null)
            {
                Wizard.DocumentDescription.RunBackgroundImageDialog();
            }
		}

		/// <summary>
		/// Scheduling validation on Loaded lets the page validate its initial values before the
		/// user edits anything.
		/// </summary>
		void pageContent_Loaded(object sender, RoutedEventArgs e)
		{
			ScheduleValidate();
		}
        #endregion IWizardPage

	} // class DocumentBackgroundWizardPage
} // namespace VelreDex
