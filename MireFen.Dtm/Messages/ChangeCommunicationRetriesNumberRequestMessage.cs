using System.Runtime.Serialization;
using Fdt.Dtm;

namespace MireFen.Dtm.Messages
{
    /// <summary>
    /// Сообщение от интерфейса к DTM об изменении количества повторов соединения.
    /// </summary>
    [DataContract]
    public class ChangeCommunicationRetriesNumberRequestMessage : DtmRequestMessage
    {
        /// <summary>
        /// Passed to the child communication as is. There is no range check, so zero or negative
        /// values pass.
        /// </summary>
        [DataMember]
        public int CommunicationRetriesNumber { get; private set; }
        public ChangeCommunicationRetriesNumberRequestMessage(int communicationRetriesNumber)
        {
            CommunicationRetriesNumber = communicationRetriesNumber;
        }
    }
}
