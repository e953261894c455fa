/*
 * Carries a trim kind and an activate flag to write.
 */
using System.Runtime.Serialization;
using Melviza.Device.Dtm.Enums;
using Fdt.Dtm;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class WriteTrimSettingsRequestMessage : DtmRequestMessage
    {
        [DataMember]
        public TrimType TrimType { get; private set; }
        [DataMember]
        public bool ActivateStatus { get; private set; }

        public WriteTrimSettingsRequestMessage(TrimType trimType, bool activateStatus)
        {
            // Neither argument is checked, so a TrimType value other than Zero or Span is stored
            // unchanged.
            this.TrimType = trimType;
            this.ActivateStatus = activateStatus;
        }
    }
}
