using System;
using System.Linq;
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.ComponentModel;
using System.Threading;

namespace VelreDex
{
	/// <summary>
	/// Base class for wizard pages of text wizard.
	/// </summary>
	public class TextWizardPage : WizardPage
	{
		/// <summary>
		/// Returns a reference wizard to which this page belongs.
		/// </summary>
#pragma warning disable 109
		public new TextWizard Wizard { get { return (TextWizard) base.Wizard; } }
#pragma warning restore 109
		/// <summary>
		/// The function is called when a new data has been put to a target text or when the wizard window resized.
		/// </summary>
		protected virtual void UpdatePreview()
		{
		}
	}

	/// <summary>
	/// First page of text wizard that allows to select a type and configure the data.
	/// </summary>
	public class TextDataWizardPage : TextWizardPage
	{
		/// <summary>
		/// Class constructor.
		/// </summary>
		public TextDataWizardPage()
		{
			title = VelreDex.Wizards.GetString("TXT_NewText_PageTitle");
			caption = VelreDex.Wizards.GetString("TXT_NewText_PageCaption");
		}

		/// <summary>
		/// A page element to be placed on the wizard.
		/// </summary>
		public override FrameworkElement PageContent
		{
			get
			{
				// Content is built once on first access and reused on every later read.
				if (pageContent == null)
					CreatePageContent();
				return pageContent;
			}
		}

		/// <summary>
		/// Creates a new content of the page.
		/// </summary>
		/// <remarks>
		/// Loads the content of the page from a XAML file.
		/// </remarks>
		protected void CreatePageContent()
		{
			pageContent = VelreDex.Wizards.CreateWizardPageContent("TextDataWizardPageContent");
			// SourceUpdated fires only for bindings that set NotifyOnSourceUpdated, so those
			// bindings decide what drives validation and preview.
			pageContent.SourceUpdated += new System.EventHandler<System.Windows.Data.DataTransferEventArgs>(pageContent_SourceUpdated);
		}
        protected FrameworkElement pageContent;

        private void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Validation runs on every source change, even while the preview update is still being
            // delayed.
            ScheduleValidate();

            // Text box edits wait for a pause in typing before the preview is rebuilt; every other
            // control updates the preview at once.
            if (e.TargetObject is TextBox)
            {
                // The worker is created lazily and reused, so its handlers are attached only once.
                if (_timer == null)
                {
                    _timer = new BackgroundWorker();
                    _timer.WorkerSupportsCancellation = true;
                    _timer.RunWorkerCompleted += (b, c) =>
                    {
                        // A cancelled wait means another keystroke arrived during the pause, so
                        // the wait is started again from zero instead of updating the preview.
                        if (!_wasCancelled)
                        {
                            // The preview is skipped if the wizard was closed while the wait was
                            // running.
                            if(this.Wizard.TextDescription.IsWizardActive)
                                ScheduleAction(UpdatePreview);
                        }
                        else
                        {
                            _wasCancelled = false;
                            _timer.RunWorkerAsync();
                        }
                    };

                    // Counts 50 ms steps up to the 500 ms pause, checking for cancellation after
                    // each step, so a new keystroke is noticed within about 50 ms.
                    _timer.DoWork += (b, c) =>
                    {
                        var timeElapsed = TimeSpan.FromMilliseconds(0);
                        while (timeElapsed < _timeAfterLastSymb)
                        {
                            Thread.Sleep(TimeSpan.FromMilliseconds(50));
                            timeElapsed += TimeSpan.FromMilliseconds(50);
                            if (_timer.CancellationPending)
                            {
                                _wasCancelled = true;;
                                return;
                            }
                        }
                    };
                }
                
                // A keystroke while the worker is busy only requests cancellation; the completed
                // handler then restarts the wait, which moves the 500 ms deadline forward.
                if (!_timer.IsBusy)
                    _timer.RunWorkerAsync();
                else _timer.CancelAsync();
            }
            else UpdatePreview();
        }

        private bool _wasCancelled = false;

        /// <summary>
        /// The length of the typing pause that must pass before the preview is rebuilt.
        /// </summary>
        private readonly TimeSpan _timeAfterLastSymb = TimeSpan.FromMilliseconds(500);

        private BackgroundWorker _timer;

        public static RoutedCommand VarPropertiesCommand = new RoutedCommand("VarProperties", typeof(TextDataWizardPage));

		/// <summary>
		/// Called when the page is activated.
		/// </summary>
		public override void OnActivate()
		{
            base.OnActivate();
			UpdatePreview();
			ScheduleValidate();
		}

		/// <summary>
		/// Binds elements to the data.
		/// </summary>
		protected override void SetData()
		{
			base.SetData();
			pageContent.DataContext = Wizard.TextDescription;
			pageContent.CommandBindings.Add(new CommandBinding(VarPropertiesCommand, OnVarPropertiesCommand));
		}

		protected override void UpdatePreview()
		{
            try
            {
                // The wait cursor covers the rebuild of the preview, and the finally block clears
                // it even if the rebuild throws.
                Mouse.OverrideCursor = Cursors.Wait;

                // A newly named variable becomes the data value once, and the create-new flag is
                // then cleared so later updates do not copy the name again.
                if (Wizard.TextDescription.Data.DataSource == ObjectData.enumObjectDataSource.Variable && !String.IsNullOrEmpty(Wizard.TextDescription.Data.NewVariableName) && Wizard.TextDescription.Data.IsCreateNew)
                {
                    Wizard.TextDescription.Data.Value = Wizard.TextDescription.Data.NewVariableName;
                    Wizard.TextDescription.Data.IsCreateNew = false;
                }
                // The description must be written to the target text before the preview is taken
                // from that text.
                Wizard.TextDescription.DescriptionToTargetText(Wizard.TargetText);
                
                // The previous preview is passed in so it can be replaced.
                Wizard.WizardData.Preview1 = Wizard.GetPreviewTargetObject(Wizard.TargetText, true, Wizard.WizardData.Preview1);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
            
		}

		protected void OnVarPropertiesCommand(object sender, ExecutedRoutedEventArgs e)
		{
			Wizard.TextDescription.Data.LaunchVariablePropertiesDialog();		
		}

	}
}
