/*
 * Request carrying the current loop value as a float fixed at construction; this class checks no
 * range.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;

namespace Shared.Messages
{
	[DataContract]
	public class SetCurrentLoopValueRequestMessage : DtmRequestMessage
	{
	    [DataMember]
	    public float CurrentLoopValue { get; private set; }

	    public SetCurrentLoopValueRequestMessage(float currentLoopValue)
	    {
	        CurrentLoopValue = currentLoopValue;
	    }
	}
}
