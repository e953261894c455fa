/*
 * Requests the measure settings. It carries no data members, so only its type matters.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Fdt.Dtm;
    using System.Runtime.Serialization;

    [DataContract]
    public class ReadMeasureSettingsRequestMessage : DtmRequestMessage
    {
        public ReadMeasureSettingsRequestMessage()
        {
        }
    }
}
