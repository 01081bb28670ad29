using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace CyraVex
{
    /// <summary>
    /// Wraps a bound list in a ListCollectionView, so that a wizard page can filter the items of a
    /// list through its ItemsSource (VariableBasicsWizardPage.SetData).
    /// </summary>
    public class ListCollectionViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IList list = value as IList;
            return list != null ? new ListCollectionView(list) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
