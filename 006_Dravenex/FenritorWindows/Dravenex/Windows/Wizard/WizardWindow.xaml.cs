/*
 * A WPF window that shows a Wizard's pages and sends its four commands to it. The constructor
 * binds each routed command to PreviousPage, NextPage, Finish or Cancel on the wizard, and each
 * CanExecute reads the matching volatile flag. A flag setter only stores the value and queues
 * CommandManager.InvalidateRequerySuggested on the dispatcher, so WPF re-reads CanExecute on the
 * window's thread. The window is its own DataContext, so bindings resolve against its properties.
 * ShowPage touches UI elements and must run on the window's thread.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Dravenex.Windows.Wizard
{
    /// <summary>
    /// The window of a Wizard: page title and caption, the page content and the Back, Next,
    /// Finish and Cancel commands. The enabled states and next/previous titles may be set from
    /// any thread.
    /// </summary>
    public partial class WizardWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The commands are static so that markup can name them. Each window binds them to its own
        /// wizard.
        /// </summary>
        public static RoutedCommand BackCommand = new RoutedCommand("Back", typeof(WizardWindow));
        public static RoutedCommand NextCommand = new RoutedCommand("Next", typeof(WizardWindow));
        public static RoutedCommand FinishCommand = new RoutedCommand("Finish", typeof(WizardWindow));
        public static RoutedCommand CancelCommand = new RoutedCommand("Cancel", typeof(WizardWindow));

        private readonly Wizard wizard;
        private string wizardCaption;
        private string titleNextPage;
        private string titlePreviousPage;
        private volatile bool isBackEnabled;
        private volatile bool isNextEnabled;
        private volatile bool isFinishEnabled;
        /// <summary>
        /// Cancel starts enabled, and the other three commands start disabled until the wizard sets
        /// them.
        /// </summary>
        private volatile bool isCancelEnabled = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public WizardWindow(Wizard wizard)
        {
            this.wizard = wizard;
            InitializeComponent();
            DataContext = this;

            // CanExecute reads the fields directly, so a changed flag takes effect only when WPF
            // requeries. RequeryCommands triggers that requery.
            CommandBindings.Add(new CommandBinding(BackCommand, delegate { wizard.PreviousPage(); }, delegate (object s, CanExecuteRoutedEventArgs e) { e.CanExecute = isBackEnabled; }));
            CommandBindings.Add(new CommandBinding(NextCommand, delegate { wizard.NextPage(); }, delegate (object s, CanExecuteRoutedEventArgs e) { e.CanExecute = isNextEnabled; }));
            CommandBindings.Add(new CommandBinding(FinishCommand, delegate { wizard.Finish(); }, delegate (object s, CanExecuteRoutedEventArgs e) { e.CanExecute = isFinishEnabled; }));
            CommandBindings.Add(new CommandBinding(CancelCommand, delegate { wizard.Cancel(); }, delegate (object s, CanExecuteRoutedEventArgs e) { e.CanExecute = isCancelEnabled; }));
        }

        /// <summary>
        /// The WPF window itself.
        /// </summary>
        public Window Window
        {
            get { return this; }
        }

        /// <summary>
        /// Sets the window title and raises no PropertyChanged.
        /// </summary>
        public string WizardCaption
        {
            get { return wizardCaption; }
            set
            {
                wizardCaption = value;
                Title = value;
            }
        }

        public string TitleNextPage
        {
            get { return titleNextPage; }
            set
            {
                titleNextPage = value;
                // Raises PropertyChanged, so text bound to this property updates.
                OnPropertyChanged("TitleNextPage");
            }
        }

        public string TitlePreviousPage
        {
            get { return titlePreviousPage; }
            set
            {
                titlePreviousPage = value;
                OnPropertyChanged("TitlePreviousPage");
            }
        }

        public bool IsBackEnabled
        {
            get { return isBackEnabled; }
            set { isBackEnabled = value; RequeryCommands(); }
        }

        public bool IsNextEnabled
        {
            get { return isNextEnabled; }
            set { isNextEnabled = value; RequeryCommands(); }
        }

        public bool IsFinishEnabled
        {
            get { return isFinishEnabled; }
            set { isFinishEnabled = value; RequeryCommands(); }
        }

        public bool IsCancelEnabled
        {
            get { return isCancelEnabled; }
            set { isCancelEnabled = value; RequeryCommands(); }
        }

        internal void ShowPage(string pageTitle, string pageCaption, FrameworkElement content, bool animate)
        {
            txtPageTitle.Text = pageTitle;
            txtPageCaption.Text = pageCaption;
            pageHost.Content = content;
            // Fades the new content in from fully transparent over 250 ms. A null content only
            // empties the host.
            if (animate && content != null)
                content.BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(250)));
        }

        private void RequeryCommands()
        {
            // BeginInvoke queues the requery without waiting, so a setter called from a worker
            // thread does not block, and the requery runs on the window's thread.
            Dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copied to a local, so a handler removed on another thread between the check and the
            // call cannot cause a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
