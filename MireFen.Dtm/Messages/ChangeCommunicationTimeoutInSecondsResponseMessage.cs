using System.Runtime.Serialization;
using Fdt.Dtm;

namespace MireFen.Dtm.Messages
{
    /// <summary>
    /// Сообщение от DTM к интерфейсу о том, что время ожидания ответа было успешно изменено.
    /// </summary>
    [DataContract]
    public class ChangeCommunicationTimeoutInSecondsResponseMessage : DtmResponseMessage
    {
        /// <summary>
        /// Carries no data. Its arrival alone confirms the new timeout was stored.
        /// </summary>
        public ChangeCommunicationTimeoutInSecondsResponseMessage()
        {
        }
    }
}
