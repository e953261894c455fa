/*
 * Response to an assembly-number write that carries the resulting number alongside the base
 * success flag, assigned after construction.
 */
using System.Runtime.Serialization;
using Shared.Messages;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class WriteAssemblyNumberResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        [DataMember]
        public uint NewAssemblyNumber { get; set; }

        public WriteAssemblyNumberResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
