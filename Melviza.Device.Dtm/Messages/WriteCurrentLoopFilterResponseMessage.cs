/*
 * Response to a current-loop filter write that carries the resulting byte value alongside the base
 * success flag.
 */
using System.Runtime.Serialization;
using Shared.Messages;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class WriteCurrentLoopFilterResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        [DataMember]
        public byte NewCurrentLoopFilterValue { get; set; }

        public WriteCurrentLoopFilterResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
