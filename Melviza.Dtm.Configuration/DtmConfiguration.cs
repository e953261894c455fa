using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.Hart;
using Fdt.Hart;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melviza.Dtm.Configuration
{
    /// <summary>
    /// The vendor string here matches DtmVendor.
    /// </summary>
    [DtmConfiguration("Sample Instruments Co", "Melviza")]
    [DeadlockDetectionTimeout(30000)]
    public class DtmConfiguration : IDtmConfiguration
    {
        /// <summary>
        /// Null until first requested, then holds the list from CreateDeviceTypeList.
        /// </summary>
        private List<TypeConfiguration> _typeConfigurations;

        // Dtm identification
        public const string DtmId = "{D4CE98AB-2A65-410D-990B-8174E78B4D73}";
        public const string DtmName = "Melviza Dtm";
        public const string DtmVendor = "Sample Instruments Co";

        // Device identification and dataset Ids
        public const string MelvizaHart7 = "{134FF745-C20D-4516-A146-BE9D5F4EEFE6}";
        public const string MelvizaHart7Name = "ИД-F";
        public const string MelvizaHart7DatasetFormatId = "{DB5F79A6-DB9A-4A15-A247-0D5D4B70285E}";

        // Access IdentityInfo property
        public IdentityInfo DtmIdentity
        {
            // Each read builds a new IdentityInfo from the constants.
            get { return new IdentityInfo(DtmId, DtmName, DtmVendor); }
        }

        /// <summary>
        /// Performs any required DTM initialization.
        /// </summary>
        /// <param name="dtmRootPath">
        /// The full path to the root directory where the DTM has been installed.
        /// </param>
        /// <param name="customSettings">
        /// An optional Custom Settings to initialize the DTM identity configuration.
        /// </param>
        /// <param name="dtmLogger">
        /// The DTM Logger.
        /// </param>
        public void Initialize(string dtmRootPath, IDtmCustomSettings customSettings, IDtmLogger dtmLogger)
        {
        }

        /// <summary>
        /// Gets the configuration for the DeviceType corresponding to the provided identifier.
        /// </summary>
        /// <param name="identifier">
        /// The GUID identifier of the DeviceType whose configuration should be returned.
        /// </param>
        /// <returns>
        /// The configuration of the DeviceType corresponding to the provided identifier
        /// or <c>null</c> if the provided identifier does not correspond to one of the DTMs device types.
        /// </returns>
        public TypeConfiguration GetDeviceType(Guid identifier)
        {
            // The type list is built on first use by either GetDeviceType or GetDeviceTypes and
            // then reused, so both return the same configuration objects.
            if (_typeConfigurations == null)
            {
                _typeConfigurations = CreateDeviceTypeList();
            }

            // Compares against the Id of each type's IdentityInfo; an identifier that matches no
            // type gives null rather than an exception.
            return _typeConfigurations.FirstOrDefault(tc => tc.Identity.Id == identifier);
        }

        /// <summary>
        /// Gets the dataset formats that this DTM can import.
        /// </summary>
        public IEnumerable<CompatibleDatasetFormat> CompatibleDatasetFormats
        {
            get
            {
                // A new list is returned on every read.
                return new List<CompatibleDatasetFormat> { new CompatibleDatasetFormat("progId") };
            }
        }

        /// <summary>
        /// Gets a list of configurations for all device types of this DTM.
        /// </summary>
        /// <param name="progressCallback">
        /// A callback to indicate progress.
        /// </param>
        /// <returns>
        /// List of the device type configurations.
        /// </returns>
        public IEnumerable<TypeConfiguration> GetDeviceTypes(ProgressCallback progressCallback)
        {
            // Same lazy build as GetDeviceType; the progress callback is never invoked because the
            // list holds a single entry.
            return _typeConfigurations ?? (_typeConfigurations = CreateDeviceTypeList());
        }

        /// <summary>
        /// Returns a list holding exactly one device type, the generic HART type.
        /// </summary>
        private static List<TypeConfiguration> CreateDeviceTypeList()
        {
            BusCategory hartBusCategory = HartBasicInfo.CreateBusCategory(BusCategory.CategoryType.Signal);

            // A null ident value is shared by every HART identification field below, so the type
            // places no constraint on any of them and matches any connected HART device.
            DeviceIdentValue<int?> deviceScopeIdentValue = new DeviceIdentValue<int?>(null);

            IdentityInfo identityInfo = new IdentityInfo(MelvizaHart7, MelvizaHart7Name, DtmVendor);
            DeviceClassification deviceClassification = new DeviceClassification(DeviceClassification.ClassificationId.Switch);

            // The dataset format id passed here is MelvizaHart7DatasetFormatId, which ties stored
            // datasets to this device type.
            DeviceTypeConfiguration deviceTypeConfiguration = new DeviceTypeConfiguration(
                                                                    DeviceTypeCategory.Generic, identityInfo,
                                                                    new DatasetFormatId(MelvizaHart7DatasetFormatId), hartBusCategory,
                                                                    CommunicationCapability.CommunicatesWithDevices,
                                                                    deviceClassification);

            // All nine ident fields take the same unconstrained value.
            HartDeviceIdentInfo deviceIdentity = new HartDeviceIdentInfo(HartBasicInfo.ProtocolId,
                                                                         deviceScopeIdentValue, deviceScopeIdentValue, deviceScopeIdentValue,
                                                                         deviceScopeIdentValue, deviceScopeIdentValue, deviceScopeIdentValue,
                                                                         deviceScopeIdentValue, deviceScopeIdentValue, deviceScopeIdentValue);

            // Declares full support for every device that matches this identification.
            DeviceIdentInfo<HartDeviceIdentInfo> deviceIdentInfo = new DeviceIdentInfo<HartDeviceIdentInfo>(DeviceSupportLevel.Full, deviceIdentity);

            // Add device identinfo to the device
            deviceTypeConfiguration.AddDeviceIdentInfo(HartBasicInfo.CreateBusCategory(BusCategory.CategoryType.Signal), deviceIdentInfo);
            
            return new List<TypeConfiguration> { deviceTypeConfiguration };
        }
    }
}
