/*
 * Carries a polling address to write, limited to the range 0 through 63.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Fdt.Dtm;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class WritePollingAddressRequestMessage : DtmRequestMessage
    {
        [DataMember]
        public byte PollingAddress { get; private set; }

        public WritePollingAddressRequestMessage(byte pollingAddress)
        {
            // A byte cannot be negative, so only the upper bound is checked. For example, 63
            // passes, while 64 throws ArgumentOutOfRangeException without a parameter name.
            if (pollingAddress > 63)
            {
                throw new ArgumentOutOfRangeException();
            }
            this.PollingAddress = pollingAddress;
        }
    }
}
