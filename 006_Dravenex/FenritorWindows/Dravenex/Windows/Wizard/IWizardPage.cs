using System.Windows;

namespace Dravenex.Windows.Wizard
{
    /// <summary>
    /// A page of a Wizard: what the wizard window shows and asks when the user moves on.
    /// </summary>
    public interface IWizardPage
    {
        Wizard Wizard { get; set; }
        string Title { get; }
        string Caption { get; }
        FrameworkElement PageContent { get; }
        bool AllowNext { get; }
        bool AllowFinish { get; }

        void OnActivate();
        bool OnDeactivate();
        bool OnBack();
        bool OnNext();
        bool OnFinish();
    }
}
