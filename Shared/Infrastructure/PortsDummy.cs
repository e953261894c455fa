/*
 * Answers port information requests with a new, empty PortInfo, produced inside a DTM operation
 * started on the component. The caller completes it through EndGetPortInfo with the returned
 * IAsyncResult.
 */
using System;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Network;

namespace Shared.Infrastructure
{
    public class PortsDummy : IPorts
    {
        private readonly IDtmComponent _dtmComponent;

        public PortsDummy(IDtmComponent dtmComponent)
        {
            // A null component is rejected here, so a missing component fails at construction and
            // not when a port request starts.
            _dtmComponent = dtmComponent ?? throw new ArgumentNullException(nameof(dtmComponent));
        }

        #region Implementation of IPorts

        public IAsyncResult BeginGetPortInfo(AsyncCallback callback, object asyncState)
        {
            var operation = new DtmOperation<PortInfo>("GetPortInfo", context => new PortInfo(), callback, asyncState);

            _dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.SingleParallelExecution);

            return operation;
        }

        public PortInfo EndGetPortInfo(IAsyncResult asyncResult)
        {
            return DtmOperation<PortInfo>.End(asyncResult);
        }

        #endregion
    }
}
