/*
 * Wizard page for choosing between the LIC and GS1 HIBC barcode types. Its content is created on
 * first access. SetData binds the content to the wizard's HIBCDescription and attaches a command
 * binding that routes HIBCTypeCommand to the Type property. On activation, the Next button title
 * names the primary page that matches the current type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VelreDex {
    public class HIBCTypeWizardPage: HIBCWizardPage {
        private FrameworkElement pageContent = null;
        public static RoutedCommand HIBCTypeCommand = new RoutedCommand("HIBCType", typeof(HIBCTypeWizardPage));

        public HIBCTypeWizardPage() {
            title = Wizards.GetString("HIBC_NewBarcode_PageTitle");
            caption = Wizards.GetString("HIBC_NewBarcode_PageCaption");
        }

        public override FrameworkElement PageContent {
            get {
                if(pageContent == null) {
                    CreatePageContent();
                }
                return pageContent;
            }
        }

        protected override void SetData() {
            base.SetData();
            pageContent.DataContext = Wizard.HIBCDescription;
            // The command handler is bound on the page content, so HIBCTypeCommand raised from
            // within that content reaches OnHIBCTypeCommand.
            pageContent.CommandBindings.Add(new CommandBinding(HIBCTypeCommand, OnHIBCTypeCommand));
        }

        public override void OnActivate() {
            base.OnActivate();
            // The title is computed when the page is activated, from the type current at that
            // moment.
            Wizard.Window.TitleNextPage = Wizard.HIBCDescription.Type == HIBCDescription.HIBCType.LIC ? Wizards.GetString("HIBC_PrimaryLIC_PageTitle") : Wizards.GetString("HIBC_PrimaryGS1_PageTitle");
        }

        private void CreatePageContent() {
            pageContent = Wizards.CreateWizardPageContent("HIBCTypePageContent");
            pageContent.SourceUpdated += PageContent_SourceUpdated;
        }

        protected void OnHIBCTypeCommand(object sender, ExecutedRoutedEventArgs e) {
            if(Wizard.HIBCDescription != null) {
                // The parameter text is parsed as a boolean: True selects GS1 and False selects
                // LIC. Other text throws a FormatException, and a null parameter throws before
                // parsing.
                bool pb = bool.Parse(e.Parameter.ToString());
                Wizard.HIBCDescription.Type = pb ? HIBCDescription.HIBCType.GS1 : HIBCDescription.HIBCType.LIC;
            }
        }
    }
}
