/*
 * Drives the HIBC barcode wizard: it registers six pages, picks the next and previous page from
 * the current page and the chosen HIBC type, seeds an HIBCDescription with the position passed in
 * through the objects collection, and has that description create the barcode when the wizard
 * finishes. Navigation resolves pages by name, so the names returned have to match the registered
 * page classes.
 */
using System;
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Dravenex.Windows.Wizard;


namespace VelreDex
{
    [WizardName("HIBC Barcode Wizard")]
    [WizardDescription("This wizard allow to create HIBC barcode")]
    public class HIBCWizard : Wizard
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HIBCWizard"/> class.
        /// </summary>
        public HIBCWizard()
        {
            // Pages are added in order; the LIC and GS1 pages are alternatives, and only one of
            // them is visited in a run.
            Pages.Add(new HIBCTypeWizardPage());
            Pages.Add(new HIBCPrimaryLICWizardPage());
            Pages.Add(new HIBCPrimaryGS1WizardPage());
            Pages.Add(new HIBCSecondaryFormatWizardPage());
            Pages.Add(new HIBCSecondaryDataWizardPage());
            Pages.Add(new HIBCEncodingWizardPage());
        }

        protected override string WizardCaption
        {
            get { return Wizards.GetString("HIBC_WizardCaption"); }
        }

        private System.Windows.Media.ImageSource wizardIcon;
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

        public HIBCDescription HIBCDescription
        {
            get { return (HIBCDescription)WizardData; }
            set { this.WizardData = value; }
        }
        #region Navigation override
        /// <summary>
        /// Gets the index of the next page to be displayed.
        /// </summary>
        public override int GetNextPage()
        {
            // The LIC type leads to the LIC page and any other type to the GS1 page; from the
            // encoding page no next page exists, and -1 is returned.
            IWizardPage curPage = Pages[CurrentPage];
            string next = null;
            if (curPage is HIBCTypeWizardPage)
            {
                next = (this.HIBCDescription.Type == HIBCDescription.HIBCType.LIC) ? "HIBCPrimaryLICWizardPage" : "HIBCPrimaryGS1WizardPage";
            }
            else if (curPage is HIBCPrimaryLICWizardPage || curPage is HIBCPrimaryGS1WizardPage)
            {
                next = "HIBCSecondaryFormatWizardPage";
            }
            else if (curPage is HIBCSecondaryFormatWizardPage)
            {
                next = "HIBCSecondaryDataWizardPage";
            }
            else if (curPage is HIBCSecondaryDataWizardPage)
            {
                next = "HIBCEncodingWizardPage";
            }
            return (next != null) ? Pages.IndexOf(next) : -1;
        }

        /// <summary>
        /// Gets the index of the previous page to be displayed.
        /// </summary>
        public override int GetPreviousPage()
        {
            // Going back from the secondary format page uses the same LIC check, so the user
            // returns to whichever primary page was used; on the type page -1 is returned.
            IWizardPage curPage = Pages[CurrentPage];
            string previous = null;
            if (curPage is HIBCPrimaryGS1WizardPage || curPage is HIBCPrimaryLICWizardPage)
            {
                previous = "HIBCTypeWizardPage";
            }
            else if (curPage is HIBCSecondaryFormatWizardPage)
            {
                previous = (this.HIBCDescription.Type == HIBCDescription.HIBCType.LIC) ? "HIBCPrimaryLICWizardPage" : "HIBCPrimaryGS1WizardPage"; 
            }
            else if (curPage is HIBCSecondaryDataWizardPage)
            {
                previous = "HIBCSecondaryFormatWizardPage";
            }
            else if (curPage is HIBCEncodingWizardPage)
            {
                previous = "HIBCSecondaryDataWizardPage";
            }
            return (previous != null) ? Pages.IndexOf(previous) : -1;
        }
        #endregion Navigation override

        /// <summary>
        /// A new HIBCDescription is created on every load; Left and Top are set only when both
        /// xPosition and yPosition are present, and each must be a boxed int for the cast to
        /// succeed.
        /// </summary>
        protected override void OnLoad()
        {
            this.HIBCDescription = new HIBCDescription(this);
            var dataLeft = this.objects["xPosition"];
            var dataTop = this.objects["yPosition"];
            if (dataLeft != null && dataTop != null)
            {
                this.HIBCDescription.Left = (int)dataLeft;
                this.HIBCDescription.Top = (int)dataTop;
            }
            base.OnLoad();
        }

        /// <summary>
        /// The base finishing step runs first and the barcode is created from the description
        /// afterwards.
        /// </summary>
        protected override void OnFinished()
        {
            base.OnFinished();
            this.HIBCDescription.CreateHIBC();
        }
    }
}
