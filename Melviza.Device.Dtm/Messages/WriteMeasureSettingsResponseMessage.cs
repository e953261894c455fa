/*
 * Reports whether the write succeeded and carries the measure settings sent back with the reply.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Melviza.Device.Dtm.ParametersViewModels;
    using Shared.Messages;
    using System.Runtime.Serialization;

    [DataContract]
    public class WriteMeasureSettingsResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        /// <summary>
        /// Holds its default until the responder assigns it through the public setter.
        /// </summary>
        [DataMember]
        public MelvizaMeasureSettings NewMeasureSettings { get; set; }

        public WriteMeasureSettingsResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
