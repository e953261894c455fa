/*
 * Request with no fields that asks for the peak-detector status.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class ReadPeakDetectorRequestMessage : DtmRequestMessage
    {
    }
}
