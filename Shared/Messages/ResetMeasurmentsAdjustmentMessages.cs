/*
 * Resets measurement adjustment: the request carries nothing, and the response carries only the
 * inherited success flag.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;

namespace Shared.Messages
{
	[DataContract]
	public class ResetMeasurmentsAdjustmentRequestMessage : DtmRequestMessage
	{
	}

	[DataContract]
	public class ResetMeasurmentsAdjustmentResponseMessage : DtmResponseMessageWithSuccessStatus
	{
	    public ResetMeasurmentsAdjustmentResponseMessage(bool isSuccessful) : base(isSuccessful)
	    {
	    }
	}
}
