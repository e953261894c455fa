/*
 * Reports success and carries an ActivateStatus flag filled in by the responder.
 */
using System.Runtime.Serialization;
using Shared;
using Shared.Messages;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class WriteTrimSettingsResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        /// <summary>
        /// Defaults to false until it is assigned.
        /// </summary>
        [DataMember]
        public bool ActivateStatus { get; set; }

        public WriteTrimSettingsResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
