/*
 * Turns a byte step into a percentage by multiplying by 0.2, so step 25 reads as 5.0 and step 50
 * as 10.0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Melviza.Dtm.UserInterface.Converters
{
    public class SqrtValuesToPercentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the target unchanged instead of showing zero.
            if (value == null)
                return Binding.DoNothing;
            // Unboxing requires a boxed byte, so an int value would throw.
            var asSqrtValue = (byte) value;
            return asSqrtValue * 0.2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
