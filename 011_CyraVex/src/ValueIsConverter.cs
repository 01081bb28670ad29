using System;
using System.Globalization;
using System.Windows.Data;

namespace CyraVex
{
    /// <summary>
    /// True when the bound value (an enum member, for example) has the name given as
    /// ConverterParameter; lets a page enable or check a control for one data source or type.
    /// </summary>
    public class ValueIsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && parameter != null && value.ToString() == parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
