/*
 * Response that carries TrimSettings alongside the base success flag; the settings are assigned
 * after construction and serialized as a data member.
 */
using System.Runtime.Serialization;
using Melviza.Device.Dtm.ParametersViewModels;
using Shared.Messages;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class ReadTrimSettingsResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        [DataMember]
        public TrimSettings TrimSettings { get; set; }

        public ReadTrimSettingsResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
