/*
 * Drives a label-document wizard whose pages all share one DocumentDescription, held as the wizard
 * data. OnLoad creates that description and, unless the wizard is preloading, fills it from the
 * host document. The pages then edit it, while GetNextPage and GetPreviousPage choose the route
 * from the current page's type and the action picked on the welcome page. Finishing either writes
 * a new document's settings into the host document or hands the chosen path back through
 * FullPathDocument. Finishing and cancelling both finalize and dispose the description, so it must
 * not be used after either.
 */
using System;
using System.Windows.Media;
using Dravenex.Windows.Wizard;

namespace VelreDex
{
    /// <summary>
    /// Wizard that sets up the label document: a new document (stock, page, label, background,
    /// printer, review), or an existing label or template to open, whose path goes back to the
    /// host.
    /// </summary>
    [WizardDescription("This wizard allows creating a new label document or opening an existing one")]
    [WizardName("Document Wizard")]
    public class DocumentWizard : Wizard
    {
        /// <summary>
        /// Cached icon, filled by WizardIcon on first request.
        /// </summary>
        protected ImageSource wizardIcon;

        public DocumentWizard()
        {
            // The welcome page comes first; GetNextPage routes by the action chosen there.
            Pages.Add(new DocumentWelcomeWizardPage());
            // GetNextPage and GetPreviousPage look pages up by name, so the route does not follow
            // the order of this list.
            Pages.Add(new DocumentOpenExistingWizardPage());
            Pages.Add(new DocumentOpenTemplateWizardPage());
            Pages.Add(new DocumentStockWizardPage());
            Pages.Add(new DocumentPageWizardPage());
            Pages.Add(new DocumentLabelWizardPage());
            Pages.Add(new DocumentBackgroundWizardPage());
            Pages.Add(new DocumentPrinterWizardPage());
            Pages.Add(new DocumentReviewWizardPage());
        }

        protected override string WizardCaption
        {
            get { return Wizards.GetString("DOC_WizardCaption"); }
        }

        protected override ImageSource WizardIcon
        {
            get
            {
                // The image is loaded once and kept; a null result from GetImage leaves the field
                // null, so the next call tries again.
                if (wizardIcon == null)
                    wizardIcon = Wizards.GetImage("IcoDocument.png");
                return wizardIcon;
            }
        }

        public DocumentDescription DocumentDescription
        {
            // A cast, so WizardData holding any other type throws here.
            get { return (DocumentDescription)WizardData; }
            set { WizardData = value; }
        }

        /// <summary>
        /// The label to open, chosen among the existing labels or templates; empty for a new
        /// document.
        /// </summary>
        [WizardReturnAttributes]
        public string FullPathDocument { get; private set; }

        protected override void OnLoad()
        {
            // A fresh description on every load, so nothing chosen in an earlier run carries over.
            DocumentDescription = new DocumentDescription(this);
            // When preloading, or with no host document, the description keeps the values its
            // constructor gave it.
            if (!PreloadWizard && Document != null)
                DocumentDescription.UpdateDocumentDescriptionWithLabelDoc(Document);
            // The description is in place before the base load runs.
            base.OnLoad();
        }

        public override int GetNextPage()
        {
            // Routing goes by the type of the current page, not by its index.
            IWizardPage currentPage = Pages[CurrentPage];
            string pageName = null;

            if (currentPage is DocumentWelcomeWizardPage)
            {
                // Any action other than the two open actions, such as creating a new document,
                // goes down the stock, page, label, background, printer and review path.
                switch (DocumentDescription.WizardAction)
                {
                    case DocumentWizardAction.OpenExisting: pageName = "DocumentOpenExistingWizardPage"; break;
                    case DocumentWizardAction.OpenTemplate: pageName = "DocumentOpenTemplateWizardPage"; break;
                    default: pageName = "DocumentStockWizardPage"; break;
                }
            }
            else if (currentPage is DocumentStockWizardPage)
                pageName = "DocumentPageWizardPage";
            else if (currentPage is DocumentPageWizardPage)
                pageName = "DocumentLabelWizardPage";
            else if (currentPage is DocumentLabelWizardPage)
                pageName = "DocumentBackgroundWizardPage";
            else if (currentPage is DocumentBackgroundWizardPage)
                pageName = "DocumentPrinterWizardPage";
            else if (currentPage is DocumentPrinterWizardPage)
                pageName = "DocumentReviewWizardPage";

            // The open pages and the review page end the wizard.
            return pageName == null ? -1 : Pages.IndexOf(pageName);
        }

        public override int GetPreviousPage()
        {
            // Mirrors GetNextPage, so each page goes back to the page that leads to it.
            IWizardPage currentPage = Pages[CurrentPage];
            string pageName = null;

            // Both open pages and the stock page are reached from the welcome page, so all three
            // go back there.
            if (currentPage is DocumentOpenExistingWizardPage || currentPage is DocumentOpenTemplateWizardPage
                || currentPage is DocumentStockWizardPage)
                pageName = "DocumentWelcomeWizardPage";
            else if (currentPage is DocumentPageWizardPage)
                pageName = "DocumentStockWizardPage";
            else if (currentPage is DocumentLabelWizardPage)
                pageName = "DocumentPageWizardPage";
            else if (currentPage is DocumentBackgroundWizardPage)
                pageName = "DocumentLabelWizardPage";
            else if (currentPage is DocumentPrinterWizardPage)
                pageName = "DocumentBackgroundWizardPage";
            else if (currentPage is DocumentReviewWizardPage)
                pageName = "DocumentPrinterWizardPage";

            // The welcome page matches no branch and gets -1, since it has no previous page.
            return pageName == null ? -1 : Pages.IndexOf(pageName);
        }

        /// <summary>
        /// A new document gets the page, label, background and printer set up in the wizard; an
        /// opened one goes back to the host by its path.
        /// </summary>
        protected override void OnFinished()
        {
            // The base finish runs first, and the result is then chosen from the action.
            base.OnFinished();

            if (DocumentDescription.WizardAction == DocumentWizardAction.CreateNewDocument)
            {
                // An empty path means a new document.
                FullPathDocument = string.Empty;
                // Without a host document the settings are written nowhere, but the description is
                // still finalized and disposed below.
                if (Document != null)
                    DocumentDescription.UpdateLabelDocWithDocumentDefinition(Document, DocumentDescription.SaveStock);
            }
            else
            {
                // The path chosen on the open-existing or open-template page.
                FullPathDocument = DocumentDescription.FullPathDocument;
            }
            // Finalize comes before Dispose; after this the description, including through the
            // DocumentDescription property, must not be used.
            DocumentDescription.FinalizeLabelInfos();
            DocumentDescription.Dispose();
        }

        protected override void OnCancel()
        {
            base.OnCancel();
            // Cancelling never returns a path, whatever page was reached.
            FullPathDocument = string.Empty;
            // The same cleanup as in OnFinished, but nothing is written into the host document.
            DocumentDescription.FinalizeLabelInfos();
            DocumentDescription.Dispose();
        }
    }
}
