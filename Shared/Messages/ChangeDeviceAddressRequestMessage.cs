/*
 * Request message carrying a new device address as an int; this class accepts any int value.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;

namespace Shared.Messages
{
	[DataContract]
	public class ChangeDeviceAddressRequestMessage : DtmRequestMessage
	{
	    [DataMember]
	    public int Address { get; private set; }

	    public ChangeDeviceAddressRequestMessage(int address)
	    {
	        Address = address;
	    }
	}
}
