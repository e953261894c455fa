using System.Runtime.Serialization;
using Fdt.Dtm;

namespace MireFen.Dtm.Messages
{
    /// <summary>
    /// Сообщение от интерфейса к DTM с запросом на определение состояния соединения.
    /// </summary>
    [DataContract]
    public class CheckConnectionStatusRequestMessage : DtmRequestMessage
    {
    }
}
