/*
 * Carries the sensor details and a success flag that is set through the base constructor.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Melviza.Device.Dtm.ParametersViewModels;
    using Shared.Messages;
    using System.Runtime.Serialization;

    [DataContract]
    public class ReadSensorInfoResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        /// <summary>
        /// Filled in by the responder through the public setter.
        /// </summary>
        [DataMember]
        public SensorInfo SensorInfo { get; set; }

        public ReadSensorInfoResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
