/*
 * Request and response pair for the write protection state. The response's bool stays false until
 * assigned, so read IsSuccessful before relying on it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;

namespace Shared.Messages
{
	[DataContract]
	public class ReadWriteProtectionStatusRequestMessage : DtmRequestMessage
	{
	}

	[DataContract]
	public class ReadWriteProtectionStatusResponseMessage : DtmResponseMessageWithSuccessStatus
	{
		[DataMember]
		public bool IsWriteProtectionEnabled { get; set; }

	    public ReadWriteProtectionStatusResponseMessage(bool isSuccessful): base(isSuccessful)
	    {
	    }
	}
}
