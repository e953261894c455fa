using System.Collections.Generic;
using System.Linq;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Network.Hart;
using Shared.Infrastructure;
using Shared.Messages;

namespace Melviza.Dtm.UserInterface.AddressUi
{
    /// <summary>
    /// The "Сменить адрес" dialog (function 2 of the device model), opened modally when the modem
    /// sets its children's addresses: offers the polling addresses the device accepts and sets the
    /// chosen one.
    /// </summary>
    [DtmUserInterfaceFunctionAttribute(functionInstanceVersion: 1)]
    [DtmUserInterfaceFunctionControl(functionUiType: Fdt.Deployment.UiControlType.Dialog)]
    public class AddressFunction : UiFunctionBase
    {
        /// <summary>
        /// Both operations run in this group, so Close can wait for them.
        /// </summary>
        private static readonly string _operationsGroupName = "addressOperationsGroup";
        private AddressViewModel _viewModel;

        protected override object CreateUserInterface()
        {
            _viewModel = new AddressViewModel(this);
            return new AddressView { DataContext = _viewModel };
        }

        /// <summary>
        /// Asks the device DTM for its polling address range: a single-address device gets only 0,
        /// otherwise 0..63 are offered. Any other reply leaves the list empty.
        /// </summary>
        public override void ControlLoaded()
        {
            var operation = new DtmOperation("GetPollingAddressRange", context =>
            {
                var asyncResult = _dtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage>
                {
                    new GetPollingAddressRangeRequestMessage()
                }, null, null, null);
                var messages = _dtmUiMessaging.EndSendMessages(asyncResult);
                if (messages.Count == 1 && messages[0] is GetPollingAddressRangeResponseMessage rangeResponse)
                {
                    _viewModel.Addresses = rangeResponse.AddressRange == HartNetworkData.PollingAddressRangeSelection.SingleAddressOnly
                        ? new List<int> { 0 }
                        : Enumerable.Range(0, 64).ToList();
                    // Raised again once the list exists, so the view shows address 0 as chosen.
                    _viewModel.SelectedAddress = 0;
                }
            });
            _dtmOperation.Start(_operationsGroupName, operation, DtmOperationExecutionType.Single);
        }

        /// <summary>
        /// The response carries no success flag, so only its arrival is reported.
        /// </summary>
        public void ChangeDeviceAddress(int address)
        {
            var operation = new DtmOperation("ChangeDeviceAddress", context =>
            {
                var asyncResult = _dtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage>
                {
                    new ChangeDeviceAddressRequestMessage(address)
                }, null, null, null);
                var messages = _dtmUiMessaging.EndSendMessages(asyncResult);
                _viewModel.Result = messages.Count == 1 && messages[0] is ChangeDeviceAddressResponseMessage
                    ? "Адрес устройства изменён на " + address + "."
                    : "Не удалось сменить адрес устройства.";
            });
            _dtmOperation.Start(_operationsGroupName, operation, DtmOperationExecutionType.Single);
        }

        /// <summary>
        /// Waits for a pending change, so the dialog's caller sees the new address once it closes.
        /// </summary>
        protected override void Close()
        {
            _dtmOperation.WaitAll(_operationsGroupName);
        }
    }
}
