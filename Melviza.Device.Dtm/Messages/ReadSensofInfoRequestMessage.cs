namespace Melviza.Device.Dtm.Messages
{
    using Fdt.Dtm;
    using System.Runtime.Serialization;

    /// <summary>
    /// Carries no data; the message type alone asks for the sensor details. The class name differs
    /// from the file name, so search by the class name.
    /// </summary>
    [DataContract]
    public class ReadSensofInfoRequestMessage : DtmRequestMessage
    {
        public ReadSensofInfoRequestMessage()
        {
        }
    }
}
