/*
 * Shows a serial-port settings screen and relays the user's choices to the driver as request
 * messages. When the control loads, one operation asks the driver whether it is connected. If it
 * is not, a self-rescheduling scan refreshes the list of COM ports about once a second.
 * Connection-status events update the view model and can start the scan again while the view is
 * open. Close stops the scan and waits for its operations to finish, and the Change methods each
 * send one request message in a background operation.
 */
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using MireFen.Dtm.Messages;
using Shared;
using Shared.Infrastructure;
using Shared.Messages;
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace MireFen.Dtm.UserInterface.MireFenUi
{
    [DtmUserInterfaceFunction(DtmUserInterfaceFunctionType.Standard)]
    [DtmUserInterfaceFunctionControl(Fdt.Deployment.UiControlType.DtmUi)]
    public class MireFenFunction : UiFunctionBase
    {
        /// <summary>
        /// Only scan steps are started under this group, so Close can wait for them alone.
        /// </summary>
        private static readonly string _functionOperationsGroupName = "functionOperationsGroup";
        private MireFenViewModel _viewModel;
        /// <summary>
        /// Set in ControlLoaded and cleared in Close, it keeps connection events from starting a
        /// scan after the view has closed.
        /// </summary>
        private bool _isViewOpened;
        /// <summary>
        /// Each scan step reads this before it does any work, so clearing it ends the chain after
        /// the step that is already running.
        /// </summary>
        private bool _continuePortScan;

        public override void ControlLoaded()
        {
            _isViewOpened = true;
            // Sends one status request and blocks this operation in EndSendMessages until the
            // reply list comes back.
            var operation = new DtmOperation("CheckMireFenConnectionStatus", (context, cancellation) =>
            {
                var asyncResult = _dtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage>()
                {
                    new CheckConnectionStatusRequestMessage()
                }, null, null, null);
                var messages = _dtmUiMessaging.EndSendMessages(asyncResult);
                CheckConnectionStatusResponseMessage checkConnectionStatusResponseMessage;
                // The view model changes only when the reply list holds exactly one status
                // response. With any other reply, IsConnected keeps its value and no scan starts.
                if (messages.Count == 1 && (checkConnectionStatusResponseMessage = messages[0] as CheckConnectionStatusResponseMessage) != null)
                {
                    _viewModel.IsConnected = checkConnectionStatusResponseMessage.IsConnected;
                    if (!checkConnectionStatusResponseMessage.IsConnected)
                    {
                        StartScanComPorts();
                    }
                }
            });
            _uiComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Single);
        }

        protected override object CreateUserInterface()
        {
            // The view model's constructor at once calls this instance's Change methods to send
            // the default settings.
            _viewModel = new MireFenViewModel(this);
            return new MireFenView
            {
                DataContext = _viewModel
            };
        }

        private void StartScanComPorts()
        {
            _continuePortScan = true;
            ScanComPorts();
        }

        private void ScanComPorts()
        {
            // Each step replaces the port list, sleeps 1000 ms on the operation's thread, and then
            // queues the next step as a new operation in the same group. For example, if Close
            // clears the flag during the sleep, the queued step returns at its first check without
            // touching the list.
            var operation = new DtmOperation("ScanComPorts", context =>
            {
                if (!_continuePortScan)
                    return;
                _viewModel.AvailableComPorts = SerialPort.GetPortNames().ToList();
                Thread.Sleep(1000);
                ScanComPorts();
            });
            _uiComponent.DtmOperation.Start(_functionOperationsGroupName, operation, DtmOperationExecutionType.Single);
        }

        public void ChangeComPort(string comPort)
        {
            var operation = new DtmOperation("ChangeComPort", context =>
            {
                var asyncResult = _dtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage>()
                {
                    new ChangeComPortRequestMessage(comPort)
                }, null, null, null);
                // The reply is discarded, so a failed change is not reported back to the view
                // model.
                _dtmUiMessaging.EndSendMessages(asyncResult);
            });
            _dtmOperation.Start(operation, DtmOperationExecutionType.Single);
        }

        public void ChangeCommunicationTimeoutInSeconds(int communicationTimeoutInSeconds)
        {
            var operation = new DtmOperation("ChangeCommunicationTimeoutInSeconds", context =>
            {
                var asyncResult = _dtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage>()
                {
                    new ChangeCommunicationTimeoutInSecondsRequestMessage(communicationTimeoutInSeconds)
                }, null, null, null);
                _dtmUiMessaging.EndSendMessages(asyncResult);
            });
            _dtmOperation.Start(operation, DtmOperationExecutionType.Single);
        }

        public void ChangeCommunicationRetriesNumber(int communicationRetriesNumber)
        {
            var operation = new DtmOperation("ChangeCommunicationRetriesNumber", context =>
            {
                var asyncResult = _dtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage>()
                {
                     new ChangeCommunicationRetriesNumberRequestMessage(communicationRetriesNumber)
                }, null, null, null);
                _dtmUiMessaging.EndSendMessages(asyncResult);
            });
            _dtmOperation.Start(operation, DtmOperationExecutionType.Single);
        }

        public void ChangeMasterType(Enums.MasterType masterType)
        {
            var operation = new DtmOperation("ChangeMasterType", context =>
            {
                var asyncResult = _dtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage>()
                {
                    new ChangeMasterTypeRequestMessage(masterType)
                }, null, null, null);
                _dtmUiMessaging.EndSendMessages(asyncResult);
            });
            _dtmOperation.Start(operation, DtmOperationExecutionType.Single);
        }

        protected override void Close()
        {
            // Cleared first so a disconnect event arriving during the wait starts no new scan.
            _isViewOpened = false;
            _continuePortScan = false;
            // Operations started without this group name, such as the Change requests and the
            // status check, are not waited for here.
            _dtmOperation.WaitAll(_functionOperationsGroupName);
        }

        protected override void ProcessDtmEvents(FdtList<DtmEventMessage> eventMessages)
        {
            foreach (var eventMessage in eventMessages)
            {
                switch (eventMessage)
                {
                    case UpdateConnectionStatusMessage connectionStatusMessage:
                        _viewModel.IsConnected = connectionStatusMessage.IsConnected;
                        // After Close, a disconnect only updates IsConnected and starts no scan.
                        if (!_viewModel.IsConnected && _isViewOpened)
                        {
                            StartScanComPorts();
                        }
                        break;
                    default:
                        // Any other event type throws, so the remaining messages in the same list
                        // are not processed.
                        throw new InvalidOperationException();
                }
            }
        }
    }
}
