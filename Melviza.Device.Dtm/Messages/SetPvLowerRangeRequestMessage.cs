/*
 * Has no data members, so the request names no value and its type alone identifies it.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Fdt.Dtm;
    using System.Runtime.Serialization;

    [DataContract]
    public class SetPvLowerRangeRequestMessage : DtmRequestMessage
    {
        public SetPvLowerRangeRequestMessage()
        {
        }
    }
}
