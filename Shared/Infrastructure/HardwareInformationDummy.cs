/*
 * Answers hardware scan requests with one HART scan result that is built once in the constructor.
 * Each scan runs as a DTM operation on the component. The operation checks the requested protocol
 * id and hands back that same stored result every time. Cancel and End act on the IAsyncResult
 * returned by BeginHardwareScan.
 */
using System;
using Fdt;
using Fdt.Communication.Hart;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Hart;
using Fdt.Dtm.Network.Hart;
using Fdt.Hart;

namespace Shared.Infrastructure
{
    public class HardwareInformationDummy : IHardwareInformation
    {
        private readonly IDtmComponent _dtmComponent;
        private readonly DeviceScanInfo _deviceScanInfo;

        public HardwareInformationDummy(IDtmComponent dtmComponent)
        {
            _dtmComponent = dtmComponent;

            // Describes one HART device at short-frame address 0 with an FSK physical layer. Every
            // successful scan returns this same instance.
            _deviceScanInfo = new DeviceScanInfo<HartDeviceScanInfo>(new HartDeviceScanInfo(
                HartBasicInfo.ProtocolId,
                new HartDeviceAddress(
                    0x00,
                    "tag",
                    "tag",
                    HartDeviceAddress.AddressingModeSelection.ShortFrameAddress,
                    new HartLongAddress()
                ),
                0x00,
                0, 0, 0, 0, 0, 0, 0, 0,
                HartInfo.CreatePhysicalLayerFsk(),
                0
            ));
        }

        #region Implementation of IHardwareInformation

        public IAsyncResult BeginHardwareScan(Guid protocolId, ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            var operation = new DtmOperation<DeviceScanInfo>("BeginHardwareScan",
                context =>
                {
                    // Only the HART protocol id is accepted; any other id makes the operation fail
                    // with FdtOperationFailedException inside the operation instead of in this
                    // call.
                    if (protocolId != HartBasicInfo.ProtocolId)
                    {
                        throw new FdtOperationFailedException("Invalid protocol identifier.");
                    }

                    return _deviceScanInfo;
                }, callback, asyncState);

            _dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.SingleParallelExecution);

            return operation;
        }

        public void CancelHardwareScan(IAsyncResult asyncResult)
        {
            DtmOperation.Cancel(asyncResult);
        }

        public DeviceScanInfo EndHardwareScan(IAsyncResult asyncResult)
        {
            // Completes the scan started by BeginHardwareScan and gives back the stored scan
            // result.
            return DtmOperation<DeviceScanInfo>.End(asyncResult);
        }
        #endregion
    }
}
