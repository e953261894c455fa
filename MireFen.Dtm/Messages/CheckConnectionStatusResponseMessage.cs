using System.Runtime.Serialization;
using Fdt.Dtm;

namespace MireFen.Dtm.Messages
{
    /// <summary>
    /// Сообщение от DTM к интерфейсу об определении состояния соединения.
    /// </summary>
    [DataContract]
    public class CheckConnectionStatusResponseMessage : DtmResponseMessage
    {
        /// <summary>
        /// A snapshot taken when the request is handled. Later changes arrive as
        /// UpdateConnectionStatusMessage.
        /// </summary>
        [DataMember]
        public bool IsConnected { get; private set; }
        public CheckConnectionStatusResponseMessage(bool isConnected)
        {
            IsConnected = isConnected;
        }
    }
}
