/*
 * Returns the measure settings with a success flag that the constructor hands to the base class.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Melviza.Device.Dtm.ParametersViewModels;
    using Shared.Messages;
    using System.Runtime.Serialization;

    [DataContract]
    public class ReadMeasureSettingsResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        /// <summary>
        /// Assigned after construction by whoever builds the reply.
        /// </summary>
        [DataMember]
        public MelvizaMeasureSettings MeasureSettings { get; set; }

        public ReadMeasureSettingsResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
