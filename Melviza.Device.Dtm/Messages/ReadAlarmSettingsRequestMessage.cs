/*
 * Carries no data members, so its type alone identifies an alarm settings read.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Fdt.Dtm;
    using System.Runtime.Serialization;

    [DataContract]
    public class ReadAlarmSettingsRequestMessage : DtmRequestMessage
    {
        public ReadAlarmSettingsRequestMessage()
        {
        }
    }
}
