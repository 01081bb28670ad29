/*
 * Provides the document wizard review page. Its content is built from a named template on first
 * access and bound to the wizard's DocumentDescription in SetData. Leaving the page depends on the
 * description's stock check.
 */
using System.Windows;
using System.Windows.Controls;
using Dravenex.Windows;
using LabelManager2;
using Dravenex.ProxyObjects;
using Dravenex.Wizards;



namespace VelreDex
{
    public class DocumentReviewWizardPage : DocumentWizardPage
    {
        #region data members

        FrameworkElement pageContent;

        #endregion

        #region constructor

        public DocumentReviewWizardPage()
        {
            this.title = Wizards.GetString("DOC_Review_PageTitle");
            this.caption = Wizards.GetString("DOC_Review_PageCaption");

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
	
        #region private methods

        private void CreatePageContent()
        {
            this.pageContent = Wizards.CreateWizardPageContent("DocumentReviewWizardPageContent");
        }

        protected override void SetData()
        {
            base.SetData();
            this.pageContent.DataContext = this.Wizard.DocumentDescription;
        }

        #endregion

        #region public methods

        /// <summary>
        /// When CheckStock returns false, base deactivation is never run and false is returned. The
        /// base result is used only when the check passes.
        /// </summary>
        public override bool OnDeactivate()
        {
            bool deactivate = false;
            if (this.Wizard.DocumentDescription.CheckStock())
            {
                deactivate = base.OnDeactivate();
            }
            return deactivate;
        }

        #endregion
    }
}
