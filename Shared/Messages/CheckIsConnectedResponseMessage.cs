/*
 * Response carrying the connection state as a bool that is fixed at construction and serialized as
 * a data member.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Shared.Messages
{
	[DataContract]
	public class CheckIsConnectedResponseMessage : DtmResponseMessage
	{
	    [DataMember]
	    public bool IsConnected { get; private set; }

	    public CheckIsConnectedResponseMessage(bool isConnected)
	    {
	        IsConnected = isConnected;
	    }
	}
}
