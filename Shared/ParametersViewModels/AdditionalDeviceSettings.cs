/*
 * View model holding an assembly number, entered through a validated UintInput, and a polling
 * address byte that raises change notification.
 */
using System.Diagnostics.CodeAnalysis;

namespace Shared.ParametersViewModels
{
public class AdditionalDeviceSettings : ViewModelBase
    {
        #region Fields

        private byte _pollingAddressToWrite;

        #endregion

        #region Properties

        public UintInput AssemblyNumberInput { get; set; }

        public byte PollingAddressToWrite
        {
            get { return _pollingAddressToWrite; }
            // Because the type is byte, the address can only range from 0 to 255.
            set { this.SetAndNotifyProperty(ref _pollingAddressToWrite, value); }
        }

        #endregion

        public AdditionalDeviceSettings()
        {
            AssemblyNumberInput = new UintInput();
            // Returns null when the value is accepted. 16777215 itself passes and 16777216 is
            // rejected.
            AssemblyNumberInput.SetValidator(value =>
            {
                if (value > 16777215u)
                    return "Значение не может быть больше чем 16777215 (24-битное число).";

                return null;
            });
        }
    }
}
