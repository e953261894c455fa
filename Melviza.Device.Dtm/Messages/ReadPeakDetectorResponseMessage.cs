/*
 * Response that carries a PeakDetectorStatus alongside the success flag given to the base class;
 * the status is assigned after construction.
 */
using System.Runtime.Serialization;
using Melviza.Device.Dtm.ParametersViewModels;
using Shared.Messages;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class ReadPeakDetectorResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        [DataMember]
        public PeakDetectorStatus PeakDetectorStatus { get;  set; }

        public ReadPeakDetectorResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
