/*
 * Serves instance data requests with fixed empty results, each produced inside a DTM operation
 * started on the component. Data info is a new DataInfo, and reads and writes ignore their
 * requests and return an empty response list. Every operation follows the same Begin, Cancel, End
 * pattern on the returned IAsyncResult. The data always reports itself as not modified.
 */
using System;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.DataAccess;

namespace Shared.Infrastructure
{
    public class InstanceDataDummy : IInstanceData
    {
        /// <summary>
        /// Used to start each operation and to read the system tag sent with DataInfoChanged.
        /// Unlike PortsDummy, the constructor does not check it for null.
        /// </summary>
        private readonly IDtmComponent _dtmComponent;

        public InstanceDataDummy(IDtmComponent dtmComponent)
        {
            _dtmComponent = dtmComponent;
        }

        #region Implementation of IData

        public IAsyncResult BeginGetDataInfo(ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            // Each call yields a new, empty DataInfo, so callers never share an instance.
            var operation = new DtmOperation<DataInfo>("IInstanceData.BeginGetDataInfo", (context, cancellationToken) => new DataInfo(), callback, asyncState);

            _dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.SingleParallelExecution);

            return operation;
        }

        public void CancelGetDataInfo(IAsyncResult asyncResult)
        {
            DtmOperation.Cancel(asyncResult);
        }

        public DataInfo EndGetDataInfo(IAsyncResult asyncResult)
        {
            return DtmOperation<DataInfo>.End(asyncResult);
        }

        public event DataInfoChangedEventHandler DataInfoChanged;

        private void OnDataInfoChanged(FdtList<IdReference> changedData)
        {
            // Sends the component's DTM system tag together with the changed ids. If nothing is
            // subscribed, nothing happens.
            DataInfoChanged?.Invoke(_dtmComponent.RuntimeInformation.DtmSystemTag, changedData);
        }
        #endregion

        #region Implementation of IInstanceData

        public IAsyncResult BeginRead(FdtList<ReadRequest> readRequests, ProgressCallback<FdtList<ResponseInfo>> progress, AsyncCallback callback, object asyncState)
        {
            // The request list is not read; the result is always an empty response list, whatever
            // readRequests holds.
            var operation = new DtmOperation<FdtList<ResponseInfo>>("IInstanceData.BeginRead", (context, cancellationToken) => new FdtList<ResponseInfo>(), callback, asyncState);

            _dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.SingleParallelExecution);

            return operation;
        }

        public void CancelRead(IAsyncResult asyncResult)
        {
            DtmOperation.Cancel(asyncResult);
        }

        public FdtList<ResponseInfo> EndRead(IAsyncResult asyncResult)
        {
            return DtmOperation<FdtList<ResponseInfo>>.End(asyncResult);
        }

        public IAsyncResult BeginWrite(FdtList<WriteRequest> writeRequests, ProgressCallback<FdtList<ResponseInfo>> progress, AsyncCallback callback, object asyncState)
        {
            // As with reads, the write requests are not applied and the response list is always
            // empty.
            var operation = new DtmOperation<FdtList<ResponseInfo>>("IInstanceData.BeginWrite", (context, cancellationToken) => new FdtList<ResponseInfo>(), callback, asyncState);

            _dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.SingleParallelExecution);

            return operation;
        }

        public void CancelWrite(IAsyncResult asyncResult)
        {
            DtmOperation.Cancel(asyncResult);
        }

        public FdtList<ResponseInfo> EndWrite(IAsyncResult asyncResult)
        {
            return DtmOperation<FdtList<ResponseInfo>>.End(asyncResult);
        }

        /// <summary>
        /// Always NotModified, however many writes are made.
        /// </summary>
        public ModificationInDtm ModifiedInDtm => ModificationInDtm.NotModified;
        public event ModifiedInDtmChangedEventHandler ModifiedInDtmChanged;
        public event DataInfoChangedEventHandler DataValueChanged;

        #endregion
    }
}
