/*
 * Holds one DTM's HART network data and device address, and lets the address be replaced with a
 * change notification. The constructors fill a NetworkDataInfo with HART network data items and
 * set the active protocol to a HART master-slave bus category. They also build an address list
 * holding one short-frame address at 0. Address requests are answered only for the HART protocol
 * id. Setting the address replaces the stored one and raises AddressInfoChanged.
 */
using System;
using Fdt;
using Fdt.Communication.Hart;
using Fdt.Dtm;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Hart;
using Fdt.Hart;

namespace Shared.Infrastructure
{
    /// <summary>
    ///     Implementation of INetworkData interface.
    /// </summary>
    /// <remarks>
    ///     This class is implemented without help of code generator like Fdt.CodeGenerator.exe,
    ///     so it does not contain the necessary meta data annotations which some other
    ///     implementation of the FDT interface may contain, e. g. in XML schema format.
    /// </remarks>
    public class NetworkDataContainer : INetworkData
    {
        private readonly NetworkDataInfo _networkDataInfo;
        /// <summary>
        /// Not readonly because SetAddressInfo replaces it.
        /// </summary>
        private AddressInfo _addressInfo;
        /// <summary>
        /// Sent as the first event argument so listeners can tell which DTM changed.
        /// </summary>
        private readonly Guid _dtmId;

        public NetworkDataContainer(Guid dtmId, int hartVersion)
        {
            _dtmId = dtmId;
            _networkDataInfo = new NetworkDataInfo(HartBasicInfo.ProtocolId, false)
            {
                NetworkDataItems = new FdtList<NetworkDataItem>()
            };

            // Picks one network data item by version. For example, hartVersion 7 gives a single
            // version-7 item with FullAddressRange, 5 gives a version-5 item with
            // SingleAddressOnly, and any other value such as 6 throws ArgumentOutOfRangeException.
            switch (hartVersion)
            {
                case 5:
                    _networkDataInfo.NetworkDataItems.Add(new NetworkData<HartNetworkData>(1, new HartNetworkData(5, HartNetworkData.PollingAddressRangeSelection.SingleAddressOnly)));
                    break;
                case 7:
                    _networkDataInfo.NetworkDataItems.Add(new NetworkData<HartNetworkData>(1, new HartNetworkData(7, HartNetworkData.PollingAddressRangeSelection.FullAddressRange)));
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(hartVersion));
            }

            ActiveProtocols = new FdtList<BusCategory>() { HartBasicInfo.CreateBusCategory(BusCategory.CategoryType.MasterSlave) };

            _addressInfo = new AddressInfo(HartBasicInfo.ProtocolId) 
            { 
                DeviceAddresses = new FdtList<DeviceAddress>() 
                {
                    new DeviceAddress<HartDeviceAddress>(1, new HartDeviceAddress(0x00, 
                        "shortTag", 
                        "longTag", 
                        HartDeviceAddress.AddressingModeSelection.ShortFrameAddress, 
                        new HartLongAddress()))
                } 
            };
        }

        /// <summary>
        /// Unlike the versioned constructor, this one lists both the version-5 and version-7 items,
        /// and both carry id 1.
        /// </summary>
        public NetworkDataContainer(Guid dtmId)
        {
            _dtmId = dtmId;
            _networkDataInfo = new NetworkDataInfo(HartBasicInfo.ProtocolId, false)
            {
                NetworkDataItems = new FdtList<NetworkDataItem>()
            };

            _networkDataInfo.NetworkDataItems.Add(new NetworkData<HartNetworkData>(1, new HartNetworkData(5, HartNetworkData.PollingAddressRangeSelection.SingleAddressOnly)));
            _networkDataInfo.NetworkDataItems.Add(new NetworkData<HartNetworkData>(1, new HartNetworkData(7, HartNetworkData.PollingAddressRangeSelection.FullAddressRange)));

            ActiveProtocols = new FdtList<BusCategory>() { HartBasicInfo.CreateBusCategory(BusCategory.CategoryType.MasterSlave) };

            _addressInfo = new AddressInfo(HartBasicInfo.ProtocolId)
            {
                DeviceAddresses = new FdtList<DeviceAddress>()
                {
                    new DeviceAddress<HartDeviceAddress>(1, new HartDeviceAddress(0x00,
                        "shortTag",
                        "longTag",
                        HartDeviceAddress.AddressingModeSelection.ShortFrameAddress,
                        new HartLongAddress()))
                }
            };
        }

        #region Implementation of INetworkData

        public FdtList<BusCategory> ActiveProtocols { get; set; }

        public event AddressInfoChangedEventHandler AddressInfoChanged;
        public event NetworkDataInfoChangedEventHandler NetworkDataInfoChanged;

        /// <summary>
        /// Only the HART protocol id is answered; any other id throws FdtOperationFailedException.
        /// </summary>
        public AddressInfo GetAddressInfo(Guid protocolId)
        {
            if (protocolId == HartBasicInfo.ProtocolId)
            {
                return _addressInfo;
            }

            throw new FdtOperationFailedException();
        }

        public void SetAddressInfo(AddressInfo deviceAddresses)
        {
            // The field is replaced before the event is raised, so a handler that calls
            // GetAddressInfo already sees the new address.
            _addressInfo = deviceAddresses;
            // Reads the protocol id and first device address of the new value, so deviceAddresses
            // must be non-null and hold at least one address. Only the first address is reported
            // as changed.
            AddressInfoChanged?.Invoke(_dtmId, _addressInfo.ProtocolId, new FdtList<IdReference>() { new IdReference(_addressInfo.DeviceAddresses[0].Address)});
        }

        public NetworkDataInfo GetNetworkDataInfo(Guid protocolId)
        {
            // protocolId is not checked; every call returns the same NetworkDataInfo instance.
            return _networkDataInfo;
        }

        public void SetNetworkData(NetworkData networkData)
        {
        }
        #endregion
    }
}
