/*
 * One-way converter that passes any enum value to the GetDescription extension and returns its
 * result; a value that is not an enum, including null, gives null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace Shared.Converters
{
public class GetEnumDescriptionConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var enumValue = value as Enum;
            if (enumValue != null)
            {
                return enumValue.GetDescription();
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported and always throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
