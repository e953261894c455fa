namespace Melviza.Device.Dtm.Messages
{
    using Fdt.Dtm;
    using System.Runtime.Serialization;

    /// <summary>
    /// Carries no data; the message type alone asks for the sensor details.
    /// </summary>
    [DataContract]
    public class ReadSensorInfoRequestMessage : DtmRequestMessage
    {
        public ReadSensorInfoRequestMessage()
        {
        }
    }
}
