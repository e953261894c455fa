/*
 * Reports success and carries the unit code sent back with the reply.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Shared;
    using Shared.Enums;
    using Shared.Messages;
    using System.Runtime.Serialization;

    [DataContract]
    public class WriteUnitCodeResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        /// <summary>
        /// Holds the default UnitCode value until the responder assigns it.
        /// </summary>
        [DataMember]
        public UnitCode NewUnitCode { get; set; }

        public WriteUnitCodeResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
