/*
 * Multi-binding converter that turns a device identifier and a differential flag into a display
 * name for the device type. values[0] must be a DeviceId and, except in one case, values[1] must
 * be a bool. Any cast or index failure is caught and yields null, and so does an identifier not
 * listed in the switch.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using Shared.Enums;

namespace Shared.Converters
{
public class GetDeviceTypeNameConverter : IMultiValueConverter
    {
        #region IMultiValueConverter implementation

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var deviceId = (DeviceId)values[0];
                // A single-value binding is accepted only for ID_F_H7, whose name does not depend
                // on the flag. With a single value and any other identifier, reading values[1]
                // throws, and the catch returns null.
                if (values.Length == 1 && deviceId == DeviceId.ID_F_H7)
                {
                    return @"ИД-F";
                }
                else 
                { 
                    var isDifferential = (bool) values[1];

                    switch (deviceId)
                    {
                        case DeviceId.PI001_PE_H5:
                        case DeviceId.PI001_PE_H7:
                            return isDifferential ? @"ПИ-001-УПЕ" : @"ПИ-001-ПЕ";
                        case DeviceId.PI001_PS_H5:
                        case DeviceId.PI001_PS_H7:
                            return isDifferential ? @"ПИ-001-УПС" : @"ПИ-001-ПС";
                        case DeviceId.PI001_UP_OLD_H7:
                            return @"ПИ-001-УП";
                        case DeviceId.ID_F_H7:
                            return @"ИД-F";
                        default:
                            return null;
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
