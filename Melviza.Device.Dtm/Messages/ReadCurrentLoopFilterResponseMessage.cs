/*
 * Returns the current loop filter as one byte beside the success flag.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Shared.Messages;
    using System.Runtime.Serialization;

    [DataContract]
    public class ReadCurrentLoopFilterResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        /// <summary>
        /// Stays 0 unless the responder assigns it.
        /// </summary>
        [DataMember]
        public byte CurrentLoopFilterValue { get; set; }

        public ReadCurrentLoopFilterResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
