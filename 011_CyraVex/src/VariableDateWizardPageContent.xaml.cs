/*
 * When the printer-clock box is cleared and the VariableDescriptionDate allows a fixed offset, the
 * text in ValueOffset is parsed. An in-range result is then written to DateOffset and to the
 * control, and the control's invalid mark is cleared.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VelreDex;
using Dravenex.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for VariableDateWizardPageContent.xaml
    /// </summary>
    public partial class VariableDateWizardPageContent : UserControl
    {
        public VariableDateWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void ChkPrinterClock_Unchecked(object sender, RoutedEventArgs e)
        {
            VariableDescriptionDate descr = this.DataContext as VariableDescriptionDate;
            if(descr != null && descr.IsFixedOffsetEnabled)
            {
                try
                {
                    // Text that is not a number or overflows Int32 throws here and is caught
                    // below, leaving DateOffset unchanged.
                    Int32 iValueOffset = Int32.Parse(ValueOffset.Text);
                    // Both bounds are inclusive: with Minimum -30 and Maximum 30, "30" is applied
                    // and "31" is ignored.
                    if (iValueOffset >= descr.DateOffsetDescriptor.Minimum && iValueOffset <= descr.DateOffsetDescriptor.Maximum)
                    {
                        ValueOffset.ClearValueInvalid();
                        descr.DateOffset = iValueOffset;
                        ValueOffset.Value = iValueOffset;
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
