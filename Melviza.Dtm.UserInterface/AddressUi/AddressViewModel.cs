using System;
using System.Collections.Generic;
using Shared;

namespace Melviza.Dtm.UserInterface.AddressUi
{
    /// <summary>
    /// View model of the address dialog: the addresses the device accepts, the one chosen and the
    /// result of the last change.
    /// </summary>
    public class AddressViewModel : ViewModelBase
    {
        private readonly AddressFunction _function;
        private IEnumerable<int> _addresses = new List<int>();
        private int _selectedAddress;
        private string _result;

        public AddressViewModel(AddressFunction function)
        {
            _function = function ?? throw new ArgumentNullException(nameof(function));
            // The address is read when the command runs, so the one chosen at that moment is sent.
            ChangeDeviceAddressCommand = new RelayCommand(_ => _function.ChangeDeviceAddress(SelectedAddress));
        }

        /// <summary>
        /// Replaced as a whole once the polling address range is known.
        /// </summary>
        public IEnumerable<int> Addresses
        {
            get => _addresses;
            set => SetAndNotifyProperty(ref _addresses, value);
        }

        public int SelectedAddress
        {
            get => _selectedAddress;
            set => SetAndNotifyProperty(ref _selectedAddress, value);
        }

        /// <summary>
        /// Text shown under the button after an address change.
        /// </summary>
        public string Result
        {
            get => _result;
            set => SetAndNotifyProperty(ref _result, value);
        }

        public RelayCommand ChangeDeviceAddressCommand { get; }
    }
}
