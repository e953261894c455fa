/*
 * Response with a success flag and NewCurrentLoopValue, a float that stays 0 unless assigned after
 * construction.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;

namespace Shared.Messages
{
	[DataContract]
	public class SetCurrentLoopValueResponseMessage : DtmResponseMessageWithSuccessStatus
	{
	    [DataMember]
	    public float NewCurrentLoopValue { get; set; }

        public SetCurrentLoopValueResponseMessage(bool isSuccessful) : base(isSuccessful)
	    {
	    }
	}
}
