/*
 * Base wizard page that checks its content through WPF bindings before the wizard moves on.
 * GetData runs ValidatePageContent, which collects every binding that writes back to its source.
 * It then checks existing validation errors, number boxes and IDataValidation data contexts, and
 * marks failures on the bound elements. An error becomes a ControlValidationException tied to the
 * first visible, enabled invalid element; with no errors, any warnings become a single warning
 * exception. The derived image pages revalidate and redraw a preview, on the page's dispatcher,
 * whenever a binding updates its source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using Tkx = Dravenex;
using Tw = Dravenex.Windows;
using Twd = Dravenex.Windows.Data;
using Twc = Dravenex.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Threading;
using System.Windows.Threading;

namespace VelreDex
{
	//
	//	base class for wizard pages

	public class WizardPage : Tw.Wizard.WizardPage
	{
		#region Nested types      

		/// <summary>
		/// This nested Action hides System.Action inside these classes; ScheduleAction and
		/// DispatchAction expect this type.
		/// </summary>
		public delegate void Action();
		public delegate TResult Funct<TResult>();

		// add or update binding description

		#region BindingInfo

		protected struct BindingInfo
		{
			/// <summary>
			/// Keeps the element and property with the binding, so the BindingExpression can be
			/// fetched later to mark or clear it.
			/// </summary>
			public Binding Binding;
			public FrameworkElement Element;
			public DependencyProperty Property;

			public BindingInfo(Binding binding, FrameworkElement elem, DependencyProperty dp)
			{
				Binding = binding;
				Element = elem;
				Property = dp;
			}
		}
		#endregion

		// error or warning like 'required field' or 'path invalid'

		#region ValidationErrorContent

		public class ValidationErrorContent
		{
			/// <summary>
			/// ValidateBindings and GetData tell errors from warnings by this value; error content
			/// of any other type counts as an error.
			/// </summary>
			public enum FailureType
			{
				Error = 1,
				Warning = 2,
			}

			private FailureType _failure;
			private string _message;

			public ValidationErrorContent(FailureType failure, string message)
			{
				_failure = failure;
				_message = message;
			}

			public FailureType Failure
			{
				get
				{
					return _failure;
				}
			}

			public string Message
			{
				get
				{
					return _message;
				}
			}

			public override string ToString()
			{
				// The message is what GetData puts into exceptions and what the warning
				// deduplication compares.
				return _message;
			}
		}
		#endregion
		
		#endregion

		#region Public properties

		public Wizard Wizard
		{
			get
			{
				return (Wizard)base.Wizard;
			}
		}

		#endregion

		#region Internal data

		/// <summary>
		/// Set by ValidateBindings to the first visible, enabled element with an error; GetData
		/// throws only for this element.
		/// </summary>
		FrameworkElement _firstInvalidElement;
		private List<FrameworkElement> _warningElements = new List<FrameworkElement>();

		#endregion

		#region Overridables
		
		protected override void GetData(bool validate)
		{
			base.GetData(validate);

			if (validate)
			{
				if (!ValidatePageContent())
				{
					// If the element has lost its error, or is disabled or cannot take focus,
					// nothing is thrown and GetData returns normally although validation failed.
					if (_firstInvalidElement != null && Validation.GetHasError(_firstInvalidElement))
					{
						ReadOnlyObservableCollection<ValidationError> errors = Validation.GetErrors(_firstInvalidElement);

						foreach (ValidationError validError in errors)
						{
							// skip warnings
							bool skip = false;

							ValidationErrorContent vec = validError.ErrorContent as ValidationErrorContent;
							if (vec != null && vec.Failure == ValidationErrorContent.FailureType.Warning)
								skip = true;

							// The first error that is not a warning throws, which also ends the
							// loop.
							if (skip == false)
								if (_firstInvalidElement.IsEnabled && _firstInvalidElement.Focusable)
									throw new Tw.ControlValidationException(validError.ErrorContent.ToString(), _firstInvalidElement);
						}
					}
				}
				else
				{
					// check for warnings
					if (_warningElements.Count > 0)
					{
						StringBuilder sb = new StringBuilder();

						// collect all warnings
						foreach (FrameworkElement elem in _warningElements)
						{
							if (Validation.GetHasError(elem) == true && elem.IsEnabled == true)
							{
								ReadOnlyObservableCollection<ValidationError> errors = Validation.GetErrors(elem);
								foreach (ValidationError validError in errors)
								{
									ValidationErrorContent vec = validError.ErrorContent as ValidationErrorContent;
									// A message already in the text is added only once, found by
									// substring search, and messages are separated by a blank
									// line.
									if (vec != null && vec.Failure == ValidationErrorContent.FailureType.Warning && !sb.ToString().Contains(validError.ErrorContent.ToString()))
									{
										if (sb.Length > 0)
										{
											sb.Append(Environment.NewLine);
											sb.Append(Environment.NewLine);
										}

										sb.Append(validError.ErrorContent.ToString());
									}
								}
							}
						}

						if (sb.Length > 0)
							throw new Tw.ControlValidationException(Tw.ControlValidationException.FailureType.Warning, sb.ToString());
					}
				}
			}
		}

		public virtual bool ValidatePageContent()
		{
			return ValidateByBindings();
		}

		public virtual void ScheduleValidate()
		{
			if (PageContent != null)
			{
				// The thread-pool hop lets the current handler finish first. DispatchValidation
				// then blocks the pool thread on Invoke while the page validates on its UI thread
				// at ApplicationIdle priority, and the result is discarded.
				ThreadPool.QueueUserWorkItem(new WaitCallback(DispatchValidation));
			}
		}

		public virtual void ScheduleAction(Action action)
		{
			// validate all bindings asynchronously to update validation templates on dependency properties
			// use PageContent.Dispatcher to have full sync with current thread

			if (PageContent != null)
			{
				ThreadPool.QueueUserWorkItem(new WaitCallback(DispatchAction), action);
			}
		}

		protected void DispatchValidation(object param)
		{
			PageContent.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Funct<bool>(ValidatePageContent));
		}

		protected void DispatchAction(object param)
		{
			// param must be this class's Action, as queued by ScheduleAction; Invoke waits until
			// it has run.
			PageContent.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, (Action)param);
		}
		#endregion

		#region Validation methods 

		// standard wizard page validation

		protected virtual bool ValidateByBindings()
		{
			List<BindingInfo> bindings = CollectAllBindingsUpdatingSource();
			bool pageValid = ValidateBindings(bindings);
			return pageValid;
		}

		// for wpf programmers only - find all bindings in logical tree updating source

		protected virtual List<BindingInfo> CollectAllBindingsUpdatingSource()
		{
			List<BindingInfo> allBindings = new List<BindingInfo>();

			Twd.BindingTools.ProcessBindingsRecurse(PageContent,
				  delegate (FrameworkElement elem, Binding binding, DependencyProperty dp)
				  {
					  // Only bindings that can write to their source are kept: TwoWay and
					  // OneWayToSource always, Default when the property's metadata for its owner
					  // type binds two-way by default, and OneWay and OneTime never.
					  bool updateSource = false;
					  switch (binding.Mode)
					  {
						  case BindingMode.TwoWay:
						  case BindingMode.OneWayToSource:

							  updateSource = true;
							  break;

						  case BindingMode.Default:
							  FrameworkPropertyMetadata meta = null;
							  try
							  {
								  if (dp.OwnerType.IsSubclassOf(typeof(DependencyObject)))
									  meta = dp.GetMetadata(dp.OwnerType) as FrameworkPropertyMetadata;
							  }
							  catch (Exception) // not really "very expensive" exception
							  {
								  // ignore
							  }

							  // When reading the metadata throws, meta stays null and the binding
							  // counts as not updating its source.
							  if (meta != null && meta.BindsTwoWayByDefault)
								  updateSource = true;

							  break;
					  }

					  if (updateSource)
					  {
						  // exclude data source combo boxes

						  DataSourceComboBox dscb = elem as DataSourceComboBox;

						  // DataSourceComboBox elements are left out of validation entirely.
						  if (dscb == null)
						  {
							  allBindings.Add(new BindingInfo(binding, elem, dp));
						  }
					  }
				  });

			return allBindings;
		}

		protected virtual bool ValidateBindings(List<BindingInfo> bindings)
		{
			bool pageValid = true;
			// Reset on each call, so _firstInvalidElement and _warningElements describe only the
			// latest run.
			_firstInvalidElement = null;

			_warningElements.Clear();

			foreach (BindingInfo binding in bindings)
			{
				if (Validation.GetHasError(binding.Element))
				{
					bool hasError = false;
					bool hasWarning = false;

					ReadOnlyObservableCollection<ValidationError> errors = Validation.GetErrors(binding.Element);
					foreach (ValidationError error in errors)
					{
						ValidationErrorContent vec = error.ErrorContent as ValidationErrorContent;
						if (vec == null || vec.Failure == ValidationErrorContent.FailureType.Error)
							hasError = true;

						else
							hasWarning = true;
					}

					// the most serious case: error then if visible and enabled - switch page invalid and scroll to bad field
					if (hasError)
					{
						pageValid = false;

						// An error on a hidden or disabled element still makes the page invalid,
						// but its mark is cleared and the element is never picked for reporting,
						// so GetData throws nothing for it.
						if (binding.Element.IsVisible == false || binding.Element.IsEnabled == false)
						{
							// clear hidden elements
							BindingExpression expr = binding.Element.GetBindingExpression(binding.Property);
							if (expr != null)
								Validation.ClearInvalid(expr);
						}
						else
						{
							if (_firstInvalidElement == null)
								_firstInvalidElement = binding.Element;
						}
					}
					else if (hasWarning)
					{
						// only warn use can correct it and next validation returns no error/warning
						BindingExpression expr = binding.Element.GetBindingExpression(binding.Property);
						// The warning mark is removed, and the pass below asks GetWarning again.
						if (expr != null)
							Validation.ClearInvalid(expr);
					}

				}
				else
				{
					// check for validation started by controls themselves
					// VALIDATE NUMBERS ONLY!

					if (binding.Element.IsVisible && binding.Element.IsEnabled)
					{
						Twc.NumberTextBoxBase ntb = binding.Element as Twc.NumberTextBoxBase;
						// A non-empty ValidationString on a number box is marked as an error, and
						// the data context is then not asked.
						if (ntb != null && String.IsNullOrEmpty(ntb.ValidationString) == false)
						{
							OnBindingValidationFailed(true, binding, ntb.ValidationString);
							pageValid = false;

							if (_firstInvalidElement == null)
								_firstInvalidElement = binding.Element;
						}
						else
						{
							// data context validation error
							Twd.IDataValidation dataValidation = binding.Element.DataContext as Twd.IDataValidation;
							if (dataValidation != null)
							{
								// The binding path serves as the column name; a binding to
								// CurrentFont on a FontDescription, for example, checks only the
								// font-name rule.
								string error = dataValidation.GetError(binding.Binding.Path.Path);
								if (String.IsNullOrEmpty(error) == false)
								{
									OnBindingValidationFailed(true, binding, error);
									pageValid = false;

									if (_firstInvalidElement == null)
										_firstInvalidElement = binding.Element;
								}
							}
						}
					}
				}
			}

			// pass all visible bindings without errors to check for warnings
			if (pageValid == true)
			{
				// Warnings are gathered only when no error was found, from every visible, enabled
				// binding whose data context implements IDataValidation.
				foreach (BindingInfo binding in bindings)
				{
					if (binding.Element.IsVisible && binding.Element.IsEnabled)
					{
						Twd.IDataValidation dataValidation = binding.Element.DataContext as Twd.IDataValidation;
						if (dataValidation != null)
						{
							string warning = dataValidation.GetWarning(binding.Binding.Path.Path);
							if (String.IsNullOrEmpty(warning) == false)
							{
								OnBindingValidationFailed(false, binding, warning);

								if (_warningElements.Contains(binding.Element) == false)
									_warningElements.Add(binding.Element);
							}
						}
					}
				}
			}

			return pageValid;
		}

		protected virtual void OnBindingValidationFailed(bool bError, BindingInfo binding, string message)
		{
			BindingExpression expr = binding.Element.GetBindingExpression(binding.Property);
			ValidationErrorContent errorContent = new ValidationErrorContent(bError ? ValidationErrorContent.FailureType.Error : ValidationErrorContent.FailureType.Warning, message);
			// ValidationError requires a rule, so an ExceptionValidationRule fills that slot;
			// ValidateBindings and GetData read only the Failure type inside errorContent.
			ValidationError error = new ValidationError(new ExceptionValidationRule(), expr, errorContent, null);
			Validation.MarkInvalid(expr, error);
		}
		#endregion
	}
	//
	// for image wizard pages in main half

	public class ImageWizardPage : WizardPage
	{
		public ImageWizard Wizard
		{
			get
			{
				// The cast throws if the page belongs to a wizard that is not an ImageWizard.
				return (ImageWizard)base.Wizard;
			}
		}

		protected virtual void UpdatePreview()
		{
		}
	}
	 
	public class ImageLayoutWizardPage : ImageWizardPage
	{
		private FrameworkElement pageContent;
		public override FrameworkElement PageContent
		{
			get
			{
				// Content is created on first access, and its SourceUpdated handler is attached
				// only then.
				if (pageContent == null)
					CreatePageContent();

				return pageContent;
			}
		}

		public override bool OnBack()
		{
			return true;
		}

		private void CreatePageContent()
		{
			pageContent = Wizards.CreateWizardPageContent("ImageLayoutWizardPageContent");
			// SourceUpdated bubbles up from bindings that set NotifyOnSourceUpdated, so an edit
			// through them leads to revalidation and a preview refresh.
			pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);

		}

		private void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
		{
			ScheduleValidate();
			UpdatePreview();
		}

		public override void OnActivate()
		{
			base.OnActivate();
			UpdatePreview();
		}

		public ImageLayoutWizardPage()
		{
			this.title = Wizards.GetString("IMG_ImageLayout_PageTitle");
			this.caption = Wizards.GetString("IMG_ImageLayout_PageCaption");
		}

		protected override void SetData()
		{
			base.SetData();
			// The page's bindings resolve against the wizard's ImageDescription.
			pageContent.DataContext = Wizard.ImageDescription;
		}

		#region Preview
		protected override void UpdatePreview()
		{
			try
			{
				// The wait cursor is reset in finally even if the rebuild throws. The description
				// is first written into TargetImage, and a new preview is then built from it with
				// the previous Preview3 passed in.
				Mouse.OverrideCursor = Cursors.Wait;
				Wizard.ImageDescription.DescriptionToTargetImage(Wizard.TargetImage);
				Wizard.WizardData.Preview3 = Wizard.GetPreviewTargetObject(Wizard.TargetImage, true, Wizard.WizardData.Preview3);
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
		}
		#endregion
	}
 
}
