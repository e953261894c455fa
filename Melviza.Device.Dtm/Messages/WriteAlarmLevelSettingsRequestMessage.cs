/*
 * Carries the alarm level settings to write. The private setter means that, in code, only the
 * constructor assigns them.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Melviza.Device.Dtm.ParametersViewModels;
    using Fdt.Dtm;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class WriteAlarmLevelSettingsRequestMessage : DtmRequestMessage
    {
        [DataMember]
        public MelvizaAlarmLevelSettings AlarmLevelSettings { get; private set; }

        public WriteAlarmLevelSettingsRequestMessage(MelvizaAlarmLevelSettings alarmLevelSettings)
        {
            // Null is rejected here. DataContractSerializer creates instances without running
            // constructors, so this check covers only instances built in code.
            this.AlarmLevelSettings = alarmLevelSettings ?? throw new ArgumentNullException(nameof(alarmLevelSettings));
        }
    }
}
