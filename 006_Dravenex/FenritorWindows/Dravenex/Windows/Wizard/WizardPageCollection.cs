using System.Collections.ObjectModel;

namespace Dravenex.Windows.Wizard
{
    /// <summary>
    /// The pages of a wizard, in order; a page added here belongs to the wizard.
    /// </summary>
    public class WizardPageCollection : Collection<IWizardPage>
    {
        private readonly Wizard wizard;

        public WizardPageCollection(Wizard wizard)
        {
            this.wizard = wizard;
        }

        /// <summary>
        /// Index of the first page whose class has the given name, or -1.
        /// </summary>
        public int IndexOf(string pageClassName)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].GetType().Name == pageClassName)
                    return i;
            }
            return -1;
        }

        protected override void InsertItem(int index, IWizardPage item)
        {
            item.Wizard = wizard;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, IWizardPage item)
        {
            item.Wizard = wizard;
            base.SetItem(index, item);
        }
    }
}
