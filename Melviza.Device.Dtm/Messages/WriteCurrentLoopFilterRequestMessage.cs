/*
 * Request to write a current-loop filter value; the constructor accepts 0 through 160 inclusive,
 * for example 160 passes and 161 throws ArgumentOutOfRangeException.
 */
using System;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class WriteCurrentLoopFilterRequestMessage : DtmRequestMessage
    {
        public WriteCurrentLoopFilterRequestMessage(byte currentLoopFilterValue)
        {
            // Only construction is checked, because deserialization skips the constructor.
            if (currentLoopFilterValue > 160)
                throw new ArgumentOutOfRangeException();


            CurrentLoopFilterValue = currentLoopFilterValue;
        }

        [DataMember]
        public byte CurrentLoopFilterValue { get; private set; }
    }
}
