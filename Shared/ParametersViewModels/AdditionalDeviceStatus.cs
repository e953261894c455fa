/*
 * Plain data holder for the extended device status as independent bool flags. They cover short and
 * open circuits of the sensing elements, damaged settings sectors, CRC errors, memory faults, the
 * watchdog, out-of-range conditions and write protection. It raises no change notifications, so
 * bindings see new values only when the object is replaced.
 */
using System.Diagnostics.CodeAnalysis;

namespace Shared.ParametersViewModels
{
public class AdditionalDeviceStatus
    {
        #region Properties

        public bool PrimarySensitiveElementInShortCurcuit { get; set; }

        public bool PrimarySensitiveElementInOpenCurcuit { get; set; }

        public bool SecondarySensitiveElementInShortCurcuit { get; set; }

        public bool SecondarySensitiveElementInOpenCurcuit { get; set; }

        public bool ThermopairColdJunctionDisabled { get; set; }

        public bool CoreTemperatureOutOfRange { get; set; }

        public bool DeviceSettingsSectorDamaged { get; set; }

        public bool ReserveDeviceSettingsSectorDamaged { get; set; }

        public bool FactorySettingsSectorDamaged { get; set; }

        public bool SoftwareCrcError { get; set; }

        public bool MetrologicSoftwareCrcError { get; set; }

        public bool RomDamaged { get; set; }

        public bool RamDamaged { get; set; }

        public bool WatchdogWorked { get; set; }

        public bool EnvironmentParametersOutOfRange { get; set; }

        public bool WriteProtectionEnabled { get; set; }

        #endregion
    }
}
