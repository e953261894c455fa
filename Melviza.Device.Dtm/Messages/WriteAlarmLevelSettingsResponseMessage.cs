/*
 * Reports whether the write succeeded and carries the alarm level settings sent back with the
 * reply.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Melviza.Device.Dtm.ParametersViewModels;
    using Shared.Messages;
    using System.Runtime.Serialization;

    [DataContract]
    public class WriteAlarmLevelSettingsResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        /// <summary>
        /// Holds its default unless the responder assigns it through the public setter.
        /// </summary>
        [DataMember]
        public MelvizaAlarmLevelSettings NewAlarmLevelSettings { get; set; }

        public WriteAlarmLevelSettingsResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
