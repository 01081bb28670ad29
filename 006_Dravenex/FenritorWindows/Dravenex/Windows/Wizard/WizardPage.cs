using System.Collections;
using System.Collections.Specialized;
using System.Windows;

namespace Dravenex.Windows.Wizard
{
    /// <summary>
    /// Base of the wizard pages. Each activation fills the page content from the wizard data
    /// (SetData); leaving the page reads it back (GetData), and a ControlValidationException thrown
    /// there keeps the user on the page.
    /// </summary>
    public class WizardPage : IWizardPage
    {
        protected string title = string.Empty;
        protected string caption = string.Empty;
        /// <summary>
        /// Page context; holds the owning wizard under "Wizard".
        /// </summary>
        protected IDictionary objects = new ListDictionary();
        /// <summary>
        /// True while the page is being filled on activation.
        /// </summary>
        protected bool initializing;

        private Wizard wizard;
        private bool activated;

        public Wizard Wizard
        {
            get { return wizard; }
        }

        Wizard IWizardPage.Wizard
        {
            get { return wizard; }
            set
            {
                wizard = value;
                objects["Wizard"] = value;
            }
        }

        public string Title
        {
            get { return title; }
        }

        public string Caption
        {
            get { return caption; }
        }

        /// <summary>
        /// True while the page is the one shown.
        /// </summary>
        public bool Activated
        {
            get { return activated; }
        }

        public virtual FrameworkElement PageContent
        {
            get { return null; }
        }

        public virtual bool AllowNext
        {
            get { return true; }
        }

        public virtual bool AllowFinish
        {
            get { return true; }
        }

        protected virtual void SetData()
        {
        }

        protected virtual void GetData(bool validate)
        {
        }

        protected virtual void UpdateUI()
        {
        }

        /// <summary>
        /// Fills the page (SetData) and updates its dependent parts (UpdateUI), both with
        /// initializing set.
        /// </summary>
        public virtual void OnActivate()
        {
            initializing = true;
            try
            {
                SetData();
                UpdateUI();
            }
            finally
            {
                initializing = false;
            }
            activated = true;
        }

        public virtual bool OnDeactivate()
        {
            activated = false;
            return true;
        }

        public virtual bool OnBack()
        {
            return OnLeavePage(false);
        }

        public virtual bool OnNext()
        {
            return OnLeavePage(true);
        }

        public virtual bool OnFinish()
        {
            return OnLeavePage(true);
        }

        /// <summary>
        /// Reads the page back. An error is shown and its control focused, and the page stays; a
        /// warning is shown and the user chooses whether to go on.
        /// </summary>
        protected bool OnLeavePage(bool validate)
        {
            try
            {
                GetData(validate);
                return true;
            }
            catch (ControlValidationException ex)
            {
                Window owner = wizard != null ? wizard.Window : null;
                string windowCaption = owner != null ? owner.Title : string.Empty;
                if (ex.Failure == ControlValidationException.FailureType.Warning)
                {
                    return ShowMessage(owner, ex.Message, windowCaption, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK;
                }

                ShowMessage(owner, ex.Message, windowCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                if (ex.Element != null)
                    ex.Element.Focus();
                return false;
            }
        }

        private static MessageBoxResult ShowMessage(Window owner, string text, string windowCaption, MessageBoxButton buttons, MessageBoxImage image)
        {
            if (owner != null && owner.IsVisible)
                return MessageBox.Show(owner, text, windowCaption, buttons, image);
            return MessageBox.Show(text, windowCaption, buttons, image);
        }
    }
}
