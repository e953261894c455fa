/*
 * Reports only success or failure. The DataContract attribute is written out in full, which has
 * the same effect as [DataContract].
 */
namespace Melviza.Device.Dtm.Messages
{
    using Shared.Messages;

    [System.Runtime.Serialization.DataContractAttribute()]
    public class SetPvLowerRangeResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        public SetPvLowerRangeResponseMessage(bool isSuccessful) : base(isSuccessful)
        {
        }
    }
}
