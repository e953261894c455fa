using System.Runtime.Serialization;
using Fdt.Dtm;

namespace MireFen.Dtm.Messages
{
    /// <summary>
    /// Сообщение от интерфейса к DTM об изменении времени ожидания ответа.
    /// </summary>
    [DataContract]
    public class ChangeCommunicationTimeoutInSecondsRequestMessage : DtmRequestMessage
    {
        /// <summary>
        /// Send multiplies this by 100 to get milliseconds per attempt, so 3 gives 300 ms.
        /// </summary>
        [DataMember]
        public int CommunicationTimeoutInSeconds { get; private set; }
        public ChangeCommunicationTimeoutInSecondsRequestMessage(int communicationTimeoutInSeconds)
        {
            CommunicationTimeoutInSeconds = communicationTimeoutInSeconds;
        }
    }
}
