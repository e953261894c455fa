/*
 * Response to an adjustment request that carries only the success flag inherited from its base.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Shared.Messages
{
	[DataContract]
	public class AdjustMeasurementResponseMessage : DtmResponseMessageWithSuccessStatus
	{
	    public AdjustMeasurementResponseMessage(bool isSuccessful) : base(isSuccessful)
	    {
	    }
	}
}
