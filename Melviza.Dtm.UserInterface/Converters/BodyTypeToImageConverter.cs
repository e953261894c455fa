/*
 * Turns a MelvizaBodyType value into a pack URI string that points to its picture in the Images
 * folder of the Shared assembly. It is meant for one-way bindings, since ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Melviza.Device.Dtm.Enums;

namespace Melviza.Dtm.UserInterface.Converters
{
    public class BodyTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws if value is null or is not a boxed MelvizaBodyType.
            switch ((MelvizaBodyType) value)
            {
                case MelvizaBodyType.T:
                    return _uri + "ID_T.png";
                case MelvizaBodyType.Ti:
                    return _uri + "ID_Ti.png";
                case MelvizaBodyType.N:
                    // The image file names do not all match the enum names, for example N uses
                    // ID_N1.png and TR_N1 uses ID_Tr.png.
                    return _uri + "ID_N1.png";
                case MelvizaBodyType.TR_N1:
                    return _uri + "ID_Tr.png";
                default:
                    // Any other body type yields null, so no image is shown.
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each file name is appended to this prefix as a plain string, not as a Uri object.
        /// </summary>
        private static readonly string _uri = "pack://application:,,,/Shared;component/Images/";
    }
}
