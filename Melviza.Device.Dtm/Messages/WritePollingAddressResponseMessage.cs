/*
 * Reports success and carries the polling address sent back with the reply.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Shared.Messages;
    using System.Runtime.Serialization;

    [DataContract]
    public class WritePollingAddressResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        /// <summary>
        /// Stays 0 until assigned, and 0 is also an accepted address, so the value alone does not
        /// show that it was filled in.
        /// </summary>
        [DataMember]
        public byte NewPollingAddress { get; set; }

        public WritePollingAddressResponseMessage(bool isSuccessful) : base(isSuccessful)
        {

        }
    }
}
