using System;
using System.Collections.Generic;
using System.Linq;
using Fdt;
using Fdt.Datatypes;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Interfaces;
using Fdt.Datatypes.Hart;
using Fdt.Hart;

namespace MireFen.Dtm.Configuration
{
    /// <summary>
    /// This class provides information e.g. about DeviceTypes your DTM supports. You can use this information
    /// to populate the database information as well as to provide catalog information in a client application.
    /// The attribute is required, since the IDtmConfigurationExtender interface itself does not contain all information
    /// that is required to read the configuration of a DTM
    /// If you change a value in this class you need to build your DTM from scratch.
    /// </summary>
    [DtmConfiguration("Example Devices Inc", "MireFen")]
    [DeadlockDetectionTimeout(20000)]
    public class DtmConfiguration : IDtmConfiguration
    {
        #region private constants

        /// <summary>
        /// These identity strings are in GUID text form; DeviceTypeId is the value GetDeviceType
        /// compares against, so it must stay parseable and unchanged for existing lookups to match.
        /// </summary>
        private const string DtmId = "{E2876933-DF49-48B6-9F59-7458FBF11819}";
        private const string DtmName = "Example Communication Dtm";
        private const string DtmVendor = "Example Devices Inc";

        private const string DatasetId = "{842B9255-A789-4A6B-8FD6-19F2210DFBAA}";

        private const string DeviceTypeId = "{253168B4-DB71-4A1F-8FE4-4A9495F6A970}";
        private const string DeviceTypeName = "Example Communication";
        private const string DeviceTypeVendor = "Example Devices Inc";

        #endregion

        #region private types/fields

        /// <summary>
        /// Null until the first call to GetDeviceTypes or GetDeviceType fills it.
        /// </summary>
        private List<TypeConfiguration> _typeConfigurations;

        #endregion

        #region IDtmConfiguration implementation

        /// <summary>
        /// This method is called right after the assembly has been loaded. This gives the
        /// DTM the ability to initialize internal data structures, read configuration 
        /// settings or to reconstruct aspects of the most recent state of the DTM from 
        /// preceding sessions.
        /// </summary>
        /// <param name="dtmRootPath">Full path to the DTM's distribution unit root folder.</param>
        /// <param name="customSettings">Custom settings to be parsed "by value" during the initialization of
        /// the DTM, or <c>null</c> if no custom settings were deployed along with the DTM.</param>
        /// <param name="dtmLogger">Provides access to the logging facility if allowed by the
        /// client application.</param>
        public void Initialize(string dtmRootPath, IDtmCustomSettings customSettings, IDtmLogger dtmLogger)
        {
        }

        /// <summary>
        /// This method returns all device types the DTM supports.
        /// </summary>
        /// <param name="progressCallback"></param>
        /// <returns></returns>
        public IEnumerable<TypeConfiguration> GetDeviceTypes(ProgressCallback progressCallback)
        {
            // The list is built once and cached; later calls return the same instance, so callers
            // that modify it change what every later lookup sees.
            return _typeConfigurations ?? (_typeConfigurations = CreateDeviceTypeList());
        }

        /// <summary>
        /// This method return device type configuration for the given device type identfier.
        /// </summary>
        /// <param name="identifier">Identifier of the requested device type</param>
        /// <returns></returns>
        public TypeConfiguration GetDeviceType(Guid identifier)
        {
            // Same lazy build as GetDeviceTypes, so either method may be called first; the check
            // is not synchronized, so concurrent first calls may each build a list and the last
            // assignment wins.
            if (_typeConfigurations == null)
                _typeConfigurations = CreateDeviceTypeList();
                
            // First throws InvalidOperationException when no entry matches, so an unknown
            // identifier is an exception rather than a null result; the list built here holds only
            // the single DeviceTypeId entry.
            return _typeConfigurations.First(tc => tc.Identity.Id == identifier);
        }

        /// <summary>
        /// This property provides information about your DTM.
        /// </summary>
        public IdentityInfo DtmIdentity { get { return new IdentityInfo(DtmId, DtmName, DtmVendor); } }

        /// <summary>
        /// This property provides information about all formats which are supported for loading
        /// and saving datasets. It can be used by a client application to verify if in case of a
        /// PSet DTM the loaded implementation matches a specific format requirement.
        /// </summary>
        public IEnumerable<CompatibleDatasetFormat> CompatibleDatasetFormats
        {
            // A new list is created on every read, so changes a caller makes to the returned
            // collection are not kept.
            get { return new List<CompatibleDatasetFormat>(){                 new CompatibleDatasetFormat("progId")}; }
        }

        #endregion

        /// <summary>
        /// Rebuilt only when the cache is null; every value comes from the constants above, so each
        /// build yields an equal single-entry list.
        /// </summary>
        private static List<TypeConfiguration> CreateDeviceTypeList()
        {
            //
            // Describes the device type Identifier.
            //
            IdentityInfo deviceTypeIdentity = new IdentityInfo(DeviceTypeId, DeviceTypeName, DeviceTypeVendor);

            //
            // The Bus Category defines which communication protocol via which topological element and 
            // parameters can be used to connect, e.g. HART.
            //
            BusCategory hartBusCategory = HartBasicInfo.CreateBusCategory(BusCategory.CategoryType.Serial);

            //
            // Device class identifier: 
            DeviceClassification deviceClassification = new DeviceClassification(DeviceClassification.ClassificationId.OtherAreaInstrumentation);

            //
            // Collect all information about your device type.
            //
            DeviceTypeConfiguration deviceType = new DeviceTypeConfiguration(DeviceTypeCategory.Device,
                deviceTypeIdentity, new DatasetFormatId(DatasetId), hartBusCategory,
                CommunicationCapability.Transparent, deviceClassification);

            
            // GetDeviceType matches callers' Guids against Identity.Id of the entries in this
            // list, so a device type left out here cannot be looked up.
            return new List<TypeConfiguration>() { deviceType };
        }
    }
}
