using System.Runtime.Serialization;
using Fdt.Dtm;

namespace MireFen.Dtm.Messages
{
    /// <summary>
    /// Сообщение от DTM к интерфейсу о том, что данные были успешно изменены.
    /// </summary>
    [DataContract]
    public class ChangeCommunicationRetriesNumberResponseMessage : DtmResponseMessage
    {
        /// <summary>
        /// Carries no data. Its arrival alone confirms the retry count was stored.
        /// </summary>
        public ChangeCommunicationRetriesNumberResponseMessage()
        {
        }
    }
}
