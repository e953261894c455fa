/*
 * Request carrying the password as an unsigned 32-bit value fixed at construction.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;

namespace Shared.Messages
{
	[DataContract]
	public class WritePasswordRequestMessage : DtmRequestMessage
	{
		[DataMember]
		public uint Password { get; private set; }

	    public WritePasswordRequestMessage(uint password)
	    {
	        Password = password;
	    }
	}
}
