/*
 * Request from the user interface carrying a new COM port name as a data contract; the constructor
 * rejects a null or empty name with ArgumentException.
 */
using System;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace MireFen.Dtm.Messages
{
    /// <summary>
    /// Сообщение от интерфейса к DTM об изменении COM порта.
    /// </summary>
    [DataContract]
    public class ChangeComPortRequestMessage : DtmRequestMessage
    {
        [DataMember]
        public string NewComPort { get; private set; }
        public ChangeComPortRequestMessage(string newComPort)
        {
            if (string.IsNullOrEmpty(newComPort))
            {
                throw new ArgumentException(null, nameof(newComPort));
            }
            NewComPort = newComPort;
        }
    }
}
