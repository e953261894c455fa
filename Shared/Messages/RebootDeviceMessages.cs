/*
 * Reboot command made of a data-free request and a response that carries only the inherited
 * success flag.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;

namespace Shared.Messages
{
	[DataContract]
	public class RebootDeviceRequestMessage : DtmRequestMessage
	{
	}

	[DataContract]
	public class RebootDeviceResponseMessage : DtmResponseMessageWithSuccessStatus
	{
	    public RebootDeviceResponseMessage(bool isSuccessful) : base(isSuccessful)
	    {
	    }
	}
}
