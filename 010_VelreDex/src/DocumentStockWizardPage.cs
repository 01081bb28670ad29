/*
 * Sets up the page where the user picks a predefined label stock or a custom format. The lists of
 * stock types and names come from the LabelManager2 FormatSystem reached through
 * Wizard.Application. The first SetData call loads these lists and decides whether the current
 * stock counts as custom. OnDeactivate lets the page be left only when the description's
 * CheckStock succeeds.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Dravenex.Wizard;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using VelreDex;

namespace VelreDex
{
    public class DocumentStockWizardPage : DocumentWizardPage
    {
        #region Constructors
        public DocumentStockWizardPage()
        {
            title = Wizards.GetString("DOC_Stock_PageTitle");
            caption = Wizards.GetString("DOC_Stock_PageCaption");
        }
        #endregion Constructors

        #region Routed command StaticProperties
        public static RoutedCommand CustomStockCommand = new RoutedCommand("CustomStock", typeof(DocumentStockWizardPage));
        public static RoutedCommand PredefinedStockCommand = new RoutedCommand("PredefinedStock", typeof(DocumentStockWizardPage));

        #endregion Routed command StaticProperties

        #region Properties
        private FrameworkElement pageContent;
        public override FrameworkElement PageContent
        {
            get
            {
                if (pageContent == null)
                    CreatePageContent();
                return pageContent;
            }
        }
        #endregion Properties

        #region Private methods
        private void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent("DocumentStockWizardPageContent");
            pageContent.CommandBindings.Add(new CommandBinding(CustomStockCommand, OnCustomStockCommand));
            pageContent.CommandBindings.Add(new CommandBinding(PredefinedStockCommand, OnPredefinedStockCommand));
			pageContent.Loaded += pageContent_Loaded;

            pageContent.SourceUpdated += PageContent_SourceUpdated;
        }
        #endregion Private methods

        #region IWizardPage
        public override bool OnBack()
        {
            return OnLeavePage(true);
        }

        /// <summary>
        /// The flag is set before ReturnToCustomStock is called.
        /// </summary>
        protected void OnCustomStockCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (Wizard.DocumentDescription != null)
            {
                Wizard.DocumentDescription.IsStockFormatCustom = true;
                Wizard.DocumentDescription.ReturnToCustomStock();
            }
        }

        protected void OnPredefinedStockCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (Wizard.DocumentDescription != null)
            {
                Wizard.DocumentDescription.IsStockFormatCustom = false;
                // Switching back to predefined reselects the type and name currently stored in the
                // description.
                Wizard.DocumentDescription.SelectStock(Wizard.DocumentDescription.LabelStockType, Wizard.DocumentDescription.LabelStockName);
            }
        }

		void pageContent_Loaded(object sender, RoutedEventArgs e)
		{
			ScheduleValidate();
		}

		protected override void SetData()
		{
			base.SetData();

			pageContent.DataContext = Wizard.DocumentDescription;

			// A null SaveCustomStockInfo marks the first visit. Later calls skip this block, so
			// the user's choices are not reset.
			if (Wizard.DocumentDescription.SaveCustomStockInfo == null)
			{
				// First time: default values
				Wizard.DocumentDescription.SaveCustomStockInfo = new CustomStockInfo(Wizard.DocumentDescription);

				bool bCustom = false;
				Wizard.DocumentDescription.Label.AllStockTypes = GetTypes();
				if (Wizard.DocumentDescription.Label.AllStockTypes.Count > 0)
				{
					// Example: with types ["A","B"] and current type "C", the stock becomes custom
					// and the type becomes "A". Names for "A" are then fetched, and a name missing
					// from that list is replaced by the first one. An empty names list also marks
					// the stock custom. An empty types list leaves everything unchanged and the
					// stock not custom.
					if (!Wizard.DocumentDescription.Label.AllStockTypes.Contains(Wizard.DocumentDescription.LabelStockType))
					{
						bCustom = true;
						Wizard.DocumentDescription.LabelStockType = Wizard.DocumentDescription.Label.AllStockTypes[0];
                    }

					Wizard.DocumentDescription.Label.AllStockNames = GetNames(Wizard.DocumentDescription.LabelStockType);
					if (Wizard.DocumentDescription.Label.AllStockNames.Count > 0)
					{
						if (!Wizard.DocumentDescription.Label.AllStockNames.Contains(Wizard.DocumentDescription.LabelStockName))
						{
							bCustom = true;
							Wizard.DocumentDescription.LabelStockName = Wizard.DocumentDescription.Label.AllStockNames[0];
						}
					}
					else
					{
						bCustom = true;
					}
				}

                Wizard.DocumentDescription.IsStockFormatCustom = bCustom;
            }
        }

		public override bool OnDeactivate()
		{
			bool bResult = false;

			// When CheckStock fails, the base class is not consulted and the page stays.
			if (Wizard.DocumentDescription.CheckStock())
				bResult = base.OnDeactivate();

			return bResult;
        }
        #endregion IWizardPage

		#region Stock types and names
		/// <summary>
		/// Returns an empty list when FormatSystem or TypesList returns null, and sorts the list
		/// with the default string comparer when it has more than one entry.
		/// </summary>
		public List<string> GetTypes()
		{
			List<string> alTypes = null;

			// Start PA application and ask for the Stock Types list
			LabelManager2.Application objLabelApplication = Wizard.Application;
			LabelManager2.FormatSystem objFormatSystem = objLabelApplication.FormatSystem();
			if (objFormatSystem != null)
			{
				LabelManager2.Strings stockTypes = objFormatSystem.TypesList();
				if (stockTypes != null)
				{
					alTypes = new List<string>(stockTypes.Count);
					for (int i = 0; i < stockTypes.Count; ++i)
					{
						// The COM Strings collection is indexed from 1, so item i+1 is read for
						// list position i.
						alTypes.Add(stockTypes.Item(i + 1));
					}
					// The wrapper for each COM object is released as soon as its contents have
					// been copied.
					Marshal.ReleaseComObject(stockTypes);
				}
				Marshal.ReleaseComObject(objFormatSystem);
			}

			if (alTypes == null)
			{
				alTypes = new List<string> { };
			}
			if (alTypes.Count > 1)
				alTypes.Sort();

			return alTypes;
		}

		/// <summary>
		/// Works like GetTypes but lists the stock names for the given type. The result is empty
		/// when no list comes back.
		/// </summary>
		public List<string> GetNames(string Type)
		{
			List<string> alNames = null;

			// Start PA application and ask for the Stock Type's list of Names
			LabelManager2.Application objLabelApplication = Wizard.Application;
			LabelManager2.FormatSystem objFormatSystem = objLabelApplication.FormatSystem();
			if (objFormatSystem != null)
			{
				LabelManager2.Strings stockNames = objFormatSystem.NamesList(Type);
				if (stockNames != null)
				{
					alNames = new List<string>(stockNames.Count);
					for (int i = 0; i < stockNames.Count; ++i)
					{
						alNames.Add(stockNames.Item(i + 1));
					}
					Marshal.ReleaseComObject(stockNames);
				}
				Marshal.ReleaseComObject(objFormatSystem);
			}

			if (alNames == null)
			{
				alNames = new List<string> { };
			}
			if (alNames.Count > 1)
				alNames.Sort();

			return alNames;
		}
		#endregion Stock types and names
	} // class DocumentStockWizardPage
} // namespace VelreDex
