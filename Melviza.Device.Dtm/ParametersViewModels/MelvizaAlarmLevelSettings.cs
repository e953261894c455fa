/*
 * Alarm level settings: an AlarmLevel plus a high-alarm current input whose value starts at 21.5
 * on construction.
 */
namespace Melviza.Device.Dtm.ParametersViewModels
{
    public class MelvizaAlarmLevelSettings
    {
        public Shared.Enums.AlarmLevel AlarmLevel { get; set; }
        public Shared.FloatInput HighAlarmCurrentInput { get; set; }
        public MelvizaAlarmLevelSettings() => HighAlarmCurrentInput = new Shared.FloatInput() { Value = 21.5f };
    }
}
