/*
 * Checks the services a frame calls besides the device messages: hardware scan, network address
 * data, instance data and ports, and report generation. Each goes through the device model of a
 * Melviza instance from a session opened without connecting. The asynchronous services are driven
 * in Begin/End pairs. xUnit makes a new class instance for each Fact, so each test builds its own
 * model and an address changed in one test does not reach another.
 */
using System;
using System.Threading;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.Hart;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Hart;
using Fdt.Dtm.Reporting;
using Fdt.Hart;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The services the frame asks a DTM for, through the device model Melviza initializes.
    /// </summary>
    public class FrameServicesTests
    {
        private readonly Fdt.Dtm.CommonComponent.Contract.IDeviceModel _model = new Session(connect: false).Melviza.DeviceModel;

        [Fact]
        public void HardwareScanFindsHartOnlyAndRefusesOtherProtocols()
        {
            var scan = _model.HardwareInformation;

            // A HART scan answers with one device at short address 0. The cast fails if the result
            // holds another kind of scan info.
            var found = (DeviceScanInfo<HartDeviceScanInfo>)scan.EndHardwareScan(scan.BeginHardwareScan(HartBasicInfo.ProtocolId, null, null, null));
            Assert.Equal(HartBasicInfo.ProtocolId, found.ScanInfo.ProtocolId);
            Assert.Equal(0, found.ScanInfo.DeviceAddress.ShortAddress);

            // A protocol id other than HART, here a fresh random Guid, ends in
            // FdtOperationFailedException at EndHardwareScan.
            Assert.Throws<FdtOperationFailedException>(() => scan.EndHardwareScan(scan.BeginHardwareScan(Guid.NewGuid(), null, null, null)));
        }

        [Fact]
        public void NetworkDataGivesAndTakesTheHartAddress()
        {
            var networkData = _model.NetworkData;
            Guid changedProtocol = Guid.Empty;
            // The handler keeps only the protocol of the last AddressInfoChanged event, so the
            // assert below shows that SetAddressInfo raised it for HART.
            networkData.AddressInfoChanged += (dtm, protocol, changed) => changedProtocol = protocol;

            var addressInfo = networkData.GetAddressInfo(HartBasicInfo.ProtocolId);
            ((DeviceAddress<HartDeviceAddress>)addressInfo.DeviceAddresses[0]).ProtocolSpecificDeviceAddress.ShortAddress = 9;
            networkData.SetAddressInfo(addressInfo);

            Assert.Equal(HartBasicInfo.ProtocolId, changedProtocol);
            // Same, not Equal: the model gives back the very object it was handed, so reads after
            // this one see the short address 9 set through it.
            Assert.Same(addressInfo, networkData.GetAddressInfo(HartBasicInfo.ProtocolId));
            Assert.Throws<FdtOperationFailedException>(() => networkData.GetAddressInfo(Guid.NewGuid()));
            var item = (NetworkData<HartNetworkData>)networkData.GetNetworkDataInfo(HartBasicInfo.ProtocolId).NetworkDataItems[0];
            Assert.Equal(HartNetworkData.PollingAddressRangeSelection.FullAddressRange, item.ProtocolSpecificNetworkData.PollingAddressRange);
        }

        [Fact]
        public void InstanceDataAndPortsAnswer()
        {
            var instanceData = _model.InstanceData;

            Assert.NotNull(instanceData.EndGetDataInfo(instanceData.BeginGetDataInfo(null, null, null)));
            Assert.Empty(instanceData.EndRead(instanceData.BeginRead(new FdtList<ReadRequest> { new ReadRequest() }, null, null, null)));
            Assert.Empty(instanceData.EndWrite(instanceData.BeginWrite(new FdtList<WriteRequest> { new WriteRequest() }, null, null, null)));
            Assert.Equal(ModificationInDtm.NotModified, instanceData.ModifiedInDtm);
            Assert.NotNull(_model.Ports.EndGetPortInfo(_model.Ports.BeginGetPortInfo(null, null)));
        }

        [Fact]
        public void ReportIsGeneratedAndItsCallbackRuns()
        {
            var reporting = _model.Reporting;
            var callbackRan = new ManualResetEvent(false);

            var result = reporting.BeginGenerateReport(1, null, null, asyncResult => callbackRan.Set(), "state");

            // Each wait is capped at 5 seconds, so a hang fails the test instead of blocking it.
            // The callback gets its own event, because the wait handle being set does not show
            // that the callback has run.
            Assert.True(result.AsyncWaitHandle.WaitOne(5000));
            Assert.Equal(string.Empty, reporting.EndGenerateReport(result));
            Assert.Equal("state", result.AsyncState);
            Assert.True(callbackRan.WaitOne(5000));
            Assert.Equal(1, ((ExecutableReport)reporting.Reports.AvailableReports[0]).Id);
        }
    }
}
