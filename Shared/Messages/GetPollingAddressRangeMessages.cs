/*
 * Request and response pair for the HART polling address range. The request carries no data, and
 * the response returns a PollingAddressRangeSelection value fixed at construction.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.Network.Hart;

namespace Shared.Messages
{
	[DataContract]
	public class GetPollingAddressRangeRequestMessage : DtmRequestMessage
	{
	}

	[DataContract]
	public class GetPollingAddressRangeResponseMessage : DtmResponseMessage
	{
	    [DataMember]
		public HartNetworkData.PollingAddressRangeSelection AddressRange { get; private set; }

	    public GetPollingAddressRangeResponseMessage(HartNetworkData.PollingAddressRangeSelection addressRange)
	    {
	        AddressRange = addressRange;
	    }
	}
}
