/*
 * Lets the user choose the type of a new or edited variable from the LstType list box in the
 * variable wizard. The wizard keeps one VariableDescription whose class depends on the type. When
 * a different type is selected for a new variable, UpdateVariableType replaces that description
 * with one of the new type, copies the shared fields over and rebinds the page. The selection
 * handler then shows or hides the name field and refreshes the Next button from the page the
 * wizard would go to next.
 */
using System;
using LabelManager2;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Dravenex.Windows.Utility;
using Dravenex.Windows.Data;

namespace VelreDex
{
    public class VariableBasicsWizardPage : VariableWizardPage
    {
        protected FrameworkElement pageContent;
        protected ListBox lstType;

        public VariableBasicsWizardPage()
        {
            this.title = Wizards.GetString("VAR_NewVariable_PageTitle");
            this.caption = Wizards.GetString("VAR_NewVariable_PageCaption");
        }

        public override FrameworkElement PageContent
        {
            get 
            {
                if (pageContent == null)
                    CreatePageContent();

                return pageContent;
            }
        }

        protected override void SetData()
        {
            base.SetData();
            pageContent.DataContext = this.Wizard.VariableDescription;
            // ItemsSource must be a ListCollectionView. Its filter hides types not in
            // VariableTypesAllowed before the current type is selected.
            var lstVarTypes = (System.Windows.Data.ListCollectionView)lstType.ItemsSource;
            lstVarTypes.Filter = IsVariableTypeAllowed;
            lstType.SelectedValue = Wizard.VariableDescription.VariableType;
        }

        public bool IsVariableTypeAllowed(object oVarType)
        {
            VariableType item = (VariableType)oVarType;
            return Array.IndexOf(this.Wizard.VariableTypesAllowed, item.Code) >= 0;
        }

        private void UpdateNextButton()
        {
            int nextPageId = this.Wizard.GetNextPage();
            // A negative page id means there is no next page, so Next is disabled.
            this.Wizard.Window.IsNextEnabled = nextPageId >= 0;
            this.Wizard.Window.TitleNextPage = this.Wizard.SafeGetPageTitle(nextPageId);
        }

        protected override void GetData(bool validate)
        {
            base.GetData(validate);
            // Runs again when the page's data is collected, so the description matches the
            // selected type even if no selection change fired.
            UpdateVariableType();
        }

        protected override void UpdateUI()
        {
            VariableType variableType = (VariableType)lstType.SelectedItem;
            
            // Set var name to empty for these types, they don't have it.
            switch (variableType.Code)
            {
                case LabelManager2.enumDataSource._dsVarTypeLinkTable:
                case LabelManager2.enumDataSource._dsVarTypeDatabase:
                    this.Wizard.VariableDescription.VariableName = string.Empty;
                    this.Wizard.VariableDescription.VariableNameVisible = false;
                    break;
                default:
                    this.Wizard.VariableDescription.VariableNameVisible = true;
                    break;
            }
        }

        protected void UpdateVariableType()
        {
            // Default name of the description as it is before any swap. It is used below to tell
            // an untouched default name from one the user typed.
            string newName = this.Wizard.VariableDescription.GetDefaultVariableName(string.Empty);
            VariableType varType = (VariableType)lstType.SelectedItem;
            string newVarName = this.Wizard.VariableDescription.VariableName;

            if (varType.Code != this.Wizard.VariableDescription.VariableType)
            {
                VariableDescription newVar = VariableDescription.CreateVariableDescription(varType.Code, this.Wizard);
                newVar.CopyFrom(this.Wizard.VariableDescription);

                // The old description is disposed and the page rebound, since the bindings would
                // otherwise still point at the disposed object.
                this.Wizard.VariableDescription.Dispose();
                this.Wizard.VariableDescription = newVar;
                pageContent.DataContext = this.Wizard.VariableDescription;

                // Compared case-insensitively. A name equal to the old default is cleared so the
                // new type's default replaces it, while a typed name is kept.
                if (newVarName.ToLower() == newName.ToLower())
                    newVarName = string.Empty; ;
            }

            // If there is no variable name available (i.e.: new variable), set suitable value for it.
            if (newVarName.Length == 0)
            {
                newVarName = this.Wizard.VariableDescription.GetDefaultVariableName(string.Empty);
                this.Wizard.VariableDescription.VariableName = newVarName;
            }
        }

        #region private methods

        protected void CreatePageContent()
        {
            this.pageContent = Wizards.CreateWizardPageContent("VariableBasicsWizardPageContent");

            this.lstType = (ListBox)this.pageContent.FindName("LstType");

            this.pageContent.SourceUpdated += PageContent_SourceUpdated;
            this.lstType.SelectionChanged += LstType_SelectionChanged;
        }

        #endregion private methods

        #region event handlers

        void PageContent_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            this.ScheduleValidate();
        }

        protected void LstType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When an existing variable is being edited, the description is not swapped.
            if (Wizard.VariableToEdit == null)
                UpdateVariableType();
            UpdateUI();
            this.UpdateNextButton();
        }
        #endregion event handlers
    }
}
