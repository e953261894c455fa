/*
 * Turns a batch of UI request messages into response messages inside one DTM operation on the
 * component. The messages are handled one at a time, in order, by ProcessUiMessage, whose handling
 * comes from a derived class. KnownMessageTypes also comes from a derived class, through
 * GetKnownMessageTypes. Cancellation is checked between messages.
 */
using System;
using System.Collections.Generic;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;

namespace Shared.Infrastructure
{
    public class UserInterfaceConnectorBase : IUserInterfaceConnector
    {
        private readonly IDtmComponent _dtmComponent;

        /// <summary>
        /// Calls GetKnownMessageTypes on every access, so each read gets a freshly returned list.
        /// </summary>
        public IEnumerable<Type> KnownMessageTypes => GetKnownMessageTypes();

        public UserInterfaceConnectorBase(IDtmComponent dtmComponent)
        {
            _dtmComponent = dtmComponent ?? throw new ArgumentNullException(nameof(dtmComponent));
        }

        public IAsyncResult BeginProcessMessages(IEnumerable<DtmRequestMessage> requestMessages,
            ProgressCallback<FdtList<DtmResponseMessage>> progressCallback,
            AsyncCallback callback,
            object asyncState)
        {
            var operation = new DtmOperation<FdtList<DtmResponseMessage>>("BeginProcessMessages",
                (context, cancellation) =>
                {
                    var responseMessages = new FdtList<DtmResponseMessage>();
                    // requestMessages is enumerated here, when the operation runs, not when
                    // BeginProcessMessages is called.
                    foreach (var request in requestMessages)
                    {
                        // Cancellation is checked before each message, so a message already being
                        // processed still completes. For example, with three requests and
                        // cancellation seen before the second, the result holds one response.
                        if (cancellation.IsCancellationRequested)
                        {
                            break;
                        }

                        responseMessages.Add(ProcessUiMessage(request));
                    }

                    return responseMessages;
                }, callback, asyncState);

            _dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.SingleParallelExecution);

            return operation;
        }

        public void CancelProcessMessages(IAsyncResult asyncResult)
        {
            DtmOperation.Cancel(asyncResult);
        }

        public IEnumerable<DtmResponseMessage> EndProcessMessages(IAsyncResult asyncResult)
        {
            // Returns the responses gathered by the operation, which may be fewer than the
            // requests if it was cancelled.
            return DtmOperation<FdtList<DtmResponseMessage>>.End(asyncResult);
        }

        public void RegisterUserInterface(int functionId, Guid invokeId)
        {
        }

        public void UnregisterUserInterface(Guid invokeId)
        {
        }

        public virtual DtmResponseMessage ProcessUiMessage(DtmRequestMessage request)
        {
            throw new NotImplementedException();
        }

        public virtual List<Type> GetKnownMessageTypes()
        {
            throw new NotImplementedException();
        }

    }

}
