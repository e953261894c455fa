/*
 * Carries one unit code to write.
 */
using System.Runtime.Serialization;
using Shared.Enums;
using Fdt.Dtm;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class WriteUnitCodeRequestMessage : DtmRequestMessage
    {
        [DataMember]
        public UnitCode UnitCode { get; private set; }

        public WriteUnitCodeRequestMessage(UnitCode unitCode)
        {
            // Stored without any check on the value passed in.
            UnitCode = unitCode;
        }
    }
}
