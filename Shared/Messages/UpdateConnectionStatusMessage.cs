/*
 * Sealed event message that announces the connection state as a bool fixed at construction.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Shared.Messages
{
	[DataContract]
	public sealed class UpdateConnectionStatusMessage : DtmEventMessage
	{
	    [DataMember]
	    public bool IsConnected { get; private set; }

	    public UpdateConnectionStatusMessage(bool isConnected)
	    {
	        IsConnected = isConnected;
	    }
	}
}
