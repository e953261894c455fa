/*
 * WPF one-way value converter that converts both the bound value and the parameter with
 * System.Convert.ToInt32 and returns 1, -1 or 0 as a three-way comparison of value against
 * parameter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace Shared.Converters
{
public class CheckIsIntValueGreaterThanConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var intValue = System.Convert.ToInt32(value);
            var intParameter = System.Convert.ToInt32(parameter);

            // Example: value 7 with parameter "5" gives 1, and value 5 with parameter 5 gives 0.
            if (intValue > intParameter)
            {
                return 1;
            }

            if (intValue < intParameter)
            {
                return -1;
            }

            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
