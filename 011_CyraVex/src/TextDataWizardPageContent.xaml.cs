/*
 * Drives a text wizard page whose data context is a TextDescription. On load, focus goes to
 * DataSourceCombo, or to FixedDataTextBox with its text selected when the data source is Fixed. On
 * each selection change while the source reads Fixed, a non-empty FixedValue is copied into
 * TextValue.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VelreDex;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for TextDataWizardPageContent.xaml
    /// </summary>
    public partial class TextDataWizardPageContent : UserControl
    {
        public TextDataWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataSourceCombo.Focus();
            TextDescription descr = this.DataContext as TextDescription;
            if (descr != null)
            {
                if (descr.Data.DataSource == ObjectData.enumObjectDataSource.Fixed)
                {
                    FixedDataTextBox.Select(0, FixedDataTextBox.Text.Length);
                    FixedDataTextBox.Focus();
                }
            }
        }

        private void DataSourceCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TextDescription descr = this.DataContext as TextDescription;
            if (descr != null)
            {
                // A null or empty FixedValue skips the copy, the selection and the focus move, so
                // TextValue keeps its previous content.
                if (descr.Data.DataSource == ObjectData.enumObjectDataSource.Fixed && !String.IsNullOrEmpty(descr.Data.FixedValue))
                {
                    descr.TextValue = descr.Data.FixedValue;
                    FixedDataTextBox.Select(0, FixedDataTextBox.Text.Length);
                    FixedDataTextBox.Focus();
                }
            }
        }
    }
}
