/*
 * Code-behind for the template-opening wizard page. It keeps the DocumentDescription's
 * SelectedDocument and the wizard's Finish button in step with the tree selection. Selecting a
 * non-directory item stores it and enables Finish. Double-clicking such an item with a path runs
 * the shared static LstItemCommand on that path. When the tree loads, any earlier selection is
 * cleared.
 */
namespace CyraVex
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using VelreDex;

    /// <summary>
    /// Interaction logic for DocumentOpenTemplateWizardPageContent.xaml
    /// </summary>

    public partial class DocumentOpenTemplateWizardPageContent : UserControl
    {
        public DocumentOpenTemplateWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void existingTemplatesTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TemplateLabelItem selected = this.existingTemplatesTree.SelectedValue as TemplateLabelItem;

            // If there is no selection, the static command is unset or the item is a directory,
            // the double-click ends without action.
            if (null == selected || null == DocumentOpenTemplateWizardPage.LstItemCommand || selected.IsItemDirectory)
                return;

            if (string.IsNullOrEmpty(selected.Path))
                return;

            DocumentOpenTemplateWizardPage.LstItemCommand.Execute(selected.Path, null);
        }

        private void existingTemplatesTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            DocumentDescription documentDescription;
            documentDescription = this.DataContext as DocumentDescription;
            if (null != documentDescription)
            {
                TemplateLabelItem selected = this.existingTemplatesTree.SelectedValue as TemplateLabelItem;
                // Directories map to null, so choosing a folder clears the selection and, on the
                // next line, disables Finish.
                documentDescription.SelectedDocument = (null != selected && !selected.IsItemDirectory) ? this.existingTemplatesTree.SelectedValue as LabelListBoxItem : null;
                documentDescription.Wizard.Window.IsFinishEnabled = (null != documentDescription.SelectedDocument);
            }
        }

        private void existingTemplatesTreeView_Loaded(object sender, RoutedEventArgs e)
        {
            // Deselects an item left over from an earlier visit and nulls the model's choice, so
            // Finish depends only on a fresh pick.
            LabelListBoxItem selected = this.existingTemplatesTree.SelectedValue as LabelListBoxItem;
            if (null != selected)
                selected.IsSelected = false;

            DocumentDescription documentDescription;
            documentDescription = this.DataContext as DocumentDescription;
            if (null != documentDescription)
            {
                documentDescription.SelectedDocument = null;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.existingTemplatesTree.Focus();
        }
    }
}
