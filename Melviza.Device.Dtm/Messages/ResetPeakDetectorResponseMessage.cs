/*
 * Response to a reset that carries the resulting PeakDetectorStatus alongside the base success
 * flag; the status is assigned after construction.
 */
using System.Runtime.Serialization;
using Melviza.Device.Dtm.ParametersViewModels;
using Shared.Messages;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class ResetPeakDetectorResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        [DataMember]
        public PeakDetectorStatus PeakDetectorStatus { get; set; }

        public ResetPeakDetectorResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
