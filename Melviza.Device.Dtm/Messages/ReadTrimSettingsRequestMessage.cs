/*
 * Request for the trim settings of one TrimType, set in the constructor; the private setter leaves
 * it read-only for callers.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Melviza.Device.Dtm.Enums;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class ReadTrimSettingsRequestMessage : DtmRequestMessage
    {
        [DataMember]
        public TrimType TrimType { get; private set; }

        public ReadTrimSettingsRequestMessage(TrimType trimType) => TrimType = trimType;
    }
}
