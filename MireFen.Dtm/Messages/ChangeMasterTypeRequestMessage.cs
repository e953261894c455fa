using System.Runtime.Serialization;
using Fdt.Dtm;
using MireFen.Dtm.Enums;

namespace MireFen.Dtm.Messages
{
    /// <summary>
    /// Сообщение от интерфейса к DTM об изменении типа мастера.
    /// </summary>
    [DataContract]
    public class ChangeMasterTypeRequestMessage : DtmRequestMessage
    {
        /// <summary>
        /// Stored on the child communication as is, with no check that it is a defined member.
        /// </summary>
        [DataMember]
        public MasterType MasterType { get; private set; }
        public ChangeMasterTypeRequestMessage(MasterType masterType)
        {
            MasterType = masterType;
        }
    }
}
