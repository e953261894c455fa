/*
 * Request with no data that asks for the connection state.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Shared.Messages
{
	[DataContract]
	public class CheckIsConnectedRequestMessage : DtmRequestMessage
	{
	}
}
