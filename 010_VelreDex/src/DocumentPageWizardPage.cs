/*
 * Provides the document wizard page for page settings. Its content is built from a named template
 * the first time PageContent is read. At that point the Portrait command is bound to a handler
 * that swaps the document description's width and height, and source-updated events are hooked.
 * SetData then makes the wizard's DocumentDescription the data context, so it relies on the
 * content already having been built through PageContent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using Dravenex.Windows;
using LabelManager2;
using Dravenex.ProxyObjects;
using Dravenex.Wizards;

namespace VelreDex
{
     public class DocumentPageWizardPage : DocumentWizardPage
    {
        #region data members

        FrameworkElement pageContent;

        /// <summary>
        /// Static, so one command instance serves every page object. It only takes effect inside
        /// content that carries the binding added in CreatePageContent.
        /// </summary>
        public static RoutedCommand PortraitCommand = new RoutedCommand("Portrait", typeof(DocumentPageWizardPage));

        #endregion

        #region coomand response

        /// <summary>
        /// Does nothing while the wizard has no document description.
        /// </summary>
        protected void OnPortraitCommand(Object sender, ExecutedRoutedEventArgs e)
        {
            if (this.Wizard.DocumentDescription != null)
                this.Wizard.DocumentDescription.InvertWidthAndHeight();
        }

        #endregion

        #region constructor

        public DocumentPageWizardPage()
        {
            this.title = Wizards.GetString("DOC_Page_PageTitle");
            this.caption = Wizards.GetString("DOC_Page_PageCaption");

        }

        #endregion
	
        #region public property

        public override FrameworkElement PageContent
        {
            get
            {
                // Built once and cached; every later read returns the same element.
                if (this.pageContent == null)
                {
                    this.CreatePageContent();
                }
                
                return this.pageContent;
            }
        }
        
		#endregion
	
        #region private methods

        private void CreatePageContent()
        {
            this.pageContent = Wizards.CreateWizardPageContent("DocumentPageWizardPageContent");
            
            // orientation command
            this.pageContent.CommandBindings.Add(new CommandBinding(PortraitCommand, OnPortraitCommand));

            this.pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(PageContent_SourceUpdated);

        }

        /// <summary>
        /// Moving back runs OnLeavePage with true and returns its result as the outcome of Back.
        /// </summary>
        public override bool OnBack()
        {
            return OnLeavePage(true);
        } 

        protected override void SetData()
        {
            base.SetData();
            this.pageContent.DataContext = this.Wizard.DocumentDescription;
        }

        #endregion
    }
}
