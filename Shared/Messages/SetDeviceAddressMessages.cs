/*
 * Request and response pair for setting the device address, neither of which has data members.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Shared.Messages
{
	[DataContract]
	public class SetDeviceAddressRequestMessage : DtmRequestMessage
	{
	}

	[DataContract]
	public class SetDeviceAddressResponseMessage : DtmResponseMessage
	{
	}
}
