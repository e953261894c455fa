/*
 * Requests the device info block. It holds no data members, so its type alone is the request.
 */
using Fdt.Dtm;
using System.Runtime.Serialization;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class ReadMelvizaDeviceInfoRequestMessage : DtmRequestMessage
    {
        public ReadMelvizaDeviceInfoRequestMessage()
        {
        }
    }
}
