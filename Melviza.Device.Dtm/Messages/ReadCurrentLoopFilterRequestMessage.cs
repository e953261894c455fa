/*
 * Requests the current loop filter value. It has no data members, so the type itself is the whole
 * request.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Fdt.Dtm;
    using System.Runtime.Serialization;

    [DataContract]
    public class ReadCurrentLoopFilterRequestMessage : DtmRequestMessage
    {
        public ReadCurrentLoopFilterRequestMessage()
        {
        }
    }
}
