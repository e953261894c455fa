/*
 * Empty response to an address change, with no success flag or data.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Shared.Messages
{
	[DataContract]
	public class ChangeDeviceAddressResponseMessage : DtmResponseMessage
	{
	}
}
