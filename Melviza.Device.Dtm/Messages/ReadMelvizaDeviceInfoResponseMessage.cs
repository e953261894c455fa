/*
 * Returns the device info block with the success flag.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Melviza.Device.Dtm.ParametersViewModels;
    using Shared.Messages;
    using System.Runtime.Serialization;

    [DataContract]
    public class ReadMelvizaDeviceInfoResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        /// <summary>
        /// The public setter lets the reply be filled in after the constructor has fixed the
        /// success flag.
        /// </summary>
        [DataMember]
        public MelvizaDeviceInfo DeviceInfo { get; set; }

        public ReadMelvizaDeviceInfoResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
