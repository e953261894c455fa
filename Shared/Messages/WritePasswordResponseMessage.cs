/*
 * Response with a success flag and an IsWriteProtectionEnabled flag that stays false unless
 * assigned.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;

namespace Shared.Messages
{
	[DataContract]
	public class WritePasswordResponseMessage : DtmResponseMessageWithSuccessStatus
	{
		[DataMember]
		public bool IsWriteProtectionEnabled { get; set; }

	    public WritePasswordResponseMessage(bool isSuccessful) : base(isSuccessful)
	    {
	    }
	}
}
