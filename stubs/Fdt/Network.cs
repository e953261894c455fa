// Stand-in for the FDT 2 framework (Fdt.*): only the types and members this project uses.
using System;

namespace Fdt.Dtm.Network
{
    public delegate void AddressInfoChangedEventHandler(Guid dtmSystemTag, Guid protocolId, FdtList<IdReference> changedAddresses);

    public delegate void NetworkDataInfoChangedEventHandler(Guid dtmSystemTag, Guid protocolId, FdtList<IdReference> changedNetworkDataItems);

    public interface INetworkData
    {
        FdtList<BusCategory> ActiveProtocols { get; set; }
        event AddressInfoChangedEventHandler AddressInfoChanged;
        event NetworkDataInfoChangedEventHandler NetworkDataInfoChanged;
        AddressInfo GetAddressInfo(Guid protocolId);
        void SetAddressInfo(AddressInfo deviceAddresses);
        NetworkDataInfo GetNetworkDataInfo(Guid protocolId);
        void SetNetworkData(NetworkData networkData);
    }

    public class NetworkDataInfo
    {
        public NetworkDataInfo(Guid protocolId, bool isReadOnly)
        {
            ProtocolId = protocolId;
            IsReadOnly = isReadOnly;
        }

        public Guid ProtocolId { get; }
        public bool IsReadOnly { get; }
        public FdtList<NetworkDataItem> NetworkDataItems { get; set; }
    }

    public abstract class NetworkDataItem
    {
    }

    public abstract class NetworkData : NetworkDataItem
    {
        protected NetworkData(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }

    public class NetworkData<T> : NetworkData
    {
        public NetworkData(int id, T protocolSpecificNetworkData)
            : base(id)
        {
            ProtocolSpecificNetworkData = protocolSpecificNetworkData;
        }

        public T ProtocolSpecificNetworkData { get; }
    }

    public class AddressInfo
    {
        public AddressInfo(Guid protocolId)
        {
            ProtocolId = protocolId;
        }

        public Guid ProtocolId { get; }
        public FdtList<DeviceAddress> DeviceAddresses { get; set; }
    }

    public abstract class DeviceAddress
    {
        protected DeviceAddress(int address)
        {
            Address = address;
        }

        public int Address { get; }
    }

    public class DeviceAddress<T> : DeviceAddress
    {
        public DeviceAddress(int address, T protocolSpecificDeviceAddress)
            : base(address)
        {
            ProtocolSpecificDeviceAddress = protocolSpecificDeviceAddress;
        }

        public T ProtocolSpecificDeviceAddress { get; }
    }

    public interface IPorts
    {
        IAsyncResult BeginGetPortInfo(AsyncCallback callback, object asyncState);
        PortInfo EndGetPortInfo(IAsyncResult asyncResult);
    }

    public class PortInfo
    {
    }
}

namespace Fdt.Dtm.Network.Hart
{
    public class HartDeviceAddress
    {
        public enum AddressingModeSelection
        {
            ShortFrameAddress = 0,
            Short = ShortFrameAddress,
            Hart5AndHart7LongAddressing = 1,
            Long = Hart5AndHart7LongAddressing
        }

        public HartDeviceAddress(int shortAddress, string shortTag, string longTag)
            : this(shortAddress, shortTag, longTag, AddressingModeSelection.Short, new HartLongAddress())
        {
        }

        public HartDeviceAddress(int shortAddress, string shortTag, string longTag, AddressingModeSelection addressingMode, HartLongAddress longAddress)
        {
            ShortAddress = shortAddress;
            ShortTag = shortTag;
            LongTag = longTag;
            AddressingMode = addressingMode;
            LongAddress = longAddress;
        }

        public int ShortAddress { get; set; }
        public string ShortTag { get; }
        public string LongTag { get; }
        public AddressingModeSelection AddressingMode { get; }
        public HartLongAddress LongAddress { get; }
    }

    public class HartLongAddress
    {
        public HartLongAddress()
        {
        }

        public HartLongAddress(byte address1, byte address2, byte address3, byte address4, byte address5)
        {
            Address1 = address1;
            Address2 = address2;
            Address3 = address3;
            Address4 = address4;
            Address5 = address5;
        }

        public byte Address1 { get; set; }
        public byte Address2 { get; set; }
        public byte Address3 { get; set; }
        public byte Address4 { get; set; }
        public byte Address5 { get; set; }
    }

    public class HartNetworkData
    {
        public enum PollingAddressRangeSelection
        {
            SingleAddressOnly,
            FullAddressRange
        }

        public HartNetworkData(int hartVersion, PollingAddressRangeSelection? pollingAddressRange)
        {
            HartVersion = hartVersion;
            PollingAddressRange = pollingAddressRange;
        }

        public int HartVersion { get; }
        public PollingAddressRangeSelection? PollingAddressRange { get; }
    }
}
