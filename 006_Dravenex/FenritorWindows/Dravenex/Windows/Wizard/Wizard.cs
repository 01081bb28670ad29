using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace Dravenex.Windows.Wizard
{
    /// <summary>
    /// A modal wizard: its pages in a WizardWindow, moved through with Back and Next and closed
    /// with Finish or Cancel. Subclasses add the pages, may route the navigation
    /// (GetNextPage/GetPreviousPage, -1 for none) and act in OnLoad, OnFinished and OnCancel.
    /// </summary>
    public class Wizard
    {
        /// <summary>
        /// Context handed in by the caller (a missing key reads as null).
        /// </summary>
        protected ListDictionary objects = new ListDictionary();

        private readonly WizardPageCollection pages;
        private readonly WizardWindow window;
        private int currentPage = -1;
        private int initialPage;
        private bool result;
        private bool closed;
        private bool preloadWizard;
        private bool isAnimationEnabled = true;

        /// <summary>
        /// Raised by OnFinished, before the window closes; handlers may set Result.
        /// </summary>
        public event EventHandler Finished;

        public Wizard()
        {
            pages = new WizardPageCollection(this);
            window = new WizardWindow(this);
            window.Closing += Window_Closing;
        }

        #region Properties

        public IDictionary Objects
        {
            get { return objects; }
        }

        public WizardPageCollection Pages
        {
            get { return pages; }
        }

        public WizardWindow Window
        {
            get { return window; }
        }

        public int CurrentPage
        {
            get { return currentPage; }
        }

        /// <summary>
        /// The page shown first (set it in OnLoad).
        /// </summary>
        public int InitialPage
        {
            get { return initialPage; }
            set { initialPage = value; }
        }

        /// <summary>
        /// True when finished; Finished handlers may set it back to false.
        /// </summary>
        public bool Result
        {
            get { return result; }
            set { result = value; }
        }

        /// <summary>
        /// A preloaded wizard builds its window and first page unseen and closes at once.
        /// </summary>
        public bool PreloadWizard
        {
            get { return preloadWizard; }
            set { preloadWizard = value; }
        }

        public bool IsAnimationEnabled
        {
            get { return isAnimationEnabled; }
            set { isAnimationEnabled = value; }
        }

        protected virtual string WizardCaption
        {
            get { return string.Empty; }
        }

        protected virtual ImageSource WizardIcon
        {
            get { return null; }
        }

        #endregion

        #region Navigation

        public void SetAnimationEnabled(bool enable)
        {
            isAnimationEnabled = enable;
        }

        public virtual int GetNextPage()
        {
            return currentPage + 1 < pages.Count ? currentPage + 1 : -1;
        }

        public virtual int GetPreviousPage()
        {
            return currentPage > 0 ? currentPage - 1 : -1;
        }

        public string SafeGetPageTitle(int index)
        {
            if (index < 0 || index >= pages.Count)
                return string.Empty;
            return pages[index].Title;
        }

        /// <summary>
        /// Leaves the current page forward, as the Next button does.
        /// </summary>
        public void NextPage()
        {
            IWizardPage page = pages[currentPage];
            if (!page.OnNext())
                return;
            int next = GetNextPage();
            if (next < 0 || !page.OnDeactivate())
                return;
            ShowPage(next);
        }

        internal void PreviousPage()
        {
            IWizardPage page = pages[currentPage];
            if (!page.OnBack())
                return;
            int previous = GetPreviousPage();
            if (previous < 0 || !page.OnDeactivate())
                return;
            ShowPage(previous);
        }

        internal void Finish()
        {
            if (!pages[currentPage].OnFinish())
                return;
            closed = true;
            result = true;
            OnFinished();
            window.DialogResult = result;
        }

        internal void Cancel()
        {
            closed = true;
            OnCancel();
            window.DialogResult = false;
        }

        private void ShowPage(int index)
        {
            currentPage = index;
            IWizardPage page = pages[index];
            FrameworkElement content = page.PageContent;

            window.TitleNextPage = SafeGetPageTitle(GetNextPage());
            window.TitlePreviousPage = SafeGetPageTitle(GetPreviousPage());
            page.OnActivate();
            window.IsBackEnabled = GetPreviousPage() >= 0;
            window.IsNextEnabled = page.AllowNext && GetNextPage() >= 0;
            window.IsFinishEnabled = page.AllowFinish;
            window.ShowPage(page.Title, page.Caption, content, isAnimationEnabled && !preloadWizard);
        }

        #endregion

        /// <summary>
        /// Shows the wizard modally over the owner window (a Win32 handle, or zero) and returns true
        /// when it was finished with a positive Result.
        /// </summary>
        public bool? ShowDialog(IntPtr owner)
        {
            if (owner != IntPtr.Zero)
                new WindowInteropHelper(window).Owner = owner;
            window.WizardCaption = WizardCaption;
            window.Icon = WizardIcon;

            OnLoad();
            ShowPage(initialPage);

            if (preloadWizard)
            {
                window.Opacity = 0;
                window.ShowInTaskbar = false;
                window.ContentRendered += delegate { window.Close(); };
            }
            // a transparent window has to be borderless
            if (window.AllowsTransparency)
                window.WindowStyle = WindowStyle.None;

            return window.ShowDialog();
        }

        protected virtual void OnLoad()
        {
        }

        protected virtual void OnFinished()
        {
            EventHandler handler = Finished;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected virtual void OnCancel()
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // closed by its title bar (or at the end of a preload): as Cancel
            if (!closed)
            {
                closed = true;
                OnCancel();
            }
        }

        /// <summary>
        /// Lets the dispatcher process what is pending (input, layout, rendering) before returning.
        /// </summary>
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(delegate (object f)
                {
                    ((DispatcherFrame)f).Continue = false;
                    return null;
                }), frame);
            Dispatcher.PushFrame(frame);
        }
    }
}
