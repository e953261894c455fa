/*
 * Reports only whether the range write succeeded. It has no data members of its own.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Shared.Messages;
    using System.Runtime.Serialization;

    [DataContract]
    public class WriteRangeForcelyResponseMessage : DtmResponseMessageWithSuccessStatus
    {
        public WriteRangeForcelyResponseMessage(bool isSuccessful) : base(isSuccessful)
        {

        }
    }
}
