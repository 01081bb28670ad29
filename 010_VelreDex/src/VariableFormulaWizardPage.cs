using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using Dravenex;
using Dravenex.Diagnostics;
using Dravenex.Windows.Wizard;
using LabelManager2;
using System.Media;

namespace VelreDex
{
    /// <summary>
    /// Page where you can define the formula of a variable
    /// </summary>
    public class VariableFormulaWizardPage : VariableOptionsWizardPage
    {
        /// <summary>
        /// Static, so the last used schema carries over to every later wizard instance in the same
        /// process.
        /// </summary>
        static VariableDescriptionFormula.enumSchema _lastSchema = VariableDescriptionFormula.enumSchema.Arithmetics;

        protected FrameworkElement pageContent;

        private void SaveLastUsedSchema()
        {
            // Only formula descriptions record a schema; for any other description this does
            // nothing.
            VariableDescriptionFormula desc = Wizard.VariableDescription as VariableDescriptionFormula;
            if (desc != null)
            {
                _lastSchema = desc.Schema;
            }
        }

        private void RestoreLastUsedSchema()
        {
            VariableDescriptionFormula desc = Wizard.VariableDescription as VariableDescriptionFormula;
            if (desc != null)
            {
                //dummy is not supoort in XLT
                if (Wizard.Application.ProgramCode == ProductInfos.PROGRAM_XLT)
                    _lastSchema = VariableDescriptionFormula.enumSchema.Dummy;

                desc.Schema = _lastSchema;
            }
        }

        /// <summary>
        /// Initialises a new instance of the VariableFormulaWizardPage class
        /// </summary>
        public VariableFormulaWizardPage()
        {
            title = Wizards.GetString("VAR_FormulaVariable_PageTitle");
            caption = Wizards.GetString("VAR_FormulaVariable_PageCaption");
        }

        /// <summary>
        /// The content of the page, placed to the right side of the wizard window
        /// </summary>
        public override FrameworkElement PageContent
        {
            get
            {
                // Content is built on first access; SetData assumes PageContent has already been
                // read, since it uses the field directly.
                if (pageContent == null)
                {
                    CreatePageContent();
                }
                return pageContent;
            }
        }

        /// <summary>
        /// Creates the page content
        /// </summary>
        protected void CreatePageContent()
        {
            // Load the contents of the page from the embedded resource XAML file
            pageContent = Wizards.CreateWizardPageContent("VariableFormulaWizardPageContent");

            // Every binding write-back revalidates and refreshes the preview text.
            pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);

            pageContent.CommandBindings.Add(new CommandBinding(MoveLeftCommand, this.OnMoveLeftCommand));
            pageContent.CommandBindings.Add(new CommandBinding(MoveRightCommand, this.OnMoveRightCommand));
            pageContent.CommandBindings.Add(new CommandBinding(DeleteCommand, this.OnDeleteCommand));
            pageContent.CommandBindings.Add(new CommandBinding(AdvancedFormulaEditCommand, this.OnAdvancedFormulaEditCommand));
        }

        void pageContent_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            ScheduleValidate();
            UpdateUI();
        }

        /// <summary>
        /// Called when the user switches to this page
        /// </summary>
        public override void OnActivate()
        {
            base.OnActivate();

            // Only new variables get the remembered schema; an edited variable keeps its own.
            if (Wizard.ObjectToEdit == null)
            {
                RestoreLastUsedSchema();
            }
        }

        /// <summary>
        /// Called when moving to another page
        /// </summary>
        /// <remarks>
        /// Use 'parent.CurrentPageIndex' property to determine which page
        /// has been chosen by the user.
        /// </remarks>
        /// <returns>True if the page is valid, false otherwise.</returns>
        public override bool OnNext()
        {
            // Return true if ok, false otherwise
            bool valid = base.OnNext();
            if (valid)
            {
                // Remembered only after validation passes, so an invalid schema choice is never
                // carried over.
                SaveLastUsedSchema();
            }

            return valid;

        }

        /// <summary>
        /// Called when moving to another page
        /// </summary>
        /// <remarks>
        /// Use 'parent.CurrentPageIndex' property to determine which page
        /// has been chosen by the user.
        /// </remarks>
        /// <returns>True if the page is valid, false otherwise.</returns>
        public override bool OnBack()
        {
            VariableDescriptionFormula desc = Wizard.VariableDescription as VariableDescriptionFormula;
            // Leaving backwards with the Arithmetics schema passes true to OnLeavePage; any other
            // schema or description passes false.
            bool useCases = (desc != null && desc.Schema == VariableDescriptionFormula.enumSchema.Arithmetics);
            return OnLeavePage(useCases);
        }

        /// <summary>
        /// Called when finishing the wizard
        /// </summary>
        /// <returns>True if the page is valid, false otherwise.</returns>
        public override bool OnFinish()
        {
            bool valid = base.OnFinish();

            //store the last usde schema
            if (valid && Activated)
                SaveLastUsedSchema();

            return valid;
        }

        protected override void SetData()
        {
            base.SetData();

            // Set data to wizard controls
            VariableDescriptionFormula varDesc = (VariableDescriptionFormula)Wizard.VariableDescription;
            pageContent.DataContext = varDesc;
        }

        protected override void UpdateUI()
        {
            base.UpdateUI();

            // Recomputes the preview against the live document after every change.
            Wizard.VariableDescription.UpdatePreviewText(Wizard.Document);
        }

        /// <summary>
        /// Move Left Command
        /// </summary>
        protected void OnMoveLeftCommand(object sender, ExecutedRoutedEventArgs e)
        {
            VariableDescriptionFormula varDesc = Wizard.VariableDescription as VariableDescriptionFormula;
            if (varDesc != null)
                varDesc.MoveItemLeft();
        }

        /// <summary>
        /// Move Right Command
        /// </summary>
        protected void OnMoveRightCommand(object sender, ExecutedRoutedEventArgs e)
        {
            VariableDescriptionFormula varDesc = Wizard.VariableDescription as VariableDescriptionFormula;
            if (varDesc != null)
                varDesc.MoveItemRight();
        }

        /// <summary>
        /// Delete Command
        /// </summary>
        protected void OnDeleteCommand(object sender, ExecutedRoutedEventArgs e)
        {
            VariableDescriptionFormula varDesc = Wizard.VariableDescription as VariableDescriptionFormula;
            if (varDesc != null)
                varDesc.DeleteItem();
        }

        protected void OnAdvancedFormulaEditCommand(object sender, ExecutedRoutedEventArgs e)
        {
            VariableDescriptionFormula varDesc = Wizard.VariableDescription as VariableDescriptionFormula;
            if (varDesc != null)
                varDesc.AdvancedFormulaEdit(Wizard.VariableToEdit as Formula);
        }

        #region Commands

        /// <summary>
        /// Commands used by the formula editing controls of the page
        /// </summary>
        public static RoutedCommand MoveLeftCommand = new RoutedCommand("MoveLeft", typeof(VariableFormulaWizardPage));
        public static RoutedCommand MoveRightCommand = new RoutedCommand("MoveRight", typeof(VariableFormulaWizardPage));
        public static RoutedCommand DeleteCommand = new RoutedCommand("Delete", typeof(VariableFormulaWizardPage));
        public static RoutedCommand AdvancedFormulaEditCommand = new RoutedCommand("AdvancedFormulaEdit", typeof(VariableFormulaWizardPage));

        #endregion
    }
}
