/*
 * Shows trim controls only for a MelvizaDeviceInfo that reports trims and has software version 11
 * or later. Every other value, including null, collapses them, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Melviza.Device.Dtm.ParametersViewModels;

namespace Melviza.Dtm.UserInterface.Converters
{
    public class TrimsVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both conditions must hold: trims on version 10 give Collapsed, and version 12
            // without trims also gives Collapsed.
            if (value is MelvizaDeviceInfo asDeviceInfoParameters &&
                asDeviceInfoParameters.IsThereTrims &&
                asDeviceInfoParameters.SoftwareVersion >= 11)
                return Visibility.Visible;
            // Also covers null and any value that is not MelvizaDeviceInfo.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
