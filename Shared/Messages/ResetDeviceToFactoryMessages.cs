/*
 * Factory reset command: the request has no data, and the response reports only success or
 * failure.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Shared.Messages
{
	[DataContract]
	public class ResetDeviceToFactoryRequestMessage : DtmRequestMessage
	{
	}

	[DataContract]
	public class ResetDeviceToFactoryResponseMessage : DtmResponseMessageWithSuccessStatus
	{
	    public ResetDeviceToFactoryResponseMessage(bool isSuccessful) : base(isSuccessful)
	    {
	    }
	}
}
