/*
 * Runs batches of DTM request messages as asynchronous operations on the device model's DTM
 * component. BeginProcessMessages wraps a loop over the requests in a DtmOperation and starts it.
 * EndProcessMessages and CancelProcessMessages pass the returned handle to DtmOperation's static
 * End and Cancel. Inside the operation, ProcessDtmMessage handles each request in turn, and only
 * set-device-address requests are recognised.
 */
using System;
using System.Collections.Generic;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Functions;
using Melviza.Dtm.Device;
using Shared.Messages;

namespace Melviza.Device.Dtm
{
    internal class DtmMessageConnector : IDtmMessageConnector
    {
        /// <summary>
        /// Supplies the DTM component, the frame UI and the function lookup; the constructor
        /// rejects null.
        /// </summary>
        private readonly DeviceModel _deviceModel;

        public DtmMessageConnector(DeviceModel deviceModel)
        {
            _deviceModel = deviceModel ?? throw new ArgumentNullException(nameof(deviceModel));
        }


        public IEnumerable<Type> KnownMessageTypes => GetMessageTypes();


        public IAsyncResult BeginProcessMessages(IEnumerable<DtmRequestMessage> requestMessages,
            ProgressCallback<FdtList<DtmResponseMessage>> progressCallback, AsyncCallback callback, object asyncState)
        {
            // The request sequence is enumerated only when the operation body runs, and responses
            // keep request order.
            var result = new DtmOperation<IEnumerable<DtmResponseMessage>>(
                nameof(DtmMessageConnector) + "." + nameof(BeginProcessMessages), context =>
                {
                    var responses = new List<DtmResponseMessage>();

                    foreach (var requestMessage in requestMessages)
                    {
                        responses.Add(ProcessDtmMessage(requestMessage));
                    }

                    return responses;
                }, callback, asyncState);

            // The returned result is the handle that End and Cancel expect.
            _deviceModel.DtmComponent.DtmOperation.Start(result, DtmOperationExecutionType.Asynchronous);


            return result;
        }


        public void CancelProcessMessages(IAsyncResult asyncResult) => DtmOperation.Cancel(asyncResult);


        public IEnumerable<DtmResponseMessage> EndProcessMessages(IAsyncResult asyncResult) =>
            DtmOperation<IEnumerable<DtmResponseMessage>>.End(asyncResult);


        private DtmResponseMessage ProcessDtmMessage(DtmRequestMessage request)
        {
            switch (request)
            {
                case SetDeviceAddressRequestMessage _:
                {
                    UiFunction function = _deviceModel.FunctionByIdDictionary[2];
                    // Begin is followed at once by End, so this request does not return until the
                    // modal UI has finished.
                    var operationResult = _deviceModel.DtmComponent.FrameApplication.FrameUi.BeginOpenDtmUiModal(function, null, null);
                    _deviceModel.DtmComponent.FrameApplication.FrameUi.EndOpenDtmUiModal(operationResult);

                    return new SetDeviceAddressResponseMessage();
                }

                default:
                    // Any other request type throws here, so the loop stops and no list is
                    // returned for the batch.
                    throw new FdtInvalidStateException();
            }


        }


        /// <summary>
        /// Builds a new list on every read of KnownMessageTypes.
        /// </summary>
        private IEnumerable<Type> GetMessageTypes()=>new List<Type>
        {
            typeof(SetDeviceAddressRequestMessage),
            typeof(SetDeviceAddressResponseMessage)
        };
    }
}
