using System;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Shared.Infrastructure;
using Shared.Messages;

namespace Shared
{
    /// <summary>
    /// Base of a device screen: sends request messages to the DTM and hands successful responses to
    /// the screen.
    /// </summary>
    public abstract class DeviceUiFunction : UiFunctionBase
    {
        protected DeviceViewModel _viewModel;
        protected string _operationsGroupName;
        protected bool _isDisconnectionInProgress;

        protected FdtList<DtmResponseMessage> SendRequests(FdtList<DtmRequestMessage> requests)
        {
            return _dtmUiMessaging.EndSendMessages(_dtmUiMessaging.BeginSendMessages(requests, null, null, null));
        }

        /// <summary>
        /// Sends the request in an operation of the screen's group, so Close can cancel and wait
        /// for it. Nothing is sent while a disconnection is in progress. A failed response is
        /// reported to the screen's messages under the description, on the UI thread.
        /// </summary>
        protected void StartSendOperation<TParams, TResponse>(string name, string description, DtmRequestMessage request,
            DeviceParametersContainer<TParams> container, Action<TResponse> onSuccess = null)
            where TResponse : DtmResponseMessageWithSuccessStatus
        {
            var operation = new DtmOperation(name, context =>
            {
                if (_isDisconnectionInProgress)
                    return;

                var responses = SendRequests(new FdtList<DtmRequestMessage> { request });

                if (responses.Count == 1 && responses[0] is TResponse response && response.IsSuccessful)
                {
                    onSuccess?.Invoke(response);
                }
                else
                {
                    _dtmOperation.Start(_operationsGroupName, new DtmOperation(name, uiContext => _viewModel.AddMessage(description + ". Ошибка.", true)),
                        DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.UiThread);
                }
            });

            _dtmOperation.Start(_operationsGroupName, operation, DtmOperationExecutionType.Asynchronous);
        }
    }
}
