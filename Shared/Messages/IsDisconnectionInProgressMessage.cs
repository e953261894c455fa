/*
 * Event message, not a request or a response, that reports whether a disconnection is in progress
 * as a bool fixed at construction.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Shared.Messages
{
	[DataContract]
	public class IsDisconnectionInProgressMessage : Fdt.Dtm.DtmEventMessage
	{
        [DataMember]
		public bool IsDisconnectionInProgress { get; private set; }

	    public IsDisconnectionInProgressMessage(bool isDisconnectionInProgress)
	    {
	        IsDisconnectionInProgress = isDisconnectionInProgress;
	    }
	}
}
