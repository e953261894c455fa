/*
 * Request with no fields that asks for the peak detector to be reset.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class ResetPeakDetectorRequestMessage : DtmRequestMessage
    {
    }
}
