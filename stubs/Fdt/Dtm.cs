// Stand-in for the FDT 2 framework (Fdt.*): only the types and members this project uses.
using System;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.Network.Hart;
using Fdt.Dtm.Reporting;

namespace Fdt.Dtm
{
    public abstract class DtmRequestMessage
    {
    }

    public abstract class DtmResponseMessage
    {
    }

    public abstract class DtmEventMessage
    {
    }

    public interface IChildDtmEvents
    {
        void AddressInfoChanged(Guid childDtmSystemTag, Guid protocolId);
        void DeviceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData);
        void GeneralChildDataChanged(Guid childDtmSystemTag);
        void InstanceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData);
        void InstanceDataValueChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData);
        void NetworkDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedNetworkDataItems);
        void ProcessDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedIOSignalInfos);
    }

    public interface IReporting
    {
        ReportInfo Reports { get; }
        IAsyncResult BeginGenerateReport(int reportId, Uri directoryPath, ProgressCallback progress, AsyncCallback callback, object asyncState);
        void CancelGenerateReport(IAsyncResult asyncResult);
        string EndGenerateReport(IAsyncResult asyncResult);
    }

    public enum DeviceTypeCheckResult
    {
        VerifyCompleted,
        VerificationCompletedSuccessfully,
        WrongDeviceType
    }

    public enum ConnectMode
    {
    }

    public enum DeviceTypeCheckMode
    {
    }

    public enum DatasetState
    {
        Created
    }

    public class ChangedTopologyNodes
    {
    }

    public class DtmDiagnosticInformation
    {
    }

    public class BusCategory
    {
        public enum CategoryType
        {
            DefaultBusCategory,
            MasterSlave,
            Signal,
            Serial
        }

        public BusCategory(CategoryType category, Guid protocolId)
        {
            Category = category;
            ProtocolId = protocolId;
        }

        public CategoryType Category { get; }
        public Guid ProtocolId { get; }
    }

    public abstract class DeviceScanInfo
    {
    }

    public class DeviceScanInfo<T> : DeviceScanInfo
    {
        public DeviceScanInfo(T scanInfo)
        {
            ScanInfo = scanInfo;
        }

        public T ScanInfo { get; }
    }
}

namespace Fdt.Hart
{
    public static class HartBasicInfo
    {
        public static readonly Guid ProtocolId = new Guid("c72a3bef-ef06-42f2-8b8d-b3e96a6b6b98");

        public static BusCategory CreateBusCategory(BusCategory.CategoryType category)
        {
            return new BusCategory(category, ProtocolId);
        }
    }
}

namespace Fdt.Dtm.Hart
{
    public enum HartPhysicalLayer
    {
        Fsk
    }

    public static class HartInfo
    {
        public static HartPhysicalLayer CreatePhysicalLayerFsk()
        {
            return HartPhysicalLayer.Fsk;
        }
    }

    public class HartDeviceScanInfo
    {
        public HartDeviceScanInfo(Guid protocolId, HartDeviceAddress deviceAddress, int manufacturerId, int deviceType,
            int deviceRevision, int softwareRevision, int hardwareRevision, int hartRevision, int deviceId,
            int minimumPreambleCount, int flags, HartPhysicalLayer physicalLayer, int configurationChangeCounter)
        {
            ProtocolId = protocolId;
            DeviceAddress = deviceAddress;
            ManufacturerId = manufacturerId;
            DeviceType = deviceType;
            DeviceRevision = deviceRevision;
            SoftwareRevision = softwareRevision;
            HardwareRevision = hardwareRevision;
            HartRevision = hartRevision;
            DeviceId = deviceId;
            MinimumPreambleCount = minimumPreambleCount;
            Flags = flags;
            PhysicalLayer = physicalLayer;
            ConfigurationChangeCounter = configurationChangeCounter;
        }

        public Guid ProtocolId { get; }
        public HartDeviceAddress DeviceAddress { get; }
        public int ManufacturerId { get; }
        public int DeviceType { get; }
        public int DeviceRevision { get; }
        public int SoftwareRevision { get; }
        public int HardwareRevision { get; }
        public int HartRevision { get; }
        public int DeviceId { get; }
        public int MinimumPreambleCount { get; }
        public int Flags { get; }
        public HartPhysicalLayer PhysicalLayer { get; }
        public int ConfigurationChangeCounter { get; }
    }

    public class HartDeviceIdentInfo
    {
        public HartDeviceIdentInfo(Guid protocolId, DeviceIdentValue<int?> manufacturerId, DeviceIdentValue<int?> deviceType,
            DeviceIdentValue<int?> deviceRevision, DeviceIdentValue<int?> softwareRevision,
            DeviceIdentValue<int?> hardwareRevision, DeviceIdentValue<int?> hartRevision, DeviceIdentValue<int?> deviceId,
            DeviceIdentValue<int?> physicalSignalingCode, DeviceIdentValue<int?> deviceProfile)
        {
            ProtocolId = protocolId;
            ManufacturerId = manufacturerId;
            DeviceType = deviceType;
            DeviceRevision = deviceRevision;
            SoftwareRevision = softwareRevision;
            HardwareRevision = hardwareRevision;
            HartRevision = hartRevision;
            DeviceId = deviceId;
            PhysicalSignalingCode = physicalSignalingCode;
            DeviceProfile = deviceProfile;
        }

        public Guid ProtocolId { get; }
        public DeviceIdentValue<int?> ManufacturerId { get; }
        public DeviceIdentValue<int?> DeviceType { get; }
        public DeviceIdentValue<int?> DeviceRevision { get; }
        public DeviceIdentValue<int?> SoftwareRevision { get; }
        public DeviceIdentValue<int?> HardwareRevision { get; }
        public DeviceIdentValue<int?> HartRevision { get; }
        public DeviceIdentValue<int?> DeviceId { get; }
        public DeviceIdentValue<int?> PhysicalSignalingCode { get; }
        public DeviceIdentValue<int?> DeviceProfile { get; }
    }
}

namespace Fdt.Dtm.Ui
{
    public enum UiOperationMode
    {
        System
    }

    public enum StandardActionId
    {
    }
}

namespace Fdt.Deployment
{
    public enum UiControlType
    {
        Dialog,
        DtmUi
    }
}
