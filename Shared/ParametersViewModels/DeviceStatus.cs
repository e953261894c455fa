/*
 * Plain data holder for the device's general status as eight independent bool flags, all false by
 * default and raising no change notifications.
 */
using System.Diagnostics.CodeAnalysis;

namespace Shared.ParametersViewModels
{
public class DeviceStatus
    {
        #region Properties

        public bool DeviceFaulty { get; set; }

        public bool ConfigurationChanged { get; set; }

        public bool ColdStart { get; set; }

        public bool AdditionalDeviceStatusAvailable { get; set; }

        public bool AnalogOutputFixed { get; set; }

        public bool AnalogOutputInSaturation { get; set; }

        public bool SecondaryVariableOutOfRange { get; set; }

        public bool PrimaryVariableOutOfRange { get; set; }

        #endregion
    }
}
