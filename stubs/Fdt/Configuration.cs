// Stand-in for the FDT 2 framework (Fdt.*): only the types and members this project uses.
using System;
using System.Collections.Generic;
using Fdt.Deployment;

namespace Fdt.Dtm.CommonComponent.Contract.Configuration
{
    public interface IDtmConfiguration
    {
        IdentityInfo DtmIdentity { get; }
        void Initialize(string dtmRootPath, IDtmCustomSettings customSettings, IDtmLogger dtmLogger);
        TypeConfiguration GetDeviceType(Guid identifier);
        IEnumerable<CompatibleDatasetFormat> CompatibleDatasetFormats { get; }
        IEnumerable<TypeConfiguration> GetDeviceTypes(ProgressCallback progressCallback);
    }

    public interface IDtmCustomSettings
    {
    }

    public class IdentityInfo
    {
        public IdentityInfo(string id, string name, string vendor)
        {
            Id = Guid.Parse(id);
            Name = name;
            Vendor = vendor;
        }

        public Guid Id { get; }
        public string Name { get; }
        public string Vendor { get; }
    }

    public class DatasetFormatId
    {
        public DatasetFormatId(string value)
        {
            Value = Guid.Parse(value);
        }

        public Guid Value { get; }
    }

    public class CompatibleDatasetFormat
    {
        public CompatibleDatasetFormat(string progId)
        {
            ProgId = progId;
        }

        public string ProgId { get; }
    }

    public abstract class TypeConfiguration
    {
        protected TypeConfiguration(IdentityInfo identity, DatasetFormatId datasetFormatId)
        {
            Identity = identity;
            DatasetFormatId = datasetFormatId;
        }

        public IdentityInfo Identity { get; }
        public DatasetFormatId DatasetFormatId { get; }
    }

    public class DeviceTypeConfiguration : TypeConfiguration
    {
        private readonly List<KeyValuePair<BusCategory, object>> _deviceIdentInfos = new List<KeyValuePair<BusCategory, object>>();

        public DeviceTypeConfiguration(DeviceTypeCategory category, IdentityInfo identity, DatasetFormatId datasetFormatId,
            BusCategory busCategory, CommunicationCapability communicationCapability, DeviceClassification classification)
            : base(identity, datasetFormatId)
        {
            Category = category;
            BusCategory = busCategory;
            CommunicationCapability = communicationCapability;
            Classification = classification;
        }

        public DeviceTypeCategory Category { get; }
        public BusCategory BusCategory { get; }
        public CommunicationCapability CommunicationCapability { get; }
        public DeviceClassification Classification { get; }

        // The ident infos added so far, each with the bus category it was added for.
        public IEnumerable<KeyValuePair<BusCategory, object>> DeviceIdentInfos => _deviceIdentInfos;

        public void AddDeviceIdentInfo<T>(BusCategory busCategory, DeviceIdentInfo<T> deviceIdentInfo)
        {
            _deviceIdentInfos.Add(new KeyValuePair<BusCategory, object>(busCategory, deviceIdentInfo));
        }
    }

    public enum DeviceTypeCategory
    {
        Generic,
        Device
    }

    public enum CommunicationCapability
    {
        CommunicatesWithDevices,
        Transparent
    }

    public class DeviceClassification
    {
        public enum ClassificationId
        {
            Switch,
            OtherAreaInstrumentation
        }

        public DeviceClassification(ClassificationId id)
        {
            Id = id;
        }

        public ClassificationId Id { get; }
    }

    public enum DeviceSupportLevel
    {
        Full
    }

    public class DeviceIdentValue<T>
    {
        public DeviceIdentValue(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    public class DeviceIdentInfo<T>
    {
        public DeviceIdentInfo(DeviceSupportLevel supportLevel, T identInfo)
        {
            SupportLevel = supportLevel;
            IdentInfo = identInfo;
        }

        public DeviceSupportLevel SupportLevel { get; }
        public T IdentInfo { get; }
    }

    public class CommunicationChannelConfiguration
    {
        public CommunicationChannelConfiguration(string tag, string name, BusCategory[] busCategories)
        {
            Tag = tag;
            Name = name;
            BusCategories = busCategories;
        }

        public string Tag { get; }
        public string Name { get; }
        public BusCategory[] BusCategories { get; }
    }

    public enum DtmUserInterfaceFunctionType
    {
        Standard
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DtmConfigurationAttribute : Attribute
    {
        public DtmConfigurationAttribute(string vendor, string name)
        {
            Vendor = vendor;
            Name = name;
        }

        public string Vendor { get; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DeadlockDetectionTimeoutAttribute : Attribute
    {
        public DeadlockDetectionTimeoutAttribute(int timeout)
        {
            Timeout = timeout;
        }

        public int Timeout { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DtmDeviceModelAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DtmUserInterfaceFunctionAttribute : Attribute
    {
        public DtmUserInterfaceFunctionAttribute(DtmUserInterfaceFunctionType functionType)
        {
            FunctionType = functionType;
        }

        public DtmUserInterfaceFunctionAttribute(int functionInstanceVersion)
        {
            FunctionInstanceVersion = functionInstanceVersion;
        }

        public DtmUserInterfaceFunctionType FunctionType { get; }
        public int FunctionInstanceVersion { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DtmUserInterfaceFunctionControlAttribute : Attribute
    {
        public DtmUserInterfaceFunctionControlAttribute(UiControlType functionUiType)
        {
            FunctionUiType = functionUiType;
        }

        public UiControlType FunctionUiType { get; }
    }
}
