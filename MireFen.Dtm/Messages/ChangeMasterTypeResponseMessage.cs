using System.Runtime.Serialization;
using Fdt.Dtm;

namespace MireFen.Dtm.Messages
{
    /// <summary>
    /// Сообщение от DTM к интерфейсу о том, что тип мастера был изменен.
    /// </summary>
    [DataContract]
    public class ChangeMasterTypeResponseMessage : DtmResponseMessage
    {
        /// <summary>
        /// Carries no data. It only confirms the master type was stored.
        /// </summary>
        public ChangeMasterTypeResponseMessage()
        {
        }
    }
}
