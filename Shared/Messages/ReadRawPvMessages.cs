/*
 * Reads the raw PV value: the response has a success flag and a float RawPvValue that stays 0
 * unless assigned.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;

namespace Shared.Messages
{
	[DataContract]
	public class ReadRawPvRequestMessage : DtmRequestMessage
	{
	}

	[DataContract]
	public class ReadRawPvResponseMessage : DtmResponseMessageWithSuccessStatus
	{
	    [DataMember]
		public float RawPvValue { get; set; }

	    public ReadRawPvResponseMessage(bool isSuccessful) : base(isSuccessful)
	    {
	    }
	}
}
