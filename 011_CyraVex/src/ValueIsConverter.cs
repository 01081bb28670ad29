using System;
using System.Globalization;
using System.Windows.Data;

namespace CyraVex
{
    /// <summary>
    /// True when the bound value (an enum member, for example) has the name given as
    /// ConverterParameter; lets a page enable or check a control for one data source or type.
    /// Back: a checked radio button sets the value named by ConverterParameter.
    /// </summary>
    public class ValueIsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && parameter != null && value.ToString() == parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool) || !(bool)value || parameter == null)
                return Binding.DoNothing;
            return targetType.IsEnum ? Enum.Parse(targetType, parameter.ToString()) : System.Convert.ChangeType(parameter, targetType, culture);
        }
    }
}
