/*
 * Returns the alarm level settings together with the success flag that the constructor passes to
 * the base class.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Melviza.Device.Dtm.ParametersViewModels;
    using Shared.Messages;
    using System.Runtime.Serialization;

    [DataContract]
    public class ReadAlarmSettingsResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        /// <summary>
        /// Set by the responder after construction; until then it holds its default.
        /// </summary>
        [DataMember]
        public MelvizaAlarmLevelSettings AlarmLevelSettings { get; set; }

        public ReadAlarmSettingsResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
